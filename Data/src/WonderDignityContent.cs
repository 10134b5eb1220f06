/*
 * A background container that places a 17-unit spacer above a DignityListContent in its default
 * full-list mode.
 */
using EZData;

public class WonderDignityContent : DynamicControl
{
    public WonderDignityContent() : base("EmptyControlWithBackground")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleWidth = IsFlexibleHeight = true;
        AddChild(new VBorderSpacingControl(17));
        AddChild(new DignityListContent());
    }
}
