/*
 * Builds the info block shown for stronghold, place-of-power and dignity-settings system mails,
 * keeping its display state in EZData Property fields, each wrapped by a plain get/set property.
 * CreateControls runs the base setup, then fills the Info text, coordinates, avatar, icon, corner
 * flag and prefab height from System.SubType, and finally refreshes itself and its parent.
 * AvatarClick requests the statistics of the mail's dignity applicant leader; when EnemyManager
 * raises StatisticReceived, the handler detaches itself and opens an enemy player panel with the
 * result. CoordsClick sends the kingdom map to the mail's position.
 */
using System;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

using UnityEngine;

using SystemMailType = Braredex.Vikings.Server.API.SystemMailType;

/// <summary>
/// Info block for stronghold, place-of-power and dignity mails; layout depends on System.SubType.
/// </summary>
public class WonderInfoSystemMailControl : InfoSystemMailControl
{
    /// <summary>
    /// Each backing field is read-only and exposed twice: once as the Property object itself and
    /// once through a plain property that calls GetValue and SetValue on it, so both paths share
    /// one stored value.
    /// </summary>
    private readonly Property<Boolean> _privateAvatarVisibleProperty = new Property<Boolean>();

    private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();

    /// <summary>
    /// Set by CreateControls to (-90, 0) when the avatar is shown and to the origin otherwise.
    /// </summary>
    private readonly Property<Vector3> _privateIconPositionProperty = new Property<Vector3>();

    private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();

    private readonly Property<Int32> _privatePositionXProperty = new Property<Int32>();

    private readonly Property<Int32> _privatePositionYProperty = new Property<Int32>();

    private readonly Property<Boolean> _privateCoordsVisibleProperty = new Property<Boolean>();

    /// <summary>
    /// Set by CreateControls to 350 when coordinates are shown and to 312 otherwise.
    /// </summary>
    private readonly Property<Int32> _privatePrefabHeightProperty = new Property<Int32>();

    private readonly Property<Boolean> _privateDignityCornersVisibleProperty = new Property<Boolean>();

    public WonderInfoSystemMailControl()
        : base("InfoWonderBlock")
    {
    }

    /// <summary>
    /// Returns the same Property instance on every call, so anything attached to it stays attached
    /// across value changes.
    /// </summary>
    public Property<bool> AvatarVisibleProperty
    {
        get
        {
            return this._privateAvatarVisibleProperty;
        }
    }

    public bool AvatarVisible
    {
        get
        {
            return this.AvatarVisibleProperty.GetValue();
        }
        set
        {
            this.AvatarVisibleProperty.SetValue(value);
        }
    }

    public Property<Texture2D> AvatarProperty
    {
        get
        {
            return this._privateAvatarProperty;
        }
    }

    public Texture2D Avatar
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

    public Property<Vector3> IconPositionProperty
    {
        get
        {
            return this._privateIconPositionProperty;
        }
    }

    public Vector3 IconPosition
    {
        get
        {
            return this.IconPositionProperty.GetValue();
        }
        set
        {
            this.IconPositionProperty.SetValue(value);
        }
    }

    public Property<Texture2D> IconProperty
    {
        get
        {
            return this._privateIconProperty;
        }
    }

    public Texture2D Icon
    {
        get
        {
            return this.IconProperty.GetValue();
        }
        set
        {
            this.IconProperty.SetValue(value);
        }
    }

    public Property<int> PositionXProperty
    {
        get
        {
            return this._privatePositionXProperty;
        }
    }

    public int PositionX
    {
        get
        {
            return this.PositionXProperty.GetValue();
        }
        set
        {
            this.PositionXProperty.SetValue(value);
        }
    }

    public Property<int> PositionYProperty
    {
        get
        {
            return this._privatePositionYProperty;
        }
    }

    public int PositionY
    {
        get
        {
            return this.PositionYProperty.GetValue();
        }
        set
        {
            this.PositionYProperty.SetValue(value);
        }
    }

    public Property<bool> CoordsVisibleProperty
    {
        get
        {
            return this._privateCoordsVisibleProperty;
        }
    }

    public bool CoordsVisible
    {
        get
        {
            return this.CoordsVisibleProperty.GetValue();
        }
        set
        {
            this.CoordsVisibleProperty.SetValue(value);
        }
    }

    public Property<int> PrefabHeightProperty
    {
        get
        {
            return this._privatePrefabHeightProperty;
        }
    }

    public int PrefabHeight
    {
        get
        {
            return this.PrefabHeightProperty.GetValue();
        }
        set
        {
            this.PrefabHeightProperty.SetValue(value);
        }
    }

    public Property<bool> DignityCornersVisibleProperty
    {
        get
        {
            return this._privateDignityCornersVisibleProperty;
        }
    }

    public bool DignityCornersVisible
    {
        get
        {
            return this.DignityCornersVisibleProperty.GetValue();
        }
        set
        {
            this.DignityCornersVisibleProperty.SetValue(value);
        }
    }


    /// <summary>
    /// Subscribes per click and unsubscribes in StatisticReceived, so the handler fires once per
    /// request.
    /// </summary>
    public void AvatarClick()
    {
        // The handler is attached before the request is sent, so it is in place whenever the
        // statistic response is raised.
        Core.Game.EnemyManager.StatisticReceived += this.StatisticReceived;
        // The statistic is requested for the Id of the mail's DignityApplyLeader, the same user
        // whose photo LoadAvatar shows.
        Core.Game.EnemyManager.RequestStatistic(this.Mail.System.DignityApplyLeader.Id);
    }

    public void CoordsClick()
    {
        // The target point is built from the mail's PositionX, PositionY and KingdomId, the same
        // coordinates shown in the block.
        Core.Game.KingdomManager.NavigateToLocation(new Point(System.PositionX, System.PositionY, System.KingdomId), true);
    }

    //
    // Protected members
    //

    protected override void CreateControls()
    {
        base.CreateControls();
        // Unlisted subtypes leave Info as the base class set it.
        switch (System.SubType)
        {
            case SystemMailType.SetDignitiesInfo:
                // Each Info text is the localized message for the subtype wrapped in fixed markup
                // tags with spaces around it; the PlaceOfPowerComplete text below has no trailing
                // space.
                Info = " [DCA563]" + Language.Types_Of_System_Messages.Message[(int)System.SubType] + "[-] ";
                break;
            case SystemMailType.StrongholdsOpened:
                Info = " [DCA563]" + Language.Types_Of_System_Messages.Message[(int)System.SubType] + "[-] ";
                PositionX = System.PositionX;
                PositionY = System.PositionY;
                break;
            case SystemMailType.StrongholdOpened:
                Info = " [DCA563]" + Language.Types_Of_System_Messages.Message[(int)System.SubType] + "[-] ";
                PositionX = System.PositionX;
                PositionY = System.PositionY;
                break;
            case SystemMailType.StrongholdStateChanged:
                // Open is the default name, used for every wonder state other than Siege and
                // Destroyed.
                string name = Language.Locations_Dialog.Open;
                if (System.WonderState == WonderLocationState.Siege)
                    name = Language.Locations_Dialog.Siege;
                else if (System.WonderState == WonderLocationState.Destroyed)
                    name = Language.Locations_Dialog.UnderProtection;
                // The localized message takes the state name as its {0} argument; Destroyed is
                // shown as the under-protection text.
                Info = " [DCA563]" + string.Format(Language.Types_Of_System_Messages.Message[(int)System.SubType], "[ffe49c]" + name + "[-]") + "[-] ";
                break;
            case SystemMailType.PlaceOfPowerComplete:
                Info = " [DCA563]" + Language.Types_Of_System_Messages.Message[(int)System.SubType] + "[-]";
                break;
            case SystemMailType.PlaceOfPowerSuccess:
                // DignityId indexes both the title names here and the dignity dictionary below.
                Info = " [DCA563]" + string.Format(Language.Types_Of_System_Messages.Message[(int)SystemMailType.PlaceOfPowerSuccess], "[ffe49c]" + Language.PlaceOfPower_Title_Dialog.Titles_Name[System.DignityId].Value + "[-]") + "[-] ";
                break;
        }

        // Only the stronghold-opened subtypes fill the coordinates, so only they show them.
        CoordsVisible = System.SubType == SystemMailType.StrongholdsOpened || System.SubType == SystemMailType.StrongholdOpened;

        // Only the two place-of-power subtypes show the avatar, which is loaded from the dignity
        // applicant leader's photo.
        if (System.SubType == SystemMailType.PlaceOfPowerComplete || System.SubType == SystemMailType.PlaceOfPowerSuccess)
        {
            AvatarVisible = true;
            // Shifts the icon left to make room for the avatar.
            IconPosition = new Vector3(-90, 0);
            LoadAvatar();
        }
        else
        {
            AvatarVisible = false;
            IconPosition = new Vector3(0, 0);
        }
        
        // The dignity image is used for PlaceOfPowerSuccess; every other subtype needs the kingdom
        // of KingdomId to exist in KingdomsById.
        SetImage(IconProperty, (System.SubType == SystemMailType.PlaceOfPowerSuccess)
            ? Core.Game.Dictionary.Dignities[System.DignityId].Image
            : Core.Game.Dictionary.Wonders[Core.Game.KingdomManager.KingdomsById[System.KingdomId].WonderType].EmailIconSmall);

        // The dignity corners are shown only together with the dignity image chosen above.
        DignityCornersVisible = (System.SubType == SystemMailType.PlaceOfPowerSuccess);

        // Taller prefab when the coordinates row is shown.
        PrefabHeight = CoordsVisible ? 350 : 312;
        // Refreshes this block after all its properties are set.
        Update();
        // The parent is updated too, since PrefabHeight changes this block's height.
        Parent.Update();        
    }

    //
    // Private members
    //
    private void LoadAvatar()
    {
        // An empty photo gets the default avatar, a value containing "http" is fetched remotely,
        // anything else is loaded as a resource path.
        if (System.DignityApplyLeader.Photo == string.Empty)
        {
            // A fixed resource path gives the default avatar when no photo is set.
            Avatar = Resources.Load<Texture2D>("GUI/Avatars/avatar_0");
        }
        else if (System.DignityApplyLeader.Photo.IndexOf("http") >= 0)
        {
            // The property itself is passed, so the helper sets the avatar texture on it instead
            // of returning one.
            Helper.GetUserFBAvatar(System.DignityApplyLeader.Photo, AvatarProperty);
        }
        else
        {
            Avatar = Resources.Load<Texture2D>(System.DignityApplyLeader.Photo);
        }
    }

    /// <summary>
    /// The handler detaches itself before doing anything else, so one request opens one panel; the
    /// received statistic is stored under the "user" key of the panel data passed to
    /// EnemyPlayerPanel.
    /// </summary>
    private void StatisticReceived(UserStatistic v)
    {
        Core.Game.EnemyManager.StatisticReceived -= this.StatisticReceived;
        var ppd = new PanelData();
        ppd.Set("user", v);
        PanelManager.Instance.OpenPanel(typeof(EnemyPlayerPanel), ppd);
    }
}
