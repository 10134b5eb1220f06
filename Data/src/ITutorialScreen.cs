/// <summary>
/// A tutorial screen that TutorialScreenManager shows over the game.
/// </summary>
public interface ITutorialScreen
{
    void Show();
}
