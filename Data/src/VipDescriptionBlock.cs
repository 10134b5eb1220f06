/// <summary>
/// Fixed text block placed first on the VIP screen. The constructor sets its one bound property,
/// DescriptionText, to a localized description, and its preferred height is 74.
/// </summary>
public class VipDescriptionBlock : DynamicControl
{
    private readonly EZData.Property<string> _privateDescriptionTextProperty = new EZData.Property<string>();

    public VipDescriptionBlock()
        : base("BuyVipAccount/TopDescriptionBlock")
    {
        DescriptionText = Language.Vip_Dialog.UseAdvantagesOfVipStatusByActivatingItWithVipPointsEachNextLevelOfVipStatusGivesNewBonuses;
    }

    public EZData.Property<string> DescriptionTextProperty
    {
        get { return _privateDescriptionTextProperty; }
    }

    public string DescriptionText
    {
        get { return DescriptionTextProperty.GetValue(); }
        set { DescriptionTextProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 74, 0); }
    }
}
