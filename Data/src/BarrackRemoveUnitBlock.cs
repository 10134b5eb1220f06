/*
 * Lets the player pick how many of one unit to dismiss from the current city, and sends the
 * removal after a confirmation dialog. The unit comes from the block's Data under "unitId". The
 * count is kept in step with a slider whose steps span 0 to the city's stock. Two flags,
 * _isUpdateByButtons and _isUpdateByInput, tell UpdateUnitsHireValues which side leads: when
 * either is set the slider is recomputed from the count, otherwise the count is read from the
 * slider. CreateControls sets the starting values and subscribes the slider, count and keyboard
 * handlers before any of them can react.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class BarrackRemoveUnitBlock : ImproveBlock
{
    /// <summary>
    /// Set before a button or an outside refresh changes SelectedUnitsNumber, so the next
    /// UpdateUnitsHireValues moves the slider to match instead of reading the count from it;
    /// cleared at the end of that method.
    /// </summary>
    private bool _isUpdateByButtons;
    /// <summary>
    /// Same role as _isUpdateByButtons, for typed input and ClearInput.
    /// </summary>
    private bool _isUpdateByInput;
    /// <summary>
    /// Handle of the scroll coroutine started while the on-screen keyboard is shown, kept so it can
    /// be stopped on hide or in Clean.
    /// </summary>
    private IEnumerator _keyboardVisibleCoroutine;

    private readonly Property<string> _privateCaptionProperty = new Property<string>();
    public Property<string> CaptionProperty
    {
        get { return _privateCaptionProperty; }
    }
    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }

    private readonly Property<int> _privateSelectedUnitsNumberProperty = new Property<int>();
    public Property<int> SelectedUnitsNumberProperty
    {
        get { return _privateSelectedUnitsNumberProperty; }
    }
    public int SelectedUnitsNumber
    {
        get { return SelectedUnitsNumberProperty.GetValue(); }
        set { SelectedUnitsNumberProperty.SetValue(value); }
    }

    private readonly Property<int> _privateMaxUnitsNumberProperty = new Property<int>();
    public Property<int> MaxUnitsNumberProperty
    {
        get { return _privateMaxUnitsNumberProperty; }
    }
    public int MaxUnitsNumber
    {
        get { return MaxUnitsNumberProperty.GetValue(); }
        set { MaxUnitsNumberProperty.SetValue(value); }
    }

    private readonly Property<float> _privateSliderValueProperty = new Property<float>();
    public Property<float> SliderValueProperty
    {
        get { return _privateSliderValueProperty; }
    }
    public float SliderValue
    {
        get { return SliderValueProperty.GetValue(); }
        set { SliderValueProperty.SetValue(value); }
    }

    private readonly Property<int> _privateSliderStepsProperty = new Property<int>();
    public Property<int> SliderStepsProperty
    {
        get { return _privateSliderStepsProperty; }
    }
    public int SliderSteps
    {
        get { return SliderStepsProperty.GetValue(); }
        set { SliderStepsProperty.SetValue(value); }
    }

    private readonly Property<string> _privateUnitsValueProperty = new Property<string>();
    public Property<string> UnitsValueProperty
    {
        get { return _privateUnitsValueProperty; }
    }
    public string UnitsValue
    {
        get { return UnitsValueProperty.GetValue(); }
        set { UnitsValueProperty.SetValue(value); }
    }

    private readonly Property<string> _privateDescriptionTextProperty = new Property<string>();
    public Property<string> DescriptionTextProperty
    {
        get { return _privateDescriptionTextProperty; }
    }
    public string DescriptionText
    {
        get { return DescriptionTextProperty.GetValue(); }
        set { DescriptionTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateSelectedUnitsTextProperty = new Property<string>();
    public Property<string> SelectedUnitsTextProperty
    {
        get { return _privateSelectedUnitsTextProperty; }
    }
    public string SelectedUnitsText
    {
        get { return SelectedUnitsTextProperty.GetValue(); }
        set { SelectedUnitsTextProperty.SetValue(value); }
    }
    
    public BarrackRemoveUnitBlock()
        : base("BuildingsPanel/Barrack/Unit/BarrackRemoveUnitBlock")
    {
    }

    /// <summary>
    /// Opens the confirmation dialog with the unit, the count and YesClick as the callback; a
    /// cleared count of 0 is raised to 1 first so the dialog is not given zero.
    /// </summary>
    public override void ImproveClick()
    {
        if (SelectedUnitsNumber == 0)
        {
            SelectedUnitsNumber = 1;
        }

        var data = new PanelData();
        data.Set("unitId", Data.Get<UnitId>("unitId"));
        data.Set("count", SelectedUnitsNumber);
        Action yesClick = YesClick;
        data.Set("yesClick", yesClick);
        PanelManager.Instance.OpenPanel(typeof(BarrackRemoveDialog), data, -1f);
    }

    /// <summary>
    /// Runs when the dialog is confirmed: asks the server to remove SelectedUnitsNumber of the unit
    /// from the current city, resets the count to 1 and leaves the panel.
    /// </summary>
    private void YesClick()
    {
        SoundManager.Instance.PlaySoundByName("units_disbanded", false);
        Core.Server.Unit.Remove(Core.Game.User.CurrentCityId, Data.Get<UnitId>("unitId"), SelectedUnitsNumber);
        SelectedUnitsNumber = 1;
        PanelManager.Back();
    }

    public void MinusClick()
    {
        SelectedUnitsNumber -= 1;
        // Clamped at 1; PlusClick keeps the upper bound.
        if (SelectedUnitsNumber < 1)
            SelectedUnitsNumber = 1;
        // Lets UpdateUnitsHireValues move the slider to the new count rather than derive the count
        // from the slider.
        _isUpdateByButtons = true;
        UpdateUnitsHireValues();
        SoundManager.Instance.PlaySoundByName("click_base", false);
    }

    public void PlusClick()
    {
        // With MaxUnitsNumber 5 and a count of 5 this gives 6, which the check below brings back
        // to 5.
        SelectedUnitsNumber += 1;
        if (SelectedUnitsNumber > MaxUnitsNumber)
            SelectedUnitsNumber = MaxUnitsNumber;
        _isUpdateByButtons = true;
        UpdateUnitsHireValues();
        SoundManager.Instance.PlaySoundByName("click_base", false);
    }

    public void ClearInput()
    {
        // Zero marks an emptied input field; UpdateUnitsHireValues shows it as empty text, and
        // ImproveClick and SelectedUnitInputHandler treat zero as 1.
        SelectedUnitsNumber = 0;
        _isUpdateByInput = true;
        UpdateUnitsHireValues();
    }

    public override Point PreferableSize { get { return new Point(768, 306); } }

    public override void Clean()
	{
		base.Clean();
        // The coroutine runs on PanelManager, so it is stopped there too; the unsubscriptions keep
        // slider and keyboard events from reaching a cleaned block.
        if (_keyboardVisibleCoroutine != null)
            PanelManager.Instance.StopCoroutine(_keyboardVisibleCoroutine);
        _keyboardVisibleCoroutine = null;
        SliderValueProperty.OnChange -= SliderValuePropertyOnChange;
        KeyboardWrapper.Instance.VisibleChanged -= KeyboardVisibleChangedHandler;
    }
    

    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.Units_Dialog.DismissTroop;
        Caption = Language.Message.Attention;
        ImproveButtonText = Language.Common.Dismiss;
        DescriptionText = Language.Units_Dialog.YouCanDismissTroopsOfYourForcesLocatedInCityToReduceCostOfFoodSpentOnUpkeepOfYourArmy;

        // Without a unit the block keeps its default values and no handlers are subscribed.
        UnitId unitId = Data.Get<UnitId>("unitId");
        if (unitId == UnitId.None)
        {
            return;
        }

        DictionaryInfo.Unit unit = Core.Game.Dictionary.Units[unitId];
        Data.UnitData unitInCity;
        // Stock of this unit in the current city, or 0 when the city has none.
        MaxUnitsNumber = Core.Game.User.CurrentCity.Units.TryGetValue(unit.Id, out unitInCity) ? unitInCity.Count : 0;
        SelectedUnitsNumber = 1;
        SelectedUnitsText = Helper.FormatNumberWithSeparator(SelectedUnitsNumber, 0, ",");
        UnitsValue = Helper.FormatNumberWithSeparator(MaxUnitsNumber, 0, ",");
        // Slider position is count over stock, e.g. 1 of 4 gives 0.25; a zero stock would divide
        // by zero, so the slider is put at 0.
        SliderValue = MaxUnitsNumber > 0 ? (float)SelectedUnitsNumber / MaxUnitsNumber : 0;
        // One step per whole count from 0 to the stock, e.g. stock 4 gives 5 positions.
        SliderSteps = MaxUnitsNumber + 1;

        // Handlers are attached only after the values above are set, so setting those does not run
        // them.
        SliderValueProperty.OnChange += SliderValuePropertyOnChange;
        SelectedUnitsNumberProperty.OnChange += SelectedUnitInputHandler;
        KeyboardWrapper.Instance.VisibleChanged += KeyboardVisibleChangedHandler;
    }
    /// <summary>
    /// Acts only while the block's instance is active and has both an input field and a parent
    /// ListBox. Free scrolling is allowed while the keyboard is up, any earlier scroll coroutine is
    /// stopped, and on show a new one is started to move the list for the input.
    /// </summary>
    private void KeyboardVisibleChangedHandler(bool v)
    {
        if (!Instance || !Instance.activeInHierarchy)
            return;
        var input = Instance.GetComponentInChildren<UIInputEx>();
        if (!input)
        {
            Core.LogWarning("Failed to fint UIInputEx");
            return;
        }

        var listbox = FindParent<ListBox>();
        if (listbox == null)
        {
            Core.LogWarning("Failed to find parent ListBox");
            return;
        }

        listbox.AllowAnyScrollPosition = v;
        if (_keyboardVisibleCoroutine != null)
            PanelManager.Instance.StopCoroutine(_keyboardVisibleCoroutine);
        _keyboardVisibleCoroutine = null;
        if (!v)
            return;

        PanelManager.Instance.StartCoroutine(
            _keyboardVisibleCoroutine = Helper.KeyboardShowCoroutine(listbox, input));
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();
        UnitsUpdated();
    }

    /// <summary>
    /// Ignores slider changes made while a button or input flag is set, so the count those paths
    /// chose is not recomputed from the slider.
    /// </summary>
    private void SliderValuePropertyOnChange()
    {
        if (_isUpdateByButtons || _isUpdateByInput)
            return;
        UpdateUnitsHireValues();
    }

    /// <summary>
    /// Keeps the current count and refits the slider to the city's stock.
    /// </summary>
    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();
        _isUpdateByButtons = true;
        UpdateUnitsHireValues();
    }

    /// <summary>
    /// Hidden when the unit is missing from the dictionary or the city has no entry for it;
    /// otherwise shown and refreshed.
    /// </summary>
    protected override void UnitsUpdated()
    {
        base.UnitsUpdated();

        UnitId unitId = Data.Get<UnitId>("unitId");
        if (unitId == UnitId.None)
        {
            return;
        }

        DictionaryInfo.Unit unit = Core.Game.Dictionary.Units[unitId];

        if (unit == null)
        {
            Visible = false;
            return;
        }

        if (!Core.Game.User.CurrentCity.Units.ContainsKey(unit.Id))
        {
            Visible = false;
            return;
        }
        
		Visible = true;

        UpdateUnitsHireValues();
    }

    /// <summary>
    /// Runs on every change of SelectedUnitsNumber, including changes the code makes itself. Zero
    /// is replaced by 1, and the count then leads the slider.
    /// </summary>
    private void SelectedUnitInputHandler()
    {
        _isUpdateByInput = true;
        if (SelectedUnitsNumber == 0)
        {
            SelectedUnitsNumber = 1;
        }
        UpdateUnitsHireValues();
    }

    /// <summary>
    /// Refits the count and slider to the unit's current stock in the city.
    /// </summary>
    private void UpdateUnitsHireValues()
    {
        UnitId unitId = Data.Get<UnitId>("unitId");
        if (unitId == UnitId.None)
        {
            return;
        }

        DictionaryInfo.Unit unit = Core.Game.Dictionary.Units[unitId];

        Data.UnitData unitInCity;
        // No entry for the unit leaves all values unchanged.
        if (!Core.Game.User.CurrentCity.Units.TryGetValue(unit.Id, out unitInCity))
        {
            return;
        }
        // A zero stock closes the panel, which also keeps the division below from dividing by
        // zero.
        if (unitInCity.Count == 0)
        {
            PanelManager.Back();
            return;
        }

        MaxUnitsNumber = unitInCity.Count;
        SliderSteps = MaxUnitsNumber + 1;
        // Slider leads: e.g. slider 0.4 with stock 7 gives 2.8, rounded to 3. Setting the count
        // here can also run SelectedUnitInputHandler.
        if (!_isUpdateByButtons && !_isUpdateByInput)
        {
            SelectedUnitsNumber = Mathf.RoundToInt(SliderValue * MaxUnitsNumber);
        }
        else
        {
            // Count leads: e.g. 3 of 6 puts the slider at 0.5.
            SliderValue = (float)SelectedUnitsNumber / MaxUnitsNumber;
        }

        // Flags are cleared so the next slider change is read as a drag again.
        _isUpdateByButtons = false;
        _isUpdateByInput = false;

        UnitsValue = Helper.FormatNumberWithSeparator(MaxUnitsNumber, 0, ",");
        // A count of 0 shows as empty text, matching a cleared input.
        SelectedUnitsText = SelectedUnitsNumber > 0 ? Helper.FormatNumberWithSeparator(SelectedUnitsNumber, 0, ",") : string.Empty;
    }
}
