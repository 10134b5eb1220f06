/*
 * Tab that stretches to fill its parent and holds the alliance creation form in a scroll area
 * between two 16-unit vertical spacers.
 */
using Braredex.Vikings.Server.API;

public class CreateAllianceTabControl : DynamicControl
{
    private Scroll _scroll;

    public CreateAllianceTabControl() : base("EmptyControlWithBackground") { }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;
        AddChild(new VBorderSpacingControl(16));
        _scroll = (Scroll)AddChild(new Scroll());
        AddChild(new VBorderSpacingControl(16));

        _scroll.AddChild(new CreateAllianceMenuControl());
    }
}
