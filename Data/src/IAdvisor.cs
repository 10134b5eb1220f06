/// <summary>
/// A quest guide that TutorialManager starts and then updates each frame once the tutorial is
/// finished.
/// </summary>
public interface IAdvisor
{
    void Start();

    void UpdateAdvisor();
}
