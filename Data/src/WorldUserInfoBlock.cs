/*
 * Shows the owner of the selected world location: avatar, name, power, alliance and, while one is
 * held, a dignity title with its image. UpdateControls hides the block when the location has no
 * user or is a resource location belonging to the player's city in Data, and otherwise fills the
 * fields. The detail button sends a statistics request for the owner to the enemy manager.
 * StatisticReceived is subscribed in CreateControls and removed in Clean, and its handler opens an
 * EnemyPlayerPanel with the received statistic.
 */
using Data;
using UnityEngine;

public class WorldUserInfoBlock : DialogControl
{
    #region Properties

    readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
    public EZData.Property<string> NameProperty { get { return _privateNameProperty; } }
    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateLevelProperty = new EZData.Property<string>();
    public EZData.Property<string> LevelProperty { get { return _privateLevelProperty; } }
    public string Level
    {
        get { return LevelProperty.GetValue(); }
        set { LevelProperty.SetValue(value); }
    }

    readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> ImageProperty { get { return _privateImageProperty; } }
    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    readonly EZData.Property<bool> _privateDignityIconVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> DignityIconVisibleProperty { get { return _privateDignityIconVisibleProperty; } }
    public bool DignityIconVisible
    {
        get { return DignityIconVisibleProperty.GetValue(); }
        set { DignityIconVisibleProperty.SetValue(value); }
    }

    readonly EZData.Property<Texture2D> _privateDignityImageProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> DignityImageProperty { get { return _privateDignityImageProperty; } }
    public Texture2D DignityImage
    {
        get { return DignityImageProperty.GetValue(); }
        set { DignityImageProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateDignityCaptionProperty = new EZData.Property<string>();
    public EZData.Property<string> DignityCaptionProperty { get { return _privateDignityCaptionProperty; } }
    public string DignityCaption
    {
        get { return DignityCaptionProperty.GetValue(); }
        set { DignityCaptionProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateDignityNameProperty = new EZData.Property<string>();
    public EZData.Property<string> DignityNameProperty { get { return _privateDignityNameProperty; } }
    public string DignityName
    {
        get { return DignityNameProperty.GetValue(); }
        set { DignityNameProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateAllianceProperty = new EZData.Property<string>();
    public EZData.Property<string> AllianceProperty { get { return _privateAllianceProperty; } }
    public string Alliance
    {
        get { return AllianceProperty.GetValue(); }
        set { AllianceProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privatePowerProperty = new EZData.Property<string>();
    public EZData.Property<string> PowerProperty { get { return _privatePowerProperty; } }
    public string Power
    {
        get { return PowerProperty.GetValue(); }
        set { PowerProperty.SetValue(value); }
    }

    #endregion

    /// <summary>
    /// Constructor.
    /// </summary>
    public WorldUserInfoBlock()
        : base("World/UserInfoBlock") { }

    /// <summary>
    /// Calls when clicked on a detail button.
    /// </summary>
    public void DetailBtnClick()
    {
        // Only sends the request; the panel is opened by EnemyManager_StatisticReceived, not here.
        Core.Game.EnemyManager.RequestStatistic(Data.WorldLocation.Data.User.Id);
    }

    public void DignityClick()
    {
        // Passes the location point's Z value to the wonder panel.
        PanelManager.ShowWorldWonderPanel(null, Data.WorldLocation.Point.Z, true);
    }

    public override Point PreferableSize
    {
        get
        {
            // The block always asks for a fixed 530 by 160 size.
            return new Point(530, 160);
        }
    }
    public override void Clean()
    {
        base.Clean();
        Core.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
    }
    /// <summary>
    /// Creates the controls.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        // Must match the unsubscription in Clean so the handler isn't left attached after the
        // block is cleaned.
        Core.Game.EnemyManager.StatisticReceived += EnemyManager_StatisticReceived;
    }

    /// <summary>
    /// Updates the controls.
    /// </summary>
    protected override void UpdateControls()
    {
        base.UpdateControls();

        var location = Data.WorldLocation;
        // With no location, Visible and the shown fields keep their previous values.
        if(location == null)
            return;

        // Unowned locations hide the block.
        if(location.Data.User == null)
        {
            Visible = false;
        }
        else if(Core.Game.KingdomManager.IsMyResourceLocation(location, Data.CityId))
        {
            Visible = false;
        }
        else if (location.Data.User.Id == Core.Game.User.Id)
        {
            Visible = true;
            UpdateDignity();
        }
        else
        {
            Visible = true;
            UpdateDignity();
        }

        // Hidden blocks skip filling the rest of the fields.
        if(!Visible)
            return;

        // An empty photo loads the default avatar, one containing "http" is fetched from that
        // address into ImageProperty, and anything else is loaded as a Resources path.
        if (location.Data.User.Photo == string.Empty)
            Image = Resources.Load<Texture2D>("GUI/Avatars/avatar_0");
        else if(location.Data.User.Photo.IndexOf("http") >= 0)
            Helper.GetUserFBAvatar(location.Data.User.Photo, ImageProperty);
        else
            Image = Resources.Load<Texture2D>(location.Data.User.Photo);

        Name = DataHelper.GetUserName(location.Data.User);
        Power = string.Format("[dca563]{0}[-] [FFe49c]{1}[-]", Language.Locations_Dialog.Power, location.Data.User.PowerTotal.FormatNumberWithSeparator(0, ","));
		// When the alliance name is empty, the localized "missing" text is shown instead.
		Alliance = string.Format("[dca563]{0}: [-] [FFe49c]{1}[-]", Language.Bookmarks_Dialog.Alliance, GetLocationAlliance().Name != string.Empty ? GetLocationAlliance().Name : Language.Locations_Dialog.IsMissing);
    }

    private void UpdateDignity()
    {
        // HasDignity needs both a dignity id above 0 and time left on it.
        DignityIconVisible = HasDignity;
        if(HasDignity)
        {
            DignityCaption = Language.Locations_Dialog.Title;
            // The localized title is indexed by DignityId and wrapped in an underline tag.
            DignityName = string.Format("[u]{0}[-]", Language.PlaceOfPower_Title_Dialog.Titles_Name[Data.WorldLocation.Data.DignityId].Value);
            SetImage(DignityImageProperty, Core.Game.Dictionary.Dignities[Data.WorldLocation.Data.DignityId].Image);
        }
        else
        {
            // Clears all three fields so a previous location's dignity isn't left on screen.
            DignityCaption = string.Empty;
            DignityName = string.Empty;
            DignityImage = null;
        }
    }

    #region Supporting

    /// <summary>
    /// Returns a location user's alliance.
    /// </summary>
    protected AllianceData GetLocationAlliance()
    {
        UserData user = Data.WorldLocation.Data.User;
        // Returns null when the location has no user.
        return user != null ? user.Alliance : null;
    }

    protected bool HasDignity
    {
        get
        {
            // Both conditions must hold; a dignity with no time left counts as none.
            return Data.WorldLocation.Data.DignityId > 0 &&
                   Data.WorldLocation.Data.DignityLeftTime > 0;
        }
    }

    #endregion

    void EnemyManager_StatisticReceived(UserStatistic v)
    {
        PanelData data = new PanelData();
        // The statistic is handed to the panel under the key "user".
        data.Set("user", v);
        PanelManager.Instance.OpenPanel(typeof(EnemyPlayerPanel), data, -1f);
    }
}
