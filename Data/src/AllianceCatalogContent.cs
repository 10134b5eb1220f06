/*
 * Builds a vertical alliance shop list from a top bar, a scrolling ListBox and bottom spacing,
 * filled with every dictionary item flagged for the alliance catalog. FillShopItems sorts those
 * items, inserts a separator block at each item-group change and adds one AllianceMarketItem per
 * item. ItemsChangedHandler then shows an empty-state block when no item qualifies, and
 * RectChanged centers that block vertically using _excludeHeight. Subclasses reuse the layout by
 * overriding FillShopItems and setting _substate, which picks the empty-state text and prefab. The
 * control listens to AllianceChanged while alive; Clean unsubscribes and returns list items to a
 * pool.
 */
using System.Collections.Generic;

public class AllianceCatalogContent : DynamicControl
{
    protected ListBox _list;
    /// <summary>
    /// Mode flag read when the top bar, empty block and items are built: 1 here, while 0 selects
    /// the procure-from-catalogue message and the market empty-block prefab.
    /// </summary>
    protected int _substate;
    /// <summary>
    /// Sum of the top and bottom border spacer heights, subtracted from the widget height when
    /// centering the empty block.
    /// </summary>
    protected int _excludeHeight;
    /// <summary>
    /// Spacer placed first in the list and hidden unless the list is empty; RectChanged sets its
    /// height to push the empty block to the middle.
    /// </summary>
    protected SpacingControl _messageSpacing;
    protected AllianceMarketEmptyBlock _allianceMarketEmptyBlock;
    AllianceMarketTopBarBlock _topBar;

    public AllianceCatalogContent(string prefabName = "EmptyControlWithBackground") : base("EmptyControlWithBackground")
    {
        _layoutType = LayoutType.Vertical;
        _substate = 1;
    }
    public override Point PreferableSize
    {
        get { return new Point(768, 0); }
    }

    public override void Clean()
    {
        Core.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
        // Hands the list's BaseItem children to the pool before the list's children are cleared.
        SaveItemsToPool();
        base.Clean();
    }

    void SaveItemsToPool()
    {
        _list.AddChildsToPool<BaseItem>();
        _list.CleanChilds();
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        AddChild(new VBorderSpacingControl(13));
        _excludeHeight += GetChild(ChildCount - 1).PreferableSize.Y;
        _topBar = new AllianceMarketTopBarBlock(_substate);
        AddChild(_topBar);
        AddChild(new VBorderSpacingControl(2));
        _list = AddChild<ListBox>();
        _list.ItemVisibleChanged += ItemVisibleChangedHandler;
        _list.DisableInvisibleItems = true;
        _messageSpacing = new SpacingControl(1, 1);
        _list.AddChild(_messageSpacing);
        _messageSpacing.Visible = false;
        _allianceMarketEmptyBlock =
            new AllianceMarketEmptyBlock(_substate == 0
                                             ? Language.ClanStore_Dialog
                                                       .AtTheMomentThereAreNoAvailableItemsButYouCanProcureThemFromTheItemCatalogue
                                             : Language.ClanStore_Dialog.NoItemsAvailableAtTheMoment,
                                         _substate == 0 ? "AlliancePanel/AllianceMarket/AllianceMarketEmptyBlock" : string.Empty);
        _allianceMarketEmptyBlock.IsFlexibleHeight = true;
        _list.AddChild(_allianceMarketEmptyBlock);
        _allianceMarketEmptyBlock.Visible = false;
        AddChild(new VBottomBorderSpacingControl(12));
        _excludeHeight += GetChild(ChildCount - 1).PreferableSize.Y;
        _list.DecelerationAmount = 0.7f;
        _list.ListDirection = UIListBox.ListDirection.TopToBottom;
        _list.Anchor = HorizontalAnchor.Center;
        Core.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
        // Items are added first so the empty-state check right after runs against the filled list.
        FillShopItems();
        ItemsChangedHandler();
    }

    protected virtual void ItemsChangedHandler()
    {
        int countItems = 0;
        foreach (var pair in Core.Game.Dictionary.Items)
        {
            if (!pair.Value.IsInAllianceCatalog)
                continue;
            countItems++;
        }

        _messageSpacing.Visible = countItems == 0;
        _allianceMarketEmptyBlock.Visible = countItems == 0;
        _list.AllowScroll = countItems > 0;

        if (_allianceMarketEmptyBlock.Visible)
        {
            RectChanged();
        }
    }

    protected virtual void FillShopItems()
    {
        _messageSpacing.Visible = false;
        _allianceMarketEmptyBlock.Visible = false;
        _list.AllowScroll = true;
        int countItems = 0;
        var itemList = new List<DictionaryInfo.Item>();
        Braredex.Vikings.Server.API.Dictionary.ItemGroup lastGroup = 0;
        foreach (var pair in Core.Game.Dictionary.Items)
        {
            if (!pair.Value.IsInAllianceCatalog)
                continue;
            itemList.Add(pair.Value);
        }
        // Same group sorts by ascending SortId; different groups sort by descending group value,
        // so items of group 3 come before items of group 1.
        itemList.Sort((def1, def2) =>
        {
            if (def1.ItemGroup == def2.ItemGroup)
            {
                return def1.SortId - def2.SortId;
            }
            return (int)def2.ItemGroup - (int)def1.ItemGroup;
        });

        for (int i = 0; i < itemList.Count; i++)
        {
            var def = itemList[i];
            // lastGroup starts at 0, so a group whose value is 0 gets no header; every other group
            // gets a separator plus a 3-pixel spacer before its first item.
            if (lastGroup != itemList[i].ItemGroup)
            {
                lastGroup = itemList[i].ItemGroup;
                var allianceMarketSeparatorBlock = new AllianceMarketSeparatorBlock(lastGroup);
                allianceMarketSeparatorBlock.Visible = true;
                _list.AddChild(allianceMarketSeparatorBlock);
                _list.AddChild(new VBorderSpacingControl(3));
            }

            var allianceMarketItem = new AllianceMarketItem(_substate, "GameItem");
            allianceMarketItem.Visible = true;
            _list.AddChild(allianceMarketItem);
            allianceMarketItem.SetItem(def);
            countItems++;
        }
    }

    protected override void RectChanged()
    {
        base.RectChanged();
        if (!_allianceMarketEmptyBlock.Visible)
            return;
        var preferableSize = _allianceMarketEmptyBlock.PreferableSize;
        // Example: height 700, _excludeHeight 25 and an empty block 200 high give (700 - 25) / 2 =
        // 337 in integer math, minus 100 = 237 for the spacer.
        int _calcHeight = UIWidget.height - _excludeHeight;
        _calcHeight /= 2;
        _calcHeight -= preferableSize.Y / 2;
        _messageSpacing.Size.Y = _calcHeight;
    }

    void AllianceChangedHandler(UpdateTypes v)
    {
        // A Remove update closes every open panel, this one included.
        if (v == UpdateTypes.Remove)
        {
            PanelManager.CloseAll();
        }
    }

    void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
    {
        // Images load only when an item turns visible; turning invisible does nothing here.
        var baseItem = control as BaseItem;
        if (baseItem == null)
            return;
        if (isVisible)
        {
            baseItem.LoadImage();
        }
    }
}
