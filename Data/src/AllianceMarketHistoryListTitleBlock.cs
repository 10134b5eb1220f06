/*
 * Supplies the localized column headings (date, player name, action, cost) for the purchase
 * history list. Four EZData Property<string> fields hold the texts, each exposed both as a
 * Property and as a string wrapper over GetValue and SetValue. CreateControls assigns them after
 * the base class builds the title layout.
 */
using EZData;

internal class AllianceMarketHistoryListTitleBlock : DynamicControl
{
  private readonly Property<string> _privateDateLabelProperty = new Property<string>();
  private readonly Property<string> _privateUserNameLabelProperty = new Property<string>();
  private readonly Property<string> _privateItemLabelProperty = new Property<string>();
  private readonly Property<string> _privatePriceLabelProperty = new Property<string>();

  public Property<string> DateLabelProperty
  {
    get
    {
      return this._privateDateLabelProperty;
    }
  }

  /// <summary>
  /// Reads and writes the same Property as DateLabelProperty; the other three label pairs follow
  /// this pattern.
  /// </summary>
  public string DateLabel
  {
    get
    {
      return this.DateLabelProperty.GetValue();
    }
    set
    {
      this.DateLabelProperty.SetValue(value);
    }
  }

  public Property<string> UserNameLabelProperty
  {
    get
    {
      return this._privateUserNameLabelProperty;
    }
  }

  public string UserNameLabel
  {
    get
    {
      return this.UserNameLabelProperty.GetValue();
    }
    set
    {
      this.UserNameLabelProperty.SetValue(value);
    }
  }

  public Property<string> ItemLabelProperty
  {
    get
    {
      return this._privateItemLabelProperty;
    }
  }

  public string ItemLabel
  {
    get
    {
      return this.ItemLabelProperty.GetValue();
    }
    set
    {
      this.ItemLabelProperty.SetValue(value);
    }
  }

  public Property<string> PriceLabelProperty
  {
    get
    {
      return this._privatePriceLabelProperty;
    }
  }

  public string PriceLabel
  {
    get
    {
      return this.PriceLabelProperty.GetValue();
    }
    set
    {
      this.PriceLabelProperty.SetValue(value);
    }
  }

  public AllianceMarketHistoryListTitleBlock()
    : base("AlliancePanel/AllianceMarket/AllianceMarketHistoryTitle")
  {
  }

  /// <summary>
  /// The ItemLabel column heading is filled with the Action text, not an item name.
  /// </summary>
  protected override void CreateControls()
  {
    base.CreateControls();
    this.DateLabel = Language.ClanStore_Dialog.Date;
    this.UserNameLabel = Language.ClanStore_Dialog.PlayerName;
    this.ItemLabel = Language.ClanStore_Dialog.Action;
    this.PriceLabel = Language.ClanStore_Dialog.Cost;
  }
}
