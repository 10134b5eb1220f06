/// <summary>
/// Flexible layout control that stacks its children vertically and sets its widget pivot from the
/// anchor given to the constructor.
/// </summary>
public class VerticalLayout : DynamicControl
{
    private readonly VerticalAnchor _anchor;

	public VerticalLayout(VerticalAnchor anchor = VerticalAnchor.Center) : base("LayoutControl")
	{
		this._layoutType = LayoutType.Vertical;
        this._anchor = anchor;
		IsFlexibleWidth = true;
		IsFlexibleHeight = true;
	}

    protected override void CreateControls()
    {
        // Top and GameTop share the top pivot, and Bottom and GameBottom share the bottom pivot.
        // Any other anchor leaves the pivot unchanged, and the pivot is set before
        // base.CreateControls runs.
        switch (this._anchor)
        {
            case VerticalAnchor.GameTop:
            case VerticalAnchor.Top:
                this.UIWidget.pivot = global::UIWidget.Pivot.Top;
                break;
            case VerticalAnchor.Center:
                this.UIWidget.pivot = global::UIWidget.Pivot.Center;
                break;
            case VerticalAnchor.Bottom:
            case VerticalAnchor.GameBottom:
                this.UIWidget.pivot = global::UIWidget.Pivot.Bottom;
                break;
        }

        base.CreateControls();
    }
}
