/*
 * Fills a scroll list with a CraftArmorItem for each armor of one protection type. Entries the
 * hero can already build come first, and a progress block is shown at the top while a craft is
 * queued. It subscribes to the craft manager's craft and material events in CreateControls and
 * unsubscribes in Clean. The scroll's visibility callback builds or drops each item's detail view,
 * so only visible entries hold one. Scroll position is saved and restored under the protection
 * type's name.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;

public class CraftItemsBlock : BaseBlock
{
    /// <summary>
    /// Filters which armors are listed and names the saved scroll position.
    /// </summary>
    public readonly ProtectionType ProtectionType;

    private Scroll _scroll;
    private Data.CraftData _craftData;
    private CraftArmorProgressBlock _armorProgress;
    private DynamicControl _progressContainer;

    /// <summary>
    /// Every listed item, refreshed on material changes; cleared whenever the scroll children are
    /// cleaned.
    /// </summary>
    private readonly List<CraftArmorItem> _items = new List<CraftArmorItem>();

    public CraftItemsBlock(ProtectionType type) : base("EmptyControl")
    {
        ProtectionType = type;
    }

    public override Point PreferableSize
    {
        get
        {
            return new Point(768, 0);
        }
    }

    public override void Clean()
    {
        // Position is saved before the scroll reference is dropped so CreateControls can restore
        // it later.
        if (_scroll != null)
            _scroll.SavePosition(ProtectionType.ToString());

        _scroll = null;

        base.Clean();

        Core.Game.CraftManager.CraftChanged -= CraftManagerOnCraftChanged;
        Core.Game.CraftManager.MaterialChanged -= CraftManagerOnMaterialChanged;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        UnityEngine.Debug.Log(Parent);

        _scroll = new Scroll();
        // Zero-size container placed first in the scroll.
        _progressContainer = new DynamicControl(null);
        _progressContainer.SetRect(0, 0);
        _progressContainer.Update();

        AddChild(new VBorderSpacingControl(11));
        AddChild(_scroll);
        _scroll.ItemVisibleChanged += ItemVisibleChangedHandler;
        // Items scrolled out of view are disabled; ItemVisibleChangedHandler creates or removes
        // their detail views.
        _scroll.DisableInvisibleItems = true;

        _scroll.AddChild(_progressContainer);

        AddChild(new VBorderSpacingControl(11));

        Core.Game.CraftManager.CraftChanged += CraftManagerOnCraftChanged;
        Core.Game.CraftManager.MaterialChanged += CraftManagerOnMaterialChanged;

        _scroll.Update();

        // CheckCraft replays each queued craft as an Add, and Add itself rebuilds the list.
        // FillItems runs here only for an empty queue, so the list is not built twice.
        CheckCraft();
        if (Core.Game.User.CraftQueue.Count == 0)
            FillItems();

        _scroll.RestorePosition(ProtectionType.ToString());

        Update();
    }

    private void CraftManagerOnMaterialChanged()
    {
        // Items are refreshed even after Clean, since _items is not cleared there; only the scroll
        // steps need a live scroll.
        for (var i = 0; i < _items.Count; i++)
            _items[i].UpdateItem();

        if (_scroll == null)
            return;

        _scroll.Update();
        _scroll.UpdatePosition();
    }

    private void CheckCraft()
    {
        foreach (var kvp in Core.Game.User.CraftQueue)
            CraftManagerOnCraftChanged(UpdateTypes.Add, kvp.Key);
    }

    private void CraftManagerOnCraftChanged(UpdateTypes type, int data)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                // The list is rebuilt and the progress block inserted at index 0 so it sits above
                // all items; data is the key into CraftQueue.
                clearScroll();
                FillItems();

                _craftData = Core.Game.User.CraftQueue[data];

                _armorProgress = new CraftArmorProgressBlock(_craftData);
                _scroll.AddChild(_armorProgress, 0);

                _scroll.UpdatePosition();
                _scroll.Update();
                break;
            case UpdateTypes.Remove:
                // Remove drops only the progress block and leaves the item list as it is.
                if (_armorProgress != null)
                {
                    _scroll.RemoveChild(_armorProgress);

                    _armorProgress.Clean();

                    _scroll.Update();
                    _scroll.UpdatePosition();
                }
                break;
        }

    }

    private void clearScroll()
    {
        _scroll.CleanChilds();
        _items.Clear();
    }

    private void FillItems()
    {
        var completedItems = new List<CraftArmorItem>();
        var problemItems = new List<CraftArmorItem>();

        var heroLevel = Core.Game.User.CurrentCity.Hero.Level;

        foreach (var kvp in Core.Game.Dictionary.Armors)
        {
            if (kvp.Value.ProtectionType != ProtectionType)
                continue;

            var item = new CraftArmorItem(kvp.Value);
            // An item counts as completed only if every slot is filled and its level does not
            // exceed the hero's; anything else goes to problemItems.
            if (item.AllMaterialsEnabled && item.Level <= heroLevel)
                completedItems.Add(item);
            else
                problemItems.Add(item);

            _items.Add(item);
        }

        // Both groups are sorted by ascending level. Completed items are added in reverse, so e.g.
        // levels 3, 5, 8 show as 8, 5, 3, followed by problem levels 4, 9.
        completedItems.Sort((it1, it2) => it1.Level - it2.Level);

        problemItems.Sort((it1, it2) => it1.Level - it2.Level);

        for (var i = completedItems.Count - 1; i >= 0; i--)
            _scroll.AddChild(completedItems[i]);

        for (var i = 0; i < problemItems.Count; i++)
            _scroll.AddChild(problemItems[i]);

        _scroll.Update();
    }

    private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
    {
        var item = control as CraftArmorItem;

        // Ignores scroll children that are not armor items, such as the progress container or
        // progress block.
        if (item == null)
            return;

        if (isVisible)
            item.Create();
        else
            item.Remove();
    }
}
