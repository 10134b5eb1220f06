/*
 * Shows one BoostItem per boost type inside a scroll set between two spacers, and keeps the items
 * keyed by type. On creation it fills the scroll, restores the scroll position and subscribes to
 * the user manager's BoostChanged. That event tells the item of each changed type to update. Each
 * item's Repositioned event re-sorts the scroll. Clean saves the position, unsubscribes from
 * BoostChanged and detaches every item handler, so each CreateControls must be matched by a Clean.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public partial class BoostPanelContent : DynamicControl
{
    #region Fields

    private Scroll _scroll;

    /// <summary>
    /// One entry per type: Add throws on a duplicate type, and looking up a type that was never
    /// added throws KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<BoostType, BoostItem> _typeItems = new Dictionary<BoostType, BoostItem>();

    #endregion

    #region Constructors

    public BoostPanelContent() : base("EmptyControlWithBackground")
    {
        _layoutType = LayoutType.Vertical;
    }

    #endregion

    #region Public properties

    public override Point PreferableSize
    {
        get { return new Point(768, 0); }
    }

    #endregion

    #region Public methods

    protected override void CreateControls()
    {
        base.CreateControls();

        _scroll = new Scroll();
        AddChild(new VBorderSpacingControl(12));
        AddChild(_scroll);
        AddChild(new VBorderSpacingControl(7));

        FillContent();
        // Uses the same empty key that Clean saves under, so the scroll returns to where it was at
        // the last Clean.
        _scroll.RestorePosition(string.Empty);

        Core.Game.UserManager.BoostChanged += UserManagerOnBoostChanged;
    }

    public override void Clean()
    {
        if (_scroll != null)
        {
            _scroll.SavePosition(string.Empty);
        }

        // Cleared before base cleanup so that no later call reaches the old scroll through this
        // field.
        _scroll = null;

        base.Clean();

        Core.Game.UserManager.BoostChanged -= UserManagerOnBoostChanged;
        CleanBoostItems();
    }

    #endregion

    #region Private methods

    private void UserManagerOnBoostChanged(UpdateTypes updatetype, List<BoostType> boosttype)
    {
        foreach (var type in boosttype)
        {
            // Every type in the change list must already have an item, or the lookup throws.
            GetBoostItemByType(type).BoostUpdated();
        }
    }

    private void ItemOnRepositioned(BoostItem boostItem)
    {
        SortItems();
    }

    private void AddBoostItem(BoostType boostType, BoostItem item)
    {
        _typeItems.Add(boostType, item);

        item.Repositioned += ItemOnRepositioned;
        _scroll.AddChild(item);
    }

    private void CleanBoostItems()
    {
        foreach (var item in _typeItems.Values)
        {
            // Detaches the handler AddBoostItem attached, so removed items no longer trigger
            // SortItems.
            item.Repositioned -= ItemOnRepositioned;
        }
        _typeItems.Clear();
    }

    private BoostItem GetBoostItemByType(BoostType type)
    {
        return _typeItems[type];
    }

    private void SortItems()
    {
        _scroll.SortChilds((a, b) =>
                           {
                               var at = (a as BoostItem);
                               var bt = (b as BoostItem);

                               // Children that are not BoostItems compare as equal and keep no
                               // defined place relative to the items.
                               if (at == null || bt == null)
                               {
                                   return 0;
                               }

                               // Active items come before inactive ones, and ties are broken by
                               // ordinal name. For example, an active "Wood" sorts before an
                               // inactive "Food", and among active items "Axe" comes before "axe"
                               // because 'A' (65) is less than 'a' (97).
                               return at.IsActive == bt.IsActive
                                          ? String.Compare(at.Name, bt.Name, StringComparison.Ordinal)
                                          : at.IsActive ? -1 : 1;
                           });
    }

    #endregion
}
