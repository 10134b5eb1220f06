/*
 * Shows the shop items of a single item type, taken from the panel's Data, in a scroll and lets
 * the user use one on the current city. CreateControls builds the layout and calls FillList once.
 * FillList rebuilds the scroll from GetResourceItems. A non-money use click sends UseItem to the
 * server and subscribes WaitUseCommandHandler to the plugin's Waiting event. That handler stays
 * subscribed until the first command other than None arrives. No city-change handler is attached,
 * so the list is built once and the panel never closes on its own.
 */
using System;
using System.Collections.Generic;

using Data;
using DictionaryInfo;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Server;

/// <summary>
/// Shop for a single item type given in Data "itemType"; no suitable-item marking.
/// </summary>
public class SimpleResourcesShopPanel : CaptionPanel
{
    private Scroll _scroll;
    private ItemType _currentItemType;

    public SimpleResourcesShopPanel()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Read once when the panel is built; changing Data later does not change the list.
        this._currentItemType = this.Data.Get<ItemType>("itemType");

        this.Caption = Language.ItemsOfResourseReplenishment_Dialog.Win_Name;

        DynamicControl backgroundControl = this.AddChild(new BackgroundControl());

        // верхний отступ
        backgroundControl.AddChild(new VBorderSpacingControl(16));

        // The scroll must exist before FillList runs, since FillList reads its drag position and
        // fills it.
        this._scroll = backgroundControl.AddChild<Scroll>();

        // нижний отступ
        backgroundControl.AddChild(new VBottomBorderSpacingControl(12));

        this.FillList();
    }

    private void FillList()
    {
        // While a use is pending, no buttons are added, so on this first build the scroll stays
        // empty.
        if (BuyableItem.WaitingForUse)
        {
            // for prevent spam clicking
            return;
        }

        List<Item> items = this.GetResourceItems(this._currentItemType);
        // The drag position is saved before CleanChilds and restored after Update, so a rebuild
        // keeps the view where it was.
        Vector2 dragAmount = this._scroll.DragAmount;
        this._scroll.CleanChilds();

        for (int i = 0; i < items.Count; i++)
        {
            ResourceItem btn = new ResourceItem("GameItem");
            btn.SetItem(items[i]);
            // Every button is wired to the same handler; no button is preselected or marked.
            btn.UseClick += UseClickHandler;
            this._scroll.AddChild(btn);
        }

        this._scroll.Update();
        this._scroll.ResetPosition(dragAmount);
    }

    private void UseClickHandler(BaseItem.UseItemData data)
    {
        // Real-money uses make no server call and play no sound here.
        if (data.Money)
        {
            return;
        }

        SoundManager.Instance.PlaySoundByName("apply_subject", "\0");

        Core.Server.Item.UseItem(this.Data.CityId, data.Item.Id);

        // ожидание ответа от сервера
        Server.BasePlugin.Waiting += new Parameter3Handler<string, CommandWaitingType, int>(this.WaitUseCommandHandler);
    }

    private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
    {
        // None notifications are ignored and leave the subscription in place.
        if (command == CommandWaitingType.None)
        {
            return;
        }

        // Unsubscribes on the first non-None command; unlike the other shop, nothing is refreshed
        // afterwards.
        Server.BasePlugin.Waiting -= new Parameter3Handler<string, CommandWaitingType, int>(this.WaitUseCommandHandler);

        if (command != CommandWaitingType.End)
        {
            return;
        }
    }

    private List<Item> GetResourceItems(ItemType type)
    {
        List<Item> items = new List<Item>();

        foreach (KeyValuePair<Int32, Item> pair in Core.Game.Dictionary.Items)
        {
            if (pair.Value.Type != type)
            {
                continue;
            }

            if (pair.Value.IsUseShop == false)
            {
                continue;
            }

            // Real-money items appear only if the user already holds them; other shop items are
            // always listed.
            if (pair.Value.AccessType == ItemAccessTypes.Money && !Core.Game.User.Items.ContainsKey(pair.Value.Id))
            {
                continue;
            }

            items.Add(pair.Value);
        }

        // Sorted by RealMoney here, not by Value as in the other shop.
        items.Sort(delegate(Item it1, Item it2)
        {
            // The subtraction comparer puts lower prices first, e.g. 5 and 20 give -15, so 5 comes
            // first.
            return it1.RealMoney - it2.RealMoney;
        });

        return items;
    }

    /// <summary>
    /// Gold, Silver, Iron, Wood and Food map to their shop item types; any other resource maps to
    /// None.
    /// </summary>
    private static ItemType ConvertToItemType(ResourceType resourceType)
    {
        switch (resourceType)
        {
            case ResourceType.Gold:
                return ItemType.GameResourceGold;
            case ResourceType.Silver:
                return ItemType.GameResourceSilver;
            case ResourceType.Iron:
                return ItemType.GameResourceIron;
            case ResourceType.Wood:
                return ItemType.GameResourceWood;
            case ResourceType.Food:
                return ItemType.GameResourceFood;
            default:
                return ItemType.None;
        }
    }

    /// <summary>
    /// This is the inverse of ConvertToItemType; any other item type maps to ResourceType.None.
    /// </summary>
    private static ResourceType ConvertToResourceType(ItemType itemType)
    {
        switch (itemType)
        {
            case ItemType.GameResourceGold:
                return ResourceType.Gold;
            case ItemType.GameResourceSilver:
                return ResourceType.Silver;
            case ItemType.GameResourceIron:
                return ResourceType.Iron;
            case ItemType.GameResourceWood:
                return ResourceType.Wood;
            case ItemType.GameResourceFood:
                return ResourceType.Food;
            default:
                return ResourceType.None;
        }
    }
}
