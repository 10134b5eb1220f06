/*
 * A VIP offer item with buy-and-use and use buttons, and with its own buy-and-use chain separate
 * from BuyableItem's. UpdateState shows the price and buy-and-use when the user holds no item with
 * the constructor's ItemId, and the use button when one is held. BuyAndUse checks money, then buys
 * at once for VIP hours and asks first for VIP minutes if the matching boost is already active.
 * ForceBuyAndUse sends the buy and chains WaitBuyCommandHandler, which calls Use, and
 * WaitUseCommandHandler, which refreshes user data on End; the per-instance _isBuyAndUse flag
 * freezes UpdateState during the chain.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class VipItem : BaseItem
{
    /// <summary>
    /// Type and ItemId come only from these arguments, and ItemId, not the id of the item set
    /// later, decides ownership in UpdateState.
    /// </summary>
    public VipItem(ItemType itemType = ItemType.VipHours, int itemId=0)
    : base("GameItem")
    {
        Type = itemType;
        ItemId = itemId;
    }

    private ItemType Type { get; set; }
    private int ItemId { get; set; }

    private readonly EZData.Property<string> _privateUseButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> UseButtonTextProperty
    {
        get { return _privateUseButtonTextProperty; }
    }

    public string UseButtonText
    {
        get { return UseButtonTextProperty.GetValue(); }
        set { UseButtonTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privatePriceProperty = new EZData.Property<string>();
    public EZData.Property<string> PriceProperty
    {
        get { return _privatePriceProperty; }
    }

    public string Price
    {
        get { return PriceProperty.GetValue(); }
        set { PriceProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateUseButtonVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> UseButtonVisibleProperty
    {
        get { return _privateUseButtonVisibleProperty; }
    }

    public bool UseButtonVisible
    {
        get { return UseButtonVisibleProperty.GetValue(); }
        set { UseButtonVisibleProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privatePriceVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> PriceVisibleProperty
    {
        get { return _privatePriceVisibleProperty; }
    }

    public bool PriceVisible
    {
        get { return PriceVisibleProperty.GetValue(); }
        set { PriceVisibleProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateBuyAndUseButtonVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> BuyAndUseButtonVisibleProperty
    {
        get { return _privateBuyAndUseButtonVisibleProperty; }
    }

    public bool BuyAndUseButtonVisible
    {
        get { return BuyAndUseButtonVisibleProperty.GetValue(); }
        set { BuyAndUseButtonVisibleProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateBuyButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> BuyButtonTextProperty
    {
        get { return _privateBuyButtonTextProperty; }
    }

    public string BuyButtonText
    {
        get { return BuyButtonTextProperty.GetValue(); }
        set { BuyButtonTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateBuyAndUseButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> BuyAndUseButtonTextProperty
    {
        get { return _privateBuyAndUseButtonTextProperty; }
    }

    public string BuyAndUseButtonText
    {
        get { return BuyAndUseButtonTextProperty.GetValue(); }
        set { BuyAndUseButtonTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateBuyButtonVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> BuyButtonVisibleProperty
    {
        get { return _privateBuyButtonVisibleProperty; }
    }

    public bool BuyButtonVisible
    {
        get { return BuyButtonVisibleProperty.GetValue(); }
        set { BuyButtonVisibleProperty.SetValue(value); }
    }

    private ShopItemBonusBlock _bonusBlock;
    /// <summary>
    /// Per instance, unlike BuyableItem's static WaitingForUse. ForceBuyAndUse sets it, and it is
    /// cleared only when the use step ends with End.
    /// </summary>
    private bool _isBuyAndUse;

    public override Point PreferableSize
    {
        // Fixed size: the bonus block does not change it.
        get { return new Point(768, 228); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        UseButtonText = Language.Common.Apply;
        BuyAndUseButtonText = Language.Common.BuyAndApply;

        // Applies the ownership-based buttons right after creation.
        UpdateState();
    }

    protected override void UpdateUserData()
    {
        base.UpdateUserData();

        if (Item != null)
            Price = Helper.FormatNumberWithSeparator(Item.RealMoney);
    }

    protected override void UpdateData()
    {
        base.UpdateData();

        if (_bonusBlock == null || Instance == null)
            return;

        _bonusBlock.CleanChilds();
    }

    public override void SetItem(DictionaryInfo.Item item)
    {
        base.SetItem(item);

        if (Item == null)
            return;

        // Use needs a positive count and shop use; a later UpdateState replaces this with the
        // ownership test.
        UseButtonVisible = Count > 0 && Item.IsUseShop;
    }

    public void BuyAndUse()
    {
        if (IsPanelCleaning || Server.BasePlugin.IsWaitCommand)
            return;

        if (Core.Game.User.Money < Item.RealMoney)
        {
            // The deposit trigger is recorded as BuyItem here.
            BillingStatistics.SetTriggerType(DepositTriggerType.BuyItem, Item.Id.ToString());
            PanelManager.OpenNotEnoughtMoneyDialog();
            return;
        }

        // Only VipHours and VipMinutes act; any other type does nothing after the money check.
        switch (Item.Type)
        {
            case ItemType.VipHours:
                SoundManager.Instance.PlaySoundByName("purchase");
                ForceBuyAndUse();
                break;
            case ItemType.VipMinutes:
                // If the user already has the boost for this type, the dialog opens with
                // ForceBuyAndUse as its callback and nothing is bought yet.
                if (Core.Game.User.Boosts.ContainsKey(DataHelper.ItemTypeToBoostType(Item.Type)))
                {
                    PanelManager.ShowActivateBoostDialog(Item, DataHelper.ItemTypeToBoostType(Item.Type), ForceBuyAndUse);
                    SoundManager.Instance.PlaySoundByName("click_base");
                    return;
                }

                ForceBuyAndUse();
                break;
        }
    }

    public void ForceBuyAndUse()
    {
        if (Item == null)
            return;

        // Set before the request, so UpdateState leaves the buttons alone until the chain ends.
        _isBuyAndUse = true;
        Core.Server.Item.BuyItem(Item.Id, true);
        Server.BasePlugin.Waiting += WaitBuyCommandHandler;
    }

    private void WaitBuyCommandHandler(string message, CommandWaitingType command, int error)
    {
        // One-shot: the use step runs for whatever command arrives, as long as Item is set.
        Server.BasePlugin.Waiting -= WaitBuyCommandHandler;

        if (Item == null)
            return;

        Use();
        Server.BasePlugin.Waiting += WaitUseCommandHandler;
    }

    private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
    {
        Core.LogVerbose("Buyable item: wait use command: msg={0}, cmd={1}", message, command);

        // Start is ignored and the handler stays subscribed.
        if (command == CommandWaitingType.Start)
            return;

        Server.BasePlugin.Waiting -= WaitUseCommandHandler;

        if (command != CommandWaitingType.End)
            return;

        // Only End clears the flag and refreshes; after any other command the flag stays set and
        // UpdateState keeps returning early.
        _isBuyAndUse = false;
        UpdateUserData();
    }

    protected override void ItemsChangedHandler(UpdateTypes type, List<int> list)
    {
        // Unlike InventoryItem there is no id filter: any change list refreshes the state while
        // Item is set.
        if (Item == null)
            return;

        base.ItemsChangedHandler(type, list);
        UpdateState();
    }

    private void UpdateState()
    {
        if (_isBuyAndUse)
            return;

        // Ownership is checked by the constructor's ItemId. A held item gives State 2 with only
        // Use visible, and no held item gives State 1 with the price and buy-and-use.
        var hasItem = DataHelper.GetUserItem(ItemId) != null;

        PriceVisible = !hasItem;
        BuyAndUseButtonVisible = !hasItem;
        UseButtonVisible = hasItem;

        State = hasItem ? 2 : 1;
    }
}
