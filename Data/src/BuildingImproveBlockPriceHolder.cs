/*
 * Shows a horizontal row of resource cost widgets. SetPrices stores the amounts and rebuilds the
 * row, and each widget's click is forwarded through OpenResourceHandler to the OpenResource event.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class BuildingImproveBlockPriceHolder : DynamicControl
{
    public EmptyHandler OpenResource;
    protected string _prefab;
    protected int _food;
    protected int _wood;
    protected int _metal;
    protected int _stone;
    protected int _silver;

    public BuildingImproveBlockPriceHolder() : base("Blocks/ImprovePriceInfoHolder")
    {
        _layoutType = LayoutType.Horizontal;
    }

    /// <summary>
    /// A null or empty prefab falls back to "Blocks/ImprovePriceInfoValue".
    /// </summary>
    public void SetPrices(int food, int wood, int metal, int stone, int silver, string prefab = null)
    {
        if (string.IsNullOrEmpty(prefab)) prefab = "Blocks/ImprovePriceInfoValue";
        _prefab = prefab;
        _food = food;
        _wood = wood;
        _metal = metal;
        _stone = stone;
        _silver = silver;

        RebuildItems();
    }

    /// <summary>
    /// Clears old children, then adds a widget only for amounts above 0, in the fixed order food,
    /// wood, metal, stone, silver.
    /// </summary>
    protected virtual void RebuildItems()
    {
        CleanChilds();
        if (_food > 0) AddPriceWidget(_food, ResourceType.Food, _prefab);
        if (_wood > 0) AddPriceWidget(_wood, ResourceType.Wood, _prefab);
        if (_metal > 0) AddPriceWidget(_metal, ResourceType.Metal, _prefab);
        if (_stone > 0) AddPriceWidget(_stone, ResourceType.Stone, _prefab);
        if (_silver > 0) AddPriceWidget(_silver, ResourceType.Silver, _prefab);
        Update();
    }

    protected void AddPriceWidget(int value, ResourceType resourceType, string prefab)
    {
        var priceWidget = new BuildingImproveBlockPriceWidget(resourceType, value, prefab);
        priceWidget.OpenResourceHandler += OpenResourceHandler;
        AddChild(priceWidget);
    }

    /// <summary>
    /// Checks for null first, since the event may have no subscriber.
    /// </summary>
    public void OpenResourceHandler()
    {
        if (OpenResource != null)
            OpenResource();
    }
}
