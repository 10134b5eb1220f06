/*
 * Builds one row of the clan store history from a single AllianceMarketHistoryData record. The
 * constructor only stores the record. CreateControls later turns the record's date, user, item,
 * count, price and action into six strings. Each string is kept in an EZData Property<string>, and
 * a public string wrapper reads and writes each one. The pairs all follow one pattern: the
 * XProperty getter returns the field itself, and the X wrapper calls GetValue or SetValue on that
 * same object, so a value set through either route is the same value.
 */
using Data;
using EZData;
using System;

/// <summary>
/// One history row: date, player, item with quantity, price, arrow and point icon.
/// </summary>
internal class AllianceMarketHistoryItem : DynamicControl
{
  /// <summary>
  /// The six fields are readonly, so each row keeps the same Property instances for its whole life.
  /// Anything that binds to a Property through its getter stays attached to it when the labels are
  /// filled later.
  /// </summary>
  private readonly Property<string> _privateDateLabelProperty = new Property<string>();
  private readonly Property<string> _privateUserNameLabelProperty = new Property<string>();
  private readonly Property<string> _privateItemNameLabelProperty = new Property<string>();
  private readonly Property<string> _privatePriceLabelProperty = new Property<string>();
  private readonly Property<string> _privateArrowImageProperty = new Property<string>();
  private readonly Property<string> _privatePointsIconProperty = new Property<string>();

  /// <summary>
  /// Set in the constructor and read only in CreateControls. CreateControls reads Date, User,
  /// ItemId, Count, Price and Action from it, so a null record fails there, not here.
  /// </summary>
  public AllianceMarketHistoryData HistoryData { get; protected set; }

  /// <summary>
  /// Each getter returns the same instance every time, never a copy. Callers that hold on to it see
  /// every later SetValue.
  /// </summary>
  public Property<string> DateLabelProperty
  {
    get
    {
      return this._privateDateLabelProperty;
    }
  }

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

  public Property<string> ItemNameLabelProperty
  {
    get
    {
      return this._privateItemNameLabelProperty;
    }
  }

  public string ItemNameLabel
  {
    get
    {
      return this.ItemNameLabelProperty.GetValue();
    }
    set
    {
      this.ItemNameLabelProperty.SetValue(value);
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

  public Property<string> ArrowImageProperty
  {
    get
    {
      return this._privateArrowImageProperty;
    }
  }

  public string ArrowImage
  {
    get
    {
      return this.ArrowImageProperty.GetValue();
    }
    set
    {
      this.ArrowImageProperty.SetValue(value);
    }
  }

  public Property<string> PointsIconProperty
  {
    get
    {
      return this._privatePointsIconProperty;
    }
  }

  public string PointsIcon
  {
    get
    {
      return this.PointsIconProperty.GetValue();
    }
    set
    {
      this.PointsIconProperty.SetValue(value);
    }
  }

  /// <summary>
  /// The string names the row's prefab path. At this point the record is only stored, and every
  /// label stays unset until CreateControls runs.
  /// </summary>
  public AllianceMarketHistoryItem(AllianceMarketHistoryData data)
    : base("AlliancePanel/AllianceMarket/AllianceMarketHistoryItem")
  {
    this.HistoryData = data;
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    // Date is copied into a local once. The six parts below all come from that one value, so the
    // day and the time of one entry always match.
    DateTime dateTime = this.HistoryData.Date;
    // Day/month/year over hour:minute:second, each padded to two digits, e.g. 3 Feb 2015 9:05:07
    // gives "03/02/2015\n09:05:07".
    this.DateLabel = string.Format("{0}/{1}/{2}\n{3}:{4}:{5}", new object[6]
    {
      dateTime.Day < 10 ? "0" + dateTime.Day : dateTime.Day.ToString(),
      dateTime.Month < 10 ? "0" + dateTime.Month : dateTime.Month.ToString(),
      dateTime.Year < 10 ? "0" + dateTime.Year : dateTime.Year.ToString(),
      dateTime.Hour < 10 ? "0" + dateTime.Hour : dateTime.Hour.ToString(),
      dateTime.Minute < 10 ? "0" + dateTime.Minute : dateTime.Minute.ToString(),
      dateTime.Second < 10 ? "0" + dateTime.Second : dateTime.Second.ToString()
    });
    // Name is used as it comes from the record. A null User throws here, before the item, price
    // and icon properties are set.
    this.UserNameLabel = this.HistoryData.User.Name;
    // Item name and "(xCount)" in two NGUI colour codes, each closed by a "[-]".
    this.ItemNameLabel = "[DCA563]" + (string) Language.Items.Name[this.HistoryData.ItemId] + " [FFE49C](x" + this.HistoryData.Count + ")[-][-]";
    // Price with comma thousands separators and no decimals, e.g. 12500 gives "12,500".
    this.PriceLabel = Helper.FormatNumberWithSeparator(this.HistoryData.Price, 0, ",");
    // Action 1 selects the green arrow and the "doblest" icon; every other value gets the yellow
    // arrow and "loyalnost".
    if (this.HistoryData.Action == 1)
    {
      this.ArrowImage = "arrow_green";
      this.PointsIcon = "doblest";
    }
    else
    {
      this.ArrowImage = "arrow_yellow";
      this.PointsIcon = "loyalnost";
    }
  }
}
