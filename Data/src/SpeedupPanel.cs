/*
 * Base panel for speeding up a timed queue with items. CreateControls builds a background holding
 * a subclass-supplied block and a scroll, then fills the scroll with one pooled ResourceItem per
 * eligible skip item, putting the best match for the remaining time first. Subclasses supply
 * RemainingTime, the block and the item use handler, and they call UpdateScroll when their server
 * reports a speedup so the suitable mark moves. Each frame, the panel closes its parent once the
 * remaining time reaches zero.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using UnityEngine;

public abstract class SpeedupPanel : CaptionPanel
{
    protected DynamicControl _background;
    protected Scroll _scroll;
    /// <summary>
    /// Chooses march skip items over building skip items in both item lists, so it must be set
    /// before FillList runs.
    /// </summary>
    protected bool _isMarch;
    private bool _isBack;

    protected abstract float RemainingTime { get; }

    protected override void CreateControls()
    {
        base.CreateControls();

        _background = new BackgroundControl();
        AddChild(_background);

        _background.AddChild(new VBorderSpacingControl(16));

        // Runs before FillList, so a subclass can set _isMarch here.
        AddSpeedupBlock();

        //ADD SCROLL
        _scroll = new Scroll();
        _background.AddChild(_scroll);

        _background.AddChild(new VBottomBorderSpacingControl(12));

        //FILL SPEEDUP LIST
        Caption = Language.SpeedUpProcess_Dialog.Win_Name;

        FillList();
    }

    public override void Clean()
    {
        SaveItemsToPool();

        base.Clean();
    }

    protected abstract void AddSpeedupBlock();

    protected void UpdateScroll()
    {
        UpdateSuitable();
    }

    private void UpdateSuitable()
    {
        // Moves the selection and the suitable mark to the item that the current remaining time
        // calls for. Paid items also lose their buy-and-use button and price.
        var items = _scroll.GetChilds<ResourceItem>();
        var suitableItem = getSuitableItem();
        items.ForEach(
        item =>
        {
            if (item.Item.AccessType == ItemAccessTypes.Paid)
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
        });
    }

    private DictionaryInfo.Item getSuitableItem()
    {
        var filteredItems = new List<DictionaryInfo.Item>();
        foreach (var pair in Core.Game.Dictionary.Items)
        {
            // Keeps only the skip type that matches the panel, and keeps paid items only when the
            // user's items contain their id.
            if (_isMarch && pair.Value.Type != ItemType.SkipMarch)
            {
                continue;
            }
            if (!_isMarch && pair.Value.Type != ItemType.SkipBuilding) 
            {
                continue; 
            }
            if (pair.Value.AccessType == ItemAccessTypes.Paid)
            {
                if (!Core.Game.User.Items.ContainsKey(pair.Value.Id))
                {
                    continue; 
                }
            }
            filteredItems.Add(pair.Value);
        }
        var suitableItem = DataHelper.FindSuitableItem(filteredItems, RemainingTime);
        filteredItems.Remove(suitableItem);
        filteredItems.Sort((def1, def2) => def1.SortId - def2.SortId);
        var result = new List<DictionaryInfo.Item>();
        result.Add(suitableItem);
        result.AddRange(filteredItems);
        // The found item is always at index 0, so this returns whatever FindSuitableItem returned.
        return result.Count > 0 ? result[0] : null;
    }

    private void FillList()
    {
        // Updates are locked while the list is rebuilt, and the scroll is updated once at the end.
        LockUpdate(true);
        SaveItemsToPool();

        var items = GetSpeedupList();
        // Only the first item, the suitable one, starts selected.
        var selected = true;
        foreach (var item in items)
        {
            // Reuses a pooled control when the pool has one and creates one otherwise. Each item
            // is followed by a spacing control of size (0, 3, 0).
            var itemControl = PoolManager.Instance.GetControl<ResourceItem>();
            if (itemControl == null)
            {
                itemControl = new ResourceItem("GameItem");
            }
            itemControl.SetItem(item);
            itemControl.Selected = selected;
            itemControl.UseClick += UseClickHandler;
            _scroll.AddChild(itemControl);

            var spacingControl = PoolManager.Instance.GetControl<SpacingControl>();
            if (spacingControl == null)
            {
                spacingControl = new SpacingControl(0, 0);
            }
            spacingControl.Size = new Point(0, 3, 0);

            _scroll.AddChild(spacingControl);

            selected = false;
        }

        LockUpdate(false);
        _scroll.Update();
    }

    protected abstract void UseClickHandler(BaseItem.UseItemData data);

    private void SaveItemsToPool()
    {
        _scroll.AddChildsToPool<BaseItem>();
        _scroll.CleanChilds();
    }

    private List<DictionaryInfo.Item> GetSpeedupList()
    {
        var filteredItems = new List<DictionaryInfo.Item>();
        foreach (var pair in Core.Game.Dictionary.Items)
        {
            if (_isMarch && pair.Value.Type != ItemType.SkipMarch)
            {
                continue;
            }
            if (!_isMarch && pair.Value.Type != ItemType.SkipBuilding) 
            {
                continue; 
            }
            if (pair.Value.AccessType == ItemAccessTypes.Paid)
            {
                if (!Core.Game.User.Items.ContainsKey(pair.Value.Id))
                {
                    continue; 
                }
            }

            filteredItems.Add(pair.Value);
        }
        var suitableItem = DataHelper.FindSuitableItem(filteredItems, RemainingTime);
        filteredItems.Remove(suitableItem);
        // Items other than the suitable one are sorted by ascending SortId. For SortIds 5 and 2
        // the comparer returns 3, which puts 2 first.
        filteredItems.Sort((def1, def2) => def1.SortId - def2.SortId);
        var result = new List<DictionaryInfo.Item>();
        result.Add(suitableItem);
        result.AddRange(filteredItems);
        return result;
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        if (IsCleaning)
        {
            return;
        }
        if (!Core.Game.IsStarted)
        {
            return;
        }
        // RemainingTime is 0 when the queue data is missing, so a finished or removed queue also
        // closes the panel.
        if (!Mathf.Approximately(RemainingTime, 0f) || IsCleaning)
        {
            return;
        }
        PanelManager.Close(ParentPanel);
    }
}
