/*
 * Feeds localized text to the descriptive header above the purchase history list. Each label is an
 * EZData Property<string> held in a readonly field and exposed twice: the Property itself, and a
 * string wrapper that reads and writes it through GetValue and SetValue. CreateControls writes all
 * five strings once, after the base class has built the layout named in the constructor.
 */
using EZData;

internal class AllianceMarketHistoryInfoBlock : DynamicControl
{
  private int _substate;
  private readonly Property<string> _privateInfoLabelProperty = new Property<string>();
  private readonly Property<string> _privateItemToMarketLabelProperty = new Property<string>();
  private readonly Property<string> _privateItemFromMarketLabelProperty = new Property<string>();
  private readonly Property<string> _privateLoyaltyPointsLabelProperty = new Property<string>();
  private readonly Property<string> _privateValourPointsLabelProperty = new Property<string>();

  /// <summary>
  /// Returns the same Property instance on every call, since the backing field is readonly, so
  /// anything holding it sees later SetValue changes.
  /// </summary>
  public Property<string> InfoLabelProperty
  {
    get
    {
      return this._privateInfoLabelProperty;
    }
  }

  /// <summary>
  /// Plain string view of the same Property; setting it goes through SetValue rather than a
  /// separate field.
  /// </summary>
  public string InfoLabel
  {
    get
    {
      return this.InfoLabelProperty.GetValue();
    }
    set
    {
      this.InfoLabelProperty.SetValue(value);
    }
  }

  public Property<string> ItemToMarketLabelProperty
  {
    get
    {
      return this._privateItemToMarketLabelProperty;
    }
  }

  public string ItemToMarketLabel
  {
    get
    {
      return this.ItemToMarketLabelProperty.GetValue();
    }
    set
    {
      this.ItemToMarketLabelProperty.SetValue(value);
    }
  }

  public Property<string> ItemFromMarketLabelProperty
  {
    get
    {
      return this._privateItemFromMarketLabelProperty;
    }
  }

  public string ItemFromMarketLabel
  {
    get
    {
      return this.ItemFromMarketLabelProperty.GetValue();
    }
    set
    {
      this.ItemFromMarketLabelProperty.SetValue(value);
    }
  }

  public Property<string> LoyaltyPointsLabelProperty
  {
    get
    {
      return this._privateLoyaltyPointsLabelProperty;
    }
  }

  public string LoyaltyPointsLabel
  {
    get
    {
      return this.LoyaltyPointsLabelProperty.GetValue();
    }
    set
    {
      this.LoyaltyPointsLabelProperty.SetValue(value);
    }
  }

  public Property<string> ValourPointsLabelProperty
  {
    get
    {
      return this._privateValourPointsLabelProperty;
    }
  }

  public string ValourPointsLabel
  {
    get
    {
      return this.ValourPointsLabelProperty.GetValue();
    }
    set
    {
      this.ValourPointsLabelProperty.SetValue(value);
    }
  }

  public AllianceMarketHistoryInfoBlock()
    : base("AlliancePanel/AllianceMarket/AllianceMarketHistoryInfo")
  {
  }

  /// <summary>
  /// Calls base.CreateControls before assigning the labels, then fills each of the five from the
  /// ClanStore_Dialog and Common language tables.
  /// </summary>
  protected override void CreateControls()
  {
    base.CreateControls();
    this.InfoLabel = Language.ClanStore_Dialog.ThisSectionDisplaysItemsProcuredForTheClanStoreAsWellAsItemsPurchasedByJarls;
    this.ItemToMarketLabel = Language.ClanStore_Dialog.ItemAddedToStore;
    this.ItemFromMarketLabel = Language.ClanStore_Dialog.ItemPurchasedFromStore;
    this.LoyaltyPointsLabel = Language.Common.PointsOfLoyalty;
    this.ValourPointsLabel = Language.Common.PointsOfValour;
  }
}
