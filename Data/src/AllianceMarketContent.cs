/*
 * Alliance market variant of the catalog list: _substate 0 selects the market empty-state text and
 * prefab. FillShopItems lists the items the user's alliance market holds with a non-zero count,
 * instead of catalog-flagged dictionary items. Each market key is looked up in the dictionary, and
 * the resulting items are sorted by SortId alone. The ItemsChangedHandler overload here counts
 * non-empty market entries to toggle the empty block and scrolling.
 */
using System;
using System.Collections.Generic;
using Data;

public class AllianceMarketContent : AllianceCatalogContent
{
    public AllianceMarketContent() : base()
    {
        _layoutType = LayoutType.Vertical;
        _substate = 0;
    }

    protected virtual void ItemsChangedHandler(UpdateTypes type, List<int> list)
    {
        int countItems = 0;
        foreach (var pair in Core.Game.User.AllianceMarketItems)
        {
            if (pair.Value.Count == 0)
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

    protected override void FillShopItems()
    {
        _messageSpacing.Visible = false;
        _allianceMarketEmptyBlock.Visible = false;
        _list.AllowScroll = true;
        int countItems = 0;
        var itemList = new List<DictionaryInfo.Item>();
        Braredex.Vikings.Server.API.Dictionary.ItemGroup lastGroup = 0;
        foreach (var pair in Core.Game.User.AllianceMarketItems)
        {
            // The lookup happens before the count check, so each key must exist in
            // Dictionary.Items even when its count is 0.
            var def = Core.Game.Dictionary.Items[pair.Key];
            if (pair.Value.Count == 0)
                continue;
            itemList.Add(def);
        }
        // Without group ordering, a separator appears at every group change, so a group whose
        // items are split by SortId gets more than one header, and group value 0 gets none.
        itemList.Sort((def1, def2) => def1.SortId - def2.SortId);

        for (int i = 0; i < itemList.Count; i++)
        {
            var def = itemList[i];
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
}
