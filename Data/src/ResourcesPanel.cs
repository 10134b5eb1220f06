/*
 * Publishes the user's resource amounts as strings with inline color tags through EZData
 * properties. Init subscribes to resource changes and fills the values right away. Every update
 * rebuilds all six strings together. Food switches to the [FF0000] tag when the unit resource gain
 * check fails, the other four use a fixed tag, and Donate shows Money without tags.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class ResourcesPanel : Context
{
    #region Properties

    readonly EZData.Property<string> _privateFoodProperty = new EZData.Property<string>();
    public Property<string> FoodProperty { get { return _privateFoodProperty; } }

    public string Food
    {
        get { return FoodProperty.GetValue(); }
        set { FoodProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateIronProperty = new EZData.Property<string>();
    public Property<string> IronProperty { get { return _privateIronProperty; } }

    public string Iron
    {
        get { return IronProperty.GetValue(); }
        set { IronProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateWoodProperty = new EZData.Property<string>();
    public Property<string> WoodProperty { get { return _privateWoodProperty; } }

    public string Wood
    {
        get { return WoodProperty.GetValue(); }
        set { WoodProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateStoneProperty = new EZData.Property<string>();
    public Property<string> StoneProperty { get { return _privateStoneProperty; } }

    public string Stone
    {
        get { return StoneProperty.GetValue(); }
        set { StoneProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateSilverProperty = new EZData.Property<string>();
    public Property<string> SilverProperty { get { return _privateSilverProperty; } }

    public string Silver
    {
        get { return SilverProperty.GetValue(); }
        set { SilverProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateDonateProperty = new EZData.Property<string>();
    public Property<string> DonateProperty { get { return _privateDonateProperty; } }

    public string Donate
    {
        get { return DonateProperty.GetValue(); }
        set { DonateProperty.SetValue(value); }
    }

    #endregion

    #region Vars

    #endregion

    #region Methods

    /// <summary>
    /// If no user exists yet, the immediate update does nothing, and the values stay empty until
    /// the next ResourcesChanged event.
    /// </summary>
    public void Init()
    {
        Core.Game.CityManager.ResourcesChanged += ResourcesChangedHandler;
        UpdateResources();
    }

    /// <summary>
    /// Every resource change rebuilds all six strings, not only the one that changed.
    /// </summary>
    private void ResourcesChangedHandler()
    {
        UpdateResources();
    }

    private void UpdateResources()
    {
        if (Core.Game.User == null)
            return;

        // Only food has a conditional color; changing this check changes the color, not the amount
        // shown.
        string foodColor = DataHelper.CheckUnitResourceGain(0) ? "[92907B]" : "[FF0000]";

        // Each amount is wrapped as [color]amount[-], NGUI's inline color syntax, where [-]
        // restores the previous color; a formatted amount X becomes "[92907B]X[-]".
        Food = foodColor
            + Helper.ConvertIntNumberToString(DataHelper.GetResourceCount(ResourceType.Food, 0))
            + "[-]";

        Wood = "[92907B]" + Helper.ConvertIntNumberToString(DataHelper.GetResourceCount(ResourceType.Wood, 0)) + "[-]";
        Iron = "[92907B]" + Helper.ConvertIntNumberToString(DataHelper.GetResourceCount(ResourceType.Iron, 0)) + "[-]";
        Stone = "[92907B]" + Helper.ConvertIntNumberToString(DataHelper.GetResourceCount(ResourceType.Stone, 0)) + "[-]";
        Silver = "[92907B]" + Helper.ConvertIntNumberToString(DataHelper.GetResourceCount(ResourceType.Silver, 0)) + "[-]";
        // No tags are added here, so the label's own color applies to Money.
        Donate = Helper.ConvertIntNumberToString(Core.Game.User.Money);
    }

    #endregion
}
