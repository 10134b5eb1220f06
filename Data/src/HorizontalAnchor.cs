/// <summary>
/// Horizontal alignment of a layout or an anchored panel: left edge, centre or right edge.
/// </summary>
public enum HorizontalAnchor
{
    Left,
    Center,
    Right
}
