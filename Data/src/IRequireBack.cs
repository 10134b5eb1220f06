/// <summary>
/// A panel or tab that handles Back itself; Back returns true when it used the step (for example
/// closed an inner view), false when the owner should go back instead.
/// </summary>
public interface IRequireBack
{
    bool Back();
}
