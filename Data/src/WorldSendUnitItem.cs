/*
 * One row of the attack force list for a single unit type. The player picks how many of the
 * Unit.Count available units to send by slider, plus and minus buttons, text input, or the bulk
 * choose and unselect calls. Every path ends in UpdateCount, which keeps the slider and the
 * selected number in step. It then reports through Changed the unit id plus the change in count
 * and capacity since its previous report, so a listener can keep running totals. CreateControls
 * subscribes to slider and number changes, and Clean removes both handlers.
 */
using System;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class WorldSendUnitItem : DynamicControl
{
    #region Events

    /// <summary>
    /// Called when selected count is changed.
    /// </summary>
    public event Parameter3Handler<UnitId, int, int> Changed;

    #endregion

    /// <summary>
    /// Set just before UpdateCount to mark the selected number as the source, so the slider follows
    /// the number; UpdateCount clears both once the slider is moved.
    /// </summary>
    bool _isUpdateByButtons;
    bool _isUpdateByInput;

    #region Properties

    public UnitData Unit { get; private set; }
    public DictionaryInfo.Unit UnitInfo { get; private set; }
    /// <summary>
    /// SelectedCount is the number given in the last report and is used to compute each delta;
    /// SelectedCapacity is the capacity of the whole current selection.
    /// </summary>
    public int SelectedCount { get; private set; }
    public int SelectedCapacity { get; private set; }
    #endregion
    #region Bindable Properties

    readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
    public EZData.Property<string> NameProperty { get { return _privateNameProperty; } }
    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateCountProperty = new EZData.Property<string>();
    public EZData.Property<string> CountProperty { get { return _privateCountProperty; } }
    public string Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

    readonly EZData.Property<float> _privateSliderValueProperty = new EZData.Property<float>();
    public EZData.Property<float> SliderValueProperty { get { return _privateSliderValueProperty; } }
    public float SliderValue
    {
        get { return SliderValueProperty.GetValue(); }
        set { SliderValueProperty.SetValue(value); }
    }

    /// <summary>
    /// Set to Unit.Count + 1 so the slider has one step for each number from 0 to Unit.Count
    /// inclusive.
    /// </summary>
    readonly EZData.Property<int> _privateStepsValueProperty = new EZData.Property<int>();
    public EZData.Property<int> StepsValueProperty { get { return _privateStepsValueProperty; } }
    public int StepsValue
    {
        get { return StepsValueProperty.GetValue(); }
        set { StepsValueProperty.SetValue(value); }
    }

    readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> ImageProperty { get { return _privateImageProperty; } }
    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateUnitTypeTextProperty = new EZData.Property<string>();
    public EZData.Property<string> UnitTypeTextProperty { get { return _privateUnitTypeTextProperty; } }
    public string UnitTypeText
    {
        get { return UnitTypeTextProperty.GetValue(); }
        set { UnitTypeTextProperty.SetValue(value); }
    }

    readonly EZData.Property<int> _privateSelectedUnitsNumberProperty = new EZData.Property<int>();
    public EZData.Property<int> SelectedUnitsNumberProperty { get { return _privateSelectedUnitsNumberProperty; } }
    public int SelectedUnitsNumber
    {
        get { return SelectedUnitsNumberProperty.GetValue(); }
        set { SelectedUnitsNumberProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateSelectedUnitsTextProperty = new EZData.Property<string>();
    public EZData.Property<string> SelectedUnitsTextProperty { get { return _privateSelectedUnitsTextProperty; } }
    public string SelectedUnitsText
    {
        get { return SelectedUnitsTextProperty.GetValue(); }
        set { SelectedUnitsTextProperty.SetValue(value); }
    }

    #endregion

    /// <summary>
    /// Constructor.
    /// </summary>
    public WorldSendUnitItem(UnitData unit) : base("World/SendUnitItem")
    {
        Unit = unit;
    }

    /// <summary>
    /// Calls, when pressed a minus button.
    /// </summary>
    public void MinusClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        // The number does not go below zero.
        SelectedUnitsNumber--;
        if (SelectedUnitsNumber < 0)
            SelectedUnitsNumber = 0;
        // Marks the number as the source so UpdateCount moves the slider to match it.
        _isUpdateByButtons = true;
        UpdateCount();
    }

    /// <summary>
    /// Calls, when pressed a plus button.
    /// </summary>
    public void PlusClick()
    {
        // Capped at the available count; with Unit.Count 5 and 5 selected, the number stays 5.
        SelectedUnitsNumber = Mathf.Min(SelectedUnitsNumber + 1, Unit.Count);
        SoundManager.Instance.PlaySoundByName("click_base");
        _isUpdateByButtons = true;
        UpdateCount();
    }

    /// <summary>
    /// Calls, when need to clear input field.
    /// </summary>
    public void ClearInput()
    {
        // Unity's object test also fails for a destroyed instance; an inactive row is left as it
        // is.
        if(!Instance || !Instance.activeInHierarchy) return;

        var input = Instance.GetComponentInChildren<UIInputEx>();
        if(!input) return;

        // Only the text is cleared; UpdateCount then treats the current number as the source.
        input.value = string.Empty;
        _isUpdateByInput = true;
        UpdateCount();
    }

    /// <summary>
    /// Calls when a unit icon clicked.
    /// </summary>
    public void UnitClick()
    {
        // Opens the details for the current city, not the city in Data.
        PanelManager.OpenUnitDetails(Core.Game.User.CurrentCityId, Unit.Id, true, true);
    }

    /// <summary>
    /// Choose all units.
    /// </summary>
    public void ChooseAll()
    {
        _isUpdateByButtons = true;
        // Selects every available unit of this type; no march limit is applied here.
        SelectedUnitsNumber = Unit.Count;
        UpdateCount();
    }

    /// <summary>
    /// Cancel choosing of all units.
    /// </summary>
    public void UnselectAll()
    {
        _isUpdateByButtons = true;
        SelectedUnitsNumber = 0;
        UpdateCount();
    }

    /// <summary>
    /// Select units.
    /// </summary>
    public void SelectUnits(int count)
    {
        // Treated as input, so the slider is moved to match the given count.
        _isUpdateByInput = true;
        SelectedUnitsNumber = count;
        UpdateCount();
    }

    public override void Clean()
    {
        base.Clean();
        // Removes the handlers added in CreateControls.
        SliderValueProperty.OnChange -= SliderValueChangeHandler;
        SelectedUnitsNumberProperty.OnChange -= SelectedUnitInputHandler;
    }

    /// <summary>
    /// Creates the controls.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        // For a unit missing from the dictionary nothing is bound and no handlers are added, so
        // UnitInfo stays unset.
        if(!Core.Game.Dictionary.Units.ContainsKey(Unit.Id))
            return;
		UnitInfo = Core.Game.Dictionary.Units[Unit.Id];
		Name = UnitInfo.Name;
        // The type names are indexed by the unit type's int value.
        UnitTypeText = (string)Language.Units_Dialog.UnitTypes[(int)UnitInfo.Type];
        SetImage(ImageProperty, UnitInfo.Icon);

        SliderValueProperty.OnChange += SliderValueChangeHandler;
        SelectedUnitsNumberProperty.OnChange += SelectedUnitInputHandler;
        // Both flags are clear here, so the number is read from the current slider value and the
        // first Changed report is sent.
        UpdateCount();
        // Overrides UpdateCount's empty text for zero with "0" on first display.
        SelectedUnitsText = "0";
    }

    private void SelectedUnitInputHandler()
    {
        _isUpdateByInput = true;
        UpdateCount();
    }

    /// <summary>
    /// A slider move alone leaves both flags clear, so the number follows the slider.
    /// </summary>
    private void SliderValueChangeHandler()
    {
        UpdateCount();
    }

    /// <summary>
    /// Updates the count and units number.
    /// </summary>
    private void UpdateCount()
    {
        // For example, 12345 available units display as "12,345".
        Count = Helper.FormatNumberWithSeparator(Unit.Count, 0, ",");
        StepsValue = Unit.Count + 1;
        if(!_isUpdateByButtons && !_isUpdateByInput)
            SelectedUnitsNumber = Mathf.RoundToInt(SliderValue * Unit.Count);
        else
        {
            // With zero units the slider stays at 0 instead of dividing by zero.
            SliderValue = Unit.Count > 0 ? SelectedUnitsNumber / (float)Unit.Count : 0;
            _isUpdateByButtons = false;
            _isUpdateByInput = false;
        }

        SelectedUnitsText = (SelectedUnitsNumber == 0) ? string.Empty : Helper.FormatNumberWithSeparator(SelectedUnitsNumber, 0, ",");
        // Example: a previous report of 3 and 7 now gives +4; unselecting all from 7 then gives
        // -7.
        int deltaCount = SelectedUnitsNumber - SelectedCount;
        SelectedCount = SelectedUnitsNumber;
        // tr adds the research, hero skill and armor transport bonuses as one percentage.
        var tr = DataHelper.GetUserResearchValue(ResearchType.Transportation) + DataHelper.GetHeroBonusValue(HeroSkillsType.Transportation, null) + ArmorBonus(CharacterType.Cargo);
        // Each delta is rounded on its own, so summed deltaCapacity values can drift from
        // SelectedCapacity by rounding.
        int deltaCapacity = Mathf.RoundToInt(deltaCount*UnitInfo.Capacity*(1+tr/100));
        SelectedCapacity = Mathf.RoundToInt(SelectedUnitsNumber*UnitInfo.Capacity*(1 + tr/100));
        
        // Raised on every UpdateCount, even when the delta is zero.
        if(Changed != null)
            Changed(Unit.Id, deltaCount, deltaCapacity);
    }

    /// <summary>
    /// Sums the armor boosts for one character type over the current city's hero's armors; gives 0
    /// without a hero or armors, and skips armors missing from the dictionary after logging them.
    /// </summary>
    private static float ArmorBonus(CharacterType ct)
    {
        if (Core.Game.User.CurrentCity.Hero == null || Core.Game.User.CurrentCity.Hero.Armors.Count == 0) return 0;
        float result = 0;
        var armors = Core.Game.User.CurrentCity.Hero.Armors.List;
        for (int i=0; i<armors.Count; ++i)
        {
            var armor = armors[i];
            DictionaryInfo.Armor a;
            if (!Core.Game.Dictionary.Armors.TryGetValue(armor.Id, out a))
            {
                // The lookup used the armor's Id, but the log names its Key.
                Core.LogError("Failed to find armor in dictionary: {0}", armor.Key);
                continue;
            }
            result += a.GetBoostsValue(armor.ClassType, ct);
        }
        return result;
    }
}
