/*
 * Lets the player rename the current city, either by spending an owned rename item or by buying
 * one for gold in the same request. CreateControls fills the bound properties from the RenameCity
 * dictionary entry and the user's inventory. Use and BuyAndUse share the same name cleanup and
 * CorrectName validation, then send City.Rename and subscribe WaitUseCommandHandler to the
 * plugin's Waiting event. _waitingForUse links these steps: it is set when a request goes out and
 * cleared by the handler, so a second click in between is ignored.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;


/// <summary>
/// Renames the current city with an owned rename item (Use) or by paying its gold price
/// (BuyAndUse).
/// </summary>
public class ChangeTownNameBlock : DynamicControl
{
    /// <summary>
    /// Set while a rename request is pending, to block double submission. WaitUseCommandHandler
    /// clears it.
    /// </summary>
    protected bool _waitingForUse;


    #region FIELDS


    /// <summary>
    /// Backing stores for the EZData properties below: each pair exposes the Property object for
    /// binding, plus a plain getter and setter that read and write its value.
    /// </summary>
    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();
    private readonly EZData.Property<string> _privateCountProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateTownNameLabelProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateTownNameMaxCharsLabelProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateTownNameInputProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateBuyAndUseButtonTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateUseButtonTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<int> _privatePriceProperty = new EZData.Property<int>();
    private readonly EZData.Property<string> _privateRenameTownItemDescriptionProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privatehasItemProperty = new EZData.Property<bool>();

    #endregion


    #region PROPERRTIES


    public EZData.Property<Texture2D> ImageProperty
    {
        get { return this._privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return this.ImageProperty.GetValue(); }
        set { this.ImageProperty.SetValue(value); }
    }

    public EZData.Property<string> CountProperty
    {
        get { return this._privateCountProperty; }
    }

    public string Count
    {
        get { return this.CountProperty.GetValue(); }
        set { this.CountProperty.SetValue(value); }
    }

    public EZData.Property<string> TownNameLabelProperty
    {
        get { return this._privateTownNameLabelProperty; }
    }

    public string TownNameLabel
    {
        get { return this.TownNameLabelProperty.GetValue(); }
        set { this.TownNameLabelProperty.SetValue(value); }
    }

    public EZData.Property<string> TownNameMaxCharsLabelProperty
    {
        get { return this._privateTownNameMaxCharsLabelProperty; }
    }

    public string TownNameMaxCharsLabel
    {
        get { return this.TownNameMaxCharsLabelProperty.GetValue(); }
        set { this.TownNameMaxCharsLabelProperty.SetValue(value); }
    }

    public EZData.Property<string> TownNameInputProperty
    {
        get { return this._privateTownNameInputProperty; }
    }

    public string TownNameInput
    {
        get { return this.TownNameInputProperty.GetValue(); }
        set { this.TownNameInputProperty.SetValue(value); }
    }

    public EZData.Property<string> BuyAndUseButtonTextProperty
    {
        get { return this._privateBuyAndUseButtonTextProperty; }
    }

    public string BuyAndUseButtonText
    {
        get { return this.BuyAndUseButtonTextProperty.GetValue(); }
        set { this.BuyAndUseButtonTextProperty.SetValue(value); }
    }

    public EZData.Property<string> UseButtonTextProperty
    {
        get { return this._privateUseButtonTextProperty; }
    }

    public string UseButtonText
    {
        get { return this.UseButtonTextProperty.GetValue(); }
        set { this.UseButtonTextProperty.SetValue(value); }
    }

    public EZData.Property<int> PriceProperty
    {
        get { return this._privatePriceProperty; }
    }

    public int Price
    {
        get { return this.PriceProperty.GetValue(); }
        set { this.PriceProperty.SetValue(value); }
    }

    public EZData.Property<string> RenameTownItemDescriptionProperty
    {
        get { return this._privateRenameTownItemDescriptionProperty; }
    }

    public string RenameTownItemDescription
    {
        get { return this.RenameTownItemDescriptionProperty.GetValue(); }
        set { this.RenameTownItemDescriptionProperty.SetValue(value); }
    }

    public EZData.Property<bool> hasItemProperty
    {
        get { return this._privatehasItemProperty; }
    }

    /// <summary>
    /// True when the user owns at least one rename item. In this class it is only set in
    /// CreateControls.
    /// </summary>
    public bool hasItem
    {
        get { return this.hasItemProperty.GetValue(); }
        set { this.hasItemProperty.SetValue(value); }
    }


    #endregion

    #region LOCAL METHODS

    public ChangeTownNameBlock() : base("BuildingsPanel/Castle/ChangeTownNameDialog")
    {
    }

    /// <summary>
    /// Validates the trimmed name with repeated spaces collapsed. If there is not enough gold it
    /// offers the bank; otherwise it sends a rename with the buy flag set.
    /// </summary>
    public void BuyAndUse()
    {
        // For example, "  Old   Town " is trimmed to "Old   Town" and then collapsed to "Old Town"
        // before validation.
        var newName = this.TownNameInput.Trim();

        newName = Helper.stripMultipleSpaces(newName);

        // Validation runs before the pending check, so an invalid name still opens an alert while
        // a request is in flight.
        if (!this.CorrectName(newName))
        {
            return;
        }

        if (this._waitingForUse)
        {
            return;
        }

        // Read again on each click, so this check and the Price shown both come from RealMoney of
        // the same dictionary entry.
        var itemInfo = DataHelper.GetItemInfo(ItemType.RenameCity);

        // Compares against RealMoney, the same value shown as Price.
        if (Core.Game.User.Money < itemInfo.RealMoney)
        {
            // Records the trigger for billing statistics. The alert's yes action then opens the
            // bank and its no action goes back.
            BillingStatistics.SetTriggerType(DepositTriggerType.ChangeTownName, itemInfo.Id.ToString());
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                                         Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold,
                                         PanelManager.OpenBank, Language.Common.Yes, PanelManager.Back,
                                         Language.Common.Noo);
        }
        else
        {
            this._waitingForUse = true;
            // The true argument is the buy flag. Use sends false and relies on an owned item.
            Core.Server.City.Rename(Core.Game.User.CurrentCityId, newName, true);
            // Subscribed after the request is sent. This only works if the Waiting events arrive
            // later.
            Server.BasePlugin.Waiting += this.WaitUseCommandHandler;
        }
    }

    public void Use()
    {
        var newName = this.TownNameInput.Trim();

        newName = Helper.stripMultipleSpaces(newName);

        if (!this.CorrectName(newName))
        {
            return;
        }

        if (this._waitingForUse)
        {
            return;
        }

        // Unlike BuyAndUse, the pending flag is set only after the request has been sent and the
        // sound played.
        Core.Server.City.Rename(Core.Game.User.CurrentCityId, newName, false);
        // Plays the sound before the server reply arrives, so it plays even if the rename fails.
        SoundManager.Instance.PlaySoundByName("construction_destruction", "\0");

        this._waitingForUse = true;
        // This is the same handler as in BuyAndUse, so both paths end the wait and close the
        // dialog the same way.
        Server.BasePlugin.Waiting += this.WaitUseCommandHandler;
    }


    #endregion


    #region PROTECTED METHODS


    protected override void CreateControls()
    {
        base.CreateControls();

        var itemInfo = DataHelper.GetItemInfo(ItemType.RenameCity);
        // itemInfo is the dictionary entry for the item type. itemData is the user's owned stack
        // of it and may be null.
        var itemData = DataHelper.GetUserItem(ItemType.RenameCity);

        this.SetImage(this.ImageProperty, itemInfo.IconURL);
        // Builds the description with inline colour tags, wrapping the localized item name in its
        // own colour and bold tags inside the outer colour.
        this.RenameTownItemDescription =
            "[dca563]" +
            string.Format(Language.Stronghold_Dialog.WithHelpOfItemNYouAtAnyTimeCanChangeNameOfYourCity,
                          "[ffe49c][b]" + (string) Language.Items.Name[itemInfo.Id] + "[/b][-]") + "[-]";

        // With no user item the count is 0, so hasItem is false.
        var count = (itemData != null) ? itemData.Count : 0;

        this.hasItem = count > 0;

        // For example, owning two items shows PlayerHas followed by "x2".
        this.Count = Language.BuildingInfo.PlayerHas + "x" + count;
        this.Price = itemInfo.RealMoney;
        this.TownNameLabel = Language.Stronghold_Dialog.NameOfCity;
        this.TownNameMaxCharsLabel = Language.Stronghold_Dialog.EnterNewNameOfCityUpTo20Symbols;
        // Prefills the input with the current name, so submitting without editing hits the
        // unchanged-name alert in CorrectName.
        this.TownNameInput = Core.Game.User.CurrentCity.Name;
        this.BuyAndUseButtonText = Language.Common.BuyAndApply;
        this.UseButtonText = Language.Common.Apply;
    }


    #endregion


    #region EVENT HANDLERS


    /// <summary>
    /// Not subscribed anywhere in this class.
    /// </summary>
    private void WaitBuyCommandHandler(string message, CommandWaitingType command, int error)
    {
        // Unsubscribes on the first event of any state, even Begin. If Begin arrives first, it
        // returns there and the later End is never seen.
        Server.BasePlugin.Waiting -= this.WaitBuyCommandHandler;

        if (command != CommandWaitingType.End)
            return;

        this._waitingForUse = false;
        this.Use();
    }

    /// <summary>
    /// Ignores Begin. Any other state clears the pending flag and unsubscribes, and only End closes
    /// the dialog.
    /// </summary>
    private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
    {
        if (command == CommandWaitingType.Begin)
            return;

        // Any state other than Begin counts as finished, so an error result also clears the flag
        // and allows a new submission while the dialog stays open.
        this._waitingForUse = false;
        Server.BasePlugin.Waiting -= this.WaitUseCommandHandler;

        if (command != CommandWaitingType.End)
            return;

        PanelManager.Back();
    }


    #endregion


    /// <summary>
    /// Checked in order: unchanged name, empty, then length 3 to 20 after trimming. An unchanged
    /// name is reported before the emptiness check.
    /// </summary>
    private bool CorrectName(string input)
    {
        // Trims again so the comparison and the length check ignore edge spaces, whatever the
        // caller passed.
        var newName = input.Trim();
        // string.Equals is ordinal and case-sensitive, so changing only the letter case counts as
        // a new name.
        if (newName.Equals(Core.Game.User.CurrentCity.Name))
        {
            // Each alert's close button calls PanelManager.Back.
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                                         Language.Message.YouHaventMadeAnyChangesToNameOfCity, PanelManager.Back,
                                         Language.Common.Close);
            return false;
        }

        if (string.IsNullOrEmpty(newName))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.EnterNewNameOfCity,
                                         PanelManager.Back, Language.Common.Close);
            return false;
        }

        // Length counts characters after trimming: "Ab" (2) and a 21-character name both fail, and
        // both get the at-least-3 message.
        if (newName.Length < 3 || newName.Length > 20)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                                         Language.Message.YouHaveToEnterAtLeast3Symbols, PanelManager.Back,
                                         Language.Common.Close);
            return false;
        }
        // Reached only when all three checks pass, so no alert is shown.
        return true;
    }
}
