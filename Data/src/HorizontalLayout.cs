/*
 * Horizontal layout control with flexible width whose pivot follows the chosen anchor: Left gives
 * TopLeft, Center gives Top and Right gives TopRight.
 */
using UnityEngine;

public class HorizontalLayout : DynamicControl
{
    private readonly HorizontalAnchor _anchor;

    public HorizontalLayout(HorizontalAnchor anchor = HorizontalAnchor.Center) : base("LayoutControl")
    {
        _layoutType = LayoutType.Horizontal;
        _anchor = anchor;
        IsFlexibleWidth = true;
    }

    protected override void CreateControls()
    {
        // The pivot is applied before the base creation step; Center is the default anchor.
        switch (_anchor)
        {
            case HorizontalAnchor.Left:
                UIWidget.pivot = UIWidget.Pivot.TopLeft;
                break;
            case HorizontalAnchor.Center:
                UIWidget.pivot = UIWidget.Pivot.Top;
                break;
            case HorizontalAnchor.Right:
                UIWidget.pivot = UIWidget.Pivot.TopRight;
                break;
        }

        base.CreateControls();
    }
}
