/*
 * Shop panel that offers resource items to cover a shortfall, either for a set of units given as
 * an "obtainsList" dictionary or for an "obtains" upgrade repeated "count" times. After the layout
 * is built, UpdateData closes the panel if the city can already pay, and FillList fills the scroll
 * with candidate items, the best fitting item per short resource first. Using an item sends a
 * server request, and when the server reports that the command has ended, UpdateSuitable marks
 * which item now fits best. Whenever the needs are covered, the selection is written back to the
 * panel underneath before going back.
 */
using System;
using System.Collections.Generic;

using Data;
using DictionaryInfo;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Server;

public class ResourcesShopPanel : CaptionPanel
{
    /// <summary>
    /// Holds one ResourceItem row per candidate item; UpdateSuitable reads the rows back from here.
    /// </summary>
    private Scroll _scroll;

    public ResourcesShopPanel()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Removed again in Clean; lets the panel re-check affordability when its city's resources
        // change.
        Core.Game.CityManager.CityChanged += CityChangedHandler;
        this.Caption = Language.ItemsOfResourseReplenishment_Dialog.Win_Name;

        DynamicControl backgroundControl = this.AddChild(new BackgroundControl());

        // верхний отступ
        backgroundControl.AddChild(new VBorderSpacingControl(16));

        backgroundControl.AddChild(new RequiredResourcesBlock());

        this._scroll = backgroundControl.AddChild<Scroll>();

        // нижний отступ
        backgroundControl.AddChild(new VBottomBorderSpacingControl(12));

        // UpdateData may already call PanelManager.Back here when the needs are covered; FillList
        // still runs afterwards.
        this.UpdateData();
        this.FillList();
    }

    /// <summary>
    /// Before going back, hands the current selection to the panel underneath. For a unit list this
    /// is a dictionary from unit id to unit count, stored on the BuildingPanel. For an upgrade it
    /// is the count, stored in PanelManager's previous data, but only when GetUpgradeProblems
    /// reports no remaining price. Every path ends in base.Back.
    /// </summary>
    public override bool Back()
    {
        if (this.Data.Contain("obtainsList"))
        {
            Dictionary<UnitId, RecoveryUnitObtainsData> obtainsList = this.Data.Get<Dictionary<UnitId, RecoveryUnitObtainsData>>("obtainsList");

            if (obtainsList.Count == 0)
            {
                // An empty unit list has nothing to hand back.
                return base.Back();
            }

            if (PanelManager.Instance.PreviousData != null)
            {
                Dictionary<UnitId, int> selectedUnits = new Dictionary<UnitId, int>();

                foreach (KeyValuePair<UnitId, RecoveryUnitObtainsData> pair in obtainsList)
                {
                    selectedUnits.Add(pair.Key, pair.Value.Count);
                }

                // The dictionary goes to the BuildingPanel found by type; PreviousData is only
                // checked for presence.
                PanelManager.Instance.GetPanelByType(typeof (BuildingPanel)).Data.Set("selectedUnits", selectedUnits);
            }
        }

        if (this.Data.Contain("obtains") && this.Data.Contain("count"))
        {
            Condition cond = DataHelper.GetUpgradeProblems(this.Data.CityId, this.Data.Get<Obtains>("obtains"), this.Data.Get<int>("count"));

            // A null condition, or one without prices, means the upgrade can be paid in full.
            if (cond == null || cond.Prices.Count == 0)
            {
                if (PanelManager.Instance.PreviousData == null)
                {
                    return base.Back();
                }
                
                int selectedUnits = this.Data.Get<int>("count"); 

                PanelManager.Instance.PreviousData.Set("selectedUnits", selectedUnits);
            }
        }

        return base.Back();
    }

    public override void Clean()
    {
        base.Clean();
        Core.Game.CityManager.CityChanged -= CityChangedHandler;
    }

    /// <summary>
    /// Change notifications for other cities are ignored.
    /// </summary>
    private void CityChangedHandler(int cityId)
    {
        if (this.Data.CityId != cityId)
        {
            return;
        }

        this.UpdateData();
    }

    /// <summary>
    /// Closes the panel once the city can afford what was requested, passing the selection back the
    /// same way Back does; otherwise the panel stays open.
    /// </summary>
    private void UpdateData()
    {
        if (this.Data.Contain("obtainsList"))
        {
            Dictionary<UnitId, RecoveryUnitObtainsData> obtainsList = this.Data.Get<Dictionary<UnitId, RecoveryUnitObtainsData>>("obtainsList");

            if (obtainsList.Count == 0)
            {
                // An empty unit list closes the panel straight away.
                PanelManager.Back();
                return;
            }

            bool flagBreak = false;
            // Running totals per resource across all units, so a resource shared by several units
            // is checked against the city stock as a whole.
            Dictionary<ResourceType, int> resourceNeeds = new Dictionary<ResourceType, int>();

            foreach (KeyValuePair<UnitId, RecoveryUnitObtainsData> pair in obtainsList)
            {
                foreach (KeyValuePair<ResourceType, int> resourcePair in pair.Value.Resources)
                {
                    if (resourceNeeds.ContainsKey(resourcePair.Key))
                    {
                        resourceNeeds[resourcePair.Key] += resourcePair.Value;
                    }
                    else
                    {
                        resourceNeeds.Add(resourcePair.Key, resourcePair.Value);
                    }

                    // Example: units needing 100 and 50 wood with 120 wood in stock pass after the
                    // first unit (100 ≤ 120) and fail after the second (150 > 120). The panel
                    // therefore stays open.
                    if (resourceNeeds[resourcePair.Key] > DataHelper.GetResourceCount(resourcePair.Key, this.Data.CityId))
                    {
                        flagBreak = true;
                        break;
                    }
                }

                if (flagBreak)
                {
                    break;
                }
            }

            // Reached only when every cumulative need fits the stock.
            if (!flagBreak)
            {
                if (PanelManager.Instance.PreviousData != null)
                {
                    Dictionary<UnitId, int> selectedUnits = new Dictionary<UnitId, int>();

                    foreach (KeyValuePair<UnitId, RecoveryUnitObtainsData> pair in obtainsList)
                    {
                        selectedUnits.Add(pair.Key, pair.Value.Count);
                    }

                    PanelManager.Instance.GetPanelByType(typeof (BuildingPanel)).Data.Set("selectedUnits", selectedUnits);
                }

                PanelManager.Back();
                return;
            }
        }

        if (this.Data.Contain("obtains") && this.Data.Contain("count"))
        {
            Condition cond = DataHelper.GetUpgradeProblems(this.Data.CityId, this.Data.Get<Obtains>("obtains"), this.Data.Get<int>("count"));

            if (cond == null || cond.Prices.Count == 0)
            {
                if (PanelManager.Instance.PreviousData != null)
                {
                    int selectedUnits = this.Data.Get<int>("count");

                    PanelManager.Instance.PreviousData.Set("selectedUnits", selectedUnits);
                }

                PanelManager.Back();
                return;
            }
        }
    }

    /// <summary>
    /// Re-evaluates the rows after an item was used. Money-access rows lose their buy-and-use
    /// button and price. Only the row whose item is the one returned by getSuitableItem is selected
    /// and marked; all other rows are cleared.
    /// </summary>
    private void UpdateSuitable()
    {
        List<ResourceItem> items = this._scroll.GetChilds<ResourceItem>();
        Item suitableItem = this.getSuitableItem();

        foreach (ResourceItem item in items)
        {
            if (item.Item.AccessType == ItemAccessTypes.Money)
            {
                item.BuyAndUseButtonVisible = false;
                item.PriceVisible = false;
            }

            if (item.Item == suitableItem)
            {
                item.Selected = true;
                item.SuitableMarkVisible = true;
            }
            else
            {
                item.Selected = false;
                item.SuitableMarkVisible = false;
            }
        }
    }

    /// <summary>
    /// Picks the single best item for the current shortfall, using the same ordering as the list
    /// builders: suitable picks first, then the remaining items by ascending Value.
    /// </summary>
    private Item getSuitableItem()
    {
        List<Item> suitableItems = new List<Item>();
        List<Item> notSuitableItems = new List<Item>();

        if (this.Data.Contain("obtainsList"))
        {
            Dictionary<UnitId, RecoveryUnitObtainsData> obtainsList = this.Data.Get<Dictionary<UnitId, RecoveryUnitObtainsData>>("obtainsList");

            if (obtainsList.Count == 0)
            {
                PanelManager.Back();
                return null;
            }

            Dictionary<ResourceType, int> resourceNeeds = new Dictionary<ResourceType, int>();

            foreach (KeyValuePair<UnitId, RecoveryUnitObtainsData> pair in obtainsList)
            {
                foreach (KeyValuePair<ResourceType, int> resourcePair in pair.Value.Resources)
                {
                    if (resourceNeeds.ContainsKey(resourcePair.Key))
                    {
                        resourceNeeds[resourcePair.Key] += resourcePair.Value;
                    }
                    else
                    {
                        resourceNeeds.Add(resourcePair.Key, resourcePair.Value);
                    }

                    // A resource whose running total is still covered by stock needs no item.
                    if (resourceNeeds[resourcePair.Key] <= DataHelper.GetResourceCount(resourcePair.Key, this.Data.CityId))
                    {
                        continue;
                    }

                    // A resource with no matching item type cannot be bought here and is skipped.
                    ItemType type = ConvertToItemType(resourcePair.Key);
                    if (type == ItemType.None)
                    {
                        continue;
                    }

                    List<Item> resourceItems = GetResourceItems(type);
                    Item suitableItem = DataHelper.FindSuitableItem(resourceItems, resourcePair.Value - DataHelper.GetResourceCount(resourcePair.Key, this.Data.CityId));
                    resourceItems.Remove(suitableItem);

                    suitableItems.Add(suitableItem);
                    notSuitableItems.AddRange(resourceItems);

                    List<Item> allSuitableItems = new List<Item>();
                    allSuitableItems.AddRange(suitableItems);

                    notSuitableItems.Sort(delegate(Item it1, Item it2)
                    {
                        return it1.Value - it2.Value;
                    });

                    allSuitableItems.AddRange(notSuitableItems);

                    // Returns on the first resource that falls short, so for a unit list only that
                    // resource's items are considered.
                    return allSuitableItems.Count > 0 ? allSuitableItems[0] : null;
                }
            }

            // No shortfall for any resource gives null, which leaves every row unmarked in
            // UpdateSuitable.
            return null;
        }

        // Upgrade case: each resource price that GetUpgradeProblems still reports adds its best
        // fitting item.
        Obtains obtains = this.Data.Get<Obtains>("obtains");
        int count = this.Data.Get<int>("count");

        Condition cond = DataHelper.GetUpgradeProblems(this.Data.CityId, obtains, count);

        if (cond == null)
        {
            return null;
        }

        foreach (PriceBase p in cond.Prices)
        {
            if (p.Type != PriceType.Resource)
            {
                continue;
            }

            ResourcePrice price = (ResourcePrice) p;
            ItemType type = ConvertToItemType(price.ResourceType);
            if (type == ItemType.None)
            {
                continue;
            }

            List<Item> resourceItems = GetResourceItems(type);
            // The shortfall is count times the unit price minus stock. For example, count 3 at 200
            // iron each with 450 iron in stock asks for an item covering 150.
            Item suitableItem = DataHelper.FindSuitableItem(resourceItems, count * price.Value - DataHelper.GetResourceCount(price.ResourceType, this.Data.CityId));
            resourceItems.Remove(suitableItem);

            suitableItems.Add(suitableItem);
            notSuitableItems.AddRange(resourceItems);
        }

        List<Item> allSuitableItemsOut = new List<Item>();
        allSuitableItemsOut.AddRange(suitableItems);

        notSuitableItems.Sort(delegate(Item it1, Item it2)
        {
            return it1.Value - it2.Value;
        });

        allSuitableItemsOut.AddRange(notSuitableItems);

        // The first suitable pick across the reported resources wins. If there is none, the
        // lowest-Value remaining item is returned.
        return allSuitableItemsOut.Count > 0 ? allSuitableItemsOut[0] : null;
    }

    /// <summary>
    /// Rebuilds the scroll from the candidate list while keeping the position the user had scrolled
    /// to.
    /// </summary>
    private void FillList()
    {
        if (BuyableItem.WaitingForUse)
        {
            // for prevent spam clicking
            return;
        }

        List<Item> items = this.Data.Contain("obtainsList") ? this.GetItemsFromObtainsList() : this.GetItems();
        // The drag position is saved before CleanChilds and restored after the rebuild.
        Vector2 dragAmount = this._scroll.DragAmount;
        this._scroll.CleanChilds();
        List<ItemType> suitableItemTypes = new List<ItemType>(4);
        bool isFirst = true;

        foreach (Item item in items)
        {
            ResourceItem btn = new ResourceItem("GameItem");
            btn.SetItem(item);
            // Only the first row is selected, because isFirst becomes false after the first row is
            // processed.
            btn.Selected = isFirst;
            btn.UseClick += UseClickHandler;
            this._scroll.AddChild(btn);

            // Candidates list each resource's suitable item before the rest, so the first row of
            // each item type gets the suitable mark; later rows of that type stay unmarked.
            if (suitableItemTypes.Contains(item.Type))
            {
                continue;
            }

            suitableItemTypes.Add(item.Type);

            btn.SuitableMarkVisible = true;

            isFirst = false;
        }

        this._scroll.Update();
        this._scroll.ResetPosition(dragAmount);
    }

    /// <summary>
    /// Money clicks return without any request. Otherwise the item is used on the server, and the
    /// panel subscribes to the server's waiting notifications for the result.
    /// </summary>
    private void UseClickHandler(BaseItem.UseItemData data)
    {
        if (data.Money)
        {
            return;
        }

        SoundManager.Instance.PlaySoundByName("apply_subject", "\0");

        Core.Server.Item.UseItem(this.Data.CityId, data.Item.Id);

        // ожидание ответа от сервера
        Server.BasePlugin.Waiting += new Parameter3Handler<string, CommandWaitingType, int>(this.WaitUseCommandHandler);
    }

    /// <summary>
    /// None notifications are ignored. The first notification of any other kind unsubscribes this
    /// handler, and only End triggers a refresh.
    /// </summary>
    private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
    {
        if (command == CommandWaitingType.None)
        {
            return;
        }

        Server.BasePlugin.Waiting -= new Parameter3Handler<string, CommandWaitingType, int>(this.WaitUseCommandHandler);

        if (command != CommandWaitingType.End)
        {
            return;
        }

        // The refresh is deferred one frame through Helper.Wait1Frame instead of running inside
        // the notification.
        Helper.Wait1Frame(this.UpdateSuitable);
    }

    /// <summary>
    /// Builds the candidates for a unit list. Needs are summed per item type over all units. Each
    /// type short of city stock puts its best fitting item at the front, and the other items of
    /// those types follow by ascending Value.
    /// </summary>
    private List<Item> GetItemsFromObtainsList()
    {
        Dictionary<ItemType, int> resourceAmount = new Dictionary<ItemType, int>();
        Dictionary<UnitId, RecoveryUnitObtainsData> obtainsList = this.Data.Get<Dictionary<UnitId, RecoveryUnitObtainsData>>("obtainsList");

        foreach (KeyValuePair<UnitId, RecoveryUnitObtainsData> pair in obtainsList)
        {
            foreach (KeyValuePair<ResourceType, int> resPair in pair.Value.Resources)
            {
                if (resourceAmount.ContainsKey(ConvertToItemType(resPair.Key)))
                {
                    resourceAmount[ConvertToItemType(resPair.Key)] += resPair.Value;
                }
                else
                {
                    resourceAmount.Add(ConvertToItemType(resPair.Key), resPair.Value);
                }
            }
        }

        List<Item> suitableItems = new List<Item>();
        List<Item> notSuitableItems = new List<Item>();

        foreach (KeyValuePair<ItemType, int> pair in resourceAmount)
        {
            int count = DataHelper.GetResourceCount(ConvertToResourceType(pair.Key), this.Data.CityId);

            // Example: 150 wood needed with 120 in stock leaves 30, so FindSuitableItem is asked
            // for an item covering 30. With 150 or more in stock, the type is skipped.
            if (pair.Value - count <= 0)
            {
                continue;
            }

            List<Item> resourceItems = GetResourceItems(pair.Key);
            Item suitableItem = DataHelper.FindSuitableItem(resourceItems, pair.Value - count);
            // Removing the pick keeps it from appearing again in the sorted remainder.
            resourceItems.Remove(suitableItem);

            suitableItems.Add(suitableItem);
            notSuitableItems.AddRange(resourceItems);
        }

        List<Item> allSuitableItems = new List<Item>();
        allSuitableItems.AddRange(suitableItems);

        notSuitableItems.Sort(delegate(Item it1, Item it2)
        {
            return it1.Value - it2.Value;
        });

        allSuitableItems.AddRange(notSuitableItems);

        return allSuitableItems;
    }

    /// <summary>
    /// Same ordering for the upgrade case. A null condition gives an empty list and so an empty
    /// scroll.
    /// </summary>
    private List<Item> GetItems()
    {
        Obtains obtains = this.Data.Get<Obtains>("obtains");
        int count = this.Data.Get<int>("count");

        Condition cond = DataHelper.GetUpgradeProblems(this.Data.CityId, obtains, count);

        if (cond == null)
        {
            return new List<Item>();
        }

        List<Item> suitableItems = new List<Item>();
        List<Item> notSuitableItems = new List<Item>();

        foreach (PriceBase p in cond.Prices)
        {
            if (p.Type != PriceType.Resource)
            {
                continue;
            }

            ResourcePrice price = (ResourcePrice) p;
            ItemType type = ConvertToItemType(price.ResourceType);
            if (type == ItemType.None)
            {
                continue;
            }

            List<Item> resourceItems = GetResourceItems(type);
            Item suitableItem = DataHelper.FindSuitableItem(resourceItems, count * price.Value - DataHelper.GetResourceCount(price.ResourceType, this.Data.CityId));
            resourceItems.Remove(suitableItem);

            suitableItems.Add(suitableItem);
            notSuitableItems.AddRange(resourceItems);
        }

        List<Item> allSuitableItems = new List<Item>();
        allSuitableItems.AddRange(suitableItems);

        notSuitableItems.Sort(delegate(Item it1, Item it2)
        {
            return it1.Value - it2.Value;
        });

        allSuitableItems.AddRange(notSuitableItems);

        return allSuitableItems;
    }

    /// <summary>
    /// Collects dictionary items of the given type that are usable in the shop. Money-access items
    /// are kept only when the user already owns one. The result is sorted by ascending Value.
    /// </summary>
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

            if (pair.Value.AccessType == ItemAccessTypes.Money && !Core.Game.User.Items.ContainsKey(pair.Value.Id))
            {
                continue;
            }

            items.Add(pair.Value);
        }

        items.Sort(delegate(Item it1, Item it2)
        {
            return it1.Value - it2.Value;
        });

        return items;
    }

    /// <summary>
    /// Maps the five shop resources to their item types. Any other resource maps to None, which
    /// getSuitableItem and GetItems skip.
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
    /// Inverse of ConvertToItemType, used to read city stock for an aggregated item type; unmapped
    /// types give ResourceType.None.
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
