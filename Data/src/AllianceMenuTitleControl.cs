/*
 * Header control for the alliance menu. It loads its prefab and reports a fixed size of 740 by 71.
 * In CreateControls, once the base controls exist, it fills a bound caption property with the
 * localized title of the clan menu.
 */
using EZData;

public class AllianceMenuTitleControl : DynamicControl
{
    public AllianceMenuTitleControl()
        : base("AlliancePanel/AllianceMenuTitleControl")
    {
    }

    private readonly Property<string> _privateMenuCaptionProperty = new Property<string>();
    public Property<string> MenuCaptionProperty
    {
        get
        {
            return _privateMenuCaptionProperty;
        }
    }
    public string MenuCaption
    {
        get
        {
            return MenuCaptionProperty.GetValue();
        }
        set
        {
            MenuCaptionProperty.SetValue(value);
        }
    }

    public override Point PreferableSize
    {
        get
        {
            return new Point(740, 71);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        MenuCaption = Language.Alliance_PlayerIn_Dialog.MenuOfClan;
    }
}
