/// <summary>
/// Builds a flexibly sized, vertically laid out background panel with a scroll area between a top
/// and a bottom spacer, and fills the scroll with armor description, bonus and destruction-offer
/// blocks.
/// </summary>
public class ArmorDetailsContent : DynamicControl
{
    private Scroll scroll;

    public ArmorDetailsContent() : base("EmptyControlWithBackground")
    {
        _layoutType = LayoutType.Vertical;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;

        scroll = new Scroll();

        AddChild(new VBorderSpacingControl(11));
        AddChild(scroll);
        AddChild(new VBottomBorderSpacingControl(12));

        scroll.AddChild(new ArmorDescriptionBlock(null));
        scroll.AddChild(new ArmorBonusBlock());
        scroll.AddChild(new ArmorDestructionOfferBlock(null));
        // Runs layout once every child is in place.
        UpdateControls();
    }
}
