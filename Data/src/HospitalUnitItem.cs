/*
 * A hospital row for one unit type that lets the player choose how many wounded units to heal,
 * either with a slider or by typing. The slider position (0 to 1) and the selected count are two
 * bound properties that UpdateUnitsHireValues keeps in step. The _isUpdateByInput flag tells it
 * which side changed last, so it derives the other side instead of overwriting the one that
 * changed. Every update reports the unit and the count through UnitsValueChanged. When the
 * on-screen keyboard opens while this row's input is selected, the parent ListBox may scroll
 * freely and a coroutine brings the input into view.
 */
using System.Collections;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class HospitalUnitItem : BaseBlock
{
    private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
    private readonly EZData.Property<Texture2D> _privateUnitIconProperty = new EZData.Property<Texture2D>();
    private readonly EZData.Property<string> _privateNamePriceWordProperty = new EZData.Property<string>();
    private readonly EZData.Property<int> _privatePriceProperty = new EZData.Property<int>();
    private readonly EZData.Property<float> _privateSliderValueProperty = new EZData.Property<float>();
    private readonly EZData.Property<float> _privateSliderStepsProperty = new EZData.Property<float>();
    private readonly EZData.Property<int> _privateSelectedUnitsNumberProperty = new EZData.Property<int>();
    private readonly EZData.Property<string> _privateMaxUnitsNumberProperty = new EZData.Property<string>();
    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();
    private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();
    private readonly EZData.Property<string> _privateSelectedUnitsTextProperty = new EZData.Property<string>();
    private bool _isUpdateByInput;
    private bool _isUpdateBySlider;
    /// <summary>
    /// Null when the unit dictionary has no entry for the id. In that case CreateControls cleans
    /// the row instead of building it.
    /// </summary>
    private readonly DictionaryInfo.Unit _unit;
    private int _maxRecoverUnitsNumber;
    private IEnumerator _keyboardVisibleCoroutine;

    public HospitalUnitItem(UnitId unitId, int count) : base("BuildingsPanel/Hospital/HospitalHealUnitItem")
    {
        Core.Game.Dictionary.Units.TryGetValue(unitId, out _unit);
        // Goes through the property setter, so the max label and the slider steps are set before
        // the controls exist.
        MaxRecoverUnitsNumber = count;
    }

    public event Parameter2Handler<UnitId, int> UnitsValueChanged;

    public EZData.Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }

    public string Name
    {
        get
        {
            return NameProperty.GetValue();
        }
        set
        {
            NameProperty.SetValue(value);
        }
    }

    public EZData.Property<Texture2D> UnitIconProperty
    {
        get { return _privateUnitIconProperty; }
    }

    public Texture2D UnitIcon
    {
        get
        {
            return UnitIconProperty.GetValue();
        }
        set
        {
            UnitIconProperty.SetValue(value);
        }
    }

    public EZData.Property<string> NamePriceWordProperty
    {
        get { return _privateNamePriceWordProperty; }
    }

    public string NamePriceWord
    {
        get
        {
            return NamePriceWordProperty.GetValue();
        }
        set
        {
            NamePriceWordProperty.SetValue(value);
        }
    }

    public EZData.Property<int> PriceProperty
    {
        get { return _privatePriceProperty; }
    }

    public int Price
    {
        get
        {
            return PriceProperty.GetValue();
        }
        set
        {
            PriceProperty.SetValue(value);
        }
    }

    public EZData.Property<float> SliderValueProperty
    {
        get { return _privateSliderValueProperty; }
    }

    public float SliderValue
    {
        get
        {
            return SliderValueProperty.GetValue();
        }
        set
        {
            SliderValueProperty.SetValue(value);
        }
    }

    public EZData.Property<float> SliderStepsProperty
    {
        get { return _privateSliderStepsProperty; }
    }

    public float SliderSteps
    {
        get
        {
            return SliderStepsProperty.GetValue();
        }
        set
        {
            SliderStepsProperty.SetValue(value);
        }
    }

    public EZData.Property<int> SelectedUnitsNumberProperty
    {
        get { return _privateSelectedUnitsNumberProperty; }
    }

    public int SelectedUnitsNumber
    {
        get
        {
            return SelectedUnitsNumberProperty.GetValue();
        }
        set
        {
            SelectedUnitsNumberProperty.SetValue(value);
        }
    }

    public EZData.Property<string> MaxUnitsNumberProperty
    {
        get { return _privateMaxUnitsNumberProperty; }
    }

    public string MaxUnitsNumber
    {
        get
        {
            return MaxUnitsNumberProperty.GetValue();
        }
        set
        {
            MaxUnitsNumberProperty.SetValue(value);
        }
    }

    public EZData.Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get
        {
            return ImageProperty.GetValue();
        }
        set
        {
            ImageProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get
        {
            return ClickEffectEnableProperty.GetValue();
        }
        set
        {
            ClickEffectEnableProperty.SetValue(value);
        }
    }

    public EZData.Property<string> SelectedUnitsTextProperty
    {
        get { return _privateSelectedUnitsTextProperty; }
    }

    public string SelectedUnitsText
    {
        get
        {
            return SelectedUnitsTextProperty.GetValue();
        }
        set
        {
            SelectedUnitsTextProperty.SetValue(value);
        }
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 157); }
    }

    public UnitId UnitId
    {
        get { return _unit.Id; }
    }

    public bool IsLimit { get; set; }

    public int MaxRecoverUnitsNumber
    {
        get { return _maxRecoverUnitsNumber; }
        set
        {
            _maxRecoverUnitsNumber = value;
            MaxUnitsNumber = Helper.FormatNumberWithSeparator(_maxRecoverUnitsNumber);
            UpdateUnitsHireValues();
        }
    }

    public void PressStart()
    {
    }

    public void PressEnd()
    {
    }

    /// <summary>
    /// Runs whenever SelectedUnitsNumber changes, whether typed or set in code. The flag makes the
    /// next update derive the slider from the count.
    /// </summary>
    private void SelectedUnitInputHandler()
    {
        _isUpdateByInput = true;
        UpdateUnitsHireValues();
    }

    public void ClearInput()
    {
        // Does nothing when the row is inactive or has no input. Otherwise it empties the field
        // and reruns the update in the count-to-slider direction.
        if (!Instance || !Instance.activeInHierarchy) { return; }
        var uiInput = Instance.GetComponentInChildren<UIInputEx>();
        if (!uiInput) { return; }
        uiInput.value = string.Empty;
        _isUpdateByInput = true;
        UpdateUnitsHireValues();
    }

    /// <summary>
    /// If this fires while an input-driven update is setting the slider, the flag is still set. The
    /// recompute is then skipped, so the count is not derived back from the slider that was just
    /// derived from it.
    /// </summary>
    private void SliderValueOnChangeHandler()
    {
        if (!_isUpdateByInput)
        {
            UpdateUnitsHireValues();
        }
        _isUpdateByInput = false;
    }

    private void UpdateUnitsHireValues()
    {
        // There is one step for each possible count, including zero. A maximum of 20 gives 21
        // slider steps.
        SliderSteps = _maxRecoverUnitsNumber + 1;

        if (!_isUpdateByInput)
        {
            // Converts slider to count. With a maximum of 20 and the slider at 0.5, the count is
            // (int)(0.5 * 20) = 10. Fractional results are truncated downward.
            SelectedUnitsNumberProperty.SetValue(SliderValue > 0 ? (int)(SliderValue * _maxRecoverUnitsNumber) : 0);
        }
        else
        {
            if (!_isUpdateBySlider)
            {
                // Typed counts above the maximum are clamped. For example, 35 with a maximum of 20
                // becomes 20, and the slider moves to its end.
                if (SelectedUnitsNumber > _maxRecoverUnitsNumber)
                {
                    SelectedUnitsNumberProperty.SetValue(_maxRecoverUnitsNumber);
                    SliderValueProperty.SetValue(1);
                }
                SliderValueProperty.SetValue((float)SelectedUnitsNumber / _maxRecoverUnitsNumber);
            }
        }

        // A count of zero shows as an empty field rather than as 0.
        SelectedUnitsText = (SelectedUnitsNumber == 0) ? string.Empty : Helper.FormatNumberWithSeparator(SelectedUnitsNumber);

        // Both flags are cleared, so the next change defaults to the slider-to-count direction.
        _isUpdateByInput = false;
        _isUpdateBySlider = false;

        if (UnitsValueChanged != null)
        {
            UnitsValueChanged(_unit.Id, SelectedUnitsNumber);
        }
    }

    protected override void CreateControls()
    {
        // Without dictionary data the row removes itself, and no handlers are attached.
        if (_unit == null)
        {
            Clean();
            return;
        }

        base.CreateControls();

        SetImage(ImageProperty, _unit.Icon);
        Name = Language.Units.Name[(int)_unit.Id];
        SelectedUnitsNumber = 0;
        IsLimit = false;

        // Set before the first update so that the initial zero count drives the slider, rather
        // than the slider's stored value driving the count.
        _isUpdateByInput = true;

        // The handlers are attached only after the count was reset, so that reset does not trigger
        // them.
        SliderValueProperty.OnChange += SliderValueOnChangeHandler;

        SelectedUnitsNumberProperty.OnChange += SelectedUnitInputHandler;

        KeyboardWrapper.Instance.VisibleChanged += KeyboardVisibleChangedHandler;

        UpdateUnitsHireValues();
        // Replaces the empty text the update produced for zero, so a fresh row shows 0.
        SelectedUnitsText = "0";
    }

    /// <summary>
    /// Detaches every handler CreateControls attached, stops any running keyboard coroutine and
    /// drops all UnitsValueChanged subscribers.
    /// </summary>
    public override void Clean()
    {
        base.Clean();

        SliderValueProperty.OnChange -= SliderValueOnChangeHandler;

        SelectedUnitsNumberProperty.OnChange -= SelectedUnitInputHandler;
        UnitsValueChanged = null;
        if (_keyboardVisibleCoroutine != null) { PanelManager.Instance.StopCoroutine(_keyboardVisibleCoroutine); }
        _keyboardVisibleCoroutine = null;
        KeyboardWrapper.Instance.VisibleChanged -= KeyboardVisibleChangedHandler;
    }

    private void KeyboardVisibleChangedHandler(bool v)
    {

        if (!Instance || !Instance.activeInHierarchy) { return; }
        var uiInput = Instance.GetComponentInChildren<UIInputEx>();
        if (!uiInput) { Core.LogWarning("Failed to fint UIInputEx"); return; }
        // Every row listens to the same keyboard event, so only the row whose input holds the
        // selection reacts.
        if (UIInputEx.selection != uiInput) { return; }
        var listBox = FindParent<ListBox>();
        if (listBox == null) { Core.LogWarning("Failed to find parent ListBox"); return; }
        // While the keyboard is shown, the list may scroll past its normal limits. When the
        // keyboard hides, the limit returns and no coroutine is restarted.
        listBox.AllowAnyScrollPosition = v;
        if (_keyboardVisibleCoroutine != null) { PanelManager.Instance.StopCoroutine(_keyboardVisibleCoroutine); }
        _keyboardVisibleCoroutine = null;
        if (!v) { return; }
        PanelManager.Instance.StartCoroutine(_keyboardVisibleCoroutine = Helper.KeyboardShowCoroutine(listBox, uiInput));
    }
}
