/*
 * Describes one unit from the bound data: its icon, a lock flag, the full localized description
 * and, for the player's own units, a "player has" count. UnitsUpdated reads unitId, isMyUnit,
 * unitCount, isDismissal and isBarrack from Data. It returns early when the id is missing, NONE or
 * absent from the dictionary. PressStart and PressEnd toggle a bindable click-effect flag, and
 * OpenFullScreenImage opens the unit's full-screen picture for the bound city.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class UnitDescriptionBlock : DescriptionBlock
 {
    public UnitDescriptionBlock() : base("BuildingsPanel/Barrack/Unit/BarrackUnitDescription", false)
    {
    }

    private readonly Property<string> _privateLabelProperty = new Property<string>();
     public Property<string> LabelProperty
     {
         get { return _privateLabelProperty; }
     }

     public string Label
     {
         get { return LabelProperty.GetValue(); }
         set { LabelProperty.SetValue(value); }
     }

    private readonly Property<string> _privateAdditionalInfoCaptionProperty = new Property<string>();
     public Property<string> AdditionalInfoCaptionProperty
     {
         get { return _privateAdditionalInfoCaptionProperty; }
     }

     public string AdditionalInfoCaption
     {
         get { return AdditionalInfoCaptionProperty.GetValue(); }
         set { AdditionalInfoCaptionProperty.SetValue(value); }
     }

    private readonly Property<string> _privateAdditionalInfoValueProperty = new Property<string>();
     public Property<string> AdditionalInfoValueProperty
     {
         get { return _privateAdditionalInfoValueProperty; }
     }

     public string AdditionalInfoValue
     {
         get { return AdditionalInfoValueProperty.GetValue(); }
         set { AdditionalInfoValueProperty.SetValue(value); }
     }

    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
     public Property<bool> ClickEffectEnableProperty
     {
         get { return _privateClickEffectEnableProperty; }
     }

     public bool ClickEffectEnable
     {
         get { return ClickEffectEnableProperty.GetValue(); }
         set { ClickEffectEnableProperty.SetValue(value); }
     }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsDecorVisible = false;
        IsUnit = true;
        IsBuilding = false;

        // Hidden when the data marks onlyInfo; UnitsUpdated, called next, may override this from
        // isMyUnit once a valid unit is found.
        AdditionalInfoVisibility = !Data.Get<bool>("onlyInfo");
        UnitsUpdated();
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 272); }
    }

    public void OpenFullScreenImage()
    {
        // Without a unitId there is no unit picture to open.
        if (!Data.Contain("unitId"))
        {
            return;
        }
         
        UnitId id = Data.Get<UnitId>("unitId");
        PanelManager.OpenFullScreenImagePanel(Data.CityId, id);
    }

    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    protected override void UnitsUpdated()
    {
        base.UnitsUpdated();

        if (!Data.Contain("unitId"))
        {
            return;
        }

        UnitId id = Data.Get<UnitId>("unitId");
        if (id == UnitId.NONE)
        {
            return;
        }

        DictionaryInfo.Unit unit = Core.Game.Dictionary.Units[id];
        if (unit == null)
        {
            return;
        }

        SetImage(BuildingImageProperty, unit.Icon);

        // Locked when the level-1 upgrade check in the user's current city reports any unmet
        // requirement.
        DictionaryInfo.Condition condition = DataHelper.GetUpgradeProblems(Core.Game.User.CurrentCityId, unit, 1);
        IsLock = condition.Requirements.Count > 0;

        // The bounds check keeps the id inside the localized description list; otherwise the
        // previous description stays.
        if ((int)id < Language.Units.Description_full.Count && (int)id >= 0)
        {
            Description = (string)Language.Units.Description_full[(int)id];
        }

        if (!Data.Get<bool>("isMyUnit"))
        {
            AdditionalInfoVisibility = false;
            return;
        }

        AdditionalInfoVisibility = true;
        int unitCount = 0;

        // A supplied unitCount (anything but -1) is used unless this is a dismissal. Otherwise the
        // count comes from the city's units, or is 0 if the city has none of them.
        if (Data.Get<int>("unitCount") != -1 && !Data.Get<bool>("isDismissal"))
        {
            unitCount = Data.Get<int>("unitCount");
        }
        else
        {
            Data.UnitData unitData = DataHelper.GetUnitById(id, Data.CityId);
            unitCount = unitData != null ? unitData.Count : 0;
        }

        // Barrack views add units that are out on march, e.g. 30 at home plus 5 marching shows 35.
        if (Data.Get<bool>("isBarrack"))
        {
            unitCount += DataHelper.GetUnitInMarchNumber(id, Data.CityId);
        }

        AdditionalInfoCaption = Language.Items_Store_Dialog.PlayerHas;
        AdditionalInfoValue = Helper.FormatNumberWithSeparator(unitCount, 0);
    }
}
