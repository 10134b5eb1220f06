/*
 * A dialog block for renaming the player, either by using a rename item the player owns or by
 * buying one with real money. A second, simpler form with only a text field follows it.
 * CreateControls fills the bound texts, the price, the item count and, when logged in to Facebook,
 * the Facebook name. BuyAndUse and Use clean the input, validate it in CorrectName, send
 * ChangeName to the server and subscribe to the server's Waiting event. _waitingForUse blocks
 * repeat sends until WaitUseCommandHandler sees a command other than None; it then unsubscribes
 * and, on End, goes back.
 */
using EZData;
using UnityEngine;

internal class ChangePlayerNameBlock : DynamicControl
{
    /// <summary>
    /// Set when a rename request is sent and cleared by WaitUseCommandHandler. While it is set,
    /// further BuyAndUse or Use calls return without sending anything.
    /// </summary>
    protected bool _waitingForUse;

    private readonly Property<string> _privatePlayerNameMaxCharsLabelProperty = new Property<string>();
    private readonly Property<string> _privatePlayerNameLabelProperty = new Property<string>();
    private readonly Property<string> _privatePlayerNameInputProperty = new Property<string>();
    private readonly Property<string> _privatePlayerFBNameLabelProperty = new Property<string>();
    private readonly Property<string> _privatePlayerFBNameProperty = new Property<string>();
    private readonly Property<string> _privateCopyBtnLabelProperty = new Property<string>();
    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    private readonly Property<string> _privateCountProperty = new Property<string>();
    private readonly Property<string> _privateBuyAndUseButtonTextProperty = new Property<string>();
    private readonly Property<string> _privateUseButtonTextProperty = new Property<string>();
    private readonly Property<int> _privatePriceProperty = new Property<int>();
    private readonly Property<string> _privateRenamePlayerItemDescriptionProperty = new Property<string>();
    private readonly Property<bool> _privatehasItemProperty = new Property<bool>();
    private readonly Property<bool> _privateFBConnectedProperty = new Property<bool>();

    public ChangePlayerNameBlock() : base("ChangePlayerName/ChangePlayerName") { }

    public Property<string> PlayerNameMaxCharsLabelProperty { get { return _privatePlayerNameMaxCharsLabelProperty; } }
    
    public string PlayerNameMaxCharsLabel
    {
        get { return PlayerNameMaxCharsLabelProperty.GetValue(); }
        set { PlayerNameMaxCharsLabelProperty.SetValue(value); }
    }

    public Property<string> PlayerNameLabelProperty { get { return _privatePlayerNameLabelProperty; } }
    
    public string PlayerNameLabel
    {
        get { return PlayerNameLabelProperty.GetValue(); }
        set { PlayerNameLabelProperty.SetValue(value); }
    }

    public Property<string> PlayerNameInputProperty { get { return _privatePlayerNameInputProperty; } }
    
    public string PlayerNameInput
    {
        get { return PlayerNameInputProperty.GetValue(); }
        set { PlayerNameInputProperty.SetValue(value); }
    }

    public Property<string> PlayerFBNameLabelProperty { get { return _privatePlayerFBNameLabelProperty; } }
    
    public string PlayerFBNameLabel
    {
        get { return PlayerFBNameLabelProperty.GetValue(); }
        set { PlayerFBNameLabelProperty.SetValue(value); }
    }

    public Property<string> PlayerFBNameProperty { get { return _privatePlayerFBNameProperty; } }
    
    public string PlayerFBName
    {
        get { return PlayerFBNameProperty.GetValue(); }
        set { PlayerFBNameProperty.SetValue(value); }
    }

    public Property<string> CopyBtnLabelProperty { get { return _privateCopyBtnLabelProperty; } }
    
    public string CopyBtnLabel
    {
        get { return CopyBtnLabelProperty.GetValue(); }
        set { CopyBtnLabelProperty.SetValue(value); }
    }

    public Property<Texture2D> ImageProperty { get { return _privateImageProperty; } }
    
    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    public Property<string> CountProperty { get { return _privateCountProperty; } }
    
    public string Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

    public Property<string> BuyAndUseButtonTextProperty { get { return _privateBuyAndUseButtonTextProperty; } }
    
    public string BuyAndUseButtonText
    {
        get { return BuyAndUseButtonTextProperty.GetValue(); }
        set { BuyAndUseButtonTextProperty.SetValue(value); }
    }

    public Property<string> UseButtonTextProperty { get { return _privateUseButtonTextProperty; } }
    
    public string UseButtonText
    {
        get { return UseButtonTextProperty.GetValue(); }
        set { UseButtonTextProperty.SetValue(value); }
    }

    public Property<int> PriceProperty { get { return _privatePriceProperty; } }
    
    public int Price
    {
        get { return PriceProperty.GetValue(); }
        set { PriceProperty.SetValue(value); }
    }

    public Property<string> RenamePlayerItemDescriptionProperty { get { return _privateRenamePlayerItemDescriptionProperty; } }
    
    public string RenamePlayerItemDescription
    {
        get { return RenamePlayerItemDescriptionProperty.GetValue(); }
        set { RenamePlayerItemDescriptionProperty.SetValue(value); }
    }

    public Property<bool> hasItemProperty { get { return _privatehasItemProperty; } }
    
    public bool hasItem
    {
        get { return hasItemProperty.GetValue(); }
        set { hasItemProperty.SetValue(value); }
    }

    public Property<bool> FBConnectedProperty { get { return _privateFBConnectedProperty; } }
    
    public bool FBConnected
    {
        get { return FBConnectedProperty.GetValue(); }
        set { FBConnectedProperty.SetValue(value); }
    }

    /// <summary>
    /// Fixed at 530 by 460, whatever the content.
    /// </summary>
    public override Point PreferableSize
    {
        get { return new Point(530,460); }
    }

    /// <summary>
    /// Records ChangeUserName as the deposit trigger, closes every panel, then opens the bank with
    /// the notEnougthMoney flag set.
    /// </summary>
    public void OpenBankClick()
    {
        PanelManager.CloseAll();

        BillingStatistics.SetTriggerType(DepositTriggerType.ChangeUserName);
        BillingStatistics.DepositTriggerEvent();

        var panelData = new PanelData();
        panelData.Set("notEnougthMoney", true);
        PanelManager.Instance.OpenPanel(typeof (BankPanel), panelData);
    }

    public void CopyBtnClick()
    {
        // Copies the Facebook name into the input field, or an empty string when no Facebook name
        // was loaded.
        PlayerNameInput = PlayerFBName == null ? string.Empty : PlayerFBName;
    }

    public void BuyAndUse()
    {
        // The trimmed string passed through Helper.stripMultipleSpaces, not the raw input, is what
        // gets validated and sent.
        var inputName = Helper.stripMultipleSpaces(PlayerNameInput.Trim());
        if (!CorrectName(inputName))
        {
            return;
        }
        // Validation runs before this check, so a bad name still shows its alert even while a
        // request is pending.
        if (_waitingForUse)
        {
            return;
        }
        // Compares the user's Money with the rename item's RealMoney price. When it is short, the
        // alert offers Yes to open the bank and No to go back.
        var priceUser = DataHelper.GetItemInfo(Braredex.Vikings.Server.API.Dictionary.ItemType.RenamePlayer);
        if (Core.Game.User.Money < priceUser.RealMoney)
        {
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold,
                OpenBankClick,
                Language.Common.Yes,
                PanelManager.Back,
                Language.Common.Noo);
            return;
        }
        // The flag is set before the request is sent with true for the buy path, and the handler
        // subscribes after sending.
        _waitingForUse = true;
        Core.Server.User.ChangeName(inputName, true);
        Server.BasePlugin.Waiting += WaitUseCommandHandler;
    }

    public void Use()
    {
        var inputName = Helper.stripMultipleSpaces(PlayerNameInput.Trim());
        if (!CorrectName(inputName))
        {
            return;
        }
        if (_waitingForUse)
        {
            return;
        }
        // Same as BuyAndUse, but sends false and does no money check; here the flag is set only
        // after sending.
        Core.Server.User.ChangeName(inputName, false);
        SoundManager.Instance.PlaySoundByName("construction_destruction", "\0");
        _waitingForUse = true;
        Server.BasePlugin.Waiting += WaitUseCommandHandler;
    }

    /// <summary>
    /// Checks in order: the name is unchanged, the name is empty, or its length is outside 3 to 20.
    /// Each failure shows its own alert and returns false; for example, "Al" and any 21-character
    /// name both fail the length check.
    /// </summary>
    private bool CorrectName(string input)
    {
        // string.Equals compares case-sensitively, so changing only the letter case counts as a
        // change.
        if (Core.Game.User.Name.Equals(input))
        {
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Message.YouHaventMadeAnyChangesToNameOfPlayer,
                PanelManager.Back,
                Language.Common.Close);
            return false;
        }
        // Callers pass trimmed input, so a blank entry is caught here as empty.
        if (string.IsNullOrEmpty(input))
        {
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Message.YouHaveToEnterNewNameOfPlayer,
                PanelManager.Back,
                Language.Common.Close);
            return false;
        }
        if (input.Length < 3 || input.Length > 20)
        {
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Message.YouHaveToEnterAtLeast3Symbols,
                PanelManager.Back,
                Language.Common.Close);
            return false;
        }
        return true;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The rename item's info gives its icon, name and price. The user's own entry for that
        // item may be null, which counts as 0 owned.
        var priceUser = DataHelper.GetItemInfo(Braredex.Vikings.Server.API.Dictionary.ItemType.RenamePlayer);
        var userItem = DataHelper.GetUserItem(Braredex.Vikings.Server.API.Dictionary.ItemType.RenamePlayer);
        SetImage(ImageProperty, priceUser.IconURL);
        // Color tags wrap the description and mark out the item name inside it.
        RenamePlayerItemDescription = "[dca563]" + string.Format(
            Language.Stronghold_Dialog.WithHelpOfItemNYouAtAnyMomentCanChangeYourName,
            "[ffe49c]" + (string)Language.Items.Name[priceUser.Id] + "[-]") + "[-]";
        var userItemCount = userItem == null ? 0 : userItem.Count;
        hasItem = userItemCount > 0;
        // Shown as the localized prefix followed by "x" and the count, for example the prefix plus
        // "x3".
        Count = Language.Items_Store_Dialog.PlayerHas2 + "x" + userItemCount;
        Price = priceUser.RealMoney;
        PlayerNameMaxCharsLabel = Language.Stronghold_Dialog.EnterNewNameUpTo20Symbols;
        PlayerNameLabel = Language.AcquaintanceWithPlayer_Dialog.Name;
        // The input starts as the current name, so pressing a button without editing brings up the
        // unchanged-name alert.
        PlayerNameInput = Core.Game.User.Name;
        CopyBtnLabel = Language.Common.Copy;
        BuyAndUseButtonText = Language.Common.BuyAndApply;
        UseButtonText = Language.Common.Apply;
        
        PlayerFBNameLabel = Language.AcquaintanceWithPlayer_Dialog.NameOnFacebook;
        // FBConnected and PlayerFBName are set only when logged in; otherwise they keep their
        // defaults.
        if (FB.IsLoggedIn)
        {
            FBConnected = true;
            PlayerFBName = Core.Game.FacebookManager.UserName;
        }
    }

    /// <summary>
    /// Handler for the server's Waiting event. None is ignored and the subscription stays. Any
    /// other command clears the flag and unsubscribes, and only End also goes back to the previous
    /// panel.
    /// </summary>
    private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
    {
        if (command == CommandWaitingType.None)
        {
            return;
        }

        _waitingForUse = false;
        Server.BasePlugin.Waiting -= WaitUseCommandHandler;

        if (command != CommandWaitingType.End)
        {
            return;
        }

        PanelManager.Back();
    }
}

/// <summary>
/// A plain rename form whose field starts out holding the current player name.
/// </summary>
public class ChangePlayerNameBlockOld : DynamicControl
{
    private readonly Property<string> _privateFirstNameProperty = new Property<string>();

    public ChangePlayerNameBlockOld() : base("ChangePlayerName/Main")
    {
        FirstName = Core.Game.User.Name;
    }

    public Property<string> FirstNameProperty { get { return _privateFirstNameProperty; } }
    public string FirstName
    {
        get
        {
            return FirstNameProperty.GetValue();
        }
        set
        {
            FirstNameProperty.SetValue(value);
        }
    }

    public void Click()
    {
        // The trimmed value is written back to the field. Empty names, and requests made while the
        // server is waiting on another command, are dropped without an alert. Otherwise ChangeName
        // is sent and all panels close at once, without waiting for a reply.
        FirstName = FirstName.Trim();
        if (string.IsNullOrEmpty(FirstName))
        {
            return;
        }
        if (Server.BasePlugin.IsWaitCommand)
        {
            return;
        }

        Core.Server.User.ChangeName(FirstName);
        PanelManager.CloseAll();
    }
}
