/// <summary>
/// Adds a price and two purchase paths to a base item. Buy checks the user's money against the
/// item's real-money price and then sends a buy request. BuyAndUse runs a chain: ForceBuyAndUse
/// sends the buy and listens to the server wait events, WaitBuyCommandHandler calls Use when the
/// buy ends, and WaitUseCommandHandler refreshes user data when the use ends. The static
/// WaitingForUse flag covers this chain and is shared by every instance, so while one item is in
/// the chain no item starts another BuyAndUse.
/// </summary>
public class BuyableItem : BaseItem
{
    public BuyableItem(string prefabName="GameItem")
    : base(prefabName)
    {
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

    /// <summary>
    /// Static, so one buy-and-use in flight blocks BuyAndUse on all buyable items and makes
    /// ResourceItem hold its button state.
    /// </summary>
    public static bool WaitingForUse { get; private set; }

    public virtual void Buy()
    {
        // Nothing happens while the panel is being cleaned or the server plugin is already waiting
        // on a command.
        if (IsPanelCleaning || Server.BasePlugin.IsWaitCommand)
            return;

        // With too little money, the item is recorded as the deposit trigger and the
        // not-enough-money dialog opens instead of a purchase.
        if (Core.Game.User.Money < Item.RealMoney)
        {
            BillingStatistics.SetTriggerType(DepositTriggerType.BuyItem, Item.Id.ToString());
            PanelManager.OpenNotEnoughtMoneyDialog();
            return;
        }

        SoundManager.Instance.PlaySoundByName("purchase");
        Core.Server.Item.BuyItem(Item.Id, true);
    }

    public virtual void BuyAndUse()
    {
        if (IsPanelCleaning || Server.BasePlugin.IsWaitCommand)
            return;

        if (WaitingForUse)
            return;

        if (Core.Game.User.Money < Item.RealMoney)
        {
            BillingStatistics.SetTriggerType(DepositTriggerType.BuyAndUseItem, Item.Id.ToString());
            PanelManager.OpenNotEnoughtMoneyDialog();
            return;
        }

        // A boost that needs reactivating asks the user first; ForceBuyAndUse is passed as the
        // dialog's callback.
        if (DataHelper.HasToReActiveBoost(Item))
        {
            PanelManager.ShowActivateBoostDialog(Item, DataHelper.ItemTypeToBoostType(Item.Type), ForceBuyAndUse);
            SoundManager.Instance.PlaySoundByName("click_base");
            return;
        }

        // A true return from FireUseClick ends here without buying.
        if (FireUseClick(true))
            return;

        ForceBuyAndUse();
    }

    public void ForceBuyAndUse()
    {
        if (Item == null)
            return;

        // Set before the request, so a second BuyAndUse from any item is refused until the chain
        // ends.
        WaitingForUse = true;
        Core.Server.Item.BuyItem(Item.Id, true);
        Server.BasePlugin.Waiting += WaitBuyCommandHandler;
    }

    protected override void UpdateUserData()
    {
        base.UpdateUserData();

        if (Item != null)
        {
            Price = Helper.FormatNumberWithSeparator(Item.RealMoney);
        }
    }

    private void WaitBuyCommandHandler(string message, CommandWaitingType command, int error)
    {
        // One-shot: the handler unsubscribes on the first event. Any command other than End clears
        // the flag and stops without calling Use.
        Server.BasePlugin.Waiting -= WaitBuyCommandHandler;

        if (command != CommandWaitingType.End)
        {
            WaitingForUse = false;
            return;
        }

        Use();
        Server.BasePlugin.Waiting += WaitUseCommandHandler;
    }

    private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
    {
        Core.LogVerbose("Buyable item: wait use command: msg={0}, cmd={1}", message, command);

        // Start events are ignored and the handler stays subscribed, so the next event ends the
        // chain.
        if (command == CommandWaitingType.Start)
            return;

        WaitingForUse = false;
        Server.BasePlugin.Waiting -= WaitUseCommandHandler;

        // Only End refreshes user data. The flag is already cleared at that point, so subclasses
        // that check it apply this refresh.
        if (command != CommandWaitingType.End)
            return;

        UpdateUserData();
    }
}
