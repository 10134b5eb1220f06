/// <summary>
/// Object that GUIObjectRenderer can show over the interface; None stands for no object (or any, when hiding).
/// </summary>
public enum GUIObjectType
{
    None,
    Flag
}
