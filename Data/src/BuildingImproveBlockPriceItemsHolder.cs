/*
 * Shows a horizontal row of item cost widgets, one per entry of an item-id-to-count map. SetPrices
 * stores the map and rebuilds the row, and widget clicks are forwarded to the OpenResource event.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class BuildingImproveBlockPriceItemsHolder : DynamicControl
{
    public EmptyHandler OpenResource;
    protected string _prefab;
    protected Dictionary<int,int> _items;

    public BuildingImproveBlockPriceItemsHolder() : base("Blocks/ImprovePriceInfoHolder")
    {
        _layoutType = LayoutType.Horizontal;
    }

    public void SetPrices(Dictionary<int, int> items, string prefab = null)
    {
        if (string.IsNullOrEmpty(prefab)) prefab = "Blocks/ImprovePriceItemInfoValue";
        _prefab = prefab;
        // The dictionary is kept by reference, not copied; the callers shown build a new one on
        // each call.
        _items = items;

        RebuildItems();
    }

    /// <summary>
    /// Clears old children and adds one widget per map entry, so an empty map leaves the row empty.
    /// </summary>
    protected virtual void RebuildItems()
    {
        CleanChilds();
        foreach (var keyValuePair in _items)
        {
            AddPriceWidget(keyValuePair.Key,keyValuePair.Value, _prefab);
        }
        Update();
    }

    protected void AddPriceWidget(int itemId, int value, string prefab)
    {
        BuildingImproveBlockPriceItemWidget priceWidget = new BuildingImproveBlockPriceItemWidget(prefab);
        priceWidget.OpenResourceHandler += OpenResourceHandler;
        // Values are set before the widget is added as a child.
        priceWidget.SetValues(itemId,value);
        AddChild(priceWidget);
    }

    public void OpenResourceHandler()
    {
        if (OpenResource != null)
            OpenResource();
    }
}
