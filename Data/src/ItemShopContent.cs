/*
 * Scrollable list of item cards for one item group, either the shop's dictionary items or the
 * user's inventory, filtered by the "itemType" value and sorted by SortId. RebuildItems saves the
 * scroll position for the old mode and group, hides and detaches every card, and fills the list
 * again. The fill reuses existing cards or takes them from PoolManager, and then the position
 * saved for the new mode and group is restored. After a shop fill a coroutine adds hidden
 * ShopItems one per frame until more than 60 exist. Each card's use click goes to
 * ItemUseClickHandler, which acts by item type, while visibility changes from the list toggle card
 * content and load icons.
 */
#region

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

#endregion

public class ItemShopContent : DynamicControl
{
    /// <summary>
    /// Cards that already got Update on becoming visible; cleared on every rebuild so each card is
    /// updated once per fill.
    /// </summary>
    private readonly Dictionary<BaseItem, bool> _updatedControls = new Dictionary<BaseItem, bool>();

    private ListBox _list;

    /// <summary>
    /// Sum of the preferred heights of the top and bottom spacers added in CreateControls.
    /// </summary>
    private int _excludeHeight;

    private SpacingControl _messageSpacing;

    private MessageBlock _message;

    /// <summary>
    /// Set while the pre-fill coroutine runs; FillShopItems starts a new one only when this is
    /// null.
    /// </summary>
    private IEnumerator _fillShopCoroutine;

    private bool _isInventory;

    private ItemGroup _group;

    public EmptyHandler CloseItemShop;

    public ItemShopContent() : base("EmptyControlWithBackground")
    {
        _layoutType = LayoutType.Vertical;
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 0); }
    }

    public void RebuildItems(bool isInventory, ItemGroup group, bool forceRebuild = false)
    {
        // The key is the previous mode and group, e.g. "False" plus the group name, saved before
        // they change. It is restored below under the new key, so each mode and group keeps its
        // own scroll offset. CreateControls must have run, since _list is used here.
        _list.SavePosition(_isInventory.ToString() + _group.ToString());
        _isInventory = isInventory;
        _group = group;

        // A running pre-fill is stopped and the field reset so the next shop fill can start a
        // fresh one.
        if (_fillShopCoroutine != null)
        {
            PanelManager.Instance.StopCoroutine(_fillShopCoroutine);
        }

        _fillShopCoroutine = null;

        LockUpdate(true);

        // Emptying this lets every card run Update again when next shown.
        _updatedControls.Clear();

        // Hides every list child, including the empty message, and detaches items from cards.
        HideAll();

        _list.ScrollToPosition(0);

        if (isInventory)
        {
            FillMyItems(group);
        }
        else
        {
            FillShopItems(group);
        }

        LockUpdate(false);

        _list.RestorePosition(_isInventory.ToString() + _group.ToString());
    }

    public override void Clean()
    {
        if (_fillShopCoroutine != null)
        {
            PanelManager.Instance.StopCoroutine(_fillShopCoroutine);
        }

        _fillShopCoroutine = null;

        // Removes the subscription made in CreateControls; cards go back to the pool before base
        // cleanup.
        Core.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;

        SaveItemsToPool();

        base.Clean();
    }

    private void SaveItemsToPool()
    {
        _list.AddChildsToPool<BaseItem>();
        _list.CleanChilds();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        AddChild(new VBorderSpacingControl(11));
        _excludeHeight += GetChild(ChildCount - 1).PreferableSize.Y;

        _list = AddChild<ListBox>();
        // ItemVisibleChangedHandler keeps each card's Background active only while the list
        // reports it visible.
        _list.ItemVisibleChanged += ItemVisibleChangedHandler;
        _list.DisableInvisibleItems = true;

        // сообщения и спейсы
        this._messageSpacing = new SpacingControl(1, 1);
        // The spacer and empty-items message are list children created once and hidden until a
        // fill or inventory change shows them.
        _list.AddChild(_messageSpacing);
        this._messageSpacing.Visible = false;

        _message = new MessageBlock(Language.Items_Store_Dialog.YouDontHaveItemsOfThisCategory);
        _message.IsFlexibleHeight = true;
        _list.AddChild(_message);
        _message.Visible = false;
        // конец сообщения и спейсы

        AddChild(new VBottomBorderSpacingControl(12));
        _excludeHeight += GetChild(ChildCount - 1).PreferableSize.Y;

        _list.DecelerationAmount = 0.7f;
        _list.ListDirection = UIListBox.ListDirection.TopToBottom;

        _list.Anchor = HorizontalAnchor.Center;
        Core.Game.ItemManager.ItemsChanged += ItemsChangedHandler;
    }

    protected virtual void ItemsChangedHandler(UpdateTypes type, List<int> list)
    {
        // Only the inventory view for a selected group reacts, and the cards themselves are not
        // rebuilt here.
        if (!_isInventory)
        {
            return;
        }

        // если не сейчас выбрана группа полностью - ничего не перерисовываем
        if (_group == ItemGroup.Unknown)
        {
            return;
        }

        // сделаем видимость сообщений в зависимости только от инвенторя
        var cnt = 0;
        // Counts the user's items in the current group without the itemType filter used by
        // FillMyItems; e.g. two owned items both outside the group give 0 and show the message.
        foreach (var kv in Core.Game.User.Items)
        {
            var item = Core.Game.Dictionary.Items[kv.Key];

            if (item.ItemGroup != this._group) continue;

            cnt++;
        }

        this._messageSpacing.Visible = cnt == 0;
        this._message.Visible = cnt == 0;

        // и сразу орисуем, если нужно
        if (_message.Visible)
        {
            // A relayout is forced only when the message is visible.
            RectChanged();
        }
        // конец сделаем видимость сообщений в зависимости только от инвенторя
    }

    private void FillShopItems(ItemGroup group)
    {
        // Не заполняем, иначе будет создано разом 152 элемента (2 этажа всех скинов)
        if (group == ItemGroup.Unknown)
        {
            return;
        }

        this._messageSpacing.Visible = false;
        this._message.Visible = false;
        _list.AllowScroll = true;

        // Index of the next existing ShopItem to reuse; cards are reused in list order before new
        // ones are obtained.
        var myItems = 0;

        var children = _list.GetChilds<ShopItem>();
        var skinsType = Data.Get<ItemType>("itemType");

        // Наполняем предметов покупки в список
        var sortedProducts = 0;
        var items = new List<DictionaryInfo.Item>();
        foreach (var kv in Core.Game.Dictionary.Items)
        {
            if (kv.Value.ItemGroup != group) continue;

            // An itemType of Unknown means no type filter.
            if (skinsType != ItemType.Unknown && kv.Value.Type != skinsType) continue;

            // Items with AccessType AllUsers are left out of the shop.
            if (kv.Value.AccessType == ItemAccessTypes.AllUsers) continue;

            items.Add(kv.Value);
        }

        // Ascending SortId: SortId 2 and 5 compare as -3, so 2 comes first.
        items.Sort(delegate (DictionaryInfo.Item def1, DictionaryInfo.Item def2) { return def1.SortId - def2.SortId; });
        for (var i = 0; i < items.Count; i++)
        {
            var item = items[i];

            ShopItem shopItem;
            if (myItems < children.Count)
            {
                // A reused card keeps the UseClick subscription it got when first added.
                shopItem = children[myItems++];
                shopItem.Visible = true;
            }
            else
            {
                shopItem = PoolManager.Instance.GetControl<ShopItem>();
                if (shopItem == null)
                {
                    shopItem = new ShopItem("GameItem");
                }

                // Only newly obtained cards are subscribed here, so this method never gives a card
                // the handler twice.
                shopItem.UseClick += ItemUseClickHandler;
                shopItem.Visible = true;
                _list.AddChild(shopItem);
            }

            // Content may have been switched off by the pre-fill or the visibility handler, so it
            // is turned on again.
            shopItem.InnerContent.gameObject.SetActive(true);
            shopItem.SetItem(item);

            sortedProducts++;
        }

        // At most one pre-fill runs at a time.
        if (_fillShopCoroutine != null)
        {
            return;
        }

        _fillShopCoroutine = FillShopCoroutine();
        PanelManager.Instance.StartCoroutine(_fillShopCoroutine);
    }

    private IEnumerator FillShopCoroutine()
    {
        // Waits one frame, then adds one hidden, inactive ShopItem per frame until the list holds
        // more than 60; after a fill of 20 cards that is 41 more frames. It stops early once the
        // control is no longer created or has no parent panel.
        yield return null;
        while (true)
        {
            var shopItems = _list.GetChilds<ShopItem>();
            if (shopItems.Count > 60)
            {
                break;
            }

            if (!IsCreated || ParentPanel == null)
            {
                yield break;
            }

            var shopItem = PoolManager.Instance.GetControl<ShopItem>();

            if (shopItem == null)
            {
                shopItem = new ShopItem("GameItem");
            }

            shopItem.UseClick += ItemUseClickHandler; 
            shopItem.Visible = false;
            // Panel updates are switched off while the card is added and placed, and switched on
            // again before yielding.
            ParentPanel.AllowUpdate = false;
            _list.AddChild(shopItem);
            shopItem.InnerContent.gameObject.SetActive(false);
            shopItem.SetPositionAndRect(3000, 0, -1, -1, true);
            ParentPanel.AllowUpdate = true;

            yield return null;
        }
        _fillShopCoroutine = null;
        Core.Log("FillShopCoroutine done");
    }

    private void FillMyItems(ItemGroup group)
    {
        if (group == ItemGroup.Unknown) // Не заполняем, иначе будет создано разом 152 элемента (2 этажа всех скинов)
            return;
        var currentItem = 0;
        var fullCount = 0;

        var children = _list.GetChilds<InventoryItem>();

        // Each existing inventory card is cleaned before the list is refilled.
        for (var i = 0; i < children.Count; i++)
        {
            children[i].Clean();
        }

        children.Clear();

        var skinsType = Data.Get<ItemType>("itemType");

        var items = new List<DictionaryInfo.Item>();
        foreach (var userItem in Core.Game.User.Items)
        {
            var item = Core.Game.Dictionary.Items[userItem.Key];

            if (item.ItemGroup != group) continue;

            if (item.Type != skinsType && skinsType != ItemType.Unknown) continue;

            items.Add(item);

            fullCount++;
        }

        // With no matching items the message shows and scrolling is turned off.
        _messageSpacing.Visible = fullCount == 0;
        _message.Visible = fullCount == 0;
        _list.AllowScroll = fullCount != 0;

        if (fullCount == 0)
        {
            return;
        }

        //Сортируем и добавляем шмотки
        items.Sort(delegate (DictionaryInfo.Item def1, DictionaryInfo.Item def2) { return def1.SortId - def2.SortId; });
        for (var i = 0; i < items.Count; i++)
        {
            var item = items[i];

            InventoryItem inventoryItem;
            if (currentItem < children.Count)
            {
                inventoryItem = children[currentItem++];
                inventoryItem.Visible = true;
            }
            else
            {
                inventoryItem = PoolManager.Instance.GetControl<InventoryItem>();
                if (inventoryItem == null)
                {
                    inventoryItem = new InventoryItem("GameItem");
                }

                inventoryItem.UseClick += ItemUseClickHandler;

                _list.AddChild(inventoryItem);
            }

            inventoryItem.InnerContent.gameObject.SetActive(true);

            inventoryItem.SetItem(item);
        }
    }

    private void HideAll()
    {
        for (var i = 0; i < _list.ChildCount; i++)
        {
            var child = _list.GetChild(i);
            child.Visible = false;
            var item = child as BaseItem;
            if (item != null)
            {
                // SetItem(null) detaches each card from ItemsChanged, so hidden cards stop
                // refreshing counts.
                item.SetItem(null);
            }
        }
    }

    protected override void RectChanged()
    {
        base.RectChanged();
    }

    #region Обработка нажатия по кнопке использовать и проверка баланса на операциию

    /// <summary>
    /// Обрабатыает нажатие на кнопку "Использовать" на любом из экземпляров класса BaseItem
    /// </summary>
    private void ItemUseClickHandler(BaseItem.UseItemData data)
    {
        // Null data and clicks flagged with Money are ignored; Result is never set here, so
        // FireUseClick returns false.
        if (data == null || data.Money)
        {
            return;
        }

        SoundManager.Instance.PlaySoundByName("apply_subject");

        switch (data.Item.Type)
        {
            case ItemType.ChangePlayerName:
                PanelManager.Instance.OpenPanel(typeof(ChangePlayerNamePanel), null, -1f);
                break;

            case ItemType.ChangeHeroName:
                PanelManager.ShowHeroChangeName(Core.Game.User.CurrentCityId);
                break;

            case ItemType.ChangeTownName:
                PanelManager.Instance.OpenPanel(typeof(ChangeTownNamePanel), null, -1f);
                break;

            case ItemType.ChangeHeroAppearance:
                PanelManager.ShowHeroChangeView(Core.Game.User.CurrentCityId);
                break;

            case ItemType.ChangePlayerAvatar:
                PanelManager.Instance.OpenPanel(typeof(ChangePlayerAvatarPanel), null, -1f);
                break;

            case ItemType.HeroSkillsReset:

                // Skills are reset through Core.Server.Hero for the current city only after Yes;
                // both buttons call Back.
                PanelManager.OpenAlertDialog(Language.Message.Attention,
                    Language.Message.YouSureYouWantToResetHeroSkills,
                    () =>
                    {
                        Core.Server.Hero.ResetSkills(Core.Game.User.CurrentCityId, false);
                        PanelManager.Back();
                    },
                    Language.Common.Yes,
                    PanelManager.Back, Language.Common.Noo, false);
                break;

            case ItemType.ResourceImmunity:

                // The item's Value is the added amount: with Value 10 and BookmarkQuantity 20 the
                // message shows 10 and 30. The message is built before UseItem is sent.
                var count = Core.Game.Dictionary.Items[data.Item.Id].Value;
                PanelManager.OpenAlertDialog(Language.Message.Attention,
                    string.Format(Language.Message.NumberOfAvailableBookmarksIncreasedBy10NowYouCanSaveUpToNBookmarks, count, Core.Game.User.BookmarkQuantity + count),
                    PanelManager.Back, Language.Common.Close, null, null, false);
                Core.Server.Item.UseItem(1, data.Item.Id);

                break;

            case ItemType.IncreaseInventorySizeBy5:
                // invCount is shown beside the new size that the InventoryUpdate event delivers.
                var invCount = Core.Game.Dictionary.Items[data.Item.Id].Value;
                Core.Server.Item.UseItem(1, data.Item.Id);

                // Each use adds a handler that removes itself on the next InventoryUpdate, so that
                // event shows one dialog for this use.
                ParameterHandler<int> inventoryUpdated = null;
                inventoryUpdated = (inventorySize) =>
                {
                    Core.Server.User.InventoryUpdate -= inventoryUpdated;
                    PanelManager.OpenAlertDialog(Language.Message.Attention,
                        string.Format(Language.Message.NumberOfAvailableSlotsInInventorySuccessfullyExtendedForAnotherNowYouCanUseSlots, invCount, inventorySize),
                        PanelManager.Back, Language.Common.Close, null, null, false);
                };
                Core.Server.User.InventoryUpdate += inventoryUpdated;
                break;

            case ItemType.ChangeClanName:

                // The clan name and emblem items need an alliance and the Leader or SecondLeader
                // role; otherwise an alert shows and nothing is used.
                if (Core.Game.User.Alliance == null)
                {
                    PanelManager.OpenAlertDialog(Language.Message.Attention,
                                                 Language.Message.ToApplyThisItemYouHaveToBeInClanAndBeItsLeader,
                                                 PanelManager.Back,
                                                 Language.Common.Close);
                    return;
                }

                if (Core.Game.User.Alliance != null &&
                    Core.Game.User.AllianceRole != AllianceMemberRoleType.Leader &&
                    Core.Game.User.AllianceRole != AllianceMemberRoleType.SecondLeader)
                {
                    PanelManager.OpenAlertDialog(Language.Message.Attention,
                                                 Language.Message.ToApplyThisItemHasRightOnlyClanLeader,
                                                 PanelManager.Back,
                                                 Language.Common.Close);
                    return;
                }

                var changeAllianceNameData = new PanelData();
                changeAllianceNameData.Set("caption", Language.Alliance_PlayerIn_ChangeName_Screen.Win_Name);
                PanelManager.Instance.OpenPanel(typeof(AllianceChangeNameDialog), changeAllianceNameData, -1f);

                break;

            case ItemType.ChangeClanEmblem:
                if (Core.Game.User.Alliance == null)
                {
                    PanelManager.OpenAlertDialog(Language.Message.Attention,
                                                 Language.Message.ToApplyThisItemYouHaveToBeInClanAndBeItsLeader,
                                                 PanelManager.Back,
                                                 Language.Common.Close);

                    return;
                }

                if (Core.Game.User.Alliance != null &&
                    Core.Game.User.AllianceRole != AllianceMemberRoleType.Leader &&
                    Core.Game.User.AllianceRole != AllianceMemberRoleType.SecondLeader)
                {
                    PanelManager.OpenAlertDialog(Language.Message.Attention,
                                                 Language.Message.ToApplyThisItemHasRightOnlyClanLeader,
                                                 PanelManager.Back,
                                                 Language.Common.Close);
                    return;
                }

                var data2 = new PanelData();
                data2.Set("caption", Language.Alliance_PlayerIn_Dialog.EditClanEmblem);
                // The emblem editor starts from the alliance's current Gerb.
                data2.Set("saveGerb", true);
                data2.Set("gerb", Core.Game.User.Alliance.Gerb);
                PanelManager.Instance.OpenPanel(typeof(AllianceCrestEditDialog), data2, -1f);

                break;

            case ItemType.CastleRelocation:
                // City and item ids are captured now, so the confirmation uses the city current at
                // click time; after Back it sends UseItem only if CheckCityMove passes.
                var cityId = this.Data.CityId;
                var itemId = data.Item.Id;

                PanelManager.OpenAlertDialog(Language.Message.Attention,
                                             Language.Message.YourCityWillBeRelocatedToNewPlaceOnGlobalMapYouSureYouWantToProceedWithRelocating,
                                             () =>
                                             {
                                                 PanelManager.Back();

                                                 if (!Core.Game.CityManager.CheckCityMove(cityId))
                                                 {
                                                     return;
                                                 }

                                                 Core.Server.Item.UseItem(cityId, itemId);
                                             },
                                             Language.Common.Yes,
                                             PanelManager.Back,
                                             Language.Common.Noo,
                                             false);

                break;

            default:
                // Other items, boosts included, go through the same reactivation check as
                // BuyableBoostItem, then UseItem for this control's Data.CityId.
                var boostType = DataHelper.ItemTypeToBoostType(data.Item.Type);
                if (DataHelper.HasToReActiveBoost(data.Item))
                {
                    PanelManager.ShowActivateBoostDialog(data.Item, boostType, () => Core.Server.Item.UseItem(this.Data.CityId, data.Item.Id));
                    return;
                }

                Core.Server.Item.UseItem(this.Data.CityId, data.Item.Id);
                break;
        }
    }

    #endregion

    private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
    {
        // Spacer and message children are not BaseItem and are ignored.
        var card = control as BaseItem;
        if (card == null)
        {
            return;
        }

        // Background follows list visibility; on show the icon loads every time, but Update runs
        // only on the first show since the last rebuild.
        card.InnerContent.gameObject.SetActive(isVisible);

        if (!isVisible)
        {
            return;
        }

        card.LoadImage();

        if (_updatedControls.ContainsKey(card))
        {
            return;
        }

        _updatedControls[card] = true; card.Update();
    }
}
