/*
 * Shows one alliance market entry as a buyable list item in one of two substates. The market
 * substate shows a buy button and a price in loyalty points. The catalog substate shows an order
 * button and a price in valour points. Both buttons only open the order panel with the item and a
 * subtype. UpdateState picks the buttons and icon from the substate and the user's alliance role,
 * UpdateUserData reads the stock count from the user's alliance market items, and UpdateData
 * builds an optional block listing the item's chest contents; SetItem subscribes to alliance item
 * changes and Clean unsubscribes.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;

public class AllianceMarketItem : BuyableItem
{
    /// <summary>
    /// Substate values stored in _substate; UpdateState and UpdateUserData branch on them.
    /// </summary>
    public const int MARKET_SUBSTATE = 0;
    public const int CATALOG_SUBSTATE = 1;

    /// <summary>
    /// Images are not loaded automatically. The substate given here stays in use until a
    /// non-negative substate is passed to UpdateState.
    /// </summary>
    public AllianceMarketItem(int substate, string prefabName="GameItem")
        : base(prefabName)
    {
        AutoLoadImage = false;
        _substate = substate;
    }

    private readonly EZData.Property<string> _privateOrderButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> OrderButtonTextProperty
    {
        get { return _privateOrderButtonTextProperty; }
    }

    public string OrderButtonText
    {
        get { return OrderButtonTextProperty.GetValue(); }
        set { OrderButtonTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateOrderButtonVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> OrderButtonVisibleProperty
    {
        get { return _privateOrderButtonVisibleProperty; }
    }

    public bool OrderButtonVisible
    {
        get { return OrderButtonVisibleProperty.GetValue(); }
        set { OrderButtonVisibleProperty.SetValue(value); }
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

    private readonly EZData.Property<string> _privateIconNameProperty = new EZData.Property<string>();
    public EZData.Property<string> IconNameProperty
    {
        get { return _privateIconNameProperty; }
    }

    public string IconName
    {
        get { return IconNameProperty.GetValue(); }
        set { IconNameProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateOrderDisabledProperty = new EZData.Property<bool>();
    public EZData.Property<bool> OrderDisabledProperty
    {
        get { return _privateOrderDisabledProperty; }
    }

    public bool OrderDisabled
    {
        get { return OrderDisabledProperty.GetValue(); }
        set { OrderDisabledProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateInfinityIconVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> InfinityIconVisibleProperty
    {
        get { return _privateInfinityIconVisibleProperty; }
    }

    public bool InfinityIconVisible
    {
        get { return InfinityIconVisibleProperty.GetValue(); }
        set { InfinityIconVisibleProperty.SetValue(value); }
    }

    /// <summary>
    /// Created on the first UpdateData that finds chest items, then only shown or hidden on later
    /// updates.
    /// </summary>
    private ShopItemBonusBlock _bonusBlock;
    private int _substate;

    public override Point PreferableSize
    {
        get
        {
            // The height grows with the visible bonus block minus 6: a block of preferable height
            // 100 gives 768 x 316, and a missing or hidden block gives 768 x 222.
            var h = _bonusBlock != null && _bonusBlock.Visible ? _bonusBlock.PreferableSize.Y - 6 : 0;
            return new Point(768, 222 + h);
        }
    }

    /// <summary>
    /// Opens the order panel with subtype 1; no price or role check is made here.
    /// </summary>
    public void Order()
    {
        SoundManager.Instance.PlaySoundByName("click_base");

        var data = new PanelData();
        data.Set("item", Item);
        data.Set("subtype", 1);
        PanelManager.Instance.OpenPanel(typeof(AllianceMarketOrderPanel), data);
    }

    /// <summary>
    /// Replaces the base Buy entirely, with no money check and no server call; it only opens the
    /// order panel with subtype 4.
    /// </summary>
    public override void Buy()
    {
        SoundManager.Instance.PlaySoundByName("click_base");

        var data = new PanelData();
        data.Set("item", Item);
        data.Set("subtype", 4);
        PanelManager.Instance.OpenPanel(typeof(AllianceMarketOrderPanel), data);
    }

    /// <summary>
    /// Left empty, so the base reaction to a rect change does not run for this item.
    /// </summary>
    protected override void RectChanged()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // State is set after base.CreateControls and before UpdateState, which then applies the
        // buttons for the substate.
        State = 4;

        PriceVisible = true;
        UpdateState();
    }

    protected override void UpdateData()
    {
        base.UpdateData();

        BuyButtonText = Language.Common.Buy;
        OrderButtonText = Language.Common.Procure;
        ItemCountTitile = Language.ClanStore_Dialog.InTheStore;

        // The labels above are set even without an instance, but the bonus block is only touched
        // once Instance exists.
        if (Instance == null)
            return;

        // A null Item counts as having no chest items, so an existing block is hidden.
        var hasChilds = Item != null && Item.ChestItems.Count > 0;

        if (hasChilds)
        {
            LockUpdate(true);

            if (_bonusBlock == null)
            {
                // The spacing control is added only on first creation, just before the block.
                AddChild(new VBorderSpacingControl(220));
                _bonusBlock = new ShopItemBonusBlock();
                AddChild(_bonusBlock);
            }
            else
                _bonusBlock.Visible = true;

            // Old entries are cleared before filling, so repeated updates do not stack rows.
            _bonusBlock.CleanChilds();
            _bonusBlock.FillItems(Item.ChestItems, AutoLoadImage);

            LockUpdate(false);
        }
        else if (_bonusBlock != null)
            _bonusBlock.Visible = false;
    }

    public void UpdateState(int substate=-1)
    {
        // A negative argument (the default) keeps the current substate.
        if (substate >= 0)
            _substate = substate;

        BuyButtonVisible = _substate == MARKET_SUBSTATE;
        IconName = _substate == MARKET_SUBSTATE ? "loyalnost" : "doblest";

        // In the catalog substate, a user who is neither Leader nor Advisor sees neither button
        // and the order is disabled, while a Leader sees the order button. In the market substate
        // the buy button shows and the order button, which mirrors BuyButtonVisible, is hidden.
        if (_substate == CATALOG_SUBSTATE && Core.Game.User.AllianceRole != AllianceMemberRoleType.Leader &&
            Core.Game.User.AllianceRole != AllianceMemberRoleType.Advisor)
        {
            OrderButtonVisible = false;
            OrderDisabled = true;
        }
        else
        {
            OrderButtonVisible = !BuyButtonVisible;
            OrderDisabled = false;
        }
    }

    public override void SetItem(DictionaryInfo.Item item)
    {
        base.SetItem(item);
        // The handler is removed before subscribing, so setting the item twice delivers each change once.
        Core.Game.AllianceManager.AllianceItemsChanged -= AllianceItemsChangedHandler;
        Core.Game.AllianceManager.AllianceItemsChanged += AllianceItemsChangedHandler;
    }

    public override void Clean()
    {
        base.Clean();
        Core.Game.AllianceManager.AllianceItemsChanged -= AllianceItemsChangedHandler;
    }

    /// <summary>
    /// Forwards alliance item changes as an Update, so the shared base handling runs.
    /// </summary>
    private void AllianceItemsChangedHandler(List<int> v)
    {
        ItemsChangedHandler(UpdateTypes.Update, v);
    }

    protected override void UpdateUserData()
    {
        base.UpdateUserData();
        if (Item == null) return;

        // Overwrites the RealMoney price set by the base: the market substate shows loyalty points
        // and any other substate shows valour points.
        Price = Helper.FormatNumberWithSeparator(_substate == MARKET_SUBSTATE ? Item.LoyaltyPoints : Item.ValourPoints);

        // Reset first, so an item missing from the user's alliance market shows count 0 with the
        // number visible.
        InfinityIconVisible = false;
        CountNumberVisible = !InfinityIconVisible;

        if (Core.Game.User.AllianceMarketItems.ContainsKey(Item.Id))
        {
            Count = Core.Game.User.AllianceMarketItems[Item.Id].Count;
            // A negative count shows the infinity icon and hides the number; for example -1 hides
            // the number, while 5 shows it.
            InfinityIconVisible = Count < 0;
        }
        else Count = 0;

        CountNumberVisible = !InfinityIconVisible;
    }

    private void RemoveFromList()
    {
        // Acts only while attached to a parent; the Clean after removal also drops the alliance
        // items subscription.
        if (Parent != null)
        {
            Parent.RemoveChild(this);
            Clean();
        }
    }
}
