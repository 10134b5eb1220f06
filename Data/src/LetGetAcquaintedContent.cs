/*
 * Lets the player set a name and pick an avatar, optionally after logging in to Facebook. Bindable
 * properties carry labels, the name input, ten icon slots, the selected slot and arrow states.
 * FillIcons builds a dictionary of avatar sources keyed from 1: the Facebook avatar URL first when
 * present, then ten built-in resource paths. UpdateIcons loads the window of entries for the
 * current _page into the ten slots, and paging shifts that window two entries at a time. Facebook
 * login handlers refresh the preview and the icon list. SaveClick validates the name, sends only
 * changed values to the server, and goes back.
 */
using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;

public class LetGetAcquaintedContent : DynamicControl
{
    /// <summary>
    /// Each value follows one pattern: a private Property for binding, an accessor that exposes it,
    /// and a plain wrapper that reads or writes its value.
    /// </summary>
    private readonly Property<string> _privateTypeYourLabelProperty = new Property<string>();
    public Property<string> TypeYourLabelProperty { get { return _privateTypeYourLabelProperty; } }
    public string TypeYourLabel { get { return TypeYourLabelProperty.GetValue(); } set { TypeYourLabelProperty.SetValue(value); } }

    private readonly Property<string> _privatePlayerNameInputProperty = new Property<string>();
    public Property<string> PlayerNameInputProperty { get { return _privatePlayerNameInputProperty; } }
    public string PlayerNameInput { get { return PlayerNameInputProperty.GetValue(); } set { PlayerNameInputProperty.SetValue(value); } }

    private readonly Property<string> _privateSelectAvatarLabelProperty = new Property<string>();
    public Property<string> SelectAvatarLabelProperty { get { return _privateSelectAvatarLabelProperty; } }
    public string SelectAvatarLabel { get { return SelectAvatarLabelProperty.GetValue(); } set { SelectAvatarLabelProperty.SetValue(value); } }

    private readonly Property<string> _privateFBDescriptionProperty = new Property<string>();
    public Property<string> FBDescriptionProperty { get { return _privateFBDescriptionProperty; } }
    public string FBDescription { get { return FBDescriptionProperty.GetValue(); } set { FBDescriptionProperty.SetValue(value); } }

    private readonly Property<string> _privateBonusLabelProperty = new Property<string>();
    public Property<string> BonusLabelProperty { get { return _privateBonusLabelProperty; } }
    public string BonusLabel { get { return BonusLabelProperty.GetValue(); } set { BonusLabelProperty.SetValue(value); } }

    private readonly Property<string> _privateMoreLabelProperty = new Property<string>();
    public Property<string> MoreLabelProperty { get { return _privateMoreLabelProperty; } }
    public string MoreLabel { get { return MoreLabelProperty.GetValue(); } set { MoreLabelProperty.SetValue(value); } }

    private readonly Property<string> _privateSaveLabelProperty = new Property<string>();
    public Property<string> SaveLabelProperty { get { return _privateSaveLabelProperty; } }
    public string SaveLabel { get { return SaveLabelProperty.GetValue(); } set { SaveLabelProperty.SetValue(value); } }

    private readonly Property<Texture2D> _privateMainAvatarProperty = new Property<Texture2D>();
    public Property<Texture2D> MainAvatarProperty { get { return _privateMainAvatarProperty; } }
    public Texture2D MainAvatar { get { return MainAvatarProperty.GetValue(); } set { MainAvatarProperty.SetValue(value); } }

    private readonly Property<bool> _privateIsLeftActiveProperty = new Property<bool>();
    public Property<bool> IsLeftActiveProperty { get { return _privateIsLeftActiveProperty; } }
    public bool IsLeftActive { get { return IsLeftActiveProperty.GetValue(); } set { IsLeftActiveProperty.SetValue(value); } }

    private readonly Property<bool> _privateIsRightActiveProperty = new Property<bool>();
    public Property<bool> IsRightActiveProperty { get { return _privateIsRightActiveProperty; } }
    public bool IsRightActive { get { return IsRightActiveProperty.GetValue(); } set { IsRightActiveProperty.SetValue(value); } }

    private readonly Property<bool> _privateIsFBActivatedProperty = new Property<bool>();
    public Property<bool> IsFBActivatedProperty { get { return _privateIsFBActivatedProperty; } }
    public bool IsFBActivated { get { return IsFBActivatedProperty.GetValue(); } set { IsFBActivatedProperty.SetValue(value); } }

    private readonly Property<Texture2D> _privateIcon1Property = new Property<Texture2D>();
    public Property<Texture2D> Icon1Property { get { return _privateIcon1Property; } }
    public Texture2D Icon1 { get { return Icon1Property.GetValue(); } set { Icon1Property.SetValue(value); } }

    private readonly Property<Texture2D> _privateIcon2Property = new Property<Texture2D>();
    public Property<Texture2D> Icon2Property { get { return _privateIcon2Property; } }
    public Texture2D Icon2 { get { return Icon2Property.GetValue(); } set { Icon2Property.SetValue(value); } }

    private readonly Property<Texture2D> _privateIcon3Property = new Property<Texture2D>();
    public Property<Texture2D> Icon3Property { get { return _privateIcon3Property; } }
    public Texture2D Icon3 { get { return Icon3Property.GetValue(); } set { Icon3Property.SetValue(value); } }

    private readonly Property<Texture2D> _privateIcon4Property = new Property<Texture2D>();
    public Property<Texture2D> Icon4Property { get { return _privateIcon4Property; } }
    public Texture2D Icon4 { get { return Icon4Property.GetValue(); } set { Icon4Property.SetValue(value); } }

    private readonly Property<Texture2D> _privateIcon5Property = new Property<Texture2D>();
    public Property<Texture2D> Icon5Property { get { return _privateIcon5Property; } }
    public Texture2D Icon5 { get { return Icon5Property.GetValue(); } set { Icon5Property.SetValue(value); } }

    private readonly Property<Texture2D> _privateIcon6Property = new Property<Texture2D>();
    public Property<Texture2D> Icon6Property { get { return _privateIcon6Property; } }
    public Texture2D Icon6 { get { return Icon6Property.GetValue(); } set { Icon6Property.SetValue(value); } }

    private readonly Property<Texture2D> _privateIcon7Property = new Property<Texture2D>();
    public Property<Texture2D> Icon7Property { get { return _privateIcon7Property; } }
    public Texture2D Icon7 { get { return Icon7Property.GetValue(); } set { Icon7Property.SetValue(value); } }

    private readonly Property<Texture2D> _privateIcon8Property = new Property<Texture2D>();
    public Property<Texture2D> Icon8Property { get { return _privateIcon8Property; } }
    public Texture2D Icon8 { get { return Icon8Property.GetValue(); } set { Icon8Property.SetValue(value); } }

    private readonly Property<Texture2D> _privateIcon9Property = new Property<Texture2D>();
    public Property<Texture2D> Icon9Property { get { return _privateIcon9Property; } }
    public Texture2D Icon9 { get { return Icon9Property.GetValue(); } set { Icon9Property.SetValue(value); } }

    private readonly Property<Texture2D> _privateIcon10Property = new Property<Texture2D>();
    public Property<Texture2D> Icon10Property { get { return _privateIcon10Property; } }
    public Texture2D Icon10 { get { return Icon10Property.GetValue(); } set { Icon10Property.SetValue(value); } }

    /// <summary>
    /// Holds a slot number from 1 to 10 in the visible window, not a dictionary key. On page 0 the
    /// two match, which is why FillIcons can assign a key here.
    /// </summary>
    private readonly Property<int> _privateSelectedAvatarProperty = new Property<int>();
    public Property<int> SelectedAvatarProperty { get { return _privateSelectedAvatarProperty; } }
    public int SelectedAvatar { get { return SelectedAvatarProperty.GetValue(); } set { SelectedAvatarProperty.SetValue(value); } }

    private readonly Property<bool> _privateIconVisibilityProperty = new Property<bool>();
    public Property<bool> IconVisibilityProperty { get { return _privateIconVisibilityProperty; } }
    public bool IconVisibility { get { return IconVisibilityProperty.GetValue(); } set { IconVisibilityProperty.SetValue(value); } }

    /// <summary>
    /// Holds either the Facebook avatar URL or a resource path. SaveClick compares it with the
    /// user's current avatar.
    /// </summary>
    private string _selectedIcon=null;
    /// <summary>
    /// The window of ten slots starts at dictionary key 2*_page+1.
    /// </summary>
    private int _page = 0;
    /// <summary>
    /// The last page is ceil(count/2) - 5. With 11 icons that is ceil(5.5) - 5 = 1; with 10 icons
    /// it is 0, so no paging is possible.
    /// </summary>
    private const int AVATARS_COLUMN_COUNT = 5;

    private Dictionary<int, string> _icons = null;

    public LetGetAcquaintedContent()
        : base("LetGetAcquainted/LetGetAcquainted")
    {
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();

        TypeYourLabel = Language.Stronghold_Dialog.Connected_Win_Name_ChangeName;
        SelectAvatarLabel = Language.Common.ChangeIcon;
        // Shows a "+"-prefixed value read from the common dictionary, formatted with comma
        // separators.
        BonusLabel = "+" + Helper.FormatNumberWithSeparator(Core.Game.Dictionary.Commons[(Braredex.Vikings.Server.API.Dictionary.CommonConstants)18].Value, 0, ",");
        MoreLabel = Language.Stronghold_Dialog.Tab_Info;
        SaveLabel = Language.Common.Save;

        PlayerNameInputProperty.OnChange += NameInputHandler;

        // A logged-in user starts from the Facebook name, anyone else from the stored user name.
        IsFBActivated = FB.IsLoggedIn;
        if (FB.IsLoggedIn)
        {
            PlayerNameInput = Core.Game.FacebookManager.UserName;
            FBDescription = Language.AcquaintanceWithPlayer_Dialog.YouSuccessfullyLoggedInFacebookAndActivatedFacebookConnectOpportunities;
        }
        else
        {
            PlayerNameInput = Core.Game.User.Name;
            FBDescription = Language.AcquaintanceWithPlayer_Dialog.GetValuablePrizeAndOpportunityToUseYourPhotoInGameWithFacebookConnect;
        }
        // The preview prefers the Facebook avatar URL, fetched through Helper, and otherwise loads
        // the user's avatar from Resources. _selectedIcon must be set before FillIcons, which
        // selects the slot matching it.
        if (Core.Game.FacebookManager.UserAvatarURL != string.Empty)
        {
            _selectedIcon = Core.Game.FacebookManager.UserAvatarURL;
            Helper.GetUserFBAvatar(_selectedIcon, MainAvatarProperty, null);
        }
        else
        {
            _selectedIcon = Core.Game.User.Avatar;
            MainAvatar = Resources.Load<Texture2D>(_selectedIcon);
        }
        _page = 0;
        FillIcons();
        UpdateIcons();

    }

    protected void NameInputHandler()
    {
    }

    /// <summary>
    /// Moves the window back one page, clamping at 0. When the page really changes, the same icon
    /// now sits two slots later. Example: page 1 with slot 1 (key 3) selected becomes page 0 with
    /// slot 3, which is still key 3.
    /// </summary>
    public void ClickLeft()
    {
        _page--;
        if (_page < 0)
        {
            _page = 0;
        }
        else
        {
            SelectedAvatar += 2;
        }
        UpdateIcons();
        // Arrow states are recomputed from the clamped page and the icon count.
        IsLeftActive = (_page > 0);
        IsRightActive = (_page < (int)Math.Ceiling(0.5 * _icons.Count) - AVATARS_COLUMN_COUNT);
    }

    /// <summary>
    /// Moves the window forward, clamping at the last page. Example with 11 icons: page 0 with slot
    /// 3 (key 3) becomes page 1 with slot 1. With 10 icons the page stays 0 and the selection
    /// doesn't move.
    /// </summary>
    public void ClickRight()
    {
        _page++;
        if (_page > ((int)Math.Ceiling(0.5 * _icons.Count) - AVATARS_COLUMN_COUNT))
        {
            _page = (int)Math.Ceiling(0.5 * _icons.Count) - AVATARS_COLUMN_COUNT;
        }
        else
        {
            SelectedAvatar -= 2;
        }
        UpdateIcons();
        IsLeftActive = (_page > 0);
        IsRightActive = (_page < (int)Math.Ceiling(0.5 * _icons.Count) - AVATARS_COLUMN_COUNT);
    }

    public void MoreClick()
    {
        // The alert's action closes it via PanelManager.Back.
        PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.RegistrationWithFacebookConnectWillBringYouExtra1000GoldAndAllowsToUseYourNameAndIconFromSocialNetwork, new Action(PanelManager.Back), Language.Common.Close, null, null, false);
        SoundManager.Instance.PlaySoundByName("click_base");
    }

    /// <summary>
    /// Shows the waiting sign and starts the login. Each handler is removed before it is added, so
    /// repeated clicks leave only one subscription of each.
    /// </summary>
    public void FBClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        Ngui.gui.Waiting.SignVisible = true;
        Core.Game.FacebookManager.Login();
        Core.Game.FacebookManager.UserNameLoaded -= UserNameLoaded;
        Core.Game.FacebookManager.FbNotLoggedIn -= UnsuccessLoginHandler;
        Core.Game.FacebookManager.FbLoggedIn -= SuccessLoginHandler;
        Core.Game.FacebookManager.UserNameLoaded += UserNameLoaded;

        Core.Game.FacebookManager.FbNotLoggedIn += UnsuccessLoginHandler;
        Core.Game.FacebookManager.FbLoggedIn += SuccessLoginHandler;
    }

    /// <summary>
    /// Handles one name load, then unsubscribes itself.
    /// </summary>
    private void UserNameLoaded()
    {
        Core.Game.FacebookManager.UserNameLoaded -= UserNameLoaded;
        PlayerNameInput = Core.Game.FacebookManager.UserName;
    }

    /// <summary>
    /// num is a slot from 1 to 10, mapped to key 2*_page+num; for example page 1, slot 2 gives key
    /// 4. The Facebook URL goes through Helper only while logged in; every other entry loads as a
    /// resource.
    /// </summary>
    public void IconClick(object num)
    {
        SelectedAvatar = (int)num;
        if (FB.IsLoggedIn && Core.Game.FacebookManager.UserAvatarURL == _icons[2 * _page + (int)num])
        {
            _selectedIcon = Core.Game.FacebookManager.UserAvatarURL;
            Helper.GetUserFBAvatar(_selectedIcon, MainAvatarProperty, null);
        }
        else
        {
            _selectedIcon = _icons[2 * _page + (int)num];
            MainAvatar = Resources.Load<Texture2D>(_selectedIcon);
        }
    }

    /// <summary>
    /// Runs after a successful login. It refreshes the preview and rebuilds the icon list, because
    /// a Facebook avatar may now exist and take key 1, shifting the built-in avatars up by one.
    /// </summary>
    private void FBLogin()
    {
        Ngui.gui.Waiting.SignVisible = false;
        IsFBActivated = FB.IsLoggedIn;
        FBDescription = Language.AcquaintanceWithPlayer_Dialog.YouSuccessfullyLoggedInFacebookAndActivatedFacebookConnectOpportunities;

        if (Core.Game.FacebookManager.UserAvatarURL != string.Empty)
        {
            _selectedIcon = Core.Game.FacebookManager.UserAvatarURL;
            Helper.GetUserFBAvatar(_selectedIcon, MainAvatarProperty, null);
        }
        else
        {
            _selectedIcon = Core.Game.User.Avatar;
            MainAvatar = Resources.Load<Texture2D>(_selectedIcon);
        }
        // FillIcons also moves the selection to the icon shown in the preview.
        _page = 0;
        FillIcons();
        UpdateIcons();
    }

    private void UnsuccessLoginHandler(FBResult result)
    {
        Ngui.gui.Waiting.SignVisible = false;
        // If Facebook reports being logged in anyway, only the waiting sign is cleared and no
        // alert is shown.
        if (FB.IsLoggedIn)
        {
            return;
        }
        string text = result.Text;
        // Inserts one line break after the first 40 characters; for example a 100-character text
        // becomes 40 characters, a newline, then 60.
        if (text.Length > 40)
            text = text.Substring(0, 40) + "\n"+ text.Substring(40);
        PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.FailedConnectionToFacebook + "\nError::" + result.Error + ":: " + text, new Action(PanelManager.Back), Language.Common.Close, null, null, false);
        Core.Game.FacebookManager.FbLoggedIn -= SuccessLoginHandler;
        Core.Game.FacebookManager.FbNotLoggedIn -= UnsuccessLoginHandler;
    }

    /// <summary>
    /// Both handlers are removed so only one login outcome is handled.
    /// </summary>
    private void SuccessLoginHandler()
    {
        Core.Game.FacebookManager.FbLoggedIn -= SuccessLoginHandler;
        Core.Game.FacebookManager.FbNotLoggedIn -= UnsuccessLoginHandler;
        Ngui.gui.Waiting.SignVisible = false;
        FBLogin();
    }

    public void SaveClick()
    {
        // Whitespace-only names are rejected here; CorrectName then checks the untrimmed length.
        if (String.IsNullOrEmpty(PlayerNameInput.Trim()))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterNewNameOfPlayer, new Action(PanelManager.Back), Language.Common.Close, null, null, false);
            return;
        }
        if (!(CorrectName(PlayerNameInput))) return;
        // Returns without saving or closing while a server command is pending.
        if (Server.BasePlugin.IsWaitCommand)
        {
            return;
        }
        // The name is sent only when it differs ignoring case and surrounding spaces; the avatar
        // only when it differs exactly.
        if (!(Core.Game.User.Name.ToLowerInvariant().Trim().Equals(PlayerNameInput.ToLowerInvariant().Trim())))
        {
            Core.Server.User.ChangeName(PlayerNameInput, false);
        }
        if (!(_selectedIcon.Equals(Core.Game.User.Avatar)))
        {
            Core.Server.User.ChangeAvatar(_selectedIcon, false);
        }

        PanelManager.Back();
    }

    /// <summary>
    /// Rebuilds the dictionary with keys 1..10, or 1..11 when a Facebook URL takes key 1. The right
    /// arrow is enabled when half the count exceeds five: 11 gives 5.5 - 5 &gt; 0, while 10 gives
    /// 0.
    /// </summary>
    private void FillIcons()
    {
        if (_icons != null)
        {
            _icons.Clear();
            _icons = null;
        }
        _icons = new Dictionary<int, string>();
        int n = 0;

        if (Core.Game.FacebookManager.UserAvatarURL != string.Empty)
            _icons.Add(++n, Core.Game.FacebookManager.UserAvatarURL);      

        _icons.Add(++n, "GUI/Avatars/avatar_1");
        _icons.Add(++n, "GUI/Avatars/avatar_2");
        _icons.Add(++n, "GUI/Avatars/avatar_3");
        _icons.Add(++n, "GUI/Avatars/avatar_4");
        _icons.Add(++n, "GUI/Avatars/avatar_5");
        _icons.Add(++n, "GUI/Avatars/avatar_6");
        _icons.Add(++n, "GUI/Avatars/avatar_7");
        _icons.Add(++n, "GUI/Avatars/avatar_8");
        _icons.Add(++n, "GUI/Avatars/avatar_9");
        _icons.Add(++n, "GUI/Avatars/avatar_10");


        IsLeftActive = false;
        IsRightActive = (0.5 * n - AVATARS_COLUMN_COUNT) > 0;
        SelectedAvatar = 1;
        // The selection moves to the icon already chosen, keeping the avatar set just before
        // this call in the preview.
        foreach (KeyValuePair<int, string> icon in _icons)
            if (icon.Value == _selectedIcon)
                SelectedAvatar = icon.Key;
    }

    /// <summary>
    /// Slot k shows key 2*_page+k. Entries equal to the Facebook URL go through Helper and the rest
    /// load from Resources. Slots 1 to 9 index directly, so those keys must exist for the current
    /// page.
    /// </summary>
    private void UpdateIcons()
    {
        if (_icons[2 * _page + 1] == Core.Game.FacebookManager.UserAvatarURL)
            Helper.GetUserFBAvatar(_icons[2 * _page + 1], Icon1Property, null);
        else
            Icon1 = Resources.Load<Texture2D>(_icons[2 * _page + 1]);

        if (_icons[2 * _page + 2] == Core.Game.FacebookManager.UserAvatarURL)
            Helper.GetUserFBAvatar(_icons[2 * _page + 2], Icon2Property, null); 
        else
            Icon2 = Resources.Load<Texture2D>(_icons[2 * _page + 2]);

        if (_icons[2 * _page + 3] == Core.Game.FacebookManager.UserAvatarURL)
            Helper.GetUserFBAvatar(_icons[2 * _page + 3], Icon3Property, null);
        else
            Icon3 = Resources.Load<Texture2D>(_icons[2 * _page + 3]);

        if (_icons[2 * _page + 4] == Core.Game.FacebookManager.UserAvatarURL)
            Helper.GetUserFBAvatar(_icons[2 * _page + 4], Icon4Property, null); 
        else
            Icon4 = Resources.Load<Texture2D>(_icons[2 * _page + 4]);

        if (_icons[2 * _page + 5] == Core.Game.FacebookManager.UserAvatarURL)
            Helper.GetUserFBAvatar(_icons[2 * _page + 5], Icon5Property, null);  
        else
            Icon5 = Resources.Load<Texture2D>(_icons[2 * _page + 5]);

        if (_icons[2 * _page + 6] == Core.Game.FacebookManager.UserAvatarURL)
            Helper.GetUserFBAvatar(_icons[2 * _page + 6], Icon6Property, null); 
        else
            Icon6 = Resources.Load<Texture2D>(_icons[2 * _page + 6]);

        if (_icons[2 * _page + 7] == Core.Game.FacebookManager.UserAvatarURL)
            Helper.GetUserFBAvatar(_icons[2 * _page + 7], Icon7Property, null);     
        else
            Icon7 = Resources.Load<Texture2D>(_icons[2 * _page + 7]);

        if (_icons[2 * _page + 8] == Core.Game.FacebookManager.UserAvatarURL)
            Helper.GetUserFBAvatar(_icons[2 * _page + 8], Icon8Property, null);    
        else
            Icon8 = Resources.Load<Texture2D>(_icons[2 * _page + 8]);

        if (_icons[2 * _page + 9] == Core.Game.FacebookManager.UserAvatarURL)
            Helper.GetUserFBAvatar(_icons[2 * _page + 9], Icon9Property, null);
        else
            Icon9 = Resources.Load<Texture2D>(_icons[2 * _page + 9]);

        // Slot 10 is optional. When its key is missing, Icon10 keeps its previous texture and
        // IconVisibility turns false. For example, 10 icons on page 0 reach key 10 and the slot is
        // visible.
        if (_icons.ContainsKey(2 * _page + 10))
        {
            if (_icons[2 * _page + 10] == Core.Game.FacebookManager.UserAvatarURL)
                Helper.GetUserFBAvatar(_icons[2 * _page + 10], Icon10Property, null);
            else
                Icon10 = Resources.Load<Texture2D>(_icons[2 * _page + 10]);
        }

        IconVisibility = _icons.ContainsKey(2 * _page + 10);
    }

    /// <summary>
    /// Rejects a null or empty name and any length outside 3 to 20 inclusive, opening an alert each
    /// time. The length is counted untrimmed, so "  ab " (5 characters) passes.
    /// </summary>
    static private bool CorrectName(String input)
    {
        if (string.IsNullOrEmpty(input))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterNewNameOfPlayer, new Action(PanelManager.Back), Language.Common.Close, null, null, false);
            return false;
        }
        if (input.Length < 3 || input.Length > 20)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterAtLeast3Symbols, new Action(PanelManager.Back), Language.Common.Close, null, null, false);
            return false;
        }
        return true;
    }
}
