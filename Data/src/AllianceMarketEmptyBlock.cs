/*
 * Message block shown when an alliance list is empty, with a procure button; the catalog prefab is
 * the default and callers may pass another.
 */
using Braredex.Vikings.Server.API;

public class AllianceMarketEmptyBlock : MessageBlock
{
    public AllianceMarketEmptyBlock(string text, string prefab = "AlliancePanel/AllianceMarket/AllianceCatalogEmptyBlock") : base(text, prefab)
    {

    }

    #region Properties
    private readonly EZData.Property<string> _privateOrderButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> OrderButtonTextProperty { get { return _privateOrderButtonTextProperty; } }
    public string OrderButtonText
    {
        get { return OrderButtonTextProperty.GetValue(); }
        set { OrderButtonTextProperty.SetValue(value); }
    }
    #endregion

    public void Order()
    {
        // Navigates back first, then opens the catalog panel with empty PanelData, so the catalog
        // opens after leaving the current panel.
        PanelManager.Back();
        PanelManager.Instance.OpenPanel(typeof(AllianceCatalogPanel), new PanelData(), -1f);
    }
    protected override void CreateControls()
    {
        base.CreateControls();
        OrderButtonText = Language.Common.Procure;
        UnitsUpdated();
    }
}
