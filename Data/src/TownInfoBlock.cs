/*
 * Shows the current city's name, castle level, map coordinates and castle icon with their
 * captions, and offers renaming and a jump to the city on the kingdom map. CreateControls fills
 * everything once from Core.Game.User.CurrentCity. After that only the name changes, through the
 * City.CityNameChanged event subscribed in the constructor and removed in Clean.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class TownInfoBlock : DynamicControl
{
    /// <summary>
    /// Each backing Property is reached only through its matching XProperty getter and value
    /// wrapper; captions and values are kept in separate properties.
    /// </summary>
    readonly Property<string> _privateChangeNameLabelProperty = new Property<string>();
    readonly Property<string> _privateTownNameLabelProperty = new Property<string>();
    readonly Property<string> _privateTownNameProperty = new Property<string>();
    readonly Property<string> _privateTownLevelLabelProperty = new Property<string>();
    readonly Property<string> _privateTownCoordsLabelProperty = new Property<string>();
    readonly Property<string> _privateTownLevelProperty = new Property<string>();
    readonly Property<string> _privateTownCoordsProperty = new Property<string>();
    readonly Property<Texture2D> _privateTownIconProperty = new Property<Texture2D>();

    public TownInfoBlock(string prefab = null)
        : base(!string.IsNullOrEmpty(prefab) ? prefab : "BuildingsPanel/Castle/TownInfoBlock")
    {
        // The handler stays attached until Clean; until then the server's City object keeps
        // calling this block.
        Core.Server.City.CityNameChanged += CityNameChangedHandler;
    }

    public Property<string> ChangeNameLabelProperty
    {
        get { return _privateChangeNameLabelProperty; }
    }

    public string ChangeNameLabel
    {
        get { return ChangeNameLabelProperty.GetValue(); }
        set { ChangeNameLabelProperty.SetValue(value); }
    }

    public Property<string> TownNameLabelProperty
    {
        get { return _privateTownNameLabelProperty; }
    }

    public string TownNameLabel
    {
        get { return TownNameLabelProperty.GetValue(); }
        set { TownNameLabelProperty.SetValue(value); }
    }

    public Property<string> TownNameProperty
    {
        get { return _privateTownNameProperty; }
    }

    public string TownName
    {
        get { return TownNameProperty.GetValue(); }
        set { TownNameProperty.SetValue(value); }
    }

    public Property<string> TownLevelLabelProperty
    {
        get { return _privateTownLevelLabelProperty; }
    }

    public string TownLevelLabel
    {
        get { return TownLevelLabelProperty.GetValue(); }
        set { TownLevelLabelProperty.SetValue(value); }
    }

    public Property<string> TownCoordsLabelProperty
    {
        get { return _privateTownCoordsLabelProperty; }
    }

    public string TownCoordsLabel
    {
        get { return TownCoordsLabelProperty.GetValue(); }
        set { TownCoordsLabelProperty.SetValue(value); }
    }

    public Property<string> TownLevelProperty
    {
        get { return _privateTownLevelProperty; }
    }

    public string TownLevel
    {
        get { return TownLevelProperty.GetValue(); }
        set { TownLevelProperty.SetValue(value); }
    }

    public Property<string> TownCoordsProperty
    {
        get { return _privateTownCoordsProperty; }
    }

    public string TownCoords
    {
        get { return TownCoordsProperty.GetValue(); }
        set { TownCoordsProperty.SetValue(value); }
    }

    public Property<Texture2D> TownIconProperty
    {
        get { return _privateTownIconProperty; }
    }

    public Texture2D TownIcon
    {
        get { return TownIconProperty.GetValue(); }
        set { TownIconProperty.SetValue(value); }
    }

    public override void Clean()
    {
        base.Clean();
        Core.Server.City.CityNameChanged -= CityNameChangedHandler;
    }

    public void GotoLocation()
    {
        // Navigates to the Point of the city that is current at click time, which may differ from
        // the one shown when the block was built.
        Core.Game.KingdomManager.NavigateToLocation(Core.Game.User.CurrentCity.Point, true);
    }

    /// <summary>
    /// Takes the new name from the event as given; the id argument is not compared with the current
    /// city.
    /// </summary>
    private void CityNameChangedHandler(int id, string name)
    {
        TownName = name;
    }

    /// <summary>
    /// The rename panel gets an empty PanelData; the name shown here updates only when
    /// CityNameChanged fires.
    /// </summary>
    public void ChangeNameClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.Instance.OpenPanel(typeof (ChangeTownNamePanel), new PanelData());
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        TownNameLabel = Language.Stronghold_Dialog.City + ":";
        TownName = Core.Game.User.CurrentCity.Name;

        TownLevelLabel = Language.Stronghold_Dialog.LevelOfStronghold;
        TownLevel = Core.Game.User.CurrentCity.Castle.Level.ToString();

        TownCoordsLabel = Language.Stronghold_Dialog.Coordinates;
        // A city at point (12, 40) reads "x: 12, y: 40".
        TownCoords = string.Format("x: {0}, y: {1}", Core.Game.User.CurrentCity.Point.X, Core.Game.User.CurrentCity.Point.Y);
        ChangeNameLabel = Language.Stronghold_Dialog.Connected_Win_Name_ChangeCityName;
        // The icon path comes from DataHelper.GetLocationIconPath for a castle at the current
        // castle level. The level text and the icon are not refreshed after this.
        SetImage(TownIconProperty, DataHelper.GetLocationIconPath(LocationType.Castle, Core.Game.User.CurrentCity.Castle.Level));
    }
}
