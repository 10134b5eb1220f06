/*
 * Backs the player-profile panel where the user edits their name, picks one of ten built-in avatar
 * pictures, or starts a Facebook login. CreateControls fills the bound EZData properties from the
 * user record, the item inventory and localized strings. It also stores the current avatar path in
 * both _oldAvatarUrl and _newAvatarUrl and loads the ten avatar textures. AvatarClick changes only
 * the pending path, the preview and the selection; nothing reaches the server until SaveBtnClick
 * passes its checks, calls ChangeName and/or ChangeAvatar, and goes back. FacebookConnectClick
 * subscribes three login handlers, and a loaded user name swaps this panel for
 * MeetPlayerFBLoggedInPanel.
 */
using System;
using Data;
using UnityEngine;
using Server;
using Braredex.Vikings.Server.API.Dictionary;
using static Language;

/// <summary>
/// MeetPlayerBlock
/// </summary>
class MeetPlayerBlock : DynamicControl
{
    /// <summary>
    /// Avatar path that SaveBtnClick will send. CreateControls sets it equal to _oldAvatarUrl, and
    /// AvatarClick replaces it with a Resources path such as GUI/Avatars/avatar_3.
    /// </summary>
    private string _newAvatarUrl;
    /// <summary>
    /// Avatar path the user had when the panel was built. SaveBtnClick compares _newAvatarUrl
    /// against it, so ChangeAvatar is sent only when the choice really differs.
    /// </summary>
    private string _oldAvatarUrl;
    /// <summary>
    /// Count of the NamePlayerChange item, read once in CreateControls. It is 0 when the user has
    /// no such item, and that blocks SaveBtnClick.
    /// </summary>
    private int _itemNameCount;
    /// <summary>
    /// Count of the AvatarIconChange item, read once in CreateControls. It is 0 when the item is
    /// absent, and that also blocks SaveBtnClick.
    /// </summary>
    private int _itemAvatarCount;
    
    /// <summary>
    /// The base DynamicControl receives the path MeetPlayer/MeetPlayer; the logged-in variant of
    /// this panel passes its own path.
    /// </summary>
    public MeetPlayerBlock() : base("MeetPlayer/MeetPlayer") { }

    #region Properties
    #region PlayerNameLabelProperty

    /// <summary>
    /// Every region below follows one pattern: a readonly EZData.Property object exposed for
    /// binding, plus a plain wrapper that reads and writes through GetValue/SetValue. The wrapper
    /// and the property object therefore always hold the same value.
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
    /// Editable name field. CreateControls sets it to the user's current name, and SaveBtnClick
    /// validates and compares it.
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

    #region PrizeProperty

    /// <summary>
    /// Reward text set in CreateControls: a leading + followed by the FBReward common value,
    /// formatted with separators by Helper.
    /// </summary>
    readonly EZData.Property<string> _privatePrizeProperty = new EZData.Property<string>();

    /// <summary>
    /// Gets the prizeProperty
    /// </summary>
    public EZData.Property<string> PrizeProperty
    {
        get { return _privatePrizeProperty; }
    }

    /// <summary>
    /// Gets or sets the prize
    /// </summary>
    public string Prize
    {
        get { return PrizeProperty.GetValue(); }
        set { PrizeProperty.SetValue(value); }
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

    #region DetailsBtnLabelProperty

    readonly EZData.Property<string> _privateDetailsBtnLabelProperty = new EZData.Property<string>();

    /// <summary>
    /// Gets the detailsBtnLabelProperty
    /// </summary>
    public EZData.Property<string> DetailsBtnLabelProperty
    {
        get { return _privateDetailsBtnLabelProperty; }
    }

    /// <summary>
    /// Gets or sets the DetailsBtnLabel
    /// </summary>
    public string DetailsBtnLabel
    {
        get { return DetailsBtnLabelProperty.GetValue(); }
        set { DetailsBtnLabelProperty.SetValue(value); }
    }

    #endregion

    #region Avatar1Property

    /// <summary>
    /// Avatar1 through Avatar10 hold the textures GUI/Avatars/avatar_1 to avatar_10, which
    /// LoadAvatars fills. The number in each name matches the suffix that AvatarClick appends for
    /// that picture.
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
    /// Large preview of the chosen avatar. Built-in paths set it directly from Resources. For http
    /// URLs the property object itself is handed to Helper.GetUserFBAvatar.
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

    #region SelectedAvatarProperty

    /// <summary>
    /// Number of the highlighted avatar. It is 1–10 for the built-in pictures and 0 when the
    /// current avatar is an http URL, which matches none of them.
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
    /// Validates in a fixed order and alerts on the first failure: a blank name after trimming,
    /// then a missing rename item, then a missing avatar-change item. Both items must be owned even
    /// when only the name or only the avatar changed. Only after these checks is the
    /// pending-command flag consulted.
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
            PanelManager.OpenAlertDialog(Language.Message.Attention, "!Нет предмета для переименования игрока!", PanelManager.Back, Common.Close);
            return;
        }

        if (_itemAvatarCount == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, "!Нет предмета для смены аватара!", PanelManager.Back, Common.Close);
            return;
        }

        // While BasePlugin reports a pending command the click does nothing: no alert, no server
        // call and no Back, so the panel stays open.
        if (BasePlugin.IsWaitCommand) return;

        // The comparison ignores case and surrounding spaces. For example, with the stored name
        // Olaf, the input " olaf " sends nothing. The input Olaf2 calls ChangeName with the
        // untrimmed input text.
        if (!Core.Game.User.Name.ToLowerInvariant().Trim().Equals(PlayerNameInput.ToLowerInvariant().Trim()))
            Core.Server.User.ChangeName(PlayerNameInput, false);

        // The strings differ only after AvatarClick picked another path. Picking the already
        // stored picture again leaves them equal and skips ChangeAvatar.
        if (!_newAvatarUrl.Equals(_oldAvatarUrl))
        {
            Core.Server.User.ChangeAvatar(_newAvatarUrl, false);
        }

        // The panel closes in the same click once the calls are issued; this method does not
        // inspect their outcome.
        PanelManager.Back();
    }
    #endregion

    #region AvatarClick
    /// <summary>
    /// num must be a boxed int, because it is unboxed with (int). The method builds the Resources
    /// path (for example, 4 gives GUI/Avatars/avatar_4), shows that texture as the preview and
    /// marks it selected. The user record stays untouched until SaveBtnClick.
    /// </summary>
    public void AvatarClick(object num)
    {
        _newAvatarUrl = "GUI/Avatars/avatar_" + num;
        MainAvatar = Resources.Load(_newAvatarUrl) as Texture2D;
        SelectedAvatar = (int)num;
    }
    #endregion

    /// <summary>
    /// Runs base cleanup, then detaches the user-name handler so a name loaded later no longer
    /// switches panels from this control. The two login handlers are detached by the login handlers
    /// themselves.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        Core.Game.FacebookManager.UserNameLoaded -= SuccessUserNameLoadedHandler;
    }
    #region DetailsBtnClick
    /// <summary>
    /// Only shows an information alert about the Facebook connect reward; no state changes.
    /// </summary>
    public void DetailsBtnClick()
    {
        PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.RegistrationWithFacebookConnectWillBringYouExtra1000GoldAndAllowsToUseYourNameAndIconFromSocialNetwork, PanelManager.Back, Common.Close);
    }
    #endregion

    #region FacebookConnectClick
    /// <summary>
    /// Shows the waiting sign, then starts the login. The handlers are attached after Login is
    /// called, so a result raised synchronously inside Login would be missed. Each click removes
    /// any earlier subscription of every handler before adding it again.
    /// </summary>
    public void FacebookConnectClick()
    {
        Ngui.gui.Waiting.SignVisible = true;
        Core.Game.FacebookManager.Login();
        Core.Game.FacebookManager.UserNameLoaded -= SuccessUserNameLoadedHandler;
        Core.Game.FacebookManager.FbNotLoggedIn -= UnsuccessLoginHandler;
        Core.Game.FacebookManager.FbLoggedIn -= SuccessLoginHandler;
        Core.Game.FacebookManager.UserNameLoaded += SuccessUserNameLoadedHandler;
        Core.Game.FacebookManager.FbNotLoggedIn += UnsuccessLoginHandler;
        Core.Game.FacebookManager.FbLoggedIn += SuccessLoginHandler;
    }
    #endregion

    /// <summary>
    /// Always hides the waiting sign, but does the rest only while FB.IsLoggedIn is still false. In
    /// that case it alerts the user, sends result.Error to Bugsnag ("unknown error" when the error
    /// is null or empty) and detaches both login handlers. The UserNameLoaded subscription stays in
    /// place.
    /// </summary>
    void UnsuccessLoginHandler(FBResult result)
    {
        Ngui.gui.Waiting.SignVisible = false;
        if (!FB.IsLoggedIn)
        {
            string debug = result.Text;
            if (debug.Length > 40)
            {
                debug = debug.Substring(0, 40) + "\n" + debug.Substring(40);
            }
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.FailedConnectionToFacebook, PanelManager.Back, Common.Close);

            Bugsnag.Notify(new Exception(string.IsNullOrEmpty(result.Error) ? "unknown error" : result.Error));
            Core.Game.FacebookManager.FbLoggedIn -= SuccessLoginHandler;
            Core.Game.FacebookManager.FbNotLoggedIn -= UnsuccessLoginHandler;
        }
    }
    /// <summary>
    /// Detaches both login handlers and hides the waiting sign. The UserNameLoaded subscription is
    /// kept, so the panel switch still happens when the name arrives.
    /// </summary>
    void SuccessLoginHandler()
    {
        Core.Game.FacebookManager.FbLoggedIn -= SuccessLoginHandler;
        Core.Game.FacebookManager.FbNotLoggedIn -= UnsuccessLoginHandler;
        Ngui.gui.Waiting.SignVisible = false;
    }

    /// <summary>
    /// Unsubscribes itself first, so a later UserNameLoaded does not reach this handler again. It
    /// then hides the waiting sign, leaves this panel with Back and opens MeetPlayerFBLoggedInPanel
    /// with a new PanelData.
    /// </summary>
    void SuccessUserNameLoadedHandler()
    {
        Core.Game.FacebookManager.UserNameLoaded -= SuccessUserNameLoadedHandler;
        Ngui.gui.Waiting.SignVisible = false;
        PanelManager.Back();
        PanelManager.Instance.OpenPanel(typeof(MeetPlayerFBLoggedInPanel), new PanelData(), -1f);
    }
    #endregion

    /// <summary>
    /// Calls the base first, then reads the item counts, fills the labels and sets the name and
    /// avatar state from Core.Game.User. The item counts are read only here, so SaveBtnClick sees
    /// the counts from the moment the panel was built.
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
        FacebookInfoLabel = AcquaintanceWithPlayer_Dialog.GetValuablePrizeAndOpportunityToUseYourPhotoInGameWithFacebookConnect;

        DetailsBtnLabel = Stronghold_Dialog.Tab_Info;
        SaveBtnLabel = Common.Save;
        Prize = "+" + Helper.FormatNumberWithSeparator(Core.Game.Dictionary.Commons[CommonConstants.FBReward].Value);

        PlayerNameInput = Core.Game.User.Name;
        _oldAvatarUrl = _newAvatarUrl = Core.Game.User.Avatar;
        // An avatar string containing "http" anywhere is treated as a remote image and loaded
        // through Helper into MainAvatarProperty. Any other string is used as a Resources path.
        if (Core.Game.User.Avatar.IndexOf("http") >= 0) { Helper.GetUserFBAvatar(Core.Game.User.Avatar, MainAvatarProperty); }
        else MainAvatar = Resources.Load(Core.Game.User.Avatar) as Texture2D;

        // For a built-in path the number is the text after the first underscore:
        // GUI/Avatars/avatar_7 splits into GUI/Avatars/avatar and 7, which gives 7. A path with no
        // underscore makes the index throw, and a non-numeric part there makes int.Parse throw.
        SelectedAvatar = _oldAvatarUrl.IndexOf("http") >= 0 ? 0 : int.Parse(_oldAvatarUrl.Split('_')[1]);
        LoadAvatars();
    }

    /// <summary>
    /// Loads the ten built-in pictures by fixed path. Any resource that cannot be loaded as a
    /// Texture2D leaves its slot null because of the as cast.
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
