/*
 * Holds the bindable values of an improvement offer: a can-improve flag, four resource prices,
 * time, gold price, three labels and two button captions. Subclasses fill these values, usually
 * building the price texts with GetPriceValue, and override the three click hooks, which do
 * nothing here. GetPriceValue checks the price against the stock of the block's city from Data
 * unless a city is passed, so the colour reflects what that city can pay.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// Base for the blocks that offer an improvement for resources or for gold (building upgrade,
/// research, disbanding units): price texts, time, the two button captions and their click hooks.
/// Subclasses fill the values and handle the clicks.
/// </summary>
public abstract class ImproveBlock : BaseBlock
{
    /// <summary>
    /// Backing stores for the bindable values; each public pair below reads and writes through its
    /// Property.
    /// </summary>
    private readonly Property<bool> _privateCanImproveProperty = new Property<bool>();
    private readonly Property<string> _privateFoodPriceProperty = new Property<string>();
    private readonly Property<string> _privateWoodPriceProperty = new Property<string>();
    private readonly Property<string> _privateMetalPriceProperty = new Property<string>();
    private readonly Property<string> _privateStonePriceProperty = new Property<string>();
    private readonly Property<string> _privateImproveTimeProperty = new Property<string>();
    private readonly Property<string> _privateDonatePriceProperty = new Property<string>();
    private readonly Property<string> _privateImproveTextProperty = new Property<string>();
    private readonly Property<string> _privateLeftTextProperty = new Property<string>();
    private readonly Property<string> _privateRightTextProperty = new Property<string>();
    private readonly Property<string> _privateImproveButtonTextProperty = new Property<string>();
    private readonly Property<string> _privateDonateImproveButtonTextProperty = new Property<string>();

    protected ImproveBlock(string prefabPath)
        : base(prefabPath)
    {
    }

    public Property<bool> CanImproveProperty { get { return _privateCanImproveProperty; } }
    public bool CanImprove { get { return CanImproveProperty.GetValue(); } set { CanImproveProperty.SetValue(value); } }

    public Property<string> FoodPriceProperty { get { return _privateFoodPriceProperty; } }
    public string FoodPrice { get { return FoodPriceProperty.GetValue(); } set { FoodPriceProperty.SetValue(value); } }

    public Property<string> WoodPriceProperty { get { return _privateWoodPriceProperty; } }
    public string WoodPrice { get { return WoodPriceProperty.GetValue(); } set { WoodPriceProperty.SetValue(value); } }

    public Property<string> MetalPriceProperty { get { return _privateMetalPriceProperty; } }
    public string MetalPrice { get { return MetalPriceProperty.GetValue(); } set { MetalPriceProperty.SetValue(value); } }

    public Property<string> StonePriceProperty { get { return _privateStonePriceProperty; } }
    public string StonePrice { get { return StonePriceProperty.GetValue(); } set { StonePriceProperty.SetValue(value); } }

    public Property<string> ImproveTimeProperty { get { return _privateImproveTimeProperty; } }
    public string ImproveTime { get { return ImproveTimeProperty.GetValue(); } set { ImproveTimeProperty.SetValue(value); } }

    public Property<string> DonatePriceProperty { get { return _privateDonatePriceProperty; } }
    public string DonatePrice { get { return DonatePriceProperty.GetValue(); } set { DonatePriceProperty.SetValue(value); } }

    public Property<string> ImproveTextProperty { get { return _privateImproveTextProperty; } }
    public string ImproveText { get { return ImproveTextProperty.GetValue(); } set { ImproveTextProperty.SetValue(value); } }

    public Property<string> LeftTextProperty { get { return _privateLeftTextProperty; } }
    public string LeftText { get { return LeftTextProperty.GetValue(); } set { LeftTextProperty.SetValue(value); } }

    public Property<string> RightTextProperty { get { return _privateRightTextProperty; } }
    public string RightText { get { return RightTextProperty.GetValue(); } set { RightTextProperty.SetValue(value); } }

    public Property<string> ImproveButtonTextProperty { get { return _privateImproveButtonTextProperty; } }
    public string ImproveButtonText { get { return ImproveButtonTextProperty.GetValue(); } set { ImproveButtonTextProperty.SetValue(value); } }

    public Property<string> DonateImproveButtonTextProperty { get { return _privateDonateImproveButtonTextProperty; } }
    public string DonateImproveButtonText { get { return DonateImproveButtonTextProperty.GetValue(); } set { DonateImproveButtonTextProperty.SetValue(value); } }

    /// <summary>
    /// The improve-for-resources button of the prefab; the tutorial advisors point their arrow at it.
    /// </summary>
    public GameObject ImproveButtonGameObject
    {
        // The button is found by child name under the block's instance, each time the property is
        // read.
        get { return Instance.transform.Find("ImproveButton").gameObject; }
    }

    /// <summary>
    /// Formats a price; red while the city holds less of the resource than the price, as the price
    /// widgets do. Without a city the block's city is used.
    /// </summary>
    protected string GetPriceValue(ResourceType type, int price, CityData city = null)
    {
        // A passed city takes precedence over the block's own city id.
        int cityId = city != null ? city.Id : Data.CityId;
        // A negative price shows as 0; for example -5 is displayed as 0 and, with any stock of
        // zero or more, is never marked as short.
        if (price < 0)
        {
            price = 0;
        }

        // A stock equal to the price counts as enough; only a price above the stock picks the
        // first format.
        return string.Format(price > DataHelper.GetResourceCount(type, cityId) ? "[FF0000]{0}[-]" : "[FFE49C]{0}[-]",
            Helper.ConvertIntNumberToString(price));
    }

    /// <summary>
    /// Empty hooks: a subclass that does not override one leaves that button without effect.
    /// </summary>
    public virtual void ImproveClick()
    {
    }

    public virtual void DonateImproveClick()
    {
    }

    public virtual void PriceHolderClick()
    {
    }
}
