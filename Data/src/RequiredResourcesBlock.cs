/*
 * Builds a table of resource needs from the panel data and hands its five totals to a price
 * holder. CreateControls fills it once, and CityUpdated refills it on each city change, so the
 * holder compares the prices with the current stock.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;
using EZData;

/// <summary>
/// Caption of the resource shop with the resources the purchase still needs: from "obtains" times
/// "count", or the sum of an "obtainsList" of recovering units. Each price turns red while the
/// city holds less.
/// </summary>
public class RequiredResourcesBlock : BaseBlock
{
    private readonly Property<string> _privateTextProperty = new Property<string>();
    /// <summary>
    /// Created in CreateControls; until then it is null, and UpdatePrices returns early.
    /// </summary>
    private BuildingImproveBlockPriceHolder _priceHolder;

    public RequiredResourcesBlock()
        : base("Blocks/RequiredResources")
    {
    }

    public Property<string> TextProperty { get { return _privateTextProperty; } }
    public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

    protected override void CreateControls()
    {
        Text = Language.ItemsOfResourseReplenishment_Dialog.NecessaryResources;
        _priceHolder = new BuildingImproveBlockPriceHolder();
        AddChild(_priceHolder);

        base.CreateControls();
        // This is the first fill; every later one comes from CityUpdated.
        UpdatePrices();
    }

    protected override void CityUpdated(int cityId)
    {
        base.CityUpdated(cityId);
        UpdatePrices();
    }

    private void UpdatePrices()
    {
        // Without panel data, or before CreateControls, there is nothing to compute, so the shown
        // prices are left unchanged.
        if (Data == null || _priceHolder == null)
        {
            return;
        }

        var needs = new Dictionary<ResourceType, int>();
        // When both keys are present, "obtainsList" is used and "obtains" is ignored.
        if (Data.Contain("obtainsList"))
        {
            var obtainsList = Data.Get<Dictionary<UnitId, RecoveryUnitObtainsData>>("obtainsList");
            // Sums each resource over all units. For example, two units needing 100 and 50 food
            // give a food total of 150. A unit whose resource table is null adds nothing.
            foreach (var pair in obtainsList)
            {
                if (pair.Value.Resources == null)
                {
                    continue;
                }
                foreach (var resource in pair.Value.Resources)
                {
                    int value;
                    // For a resource not seen yet, TryGetValue leaves value at 0, so its first
                    // addition starts from zero.
                    needs.TryGetValue(resource.Key, out value);
                    needs[resource.Key] = value + resource.Value;
                }
            }
        }
        else if (Data.Contain("obtains"))
        {
            var obtains = Data.Get<Obtains>("obtains");
            // Count defaults to 1. For example, a price of 200 wood with a count of 3 gives 600.
            int count = Data.Contain("count") ? Data.Get<int>("count") : 1;
            foreach (ResourceType type in new[] { ResourceType.Food, ResourceType.Wood, ResourceType.Metal, ResourceType.Stone, ResourceType.Silver })
            {
                int price = DataHelper.GetUpgradePrice(obtains, type);
                // Prices of zero or less are not stored, so they reach SetPrices as 0.
                if (price > 0)
                {
                    needs[type] = price * count;
                }
            }
        }

        int food, wood, metal, stone, silver;
        // Any resource missing from the table comes out as 0.
        needs.TryGetValue(ResourceType.Food, out food);
        needs.TryGetValue(ResourceType.Wood, out wood);
        needs.TryGetValue(ResourceType.Metal, out metal);
        needs.TryGetValue(ResourceType.Stone, out stone);
        needs.TryGetValue(ResourceType.Silver, out silver);
        _priceHolder.SetPrices(food, wood, metal, stone, silver);
    }
}
