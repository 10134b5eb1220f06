/*
 * Form for changing the alliance name and tag, either plainly with Apply or with Buy and Apply.
 * Buy and Apply first checks the user's money against the price of the first TAG item in the game
 * dictionary, then passes a true flag to the server call. CreateControls looks up that item, and
 * only when it exists does it enable the buttons, fill the labels and inputs and subscribe to item
 * changes. ItemsChangedHandler keeps the shown item count current, and Clean removes that
 * subscription. Every failed check opens an alert and returns without contacting the server.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllianceChangeNameDialogContent : AllianceChangeInfoControl
{
    /// <summary>
    /// The user's own stack of the TAG item; null when the user has none, and reread on every item
    /// change.
    /// </summary>
    private Data.ItemData _item;
    /// <summary>
    /// The dictionary entry of type TAG found in CreateControls; it stays null when the dictionary
    /// has none, which leaves the form disabled.
    /// </summary>
    private DictionaryInfo.Item _dictionaryItem;
    private readonly EZData.Property<string> _allianceTagTitleProperty = new EZData.Property<string>();
    public EZData.Property<string> AllianceTagTitleProperty { get { return _allianceTagTitleProperty; } }
    public string AllianceTagTitle { get { return AllianceTagTitleProperty.GetValue(); } set { AllianceTagTitleProperty.SetValue(value); } }
    
    private readonly EZData.Property<string> _allianceTagHelpTextProperty = new EZData.Property<string>();
    public EZData.Property<string> AllianceTagHelpTextProperty { get { return _allianceTagHelpTextProperty; } }
    public string AllianceTagHelpText { get { return AllianceTagHelpTextProperty.GetValue(); } set { AllianceTagHelpTextProperty.SetValue(value); } }
    
    private readonly EZData.Property<string> _tagInputTextProperty = new EZData.Property<string>();
    public EZData.Property<string> TagInputTextProperty { get { return _tagInputTextProperty; } }
    public string TagInputText { get { return TagInputTextProperty.GetValue(); } set { TagInputTextProperty.SetValue(value); } }
    
    private readonly EZData.Property<string> _allianceNameTitleProperty = new EZData.Property<string>();
    public EZData.Property<string> AllianceNameTitleProperty { get { return _allianceNameTitleProperty; } }
    public string AllianceNameTitle { get { return AllianceNameTitleProperty.GetValue(); } set { AllianceNameTitleProperty.SetValue(value); } }
    
    private readonly EZData.Property<string> _nameInputTextProperty = new EZData.Property<string>();
    public EZData.Property<string> NameInputTextProperty { get { return _nameInputTextProperty; } }
    public string NameInputText { get { return NameInputTextProperty.GetValue(); } set { NameInputTextProperty.SetValue(value); } }
    
    private readonly EZData.Property<string> _itemCountProperty = new EZData.Property<string>();
    public EZData.Property<string> ItemCountProperty { get { return _itemCountProperty; } }
    public string ItemCount { get { return ItemCountProperty.GetValue(); } set { ItemCountProperty.SetValue(value); } }
    
    private readonly EZData.Property<string> _itemBlockTextProperty = new EZData.Property<string>();
    public EZData.Property<string> ItemBlockTextProperty { get { return _itemBlockTextProperty; } }
    public string ItemBlockText { get { return ItemBlockTextProperty.GetValue(); } set { ItemBlockTextProperty.SetValue(value); } }
    
    /// <summary>
    /// Holds the price as an int, taken from the item's RealMoney.
    /// </summary>
    private readonly EZData.Property<int> _itemPriceTextProperty = new EZData.Property<int>();
    public EZData.Property<int> ItemPriceTextProperty { get { return _itemPriceTextProperty; } }
    public int ItemPriceText { get { return ItemPriceTextProperty.GetValue(); } set { ItemPriceTextProperty.SetValue(value); } }
    
    private readonly EZData.Property<string> _applytButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> ApplytButtonTextProperty { get { return _applytButtonTextProperty; } }
    public string ApplytButtonText { get { return ApplytButtonTextProperty.GetValue(); } set { ApplytButtonTextProperty.SetValue(value); } }
    
    private readonly EZData.Property<string> _buyAndApplyButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> BuyAndApplyButtonTextProperty { get { return _buyAndApplyButtonTextProperty; } }
    public string BuyAndApplyButtonText { get { return BuyAndApplyButtonTextProperty.GetValue(); } set { BuyAndApplyButtonTextProperty.SetValue(value); } }
    
    private readonly EZData.Property<Texture2D> _itemIconProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> ItemIconProperty { get { return _itemIconProperty; } }
    public Texture2D ItemIcon { get { return ItemIconProperty.GetValue(); } set { ItemIconProperty.SetValue(value); } }

    /// <summary>
    /// True only when the user owns at least one TAG item; recomputed together with ItemCount.
    /// </summary>
    private readonly EZData.Property<bool> _hasItem = new EZData.Property<bool>();
    public EZData.Property<bool> HasItemProperty { get { return _hasItem; } }
    public bool HasItem { get { return HasItemProperty.GetValue(); } set { HasItemProperty.SetValue(value); } }

    /// <summary>
    /// Set only after CreateControls finds a TAG item; while false, both click handlers return at
    /// once.
    /// </summary>
    private bool _enabled;
    
    public AllianceChangeNameDialogContent()
        : base("AlliancePanel/AllianceChangeNameDialogContent")
    {
        
    }
    
    public void ApplytButtonClick()
    {
        if (!_enabled)
            return;
        // The checks run in this order and stop at the first failure: unchanged values, empty
        // fields, name length, tag length. Both fields matching the current alliance counts as no
        // change; changing either one passes.
        if (TagInputText.Equals(Core.Game.User.Alliance.Tag) && NameInputText.Equals(Core.Game.User.Alliance.Name))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaventMadeAnyChangesToTagOrClanName, PanelManager.Back, Language.Common.Close);
            return;
        }
             
        // An empty field gets its own message before the length checks, so an empty name never
        // reaches the name-length alert.
        if (TagInputText.Length == 0 || NameInputText.Length == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterFieldClanNameAndTag, PanelManager.Back, Language.Common.Close);
            return;
        }
            
        // The name must be 1 to 20 characters; a 21-character name is refused here.
        if (NameInputText.Length < 1 || NameInputText.Length > 20)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.FieldClanNameIsntFilled, PanelManager.Back, Language.Common.Close);
            return;
        }
            
        // The tag must be 3 to 5 characters: "AB" is refused, "ABCD" passes, "ABCDEF" is refused.
        if (TagInputText.Length < 3 || TagInputText.Length > 5)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterAtLeast3Symbols, PanelManager.Back, Language.Common.Close);
            return;
        }
            
        // Sent without the extra flag, and the panel is left as soon as this call returns.
        Core.Server.Alliance.ChangeNameAndTag(NameInputText, TagInputText);
        PanelManager.Back();
    }
    
    public void BuyAndApplyButtonClick()
    {
        if (!_enabled)
            return;
        if(_dictionaryItem == null)
            return;
        
        // Money is checked before the fields, so a user who can't afford the item is told so even
        // when nothing was changed. With 40 money and a RealMoney of 50, the alert opens and
        // nothing is sent.
        if(Core.Game.User.Money < (int)_dictionaryItem.RealMoney)
        {
            PanelManager.OpenAlertDialog(_dictionaryItem.Name, Language.Units_Dialog.CantTrainByDonateNotEnoughMoney, PanelManager.Back, Language.Common.Back);
            return;
        }
        
        if (TagInputText.Equals(Core.Game.User.Alliance.Tag) && NameInputText.Equals(Core.Game.User.Alliance.Name))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaventMadeAnyChangesToTagOrClanName, PanelManager.Back, Language.Common.Close);
            return;
        }
            
        if (TagInputText.Length == 0 || NameInputText.Length == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterFieldClanNameAndTag, PanelManager.Back, Language.Common.Close);
            return;
        }
            
        if (NameInputText.Length < 1 || NameInputText.Length > 20)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.FieldClanNameIsntFilled, PanelManager.Back, Language.Common.Close);
            return;
        }
            
        if (TagInputText.Length < 3 || TagInputText.Length > 5)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterAtLeast3Symbols, PanelManager.Back, Language.Common.Close);
            return;
        }
            
        // The third argument, true, is the only difference from the plain Apply call.
        Core.Server.Alliance.ChangeNameAndTag(NameInputText, TagInputText, true);
        PanelManager.Back();
    }
    
    public override void Clean()
    {
        base.Clean();
        // Runs even when CreateControls returned before subscribing; in C#, removing a handler
        // that was never added has no effect.
        Core.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;

        // Takes the first dictionary item whose type is TAG, in the dictionary's enumeration
        // order.
        foreach (var keyValue in Core.Game.Dictionary.Items)
        {
            if (keyValue.Value.Type == Braredex.Vikings.Server.API.Dictionary.ItemType.TAG)
            {
                _dictionaryItem = keyValue.Value;
                break;
            }
        }
        // Without a TAG item the method stops here: the labels and inputs stay unset, _enabled
        // stays false and no item-change handler is added.
        if(_dictionaryItem == null)
            return;
        
        _enabled = true;
        
        AllianceTagTitle = Language.Alliance_PlayerIn_ChangeName_Screen.TagOfClan;
        AllianceTagHelpText = Language.Alliance_PlayerIn_ChangeName_Screen.From3To5Symbols;
        TagInputText = Core.Game.User.Alliance.Tag;
        AllianceNameTitle = Language.Alliance_PlayerIn_ChangeName_Screen.NameOfClanUpTo20Symbols;
        NameInputText = Core.Game.User.Alliance.Name;
        // The localized sentence is a format string whose placeholder receives the item's
        // localized name; each part is wrapped in a bracketed color code closed by [-].
        ItemBlockText = string.Format("[dca563]" + Language.Alliance_PlayerIn_ChangeName_Screen.WithHelpOfItemChangeClanNameYouCanChangeTagAndClanName + "[-]", 
            "[fff5bb]"+(string)Language.Items.Name[_dictionaryItem.Id]+"[-]");
        ItemPriceText = _dictionaryItem.RealMoney;
        ApplytButtonText = Language.Common.Apply;
        BuyAndApplyButtonText = Language.Common.BuyAndApply;
        _item = DataHelper.GetUserItem(_dictionaryItem.Id);
        SetImage(ItemIconProperty, _dictionaryItem.IconURL);
        // Shows PlayerHas followed by "x" and the count, so three items read "x3"; a null item and
        // a zero count both show "x0".
        ItemCount = _item == null || _item.Count == 0 ? Language.Items_Store_Dialog.PlayerHas + "x0" : Language.Items_Store_Dialog.PlayerHas + "x" + _item.Count.ToString();
        HasItem = (_item != null && _item.Count > 0);
        Debug.Log(HasItem);
        // Subscribed last, so the handler only ever runs once _dictionaryItem is known to be
        // non-null.
        Core.Game.ItemManager.ItemsChanged += ItemsChangedHandler;
    }

    /// <summary>
    /// Ignores which items changed and simply rereads the user's TAG item, repeating the count and
    /// HasItem logic from CreateControls; keep the two in step when editing either.
    /// </summary>
    private void ItemsChangedHandler(UpdateTypes type, List<int> list)
    {
        _item = DataHelper.GetUserItem(_dictionaryItem.Id);
        ItemCount = _item == null || _item.Count == 0 ? Language.Items_Store_Dialog.PlayerHas + "x0" : Language.Items_Store_Dialog.PlayerHas + "x" + _item.Count.ToString();
        HasItem = (_item != null && _item.Count > 0);
        Debug.Log(HasItem);
    }
}
