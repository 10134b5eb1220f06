/*
 * Runs the dialog for choosing how many of one alliance market item to take. Substate 1 orders the
 * item with valour points and any other substate buys it with loyalty points. CreateControls reads
 * the item from panel data, fills the texts and sets the starting count, then subscribes to
 * slider, count and alliance events, which Clean removes. The minus and plus buttons, the slider
 * and direct count changes all end in UpdateUnitsHireValues. That method recomputes the affordable
 * maximum, places the slider and refreshes the price text. Order and Buy check the total against
 * the balance before sending the request and closing the panel.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

internal class AllianceMarketOrderBlock : DynamicControl
{
  /// <summary>
  /// Each private Property below holds one shown value and is exposed twice: as the Property
  /// itself, and as a plain accessor that calls GetValue or SetValue.
  /// </summary>
  private readonly Property<int> _privateSelectedItemsNumberProperty = new Property<int>();

  private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

  private readonly Property<string> _privateCountLabelProperty = new Property<string>();

  private readonly Property<string> _privateCancelButtonTextProperty = new Property<string>();

  private readonly Property<string> _privateOrderButtonTextProperty = new Property<string>();

  private readonly Property<string> _privatePriceProperty = new Property<string>();

  private readonly Property<string> _privatePriceLabelProperty = new Property<string>();

  private readonly Property<string> _privateItemDescriptionProperty = new Property<string>();

  private readonly Property<string> _privateItemNameProperty = new Property<string>();

  /// <summary>
  /// Slider position as a fraction of MaxItemsNumber, so a count of 3 with a maximum of 4 gives
  /// 0.75.
  /// </summary>
  private readonly Property<float> _privateSliderValueProperty = new Property<float>();

  private readonly Property<string> _privateItemsValuesProperty = new Property<string>();

  private readonly Property<string> _privateSelectedItemsTextProperty = new Property<string>();

  private readonly Property<bool> _privateOrderVisibleProperty = new Property<bool>();

  private readonly Property<bool> _privateBuyVisibleProperty = new Property<bool>();

  private readonly Property<string> _privateBuyButtonTextProperty = new Property<string>();

  private readonly Property<string> _privatePointsIconProperty = new Property<string>();

  private readonly Property<bool> _privateDisabledBtnVisibleProperty = new Property<bool>();

  private readonly Property<bool> _privateDisabledThumbVisibleProperty = new Property<bool>();

  private readonly Property<string> _privateDisabledButtonTextProperty = new Property<string>();

  protected bool _waitingForUse;

  private DictionaryInfo.Item _item;

  /// <summary>
  /// _isUpdateByButtons and _isUpdateByInput choose which count UpdateUnitsHireValues turns into a
  /// slider position. The buttons path uses its argument; any other path uses SelectedItemsNumber
  /// and clears both flags.
  /// </summary>
  private bool _isUpdateByButtons;

  /// <summary>
  /// Largest count the user can afford, recomputed by every UpdateUnitsHireValues call. In buy mode
  /// it is also capped by the item's market Count when that Count is not negative.
  /// </summary>
  private int MaxItemsNumber;

  /// <summary>
  /// 1 selects ordering with valour points; any other value selects buying with loyalty points.
  /// </summary>
  private int _substate;

  /// <summary>
  /// Set once in CreateControls when the balance cannot cover a single item; it makes ClearInput do
  /// nothing.
  /// </summary>
  private bool _notEnoughPoints;

  private bool _isUpdateByInput;

  public AllianceMarketOrderBlock(int substate) : base("AlliancePanel/AllianceMarket/AllianceMarketOrder")
  {
    this._substate = substate;
  }

  public Property<int> SelectedItemsNumberProperty
  {
    get
    {
      return this._privateSelectedItemsNumberProperty;
    }
  }

  public int SelectedItemsNumber
  {
    get
    {
      return this.SelectedItemsNumberProperty.GetValue();
    }
    set
    {
      this.SelectedItemsNumberProperty.SetValue(value);
    }
  }

  public Property<Texture2D> ImageProperty
  {
    get
    {
      return this._privateImageProperty;
    }
  }

  public Texture2D Image
  {
    get
    {
      return this.ImageProperty.GetValue();
    }
    set
    {
      this.ImageProperty.SetValue(value);
    }
  }

  public Property<string> CountLabelProperty
  {
    get
    {
      return this._privateCountLabelProperty;
    }
  }

  public string CountLabel
  {
    get
    {
      return this.CountLabelProperty.GetValue();
    }
    set
    {
      this.CountLabelProperty.SetValue(value);
    }
  }

  public Property<string> CancelButtonTextProperty
  {
    get
    {
      return this._privateCancelButtonTextProperty;
    }
  }

  public string CancelButtonText
  {
    get
    {
      return this.CancelButtonTextProperty.GetValue();
    }
    set
    {
      this.CancelButtonTextProperty.SetValue(value);
    }
  }

  public Property<string> OrderButtonTextProperty
  {
    get
    {
      return this._privateOrderButtonTextProperty;
    }
  }

  public string OrderButtonText
  {
    get
    {
      return this.OrderButtonTextProperty.GetValue();
    }
    set
    {
      this.OrderButtonTextProperty.SetValue(value);
    }
  }

  public Property<string> PriceProperty
  {
    get
    {
      return this._privatePriceProperty;
    }
  }

  public string Price
  {
    get
    {
      return this.PriceProperty.GetValue();
    }
    set
    {
      this.PriceProperty.SetValue(value);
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

  public Property<string> ItemDescriptionProperty
  {
    get
    {
      return this._privateItemDescriptionProperty;
    }
  }

  public string ItemDescription
  {
    get
    {
      return this.ItemDescriptionProperty.GetValue();
    }
    set
    {
      this.ItemDescriptionProperty.SetValue(value);
    }
  }

  public Property<string> ItemNameProperty
  {
    get
    {
      return this._privateItemNameProperty;
    }
  }

  public string ItemName
  {
    get
    {
      return this.ItemNameProperty.GetValue();
    }
    set
    {
      this.ItemNameProperty.SetValue(value);
    }
  }

  public Property<float> SliderValueProperty
  {
    get
    {
      return this._privateSliderValueProperty;
    }
  }

  public float SliderValue
  {
    get
    {
      return this.SliderValueProperty.GetValue();
    }
    set
    {
      this.SliderValueProperty.SetValue(value);
    }
  }

  public Property<string> ItemsValuesProperty
  {
    get
    {
      return this._privateItemsValuesProperty;
    }
  }

  public string ItemsValues
  {
    get
    {
      return this.ItemsValuesProperty.GetValue();
    }
    set
    {
      this.ItemsValuesProperty.SetValue(value);
    }
  }

  public Property<string> SelectedItemsTextProperty
  {
    get
    {
      return this._privateSelectedItemsTextProperty;
    }
  }

  public string SelectedItemsText
  {
    get
    {
      return this.SelectedItemsTextProperty.GetValue();
    }
    set
    {
      this.SelectedItemsTextProperty.SetValue(value);
    }
  }

  public Property<bool> OrderVisibleProperty
  {
    get
    {
      return this._privateOrderVisibleProperty;
    }
  }

  public bool OrderVisible
  {
    get
    {
      return this.OrderVisibleProperty.GetValue();
    }
    set
    {
      this.OrderVisibleProperty.SetValue(value);
    }
  }

  public Property<bool> BuyVisibleProperty
  {
    get
    {
      return this._privateBuyVisibleProperty;
    }
  }

  public bool BuyVisible
  {
    get
    {
      return this.BuyVisibleProperty.GetValue();
    }
    set
    {
      this.BuyVisibleProperty.SetValue(value);
    }
  }

  public Property<string> BuyButtonTextProperty
  {
    get
    {
      return this._privateBuyButtonTextProperty;
    }
  }

  public string BuyButtonText
  {
    get
    {
      return this.BuyButtonTextProperty.GetValue();
    }
    set
    {
      this.BuyButtonTextProperty.SetValue(value);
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

  public Property<bool> DisabledBtnVisibleProperty
  {
    get
    {
      return this._privateDisabledBtnVisibleProperty;
    }
  }

  public bool DisabledBtnVisible
  {
    get
    {
      return this.DisabledBtnVisibleProperty.GetValue();
    }
    set
    {
      this.DisabledBtnVisibleProperty.SetValue(value);
    }
  }

  public Property<bool> DisabledThumbVisibleProperty
  {
    get
    {
      return this._privateDisabledThumbVisibleProperty;
    }
  }

  public bool DisabledThumbVisible
  {
    get
    {
      return this.DisabledThumbVisibleProperty.GetValue();
    }
    set
    {
      this.DisabledThumbVisibleProperty.SetValue(value);
    }
  }

  public Property<string> DisabledButtonTextProperty
  {
    get
    {
      return this._privateDisabledButtonTextProperty;
    }
  }

  public string DisabledButtonText
  {
    get
    {
      return this.DisabledButtonTextProperty.GetValue();
    }
    set
    {
      this.DisabledButtonTextProperty.SetValue(value);
    }
  }

  public override Point PreferableSize
  {
    get
    {
      return new Point(540, 460, 0);
    }
  }

  public void Order()
  {
    // The valour check scales the valour price by the amount. The second condition compares one
    // item's valour price with the valour balance.
    if (this.SelectedItemsNumber * this._item.ValourPoints > Core.Game.User.ValourPoints || this._item.ValourPoints > Core.Game.User.ValourPoints)
    {
      // The points check comes before the zero check, so an unaffordable item with a count of 0
      // shows the valour message. For example, 3 items at 50 against a balance of 120 need 150 and
      // fail. The dialog's action goes back one panel.
      PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.NotEnoughPointsOfValorForMakingOrder, new Action(PanelManager.Back), Language.Common.Close, null);
    }
    else if (this.SelectedItemsNumber == 0)
      PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.NecessaryPointAmountPurchasedItem, new Action(PanelManager.Back), Language.Common.Close, null);
    else
    {
      // Sends the item id and count, then closes the panel as soon as the call returns.
      Core.Server.Alliance.AllianceItemOrder(this._item.Id, this.SelectedItemsNumber);
      PanelManager.Back();
    }
  }

  public void Buy()
  {
    // Same checks as Order but against loyalty points. With a price of 40 and a balance of 100, a
    // count of 3 (120) is refused while a count of 2 (80) is sent.
    if (this.SelectedItemsNumber * this._item.LoyaltyPoints > Core.Game.User.LoyaltyPoints || this._item.LoyaltyPoints > Core.Game.User.LoyaltyPoints)
    {
      PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.NotEnoughLoyaltyPointsForPurchase, new Action(PanelManager.Back), Language.Common.Close, null);
    }
    else if (this.SelectedItemsNumber == 0)
      PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.NecessaryPointAmountPurchasedItem, new Action(PanelManager.Back), Language.Common.Close, null);
    else
    {
      Core.Server.Alliance.AllianceItemBuy(this._item.Id, this.SelectedItemsNumber);
      PanelManager.Back();
    }
  }

  public void Cancel()
  {
    PanelManager.Back();
  }

  /// <summary>
  /// Empties the count and its text unless one item is unaffordable, in which case the count stays
  /// at the 0 set by CreateControls. The argument 1 is not used, because the input flag sends
  /// UpdateUnitsHireValues down the branch that reads SelectedItemsNumber.
  /// </summary>
  public void ClearInput()
  {
    if (this._notEnoughPoints)
      return;
    this.SelectedItemsNumber = 0;
    this.SelectedItemsText = string.Empty;
    this._isUpdateByInput = true;
    this.UpdateUnitsHireValues(1);
  }

  /// <summary>
  /// From a count of 1 the decrement gives 0, and the clamp brings it back to 1. The buttons flag
  /// then makes UpdateUnitsHireValues place the slider from this count.
  /// </summary>
  public void MinusClick()
  {
    // The value is clamped to 1 when it falls below 1.
    this.SelectedItemsNumber--;
    if (this.SelectedItemsNumber < 1)
      this.SelectedItemsNumber = 1;
    this.SelectedItemsText = Helper.FormatNumberWithSeparator((long) this.SelectedItemsNumber, 0, ",");
    SoundManager.Instance.PlaySoundByName("click_base");
    this._isUpdateByButtons = true;
    this.UpdateUnitsHireValues(this.SelectedItemsNumber);
  }

  /// <summary>
  /// Caps the count at MaxItemsNumber. With a maximum of 4, pressing at 4 gives 5, which is cut
  /// back to 4; with a maximum of 0 the count becomes 0.
  /// </summary>
  public void PlusClick()
  {
    ++this.SelectedItemsNumber;
    if (this.SelectedItemsNumber > this.MaxItemsNumber)
      this.SelectedItemsNumber = this.MaxItemsNumber;
    this.SelectedItemsText = Helper.FormatNumberWithSeparator((long) this.SelectedItemsNumber, 0, ",");
    SoundManager.Instance.PlaySoundByName("click_base");
    this._isUpdateByButtons = true;
    this.UpdateUnitsHireValues(this.SelectedItemsNumber);
  }

  /// <summary>
  /// Removes the three handlers CreateControls added, before the base cleanup, so later events no
  /// longer reach this block.
  /// </summary>
  public override void Clean()
  {
    this.SliderValueProperty.OnChange -= new NotifyPropertyChanged(this.SliderValuePropertyOnChange);
    this.SelectedItemsNumberProperty.OnChange -= new NotifyPropertyChanged(this.SelectedUnitInputHandler);
    Core.Game.AllianceManager.AllianceChanged -= new ParameterHandler<UpdateTypes>(this.AllianceChangedHandler);
    base.Clean();
  }

  /// <summary>
  /// Expects panel data to hold the item under the key "item". The mode decides which button is
  /// visible, which points icon is shown, and which balance and price are compared.
  /// </summary>
  protected override void CreateControls()
  {
    base.CreateControls();
    this._item = this.Data.Get<DictionaryInfo.Item>("item");
    this.SetImage(this.ImageProperty, this._item.IconURL);
    this.OrderButtonText = Language.Common.Procure;
    this.CancelButtonText = Language.Common.Cancel;
    this.BuyButtonText = Language.Common.Buy;
    this.DisabledButtonText = this.CatalogSubstate() ? this.OrderButtonText : this.BuyButtonText;
    this.ItemName = (string) Language.Items.Name[this._item.Id];
    this.ItemDescription = (string) Language.Items.Description_tech[this._item.Id];
    this.CountLabel = Language.ClanStore_Dialog.Number;
    this.PriceLabel = Language.ClanStore_Dialog.Cost;
    if (this.CatalogSubstate())
    {
      this.OrderVisible = true;
      this.PointsIcon = "doblest";
    }
    else
    {
      this.PointsIcon = "loyalnost";
      this.BuyVisible = true;
    }
    // If the balance for the mode is below one item's price, the block starts with the disabled
    // thumb and a count of 0. For example, 30 loyalty points against a price of 40.
    if ((this.CatalogSubstate() ? Core.Game.User.ValourPoints : Core.Game.User.LoyaltyPoints) < (this.CatalogSubstate() ? this._item.ValourPoints : this._item.LoyaltyPoints))
    {
      this._notEnoughPoints = true;
      this.DisabledThumbVisible = true;
    }
    this.SelectedItemsNumber = this._notEnoughPoints ? 0 : 1;
    this.SelectedItemsText = this._notEnoughPoints ? "0" : "1";
    this.UpdateUnitsHireValues(this.SelectedItemsNumber);
    // Handlers are added only after the starting values are set, so those assignments do not run
    // the slider and count handlers.
    Core.Game.AllianceManager.AllianceChanged += new ParameterHandler<UpdateTypes>(this.AllianceChangedHandler);
    this.SliderValueProperty.OnChange += new NotifyPropertyChanged(this.SliderValuePropertyOnChange);
    this.SelectedItemsNumberProperty.OnChange += new NotifyPropertyChanged(this.SelectedUnitInputHandler);
  }

  /// <summary>
  /// Reacts only to UpdateTypes.Update. It refreshes the price with the new balance, then
  /// re-derives the count from the slider. That rounding uses the previous maximum until
  /// UpdateUnitsHireValues recomputes it.
  /// </summary>
  private void AllianceChangedHandler(UpdateTypes v)
  {
    if (v != UpdateTypes.Update)
      return;
    this.updatePrice();
    this.SliderValuePropertyOnChange();
  }

  /// <summary>
  /// Recomputes the maximum, its text, the slider position and the price; itemsNumber only matters
  /// on the buttons path.
  /// </summary>
  private void UpdateUnitsHireValues(int itemsNumber)
  {
    if (CatalogSubstate())
    {
      // The maximum is the whole number of items the balance covers, with the price raised to at
      // least 1 so a zero price never divides by zero. For example, 250 points at 60 each gives
      // 4.16, which is truncated to 4.
      MaxItemsNumber = (int)(Math.Floor((double)Core.Game.User.ValourPoints) / Math.Max(_item.ValourPoints, 1));
    }
    else if (Core.Game.User.AllianceMarketItems[_item.Id].Count >= 0)
    {
      // In buy mode the affordable count is also limited by the item's Count in
      // AllianceMarketItems, so 4 affordable with a Count of 2 gives 2.
      MaxItemsNumber = Math.Min((int)(Math.Floor((double)Core.Game.User.LoyaltyPoints) / Math.Max(_item.LoyaltyPoints, 1)), Core.Game.User.AllianceMarketItems[_item.Id].Count);
    }
    else
    {
      // Reached only when that Count is negative; then the loyalty balance alone sets the maximum.
      MaxItemsNumber = (int)(Math.Floor((double)Core.Game.User.LoyaltyPoints) / Math.Max(_item.LoyaltyPoints, 1));
    }
    this.ItemsValues = Helper.FormatNumberWithSeparator((long) this.MaxItemsNumber, 0, ",");
    // Button clicks pass the new count as itemsNumber; every other path reads SelectedItemsNumber.
    // A maximum of 0 puts the slider at 0 on both paths.
    if (this._isUpdateByButtons && !this._isUpdateByInput)
    {
      // Once the slider handler is subscribed, a change here can flow back through
      // SliderValuePropertyOnChange into the count.
      SliderValueProperty.SetValue(this.MaxItemsNumber > 0 ? itemsNumber / (float)this.MaxItemsNumber : 0.0f);
      this._isUpdateByButtons = false;
    }
    else
    {
      this.SliderValue = this.MaxItemsNumber > 0 ? this.SelectedItemsNumber / (float)this.MaxItemsNumber : 0.0f;
      this._isUpdateByButtons = false;
      this._isUpdateByInput = false;
    }
    this.updatePrice();
  }

  /// <summary>
  /// Builds the cost/balance text for the mode inside bracketed markup tags, so 3 items at 60 with
  /// 250 points gives 180/250.
  /// </summary>
  private void updatePrice()
  {
    // The total is multiplied in int arithmetic before it is widened to long.
    long cost = (this.CatalogSubstate() ? this._item.ValourPoints : this._item.LoyaltyPoints) * this.SelectedItemsNumber;
    long balance = this.CatalogSubstate() ? Core.Game.User.ValourPoints : Core.Game.User.LoyaltyPoints;
    this.Price = "[ffe49c]" + Helper.FormatNumberWithSeparator(cost, 0, ",") + "/[febe72]" + Helper.FormatNumberWithSeparator(balance, 0, ",") + "[-][-]";
  }

  private bool CatalogSubstate()
  {
    return this._substate == 1;
  }

  /// <summary>
  /// Runs when SelectedItemsNumber changes after CreateControls; the input flag makes the argument
  /// 1 irrelevant.
  /// </summary>
  private void SelectedUnitInputHandler()
  {
    this._isUpdateByInput = true;
    this.UpdateUnitsHireValues(1);
  }

  /// <summary>
  /// Turns the slider fraction back into a count with Mathf.RoundToInt: 0.6 of a maximum of 4 is
  /// 2.4, giving 2.
  /// </summary>
  private void SliderValuePropertyOnChange()
  {
    this.SelectedItemsNumber = Mathf.RoundToInt(this.SliderValue * this.MaxItemsNumber);
    this.SelectedItemsText = Helper.FormatNumberWithSeparator((long) this.SelectedItemsNumber, 0, ",");
    this.UpdateUnitsHireValues(this.SelectedItemsNumber);
  }

  /// <summary>
  /// Ignores Unknown. Any other command clears the waiting flag and removes this handler from
  /// Server.BasePlugin.Waiting, so only the first such notice is handled; End also closes the
  /// panel.
  /// </summary>
  private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
  {
    if (command == CommandWaitingType.Unknown)
      return;
    this._waitingForUse = false;
    Server.BasePlugin.Waiting -= new Parameter3Handler<string, CommandWaitingType, int>(this.WaitUseCommandHandler);
    if (command != CommandWaitingType.End)
      return;
    PanelManager.Back();
  }
}
