/*
 * Backs the profile panel shown after a Facebook login. Like MeetPlayerBlock, it edits the
 * player's name and avatar, and it adds the Facebook display name with a Copy button and the
 * Facebook picture as an eleventh avatar choice. CreateControls fills the bound EZData properties
 * from the user record, the inventory and FacebookManager, then loads the built-in pictures and,
 * when logged in, the Facebook picture. Picks change only _newAvatarUrl, the preview and
 * SelectedAvatar. SaveBtnClick validates, sends whichever of name and avatar differ from the
 * stored ones, and goes back.
 */
using System;
using Data;
using UnityEngine;
using Server;
using Braredex.Vikings.Server.API.Dictionary;
using static Language;

/// <summary>
/// MeetPlayerFBLoggedInBlock
/// </summary>
class MeetPlayerFBLoggedInBlock : DynamicControl
{
    /// <summary>
    /// Pending avatar that SaveBtnClick sends. It holds either a Resources path set by AvatarClick
    /// or FacebookManager.UserAvatarURL set by FbAvatarClick.
    /// </summary>
    private string _newAvatarUrl;
    /// <summary>
    /// Avatar string from the user record when the panel was built. It is the baseline that decides
    /// whether ChangeAvatar is sent.
    /// </summary>
    private string _oldAvatarUrl;
    /// <summary>
    /// NamePlayerChange item count, read once in CreateControls; 0 blocks SaveBtnClick.
    /// </summary>
    private int _itemNameCount;
    /// <summary>
    /// AvatarIconChange item count, read once in CreateControls; 0 blocks SaveBtnClick.
    /// </summary>
    private int _itemAvatarCount;
    
    /// <summary>
    /// The base DynamicControl receives the path MeetPlayer/MeetPlayerWithFacebok.
    /// </summary>
    public MeetPlayerFBLoggedInBlock() : base("MeetPlayer/MeetPlayerWithFacebok") { }

    #region Properties
    #region PlayerNameLabelProperty

    /// <summary>
    /// Every region below pairs a readonly EZData.Property object, exposed for binding, with a
    /// wrapper that reads and writes through GetValue/SetValue. The two views of each value
    /// therefore never diverge.
    /// </summary>
    readonly EZData.Property<string> _privatePlayerNameLabelProperty = new EZData.Property<string>();

    /// <summary>
    /// Gets the playerNameLabelProperty
    /// </summary>
    public EZData.Property<string> PlayerNameLabelProperty
    {
        get { return _privatePlayerNameLabelProperty; }
    }

    /// <summary>
    /// Gets or sets the playerNameLabel
    /// </summary>
    public string PlayerNameLabel
    {
        get { return PlayerNameLabelProperty.GetValue(); }
        set { PlayerNameLabelProperty.SetValue(value); }
    }

    #endregion

    #region PlayerNameInputProperty

    /// <summary>
    /// Editable name. It starts as the user's current name and can be overwritten by CopyBtnClick.
    /// </summary>
    readonly EZData.Property<string> _privatePlayerNameInputProperty = new EZData.Property<string>();

    /// <summary>
    /// Gets the playerNameInputProperty
    /// </summary>
    public EZData.Property<string> PlayerNameInputProperty
    {
        get { return _privatePlayerNameInputProperty; }
    }

    /// <summary>
    /// Gets or sets the playerNameInput
    /// </summary>
    public string PlayerNameInput
    {
        get { return PlayerNameInputProperty.GetValue(); }
        set { PlayerNameInputProperty.SetValue(value); }
    }

    #endregion

    #region SelectAvatarLabelProperty

    readonly EZData.Property<string> _privateSelectAvatarLabelProperty = new EZData.Property<string>();

    /// <summary>
    /// Gets the selectAvatarLabelProperty
    /// </summary>
    public EZData.Property<string> SelectAvatarLabelProperty
    {
        get { return _privateSelectAvatarLabelProperty; }
    }

    /// <summary>
    /// Gets or sets the selectAvatarLabel
    /// </summary>
    public string SelectAvatarLabel
    {
        get { return SelectAvatarLabelProperty.GetValue(); }
        set { SelectAvatarLabelProperty.SetValue(value); }
    }

    #endregion

    #region SaveBtnLabelProperty

    readonly EZData.Property<string> _privateSaveBtnLabelProperty = new EZData.Property<string>();

    /// <summary>
    /// Gets the saveBtnLabelProperty
    /// </summary>
    public EZData.Property<string> SaveBtnLabelProperty
    {
        get { return _privateSaveBtnLabelProperty; }
    }

    /// <summary>
    /// Gets or sets the saveBtnLabel
    /// </summary>
    public string SaveBtnLabel
    {
        get { return SaveBtnLabelProperty.GetValue(); }
        set { SaveBtnLabelProperty.SetValue(value); }
    }

    #endregion

    #region Avatar1Property

    /// <summary>
    /// Avatar1 through Avatar10 hold GUI/Avatars/avatar_1 to avatar_10 from LoadAvatars. The digit
    /// in each name matches the number AvatarClick receives.
    /// </summary>
    readonly EZData.Property<Texture2D> _privateAvatar1Property = new EZData.Property<Texture2D>();

    /// <summary>
    /// Gets the avatar1Property
    /// </summary>
    public EZData.Property<Texture2D> Avatar1Property
    {
        get { return _privateAvatar1Property; }
    }

    /// <summary>
    /// Gets or sets the avatar1
    /// </summary>
    public Texture2D Avatar1
    {
        get { return Avatar1Property.GetValue(); }
        set { Avatar1Property.SetValue(value); }
    }

    #endregion

    #region Avatar2Property

    readonly EZData.Property<Texture2D> _privateAvatar2Property = new EZData.Property<Texture2D>();

    /// <summary>
    /// Gets the avatar2Property
    /// </summary>
    public EZData.Property<Texture2D> Avatar2Property
    {
        get { return _privateAvatar2Property; }
    }

    /// <summary>
    /// Gets or sets the avatar2
    /// </summary>
    public Texture2D Avatar2
    {
        get { return Avatar2Property.GetValue(); }
        set { Avatar2Property.SetValue(value); }
    }

    #endregion

    #region Avatar3Property

    readonly EZData.Property<Texture2D> _privateAvatar3Property = new EZData.Property<Texture2D>();

    /// <summary>
    /// Gets the avatar3Property
    /// </summary>
    public EZData.Property<Texture2D> Avatar3Property
    {
        get { return _privateAvatar3Property; }
    }

    /// <summary>
    /// Gets or sets the avatar3
    /// </summary>
    public Texture2D Avatar3
    {
        get { return Avatar3Property.GetValue(); }
        set { Avatar3Property.SetValue(value); }
    }

    #endregion

    #region Avatar4Property

    readonly EZData.Property<Texture2D> _privateAvatar4Property = new EZData.Property<Texture2D>();

    /// <summary>
    /// Gets the avatar4Property
    /// </summary>
    public EZData.Property<Texture2D> Avatar4Property
    {
        get { return _privateAvatar4Property; }
    }

    /// <summary>
    /// Gets or sets the avatar4
    /// </summary>
    public Texture2D Avatar4
    {
        get { return Avatar4Property.GetValue(); }
        set { Avatar4Property.SetValue(value); }
    }

    #endregion

    #region Avatar5Property

    readonly EZData.Property<Texture2D> _privateAvatar5Property = new EZData.Property<Texture2D>();

    /// <summary>
    /// Gets the avatar5Property
    /// </summary>
    public EZData.Property<Texture2D> Avatar5Property
    {
        get { return _privateAvatar5Property; }
    }

    /// <summary>
    /// Gets or sets the avatar5
    /// </summary>
    public Texture2D Avatar5
    {
        get { return Avatar5Property.GetValue(); }
        set { Avatar5Property.SetValue(value); }
    }

    #endregion

    #region Avatar6Property

    readonly EZData.Property<Texture2D> _privateAvatar6Property = new EZData.Property<Texture2D>();

    /// <summary>
    /// Gets the avatar6Property
    /// </summary>
    public EZData.Property<Texture2D> Avatar6Property
    {
        get { return _privateAvatar6Property; }
    }

    /// <summary>
    /// Gets or sets the avatar6
    /// </summary>
    public Texture2D Avatar6
    {
        get { return Avatar6Property.GetValue(); }
        set { Avatar6Property.SetValue(value); }
    }

    #endregion

    #region Avatar7Property

    readonly EZData.Property<Texture2D> _privateAvatar7Property = new EZData.Property<Texture2D>();

    /// <summary>
    /// Gets the avatar7Property
    /// </summary>
    public EZData.Property<Texture2D> Avatar7Property
    {
        get { return _privateAvatar7Property; }
    }

    /// <summary>
    /// Gets or sets the avatar7
    /// </summary>
    public Texture2D Avatar7
    {
        get { return Avatar7Property.GetValue(); }
        set { Avatar7Property.SetValue(value); }
    }

    #endregion

    #region Avatar8Property

    readonly EZData.Property<Texture2D> _privateAvatar8Property = new EZData.Property<Texture2D>();

    /// <summary>
    /// Gets the avatar8Property
    /// </summary>
    public EZData.Property<Texture2D> Avatar8Property
    {
        get { return _privateAvatar8Property; }
    }

    /// <summary>
    /// Gets or sets the avatar8
    /// </summary>
    public Texture2D Avatar8
    {
        get { return Avatar8Property.GetValue(); }
        set { Avatar8Property.SetValue(value); }
    }

    #endregion

    #region Avatar9Property

    readonly EZData.Property<Texture2D> _privateAvatar9Property = new EZData.Property<Texture2D>();

    /// <summary>
    /// Gets the avatar9Property
    /// </summary>
    public EZData.Property<Texture2D> Avatar9Property
    {
        get { return _privateAvatar9Property; }
    }

    /// <summary>
    /// Gets or sets the avatar9
    /// </summary>
    public Texture2D Avatar9
    {
        get { return Avatar9Property.GetValue(); }
        set { Avatar9Property.SetValue(value); }
    }

    #endregion

    #region Avatar10Property

    readonly EZData.Property<Texture2D> _privateAvatar10Property = new EZData.Property<Texture2D>();

    /// <summary>
    /// Gets the avatar10Property
    /// </summary>
    public EZData.Property<Texture2D> Avatar10Property
    {
        get { return _privateAvatar10Property; }
    }

    /// <summary>
    /// Gets or sets the avatar10
    /// </summary>
    public Texture2D Avatar10
    {
        get { return Avatar10Property.GetValue(); }
        set { Avatar10Property.SetValue(value); }
    }

    #endregion

    #region MainAvatarProperty

    /// <summary>
    /// Preview of the pending avatar. It is filled from Resources for built-in paths, or through
    /// Helper.GetUserFBAvatar for http URLs and for the Facebook picture.
    /// </summary>
    readonly EZData.Property<Texture2D> _privateMainAvatarProperty = new EZData.Property<Texture2D>();

    /// <summary>
    /// Gets the mainAvatarProperty
    /// </summary>
    public EZData.Property<Texture2D> MainAvatarProperty
    {
        get { return _privateMainAvatarProperty; }
    }

    /// <summary>
    /// Gets or sets the mainAvatar
    /// </summary>
    public Texture2D MainAvatar
    {
        get { return MainAvatarProperty.GetValue(); }
        set { MainAvatarProperty.SetValue(value); }
    }

    #endregion

    #region AvatarFbProperty

    /// <summary>
    /// The Facebook picture offered as the extra choice, filled only through
    /// Helper.GetUserFBAvatar. While it is null, FbAvatarClick ignores clicks.
    /// </summary>
    readonly EZData.Property<Texture2D> _privateAvatarFbProperty = new EZData.Property<Texture2D>();

    /// <summary>
    /// Gets the avatarFbProperty
    /// </summary>
    public EZData.Property<Texture2D> AvatarFbProperty
    {
        get { return _privateAvatarFbProperty; }
    }

    /// <summary>
    /// Gets or sets the avatarFb
    /// </summary>
    public Texture2D AvatarFb
    {
        get { return AvatarFbProperty.GetValue(); }
        set { AvatarFbProperty.SetValue(value); }
    }

    #endregion

    #region CopyBtnLabelProperty

    readonly EZData.Property<string> _privateCopyBtnLabelProperty = new EZData.Property<string>();

    /// <summary>
    /// Gets the copyBtnLabelProperty
    /// </summary>
    public EZData.Property<string> CopyBtnLabelProperty
    {
        get { return _privateCopyBtnLabelProperty; }
    }

    /// <summary>
    /// Gets or sets the copyBtnLabel
    /// </summary>
    public string CopyBtnLabel
    {
        get { return CopyBtnLabelProperty.GetValue(); }
        set { CopyBtnLabelProperty.SetValue(value); }
    }

    #endregion

    #region FacebookInfoLabelProperty

    readonly EZData.Property<string> _privateFacebookInfoLabelProperty = new EZData.Property<string>();

    /// <summary>
    /// Gets the facebookInfoLabelProperty
    /// </summary>
    public EZData.Property<string> FacebookInfoLabelProperty
    {
        get { return _privateFacebookInfoLabelProperty; }
    }

    /// <summary>
    /// Gets or sets the FacebookInfoLabel
    /// </summary>
    public string FacebookInfoLabel
    {
        get { return FacebookInfoLabelProperty.GetValue(); }
        set { FacebookInfoLabelProperty.SetValue(value); }
    }

    #endregion

    #region FbAvaTextProperty

    readonly EZData.Property<string> _privateFbAvaTextProperty = new EZData.Property<string>();

    /// <summary>
    /// Gets the fbAvaTextProperty
    /// </summary>
    public EZData.Property<string> FbAvaTextProperty
    {
        get { return _privateFbAvaTextProperty; }
    }

    /// <summary>
    /// Gets or sets the FbAvaText
    /// </summary>
    public string FbAvaText
    {
        get { return FbAvaTextProperty.GetValue(); }
        set { FbAvaTextProperty.SetValue(value); }
    }

    #endregion

    #region PlayerFBNameLabelProperty

    readonly EZData.Property<string> _privatePlayerFBNameLabelProperty = new EZData.Property<string>();

    /// <summary>
    /// Gets the playerFBNameLabelProperty
    /// </summary>
    public EZData.Property<string> PlayerFBNameLabelProperty
    {
        get { return _privatePlayerFBNameLabelProperty; }
    }

    /// <summary>
    /// Gets or sets the playerFBNameLabel
    /// </summary>
    public string PlayerFBNameLabel
    {
        get { return PlayerFBNameLabelProperty.GetValue(); }
        set { PlayerFBNameLabelProperty.SetValue(value); }
    }

    #endregion

    #region PlayerFBNameProperty

    /// <summary>
    /// Facebook user name, set in CreateControls only when FB.IsLoggedIn. CopyBtnClick copies it
    /// into the name input.
    /// </summary>
    readonly EZData.Property<string> _privatePlayerFBNameProperty = new EZData.Property<string>();

    /// <summary>
    /// Gets the playerFBNameProperty
    /// </summary>
    public EZData.Property<string> PlayerFBNameProperty
    {
        get { return _privatePlayerFBNameProperty; }
    }

    /// <summary>
    /// Gets or sets the playerFBName
    /// </summary>
    public string PlayerFBName
    {
        get { return PlayerFBNameProperty.GetValue(); }
        set { PlayerFBNameProperty.SetValue(value); }
    }

    #endregion

    #region SelectedAvatarProperty

    /// <summary>
    /// 1–10 marks a built-in picture and 11 the Facebook picture. Here an existing http avatar
    /// counts as 11, whereas MeetPlayerBlock uses 0 for the same case.
    /// </summary>
    readonly EZData.Property<int> _privateSelectedAvatarProperty = new EZData.Property<int>();

    /// <summary>
    /// Gets the selectedAvatarProperty
    /// </summary>
    public EZData.Property<int> SelectedAvatarProperty
    {
        get { return _privateSelectedAvatarProperty; }
    }

    /// <summary>
    /// Gets or sets the selectedAvatar
    /// </summary>
    public int SelectedAvatar
    {
        get { return SelectedAvatarProperty.GetValue(); }
        set { SelectedAvatarProperty.SetValue(value); }
    }

    #endregion
    #endregion

    #region Methods
    #region Events

    public override Point PreferableSize { get { return new Point(530, 780); } }

    #region Btn_save
    /// <summary>
    /// Same checks in the same order as MeetPlayerBlock: blank name, rename item, avatar item, then
    /// the pending-command flag. Both missing-item cases show the same localized message.
    /// </summary>
    public void SaveBtnClick()
    {
        if (string.IsNullOrEmpty(PlayerNameInput.Trim()))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterNewNameOfPlayer, PanelManager.Back, Common.Close);
            return;
        }

        if (_itemNameCount == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleToPerformActionMissingRequiredItem,PanelManager.Back, Common.Close);
            return;
        }

        if (_itemAvatarCount == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleToPerformActionMissingRequiredItem, PanelManager.Back, Common.Close);
            return;
        }

        if (BasePlugin.IsWaitCommand) return;

        // Trimming before or after lowercasing gives the same result. The match ignores case and
        // surrounding spaces, and ChangeName receives the untrimmed input.
        if (!Core.Game.User.Name.ToLowerInvariant().Trim().Equals(PlayerNameInput.Trim().ToLowerInvariant()))
            Core.Server.User.ChangeName(PlayerNameInput, false);

        // True after AvatarClick or FbAvatarClick chose a different source. Choosing the Facebook
        // picture when that URL is already the stored avatar sends nothing.
        if (!_newAvatarUrl.Equals(_oldAvatarUrl))
        {
            Core.Server.User.ChangeAvatar(_newAvatarUrl, false);
        }

        PanelManager.Back();
    }
    #endregion

    #region AvatarClick
    /// <summary>
    /// num must be a boxed int for the (int) unboxing. For example, 2 gives the pending path
    /// GUI/Avatars/avatar_2, shows it and selects slot 2.
    /// </summary>
    public void AvatarClick(object num)
    {
        _newAvatarUrl = "GUI/Avatars/avatar_" + num;
        MainAvatar = Resources.Load(_newAvatarUrl) as Texture2D;
        SelectedAvatar = (int)num;
    }
    #endregion

    #region FbAvatarClick
    /// <summary>
    /// Acts only while logged in and after AvatarFb has been loaded. It then loads the Facebook
    /// picture into the preview, stores its URL as the pending avatar and selects slot 11.
    /// Otherwise the click is ignored without any message.
    /// </summary>
    public void FbAvatarClick()
    {
        if (FB.IsLoggedIn && AvatarFb != null)
        {
            Helper.GetUserFBAvatar(Core.Game.FacebookManager.UserAvatarURL, MainAvatarProperty);
            _newAvatarUrl = Core.Game.FacebookManager.UserAvatarURL;
            SelectedAvatar = 11;
        }
    }
    #endregion

    #region CopyBtnClick
    /// <summary>
    /// Overwrites the typed name with the Facebook name. Nothing is sent to the server until
    /// SaveBtnClick.
    /// </summary>
    public void CopyBtnClick()
    {
        PlayerNameInput = PlayerFBName;
    }
    #endregion
    
    void UserAvatarLoadedHandler()
    {
        Helper.GetUserFBAvatar(Core.Game.FacebookManager.UserAvatarURL, AvatarFbProperty);
    }

    #endregion

    /// <summary>
    /// Calls the base first, then does the same setup as MeetPlayerBlock plus the Facebook fields.
    /// The Facebook name and picture are read only when FB.IsLoggedIn; otherwise PlayerFBName and
    /// AvatarFb are never assigned here.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        var nameItem = DataHelper.GetUserItem(ItemType.NamePlayerChange);
        _itemNameCount = nameItem != null ? nameItem.Count : 0;
        var avatarItem = DataHelper.GetUserItem(ItemType.AvatarIconChange);
        _itemAvatarCount = avatarItem != null ? avatarItem.Count : 0;

        PlayerNameLabel = AcquaintanceWithPlayer_Dialog.Name;
        SelectAvatarLabel = AcquaintanceWithPlayer_Dialog.Icon;
        FacebookInfoLabel = AcquaintanceWithPlayer_Dialog.YouSuccessfullyLoggedInFacebookAndActivatedFacebookConnectOpportunities;
        FbAvaText = AcquaintanceWithPlayer_Dialog.PhotoFromFacebook;
        PlayerFBNameLabel = AcquaintanceWithPlayer_Dialog.NameOnFacebook;

        CopyBtnLabel = Common.Copy;
        SaveBtnLabel = Common.Save;


        PlayerNameInput = Core.Game.User.Name;
        if (FB.IsLoggedIn)
        {
            PlayerFBName = Core.Game.FacebookManager.UserName;
        }

        _oldAvatarUrl = _newAvatarUrl = Core.Game.User.Avatar;
        // A string containing "http" anywhere is fetched as a remote image into
        // MainAvatarProperty. Anything else is loaded from Resources.
        if (Core.Game.User.Avatar.IndexOf("http") >= 0) { Helper.GetUserFBAvatar(Core.Game.User.Avatar, MainAvatarProperty); }
        else MainAvatar = Resources.Load(Core.Game.User.Avatar) as Texture2D;

        // An http avatar is shown as slot 11. Otherwise the number after the first underscore is
        // parsed, so GUI/Avatars/avatar_9 gives 9. A path without an underscore, or with a
        // non-numeric part there, throws.
        SelectedAvatar = _oldAvatarUrl.IndexOf("http") >= 0 ? 11 : int.Parse(_oldAvatarUrl.Split('_')[1]);
        LoadAvatars();

        // The Facebook picture is requested after the built-in pictures. Until AvatarFbProperty
        // holds a texture, FbAvatarClick ignores clicks.
        if (FB.IsLoggedIn)
        {
            Helper.GetUserFBAvatar(Core.Game.FacebookManager.UserAvatarURL, AvatarFbProperty);
        }
    }

    /// <summary>
    /// Loads the ten fixed built-in paths. Any resource that is missing or is not a Texture2D
    /// leaves its slot null because of the as cast.
    /// </summary>
    void LoadAvatars()
    {
        Avatar1 = Resources.Load("GUI/Avatars/avatar_1") as Texture2D;
        Avatar2 = Resources.Load("GUI/Avatars/avatar_2") as Texture2D;
        Avatar3 = Resources.Load("GUI/Avatars/avatar_3") as Texture2D;
        Avatar4 = Resources.Load("GUI/Avatars/avatar_4") as Texture2D;
        Avatar5 = Resources.Load("GUI/Avatars/avatar_5") as Texture2D;
        Avatar6 = Resources.Load("GUI/Avatars/avatar_6") as Texture2D;
        Avatar7 = Resources.Load("GUI/Avatars/avatar_7") as Texture2D;
        Avatar8 = Resources.Load("GUI/Avatars/avatar_8") as Texture2D;
        Avatar9 = Resources.Load("GUI/Avatars/avatar_9") as Texture2D;
        Avatar10 = Resources.Load("GUI/Avatars/avatar_10") as Texture2D;
    }
    #endregion
}
