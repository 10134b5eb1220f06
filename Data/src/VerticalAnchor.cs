/// <summary>
/// Vertical alignment of a layout or an anchored panel, top to bottom; GameTop and GameBottom sit
/// inside the upper and bottom game bars.
/// </summary>
public enum VerticalAnchor
{
    Top,
    GameTop,
    Center,
    GameBottom,
    Bottom
}
