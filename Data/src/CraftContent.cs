/*
 * Switches the forge craft view between a list of five equipment categories and a single item
 * block for one chosen category. Picking a category, by click or through SelectTab, tears the list
 * down and builds the item block. While tab 2 is selected, Back from the caption rebuilds the
 * list, or leaves the panel if no item block is open. While the list is shown, craft queue changes
 * add progress to the matching category or clear progress from all of them. Which of
 * _activeCraftItemsBlock and _categories is non-null tells the two modes apart.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class CraftContent : DynamicControl
{
    /// <summary>
    /// Non-null only while a single category's items are shown.
    /// </summary>
    private CraftItemsBlock _activeCraftItemsBlock;
    /// <summary>
    /// Non-null only while the category list is shown.
    /// </summary>
    private List<CraftItemsCategory> _categories;
    private DynamicControl _layout;
    private CraftItemsBlock _lastTab;
    private Scroll _scroll;
    private CaptionPanel _captionPanel;
    private TabControl _tab;
    public CraftContent(CaptionPanel captionPanel, TabControl tab) : base("EmptyControlWithBackground")
    {
        _captionPanel = captionPanel;
        _tab = tab;
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 0); }
    }

    public override void Clean()
    {
        Core.Game.CraftManager.CraftChanged -= CraftManagerOnCraftChanged;
        _tab.Changed -= TabOnChanged;
        RemoveCategories();
        RemoveCategory();
        base.Clean();
    }

    public  void SelectTab(ProtectionType type)
    {
        CategoryOnChangeCategoryEvent(type);
    }

    private void BackClick()
    {
        // With no item block open, Back unhooks the caption handlers and leaves the panel;
        // otherwise it returns to the category list.
        if (_activeCraftItemsBlock == null)
        {
            _captionPanel.CaptionControl.BackClickEvent -= BackClick;
            _captionPanel.CaptionControl.CloseClickEvent -= CloseClick;
            PanelManager.Back();
        }
        else
        {
            RemoveCategory();
            AddCategories();
            _captionPanel.BackOnClose = false;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        AddCategories();
        Core.Game.CraftManager.CraftChanged += CraftManagerOnCraftChanged;
        _tab.Changed += TabOnChanged;
    }

    private void TabOnChanged()
    {
        // Back and close handlers are attached only while tab 2 is selected, so they do not fire
        // for the other tabs.
        if(_tab.SelectedIndex == 2)
        {
            _captionPanel.CaptionControl.BackClickEvent += BackClick;
            _captionPanel.CaptionControl.CloseClickEvent += CloseClick;
        }
        else
        {
            _captionPanel.CaptionControl.BackClickEvent -= BackClick;
            _captionPanel.CaptionControl.CloseClickEvent -= CloseClick;
        }
    }

    private void CloseClick()
    {
        _captionPanel.CaptionControl.BackClickEvent -= BackClick;
        _captionPanel.CaptionControl.CloseClickEvent -= CloseClick;
        PanelManager.CloseAll();
    }

    private void AddCategory(CraftItemsCategory category)
    {
        _categories.Add(category);
        _scroll.AddChild(category);
        // Each category is followed by a 2-unit spacer inside the scroll.
        _scroll.AddChild(new VBorderSpacingControl(2));

        category.ChangeCategoryEvent += CategoryOnChangeCategoryEvent;
    }

    private void RemoveCategories()
    {
        if (_categories == null)
        {
            return;
        }

        for (int i = 0; i < _categories.Count; i++)
        {
            _scroll.RemoveChild(_categories[i]);
            _categories[i].ChangeCategoryEvent -= CategoryOnChangeCategoryEvent;
            _categories[i].Clean();
        }

        // Clearing the scroll and then this control's own children also removes the top spacer and
        // the scroll itself, so AddCategories can rebuild from nothing.
        _scroll.CleanChilds();
        _categories = null;
        _scroll = null;
        CleanChilds();
        Update();
    }

    private void AddCategories()
    {
        // List mode: a 15-unit spacer, a new scroll and a fresh category list.
        AddChild(new VBorderSpacingControl(15));
        _scroll = new Scroll();
        _categories = new List<CraftItemsCategory>();

        AddChild(_scroll);

        AddCategory(new CraftItemsCategory(ProtectionType.Helmet, Language.Forge_Dialog.SubTab_Helmets));
        AddCategory(new CraftItemsCategory(ProtectionType.Armor, Language.Forge_Dialog.SubTab_Armors));
        AddCategory(new CraftItemsCategory(ProtectionType.Weapon, Language.Forge_Dialog.SubTab_Weapon));
        AddCategory(new CraftItemsCategory(ProtectionType.Boots, Language.Forge_Dialog.SubTab_Boots));
        AddCategory(new CraftItemsCategory(ProtectionType.Gloves, Language.Forge_Dialog.SubTab_Gloves));
        // Replays every queued craft through the change handler so that categories show crafts
        // already in progress.
        CheckCraft();
        Update();
    }

    private void AddCategory(ProtectionType protectionType)
    {
        // Item mode: a 15-unit spacer followed by the item block for the given protection type.
        AddChild(new VBorderSpacingControl(15));
        _activeCraftItemsBlock = new CraftItemsBlock(protectionType);

        AddChild(_activeCraftItemsBlock);
        Update();
    }

    private void RemoveCategory()
    {
        if (_activeCraftItemsBlock == null)
        {
            return;
        }

        RemoveChild(_activeCraftItemsBlock);
        _activeCraftItemsBlock.Clean();
        // Also drops the spacer that was added in front of the item block.
        CleanChilds();
        _activeCraftItemsBlock = null;
        Update();
    }

    private void CategoryOnChangeCategoryEvent(ProtectionType protectionType)
    {
        // Both removals return early for whichever mode is inactive, so this works from the list
        // or from another item view.
        RemoveCategories();
        RemoveCategory();
        AddCategory(protectionType);
    }

    private void CheckCraft()
    {
        foreach (KeyValuePair<int, Data.CraftData> keyValuePair in Core.Game.User.CraftQueue)
        {
            CraftManagerOnCraftChanged(UpdateTypes.Add, keyValuePair.Key);
        }
    }

    private void CraftManagerOnCraftChanged(UpdateTypes type, int key)
    {
        // Craft updates matter only in list mode; in item mode, or before the list exists, they
        // are dropped.
        if (_activeCraftItemsBlock != null ||
            _categories == null)
        {
            return;
        }

        switch (type)
        {
            case UpdateTypes.Add:
                CraftItemsCategory category = null;
                Data.CraftData data = Core.Game.User.CraftQueue[key];
                DictionaryInfo.Armor armor = Core.Game.Dictionary.Armors[data.Id];

                // Finds the category whose type matches the crafted armor's protection type; a
                // craft with no matching category is ignored.
                for (int i = 0; i < _categories.Count; i++)
                {
                    if (_categories[i].CategoryType != armor.ProtectionType)
                    {
                        continue;
                    }

                    category = _categories[i];
                }

                if (category == null)
                {
                    return;
                }

                category.AddProgress(data);

                // Scroll position and layout are refreshed after the content changed.
                _scroll.UpdatePosition();
                _scroll.Update();
                break;
            case UpdateTypes.Remove:
                for (int i = 0; i < _categories.Count; i++)
                {
                    // Remove carries no category, so progress is cleared from every category.
                    _categories[i].RemoveProgress();
                }
                _scroll.UpdatePosition();
                _scroll.Update();
                break;
        }
    }
}
