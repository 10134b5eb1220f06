/*
 * Limits a price holder to the resources a unit needs. SetPriceItems records which of food, wood,
 * metal, stone and silver apply. RebuildItems clears the widgets and adds one per flagged
 * resource, always in that fixed order.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class UnitTrainBlockPriceHolder : BuildingImproveBlockPriceHolder
{
    private bool _requireFood;
    private bool _requireMetal;
    private bool _requireSilver;
    private bool _requireStone;
    private bool _requireWood;

    /// <summary>
    /// The flags take effect only at the next RebuildItems; parameter order differs from field
    /// order, so match arguments by name.
    /// </summary>
    public void SetPriceItems(bool food, bool wood, bool metal, bool stone, bool silver)
    {
        _requireFood = food;
        _requireWood = wood;
        _requireMetal = metal;
        _requireStone = stone;
        _requireSilver = silver;
    }

    protected override void RebuildItems()
    {
        CleanChilds();

        if (_requireFood)
        {
            AddPriceWidget(_food, ResourceType.Food, _prefab);
        }
        if (_requireWood)
        {
            AddPriceWidget(_wood, ResourceType.Wood, _prefab);
        }
        if (_requireMetal)
        {
            AddPriceWidget(_metal, ResourceType.Metal, _prefab);
        }
        if (_requireStone)
        {
            AddPriceWidget(_stone, ResourceType.Stone, _prefab);
        }
        if (_requireSilver)
        {
            AddPriceWidget(_silver, ResourceType.Silver, _prefab);
        }

        Update();
    }
}
