/*
 * Builds the body of a confirmation dialog for dismissing a number of units of one type from the
 * current city. The constructor looks the unit up in the game dictionary and fills in its name and
 * an "x"-prefixed count. CreateControls loads the icon and the Yes/No captions, but only once the
 * city is known to hold that unit type. UnitsUpdated goes back whenever the city no longer holds
 * the unit or holds fewer than the requested count. The dismissal itself runs through a callback
 * stored under "yesClick" in the control's Data.
 */
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class BarrackRemoveControl : BaseBlock 
{
	private readonly DictionaryInfo.Unit _unit;
	private readonly int _count;

    public BarrackRemoveControl(UnitId unitId, int count) : base("BuildingsPanel/Barrack/BarrackUnitRemove")
    {
        _unit = Core.Game.Dictionary.Units[unitId];
        _count = count;

        // A null unit makes the constructor clean the control and stop before any text is filled
        // in.
        if (_unit == null)
        {
            Clean();
            return;
        }

        UnitNameText = _unit.Name;
        // The count gets an "x" prefix, and "," is passed to the number formatter as the
        // separator.
        UnitsNumberText = "x" + Helper.FormatNumberWithSeparator(_count, 0, ",");
    }

    private readonly EZData.Property<string> _privateDescriptionTextProperty = new EZData.Property<string>();

    #region Properties

    public EZData.Property<string> DescriptionTextProperty
    {
        get { return _privateDescriptionTextProperty; }
    }

    public string DescriptionText
    {
        get { return DescriptionTextProperty.GetValue(); }
        set { DescriptionTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateUnitNameTextProperty = new EZData.Property<string>();

    public EZData.Property<string> UnitNameTextProperty
    {
        get { return _privateUnitNameTextProperty; }
    }

    public string UnitNameText
    {
        get { return UnitNameTextProperty.GetValue(); }
        set { UnitNameTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateUnitsNumberTextProperty = new EZData.Property<string>();

    public EZData.Property<string> UnitsNumberTextProperty
    {
        get { return _privateUnitsNumberTextProperty; }
    }

    public string UnitsNumberText
    {
        get { return UnitsNumberTextProperty.GetValue(); }
        set { UnitsNumberTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateRedButtonTextProperty = new EZData.Property<string>();

    public EZData.Property<string> RedButtonTextProperty
    {
        get { return _privateRedButtonTextProperty; }
    }

    public string RedButtonText
    {
        get { return RedButtonTextProperty.GetValue(); }
        set { RedButtonTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateGreyButtonTextProperty = new EZData.Property<string>();

    public EZData.Property<string> GreyButtonTextProperty
    {
        get { return _privateGreyButtonTextProperty; }
    }

    public string GreyButtonText
    {
        get { return GreyButtonTextProperty.GetValue(); }
        set { GreyButtonTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();

    public EZData.Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    #endregion

    public override Point PreferableSize
    {
        get
        {
            // The fixed 570 by 578 size matches the 570 width that BarrackRemoveDialog gives its
            // caption.
            return new Point(570, 578, 0);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // If the city holds no unit of this type when controls are created, the control cleans
        // itself instead of showing a confirmation for nothing.
        if (!Core.Game.User.CurrentCity.Units.ContainsKey(_unit.Id))
        {
            Clean();
            return;
        }

        SetImage(ImageProperty, _unit.Icon);

        IsFlexibleWidth = IsFlexibleHeight = true;

        RedButtonText = Language.Common.Yes;
        GreyButtonText = Language.Common.Noo;
	}

    protected override void UnitsUpdated()
    {
        base.UnitsUpdated();
        // Skips the checks when there is no data or the panel is already being cleaned, so a
        // closing panel does not trigger Back.
        if (Data == null || IsPanelCleaning)
        {
            return;
        }

        if (!Core.Game.User.CurrentCity.Units.ContainsKey(_unit.Id))
        {
            PanelManager.Back();
            return;
        }

        // Going back when fewer units remain than requested stops the dialog from offering to
        // dismiss more than exist: a request for 10 with 7 left closes it.
        if (Core.Game.User.CurrentCity.Units[_unit.Id].Count < _count)
        {
            PanelManager.Back();
        }
    }

    public void CloseClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close", false);
        PanelManager.Back();
    }

    public void SpeedUpClick()
    {
        // The yes action is taken from Data under "yesClick"; this class does not remove units
        // itself.
        Data.Get<System.Action>("yesClick")();
    }
}
