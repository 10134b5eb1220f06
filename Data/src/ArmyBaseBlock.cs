/*
 * Abstract base for a UI block that shows an army: an optional hero section above a grid of unit
 * tiles, all exposed as EZData properties that the prefab binds to. Subclasses supply the hero,
 * the army data, the unit list and the total count through abstract members. CreateControls pulls
 * these in by calling UpdateHero and then UpdateUnits, and then sets the title texts. The hero
 * visibility setters write HeroBlockHeight, which PreferableSize adds to the measured content
 * height, so the reported size follows whether the hero section is shown. A click plays sounds and
 * opens the first PalaceWarrior building of the current city.
 */
using EZData;
using System.Collections.Generic;
using UnityEngine;

public abstract class ArmyBaseBlock : DynamicControl
{
    /// <summary>
    /// Whether the hero section may show hero details at all. UpdateHero combines it with a
    /// non-null Hero, and GetNoHeroText picks its message from it.
    /// </summary>
    protected abstract bool CanShowHero { get; }
    protected abstract Data.HeroData Hero { get; }
    protected abstract Data.BaseData ArmyData { get; }
    protected abstract int UnitsCount { get; }
    /// <summary>
    /// Passed unchanged to every ArmyUnit built in UpdateUnits. This class never assigns it, so a
    /// subclass sets it before the controls are created.
    /// </summary>
    protected ArmyUnit.UnitCounterType _counterType;
    protected abstract List<UnitData> Units { get; }

    /// <summary>
    /// One unit type and how many of it there are. UpdateUnits skips entries whose Count is zero or
    /// negative.
    /// </summary>
    public class UnitData
    {
        public Braredex.Vikings.Server.API.Dictionary.UnitId Id;
        public int Count;
    }

    private readonly Property<int> _privateHeroBlockHeightProperty = new Property<int>();
    private readonly Property<bool> _privateHeroVisibleProperty = new Property<bool>();
    private readonly Property<bool> _privatemarchWithHeroProperty = new Property<bool>();
    private readonly Property<string> _privateNoHeroTextProperty = new Property<string>();
    private readonly Property<string> _privateHeroNameProperty = new Property<string>();
    private readonly Property<int> _privateHeroLevelProperty = new Property<int>();
    private readonly Property<Texture2D> _privateHeroImageProperty = new Property<Texture2D>();
    private readonly Property<string> _privateUnitCountProperty = new Property<string>();
    private readonly Property<string> _privateArmyTitleTextProperty = new Property<string>();
    private readonly Property<string> _privateArmyCountTextProperty = new Property<string>();
    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

    protected ArmyBaseBlock(string prefab = "") : base(string.IsNullOrEmpty(prefab) ? "Common/ArmyBaseBlock" : prefab) { }

    public Property<int> HeroBlockHeightProperty { get { return _privateHeroBlockHeightProperty; } }
    public int HeroBlockHeight
    {
        get { return HeroBlockHeightProperty.GetValue(); }
        set { HeroBlockHeightProperty.SetValue(value); }
    }

    public Property<bool> HeroVisibleProperty { get { return _privateHeroVisibleProperty; } }
    public bool HeroVisible
    {
        get { return HeroVisibleProperty.GetValue(); }
        set
        {
            HeroVisibleProperty.SetValue(value);
            // PreferableSize uses 266 with hero details shown and 151 without. This setter does
            // not look at HeroBlockVisible, so HeroBlockVisible is set afterwards, as UpdateHero
            // does, to get 0 when the whole block is hidden.
            HeroBlockHeight = value ? 266 : 151;
        }
    }

    public Property<bool> marchWithHeroProperty { get { return _privatemarchWithHeroProperty; } }
    public bool HeroBlockVisible
    {
        get { return marchWithHeroProperty.GetValue(); }
        set
        {
            marchWithHeroProperty.SetValue(value);
            // A hidden block takes no height. Otherwise the height follows the current
            // HeroVisible, so HeroVisible must be set first for this to choose 266 or 151.
            HeroBlockHeight = value ? (HeroVisible ? 266 : 151) : 0;
        }
    }

    public Property<string> NoHeroTextProperty { get { return _privateNoHeroTextProperty; } }
    public string NoHeroText
    {
        get { return NoHeroTextProperty.GetValue(); }
        set { NoHeroTextProperty.SetValue(value); }
    }

    public Property<string> HeroNameProperty { get { return _privateHeroNameProperty; } }
    public string HeroName
    {
        get { return HeroNameProperty.GetValue(); }
        set { HeroNameProperty.SetValue(value); }
    }

    public Property<int> HeroLevelProperty { get { return _privateHeroLevelProperty; } }
    public int HeroLevel
    {
        get { return HeroLevelProperty.GetValue(); }
        set { HeroLevelProperty.SetValue(value); }
    }

    public Property<Texture2D> HeroImageProperty { get { return _privateHeroImageProperty; } }
    public Texture2D HeroImage
    {
        get { return HeroImageProperty.GetValue(); }
        set { HeroImageProperty.SetValue(value); }
    }

    public Property<string> UnitCountProperty { get { return _privateUnitCountProperty; } }
    public string UnitCount
    {
        get { return UnitCountProperty.GetValue(); }
        set { UnitCountProperty.SetValue(value); }
    }

    public Property<string> ArmyTitleTextProperty { get { return _privateArmyTitleTextProperty; } }
    public string ArmyTitleText
    {
        get { return ArmyTitleTextProperty.GetValue(); }
        set { ArmyTitleTextProperty.SetValue(value); }
    }

    public Property<string> ArmyCountTextProperty { get { return _privateArmyCountTextProperty; } }
    public string ArmyCountText
    {
        get { return ArmyCountTextProperty.GetValue(); }
        set { ArmyCountTextProperty.SetValue(value); }
    }

    public Property<bool> ClickEffectEnableProperty { get { return _privateClickEffectEnableProperty; } }
    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    /// <summary>
    /// PressStart and PressEnd switch the click highlight on and off while the block is held down.
    /// </summary>
    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    public virtual void Click()
    {
        SoundManager.Instance.PlaySoundByName("click_base", false);
        SoundManager.Instance.PlaySoundByBuildingId(DictionaryInfo.BuildingType.PalaceWarrior);
        // Only the first PalaceWarrior in the current city is opened. If there is none, an alert
        // with a back button is shown and nothing else opens.
        var palaceWarriorList = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.PalaceWarrior, Core.Game.User.CurrentCityId);
        if(palaceWarriorList.Count == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, "Здание Чертог Воина не построено.Х", PanelManager.Back,Language.Common.Back);
            return;
        }
        var building = palaceWarriorList[0];
        PanelManager.OpenBuildingPanel(building, 1);
    }

    protected override UnityEngine.Transform ContentTransform
    {
        // Unit rows are added under this child of the prefab instance, so the prefab must contain
        // units/content.
        get { return Instance.transform.Find("units/content"); }
    }

    public override Point PreferableSize
    {
        get
        {
            // Width is fixed at 740. Height is the measured unit rows plus 150 plus
            // HeroBlockHeight: rows 200 high with hero details shown give 200 + 150 + 266 = 616.
            var contentBounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
            var size = new Point(
                    UnityEngine.Mathf.RoundToInt(740),
                UnityEngine.Mathf.RoundToInt(contentBounds.size.y + 150 + HeroBlockHeight));
            return size;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Both updates read the subclass's abstract members, so those must already return their
        // data when the controls are created.
        UpdateHero();
        UpdateUnits();
        ArmyTitleText = Language.Embassy_Dialog.MembersOfReinforcement;
        ArmyCountText = Language.Embassy_Dialog.ForcesInReinforcements;
    }

    protected void UpdateHero()
    {
        // HeroVisible is set before HeroBlockVisible because the HeroBlockVisible setter reads it
        // to choose 266 or 151.
        HeroVisible = CanShowHero && Hero != null;
        HeroBlockVisible = true;
        NoHeroText = GetNoHeroText();
        // Without a hero, the name, level and image keep their earlier values; only the visibility
        // and the message change.
        if (Hero == null) return;

        HeroName = Hero.Name;
        HeroLevel = Hero.Level;
        // Looks up the skin by the hero's SkinId in the game dictionary and loads that skin's icon
        // into the bound texture.
        SetImage(HeroImageProperty, Core.Game.Dictionary.HeroSkins[Hero.SkinId].Icon);
    }

    protected virtual string GetNoHeroText()
    {
        return CanShowHero ?
            Language.CommandCenter_ForcesInLocations_Screen.HeroIsMissing :
            Language.CommandCenter_MarchMoreDetailed_Screen.ImproveBuildingWatchTowerToGetInformationAboutPresenceOfHeroInTroopOfEnemyThatIsAttackingYou;
    }

    protected virtual void UpdateUnits()
    {
        // Updates stay locked while the children are rebuilt and are released only after the count
        // text is set.
        LockUpdate(true);
        CleanChilds();
        
        var units = Units;
        DynamicControl row = null;
        const int visibleUnits = 4;
        foreach (var unit in units)
        {
            // A new centered row starts when there is none yet or when the current row holds 4
            // tiles, and a spacer 10 high goes between rows. For example, 9 units give rows of 4,
            // 4 and 1.
            if (row == null || row.ChildCount == visibleUnits)
            {
                if (row != null)
                    AddChild(new SpacingControl(1, 10));
                row = new HorizontalLayout(HorizontalAnchor.Center);
                AddChild(row);
            }
            // These skips come after the row check, so a row can be opened for a unit that is then
            // skipped.
            if (unit.Count <= 0) continue;
            if (ArmyData == null) continue;
            // noWounded is true for MarchData or ReinforceData and false for ForeignMarchData or
            // any other type. The ForeignMarchData check runs last, so it decides when an object
            // matches more than one type.
            var noWounded = false;
            var marchData = ArmyData as Data.MarchData;
            if (marchData != null)
            {
                noWounded = true;
            }
            var reinforceData = ArmyData as Data.ReinforceData;
            if (reinforceData != null)
            {
                noWounded = true;
            }
            var foreignMarchData = ArmyData as Data.ForeignMarchData;
            if (foreignMarchData != null)
            {
                noWounded = false;
            }
            row.AddChild(new ArmyUnit(unit, _counterType, true, noWounded, false));
        }

        // Shows the subclass's UnitsCount rather than a sum over Units.
        UnitCount = Helper.FormatNumberWithSeparator(UnitsCount);
        LockUpdate(false);
    }
}
