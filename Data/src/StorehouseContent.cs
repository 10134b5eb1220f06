/*
 * Builds a storehouse panel that holds a tab control between two 20-unit horizontal spacers, below
 * a 15-unit top spacer. The tab control has two tabs: a materials block created with the helmet
 * type and an armors block created with the armor type.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class StorehouseContent : DynamicControl
{
    private FlexibleHorizontalLayout _hlayout;
    private TabControl _tab;

    public StorehouseContent() : base("EmptyControlWithBackground")
    {
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 0); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _hlayout = new FlexibleHorizontalLayout();
        _tab = new TabControl("BuildingsPanel/Blacksmith/Storage/StoreHouseCraftButton", "EmptyControl", null);

        AddChild(new VBorderSpacingControl(15));
        AddChild(_hlayout);

        _hlayout.AddChild(new SpacingControl(20, 0));
        _hlayout.AddChild(_tab);

        CreateTab(new StorehouseMaterialsBlock((ProtectionType.Helmet)), Language.Forge_Dialog.SubTab_Materials);
        CreateTab(new StorehouseArmorsBlock((ProtectionType.Armor)), Language.Forge_Dialog.SubTab_Items);
        _hlayout.AddChild(new SpacingControl(20, 0));
    }

    private void CreateTab(DynamicControl tabContent, string tabName)
    {
        // Returns when CreateControls has not yet made the tab control.
        if (_tab == null) return;
        // The tab is added with an empty label and then given its text.
        var tab = _tab.AddTab(tabContent, string.Empty);
        tab.Text = tabName;
    }
}
