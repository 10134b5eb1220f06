/*
 * Shows the current city's hero name, level and skin icon. UpdateData fills them from
 * CreateControls and again on every HeroManager.HeroChanged event, which the constructor
 * subscribes and Clean unsubscribes. ClickHeroDetails leads to the warrior palace's building panel
 * or, when that building is not built, to an alert.
 */
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ProfileHeroBlock : DynamicControl
{
    readonly Property<string> _privateHeroNameProperty = new Property<string>();
    readonly Property<string> _privateheroLevelProperty = new Property<string>();
    readonly Property<Texture2D> _privateHeroImageProperty = new Property<Texture2D>();

    public ProfileHeroBlock()
        : base("BuildingsPanel/Castle/ProfileHeroBlock")
    {
        Core.Game.HeroManager.HeroChanged += HeroManagerOnHeroChanged;
    }

    public override void Clean()
    {
        base.Clean();
        Core.Game.HeroManager.HeroChanged -= HeroManagerOnHeroChanged;
    }

    /// <summary>
    /// The int argument is ignored; the block always rereads Core.Game.User.CurrentCity.Hero.
    /// </summary>
    void HeroManagerOnHeroChanged(int i)
    {
        UpdateData();
    }

    public Property<string> HeroNameProperty
    {
        get { return _privateHeroNameProperty; }
    }

    public string HeroName
    {
        get { return HeroNameProperty.GetValue(); }
        set { HeroNameProperty.SetValue(value); }
    }

    public Property<string> HeroLevelProperty
    {
        get { return _privateheroLevelProperty; }
    }

    public string HeroLevel
    {
        get { return HeroLevelProperty.GetValue(); }
        set { HeroLevelProperty.SetValue(value); }
    }

    public Property<Texture2D> HeroImageProperty
    {
        get { return _privateHeroImageProperty; }
    }

    public Texture2D HeroImage
    {
        get { return HeroImageProperty.GetValue(); }
        set { HeroImageProperty.SetValue(value); }
    }

    /// <summary>
    /// Looks up PalaceWarrior buildings in the user's current city. With none, an attention dialog
    /// names the building through Language.Buildings.Name at the enum's index and offers a back
    /// button wired to PanelManager.Back. Otherwise the first match's city, placement and data go
    /// into PanelData, along with tabIndex 1, for BuildingPanel.
    /// </summary>
    public void ClickHeroDetails()
    {
        SoundManager.Instance.PlaySoundByBuildingId(DictionaryInfo.BuildingType.PalaceWarrior);
        List<BuildingData> buildingData = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.PalaceWarrior, Core.Game.User.CurrentCityId);
        if (buildingData.Count == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,string.Format(Language.BuildingInfo.BuildingNIsntConstructedYet, Language.Buildings.Name[(int)DictionaryInfo.BuildingType.PalaceWarrior]),PanelManager.Back,Language.Common.Back);
            return;
        }
        BuildingData building = buildingData[0];

        var input = new PanelData();
        input.CityId = building.CityId;
        input.PlacementId = building.PlacementId;
        input.Set("buildingData", building);
        input.Set("tabIndex", 1);
        PanelManager.Instance.OpenPanel(typeof(BuildingPanel), input);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        UpdateData();
    }

    void UpdateData()
    {
        HeroName = Core.Game.User.CurrentCity.Hero.Name;
        HeroLevel = Core.Game.User.CurrentCity.Hero.Level.ToString();

        // The image is set only for a skin id found in HeroSkins; an unknown id leaves the
        // previous image in place.
        if (Core.Game.Dictionary.HeroSkins.ContainsKey(Core.Game.User.CurrentCity.Hero.SkinId))
            SetImage(HeroImageProperty, Core.Game.Dictionary.HeroSkins[Core.Game.User.CurrentCity.Hero.SkinId].Icon);
    }
}
