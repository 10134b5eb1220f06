/// <summary>
/// The client's wrapper over the on-screen keyboard: whether it is up, its height in screen pixels,
/// and an event when it opens or closes. There is no device keyboard here, so it stays hidden with
/// height 0 until something shows it.
/// </summary>
public class KeyboardWrapper
{
    private static KeyboardWrapper _instance;

    public static KeyboardWrapper Instance
    {
        get { return _instance ?? (_instance = new KeyboardWrapper()); }
    }

    public event ParameterHandler<bool> VisibleChanged;

    public bool IsVisible { get; private set; }

    public int KeyboardHeight { get; private set; }

    /// <summary>
    /// Closes the keyboard; listeners hear of it only when it was up.
    /// </summary>
    public void Hide()
    {
        KeyboardHeight = 0;
        if (!IsVisible)
            return;

        IsVisible = false;
        if (VisibleChanged != null)
            VisibleChanged(false);
    }
}
