/*
 * Shows a wonder location's holder, clan crest, state and countdown through data-bound properties
 * that the view reads. CreateControls fills the static parts once: the description, the kingdom's
 * location image and, when a holder exists, name, clan label, enemy background, crest and avatar.
 * FrameUpdate then refreshes the status text and timer every frame from the live location state.
 * The two click handlers each subscribe to a server reply, send a request, and open an enemy
 * player or enemy alliance panel when the reply arrives. All data comes from
 * Data.WorldLocation.Data, read fresh on each access.
 */
using System;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// Stronghold summary: holder's name, clan and arms, status and countdown. The holder fields are
/// only filled when the location has a user.
/// </summary>
public class WonderInfoPanelControl : DynamicControl
{
    /// <summary>
    /// The base class receives the block's resource path.
    /// </summary>
    public WonderInfoPanelControl() : base("WorldWonder/WonderInfoBlock")
    {
        // Lets the block's height follow its content.
        IsFlexibleHeight = true;
    }

    #region Binding properties

    /// <summary>
    /// Each binding pairs a private EZData.Property, which the view binds to, with a plain accessor
    /// that reads or writes the same property's value. Setting the accessor updates the bound
    /// element.
    /// </summary>
    private readonly EZData.Property<string> _privateAllianceProperty = new EZData.Property<string>();

    public EZData.Property<string> AllianceProperty
    {
        get
        {
            return _privateAllianceProperty;
        }
    }

    public string Alliance
    {
        get
        {
            return this.AllianceProperty.GetValue();
        }
        set
        {
            this.AllianceProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateKingNameProperty = new EZData.Property<string>();

    public EZData.Property<string> KingNameProperty
    {
        get
        {
            return _privateKingNameProperty;
        }
    }

    public string KingName
    {
        get
        {
            return this.KingNameProperty.GetValue();
        }
        set
        {
            this.KingNameProperty.SetValue(value);
        }
    }

    /// <summary>
    /// True selects the enemy-coloured background; CreateControls computes it from the viewer's and
    /// the holder's alliance ids.
    /// </summary>
    private readonly EZData.Property<bool> _privateEnemyBgProperty = new EZData.Property<bool>();

    public EZData.Property<bool> EnemyBgProperty
    {
        get
        {
            return _privateEnemyBgProperty;
        }
    }

    public bool EnemyBg
    {
        get
        {
            return this.EnemyBgProperty.GetValue();
        }
        set
        {
            this.EnemyBgProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateInfoProperty = new EZData.Property<string>();

    public EZData.Property<string> InfoProperty
    {
        get
        {
            return _privateInfoProperty;
        }
    }

    public string Info
    {
        get
        {
            return this.InfoProperty.GetValue();
        }
        set
        {
            this.InfoProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateStatusProperty = new EZData.Property<string>();

    public EZData.Property<string> StatusProperty
    {
        get
        {
            return _privateStatusProperty;
        }
    }

    public string Status
    {
        get
        {
            return this.StatusProperty.GetValue();
        }
        set
        {
            this.StatusProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateTimeTextProperty = new EZData.Property<string>();

    public EZData.Property<string> TimeTextProperty
    {
        get
        {
            return _privateTimeTextProperty;
        }
    }

    public string TimeText
    {
        get
        {
            return this.TimeTextProperty.GetValue();
        }
        set
        {
            this.TimeTextProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Drives the countdown's visibility; FrameUpdate sets it together with TimerPosition each
    /// frame.
    /// </summary>
    private readonly EZData.Property<bool> _privateTimerVisibleProperty = new EZData.Property<bool>();

    public EZData.Property<bool> TimerVisibleProperty
    {
        get
        {
            return _privateTimerVisibleProperty;
        }
    }

    public bool TimerVisible
    {
        get
        {
            return this.TimerVisibleProperty.GetValue();
        }
        set
        {
            this.TimerVisibleProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<UnityEngine.Texture2D> _privateAvatarProperty = new EZData.Property<UnityEngine.Texture2D>();

    public EZData.Property<UnityEngine.Texture2D> AvatarProperty
    {
        get
        {
            return _privateAvatarProperty;
        }
    }

    public UnityEngine.Texture2D Avatar
    {
        get
        {
            return this.AvatarProperty.GetValue();
        }
        set
        {
            this.AvatarProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<UnityEngine.Texture2D> _privateIconTextureProperty = new EZData.Property<UnityEngine.Texture2D>();

    public EZData.Property<UnityEngine.Texture2D> IconTextureProperty
    {
        get
        {
            return _privateIconTextureProperty;
        }
    }

    public UnityEngine.Texture2D IconTexture
    {
        get
        {
            return this.IconTextureProperty.GetValue();
        }
        set
        {
            this.IconTextureProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<UnityEngine.Texture2D> _privateFormTextureProperty = new EZData.Property<UnityEngine.Texture2D>();

    public EZData.Property<UnityEngine.Texture2D> FormTextureProperty
    {
        get
        {
            return _privateFormTextureProperty;
        }
    }

    public UnityEngine.Texture2D FormTexture
    {
        get
        {
            return this.FormTextureProperty.GetValue();
        }
        set
        {
            this.FormTextureProperty.SetValue(value);
        }
    }

    /// <summary>
    /// The timer's local position, which FrameUpdate moves to the left when the countdown is shown.
    /// </summary>
    private readonly EZData.Property<UnityEngine.Vector3> _privateTimerPositionProperty = new EZData.Property<UnityEngine.Vector3>();

    public EZData.Property<UnityEngine.Vector3> TimerPositionProperty
    {
        get
        {
            return _privateTimerPositionProperty;
        }
    }

    public UnityEngine.Vector3 TimerPosition
    {
        get
        {
            return this.TimerPositionProperty.GetValue();
        }
        set
        {
            this.TimerPositionProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<UnityEngine.Texture2D> _privateLocationImageProperty = new EZData.Property<UnityEngine.Texture2D>();

    public EZData.Property<UnityEngine.Texture2D> LocationImageProperty
    {
        get
        {
            return _privateLocationImageProperty;
        }
    }

    public UnityEngine.Texture2D LocationImage
    {
        get
        {
            return this.LocationImageProperty.GetValue();
        }
        set
        {
            this.LocationImageProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Shows or hides the holder block as a whole, so the holder fields need no clearing when there
    /// is no holder.
    /// </summary>
    private readonly EZData.Property<bool> _privateTopElementsVisibleProperty = new EZData.Property<bool>();

    public EZData.Property<bool> TopElementsVisibleProperty
    {
        get
        {
            return _privateTopElementsVisibleProperty;
        }
    }

    public bool TopElementsVisible
    {
        get
        {
            return this.TopElementsVisibleProperty.GetValue();
        }
        set
        {
            this.TopElementsVisibleProperty.SetValue(value);
        }
    }
    #endregion

    #region Event handlers
    /// <summary>
    /// Subscribes before sending the request so a reply cannot arrive unheard. StatisticReceived
    /// removes the subscription, so each click opens at most one panel per reply.
    /// </summary>
    public void InfoBtnClick()
    {
        Core.Game.EnemyManager.StatisticReceived += StatisticReceived;
        // Asks for the current holder's statistics by user id.
        Core.Game.EnemyManager.RequestStatistic(UserInLocation.Id);
    }

    /// <summary>
    /// Follows the same subscribe, request and self-unsubscribe pattern as InfoBtnClick, using
    /// EnemyAllianceInfoHandler.
    /// </summary>
    public void OnAllianceClick()
    {
        // Ignored while a server command is pending or a panel is opening, so repeated taps cannot
        // open several panels, and when the holder has no alliance to show.
        if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening || UserInLocation.Alliance == null) return;
        // Subscribing before the request ensures the reply reaches EnemyAllianceInfoHandler.
        Core.Server.Alliance.AllianceInfo += EnemyAllianceInfoHandler;
        Core.Game.AllianceManager.GetAllianceInfo(UserInLocation.Alliance.Id);
    }
    #endregion

    protected override void CreateControls()
    {
        // The base controls are created first, so the bindings set below have elements to fill.
        base.CreateControls();
        Info = Language.PlaceOfPower_Title_Dialog.
            PlaceOfPowerMostImportantLocationInCenterOfEachKingdomLeaderOfAClanThatOwnsAPlaceOfPowerItIsKonung;
        // The wonder, and so its icon, is chosen by the Z component of the location's point, which
        // is treated here as the kingdom.
        SetImage(LocationImageProperty, DataHelper.GetWonderByKingdom(Data.WorldLocation.Data.Point.Z).Icon);
        // With no holder the top block is hidden and the holder fields stay unset.
        TopElementsVisible = UserInLocation != null;
        if (UserInLocation == null)
        {
            return;
        }
        KingName = DataHelper.GetUserName(UserInLocation);
        // For example, tag "ABC" and name "Wolves" give "[ABC] Wolves". A holder without a clan
        // gets an empty label.
        Alliance = UserInLocation.Alliance != null
            ? string.Format("[{0}] {1}", UserInLocation.Alliance.Tag, UserInLocation.Alliance.Name)
            : string.Empty;
        // Enemy background when the viewer has no clan or the holder is not in the viewer's one.
        EnemyBg = Data.User.Alliance == null || UserInLocation.Alliance == null
            || UserInLocation.Alliance.Id != Data.User.Alliance.Id;
        // LoadArms and LoadAvatar run only with a holder present, because of the early return
        // above.
        LoadArms();
        LoadAvatar();
    }

    protected override void FrameUpdate()
    {
        // Runs every frame, so a state change on the location shows without reopening the panel.
        base.FrameUpdate();

        // Attacked and Vulnerable both read as open; any other state leaves the last status text
        // unchanged.
        switch (Data.WorldLocation.Data.WonderState)
        {
            case WonderLocationState.Attacked:
                // The bracketed hex code colours the text and "[-]" closes the colour, so each
                // state has its own colour.
                Status = string.Format("[24160b]{0}[-]", Language.Locations_Dialog.Open);
                break;
            case WonderLocationState.Siege:
                Status = string.Format("[8D0802]{0}[-]", Language.Locations_Dialog.Siege);
                break;
            case WonderLocationState.Vulnerable:
                Status = string.Format("[24160b]{0}[-]", Language.Locations_Dialog.Open);
                break;
            case WonderLocationState.Occupied:
                Status = string.Format("[4d730f]{0}[-]", Language.Locations_Dialog.UnderProtection);
                break;
        }

        // The remaining seconds of the current state, read fresh each frame.
        int timeLeft = Data.WorldLocation.Data.StateTimeSeconds;
        // The countdown shows only in Occupied or Siege with time left; the timer is placed at x
        // 264 then, 345 otherwise.
        bool progress = HasProgress && timeLeft > 0;
        // The two-argument Vector3 leaves z at 0. For example, Siege with 90 seconds left gives
        // (264, -25), a visible timer and a text from SecondsToString(90, " "). Occupied with 0
        // seconds gives (345, -25) and a hidden timer.
        TimerPosition = new Vector3(progress ? 264 : 345, -25);
        TimerVisible = progress;
        if (TimerVisible)
        {
            // The text is only refreshed while visible, so a hidden timer keeps its last text
            // until it shows again.
            TimeText = Helper.SecondsToString(timeLeft, " ");
        }
    }

    /// <summary>
    /// Picks the avatar from the holder's Photo string. An empty string, or no holder, loads the
    /// default avatar_0 resource. A value containing "http" is handed with AvatarProperty to
    /// Helper.GetUserFBAvatar, which receives the property to fill. Any other value is used as a
    /// Resources path.
    /// </summary>
    private void LoadAvatar()
    {
        if (UserInLocation == null || UserInLocation.Photo == string.Empty)
        {
            Avatar = Resources.Load<Texture2D>("GUI/Avatars/avatar_0");
        }
        else if (UserInLocation.Photo.Contains("http"))
        {
            Helper.GetUserFBAvatar(UserInLocation.Photo, AvatarProperty);
        }
        else
        {
            // Resources.Load takes the path without extension, relative to a Resources folder.
            Avatar = Resources.Load<Texture2D>(UserInLocation.Photo);
        }
    }

    /// <summary>
    /// Draws the clan crest from the holder alliance's Gerb string. For example, "3;1;5;0" selects
    /// icon 4, colour 6 and form 2 in that colour's form list. Each field is parsed with
    /// Convert.ToInt32, so all four must be decimal integers.
    /// </summary>
    private void LoadArms()
    {
        if (UserInLocation == null || UserInLocation.Alliance == null)
            return;
        // The crest string must have exactly four ';'-separated fields and all must be non-empty,
        // otherwise no arms are drawn.
        var sections = UserInLocation.Alliance.Gerb.Split(';');
        // A string with more or fewer than four fields, such as "3;1;5", draws nothing.
        if (sections.Length != 4)
            return;
        string iIconID = sections[0];
        string iPaintID = sections[1];
        string iColorID = sections[2];
        string iOverlayID = sections[3];

        if (iIconID.Length > 0 && iPaintID.Length > 0 && iColorID.Length > 0 && iOverlayID.Length > 0)
        {
            // Stored ids are offset by one to index the dictionaries.
            string coatOfArmsPath = Core.Game.Dictionary.AllianceCrestsIcons[Convert.ToInt32(iIconID) + 1].AssetId;
            // SetImage loads the asset at the dictionary's AssetId into the icon binding.
            SetImage(IconTextureProperty, coatOfArmsPath);

            var iIndexColor = Convert.ToInt32(iColorID) + 1;
            // The form is indexed by the second field, not by the fourth.
            var iIndexOverlay = Convert.ToInt32(iPaintID) + 1;
            // Forms are looked up inside the chosen colour entry, so the form image depends on
            // both the colour and the second field.
            var item = Core.Game.Dictionary.AllianceCrestsColors[iIndexColor].Forms[iIndexOverlay];
            string formPath = item.AssetId;
            SetImage(FormTextureProperty, formPath);
        }
    }

    /// <summary>
    /// Unsubscribes first, so later statistic replies from other requests do not open more panels
    /// from this control. The received statistic is passed to EnemyPlayerPanel under the key
    /// "user".
    /// </summary>
    private void StatisticReceived(Data.UserStatistic v)
    {
        Core.Game.EnemyManager.StatisticReceived -= StatisticReceived;
        PanelData data = new PanelData();
        data.Set("user", v);
        PanelManager.Instance.OpenPanel(typeof(EnemyPlayerPanel), data, -1);
    }

    /// <summary>
    /// Mirrors StatisticReceived for alliances: it removes itself from AllianceInfo and passes the
    /// data to EnemyAlliancePanel under the key "alliance".
    /// </summary>
    private void EnemyAllianceInfoHandler(AllianceData aInfo)
    {
        Core.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
        PanelData data = new PanelData();
        data.Set("alliance", aInfo);
        PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), data, -1);
        // The sound plays after the panel open is requested.
        SoundManager.Instance.PlaySoundByName("alliance", string.Empty);
    }

    #region Nested elements
    /// <summary>
    /// Read live from the current location, so it can differ between CreateControls and later
    /// frames.
    /// </summary>
    private UserData UserInLocation
    {
        get { return Data.WorldLocation.Data.User; }
    }

    /// <summary>
    /// True only for Occupied and Siege. FrameUpdate needs this and time left above zero to show
    /// the countdown.
    /// </summary>
    private bool HasProgress
    {
        get { return Data.WorldLocation.Data.WonderState == WonderLocationState.Occupied || Data.WorldLocation.Data.WonderState == WonderLocationState.Siege; }
    }
    #endregion
}
