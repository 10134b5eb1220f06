/// <summary>
/// Shows one object over the interface at a time (the flag on a player's statistics) and hides it
/// again.
/// </summary>
public static class GUIObjectRenderer
{
    private static GUIObjectType _shown = GUIObjectType.None;

    public static void ShowObject(GUIObjectType type)
    {
        _shown = type;
    }

    /// <summary>
    /// Hides the given object if it is the one shown; None hides whatever is shown.
    /// </summary>
    public static void Hide(GUIObjectType type)
    {
        if (type == GUIObjectType.None || type == _shown)
            _shown = GUIObjectType.None;
    }
}
