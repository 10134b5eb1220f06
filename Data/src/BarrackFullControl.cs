/*
 * Shows the panel offered while barracks are busy training units. It displays the unit's icon and
 * name, the queued count, the training time left with a progress bar, and buttons to speed up or
 * close. BarrackFullDialog passes the unit id and count to the constructor and sets
 * DescriptionText. The queue entry is looked up again on each use through Data.CityId and
 * Data.QueueKey. FrameUpdate refreshes the time and progress every frame, and UnitsUpdated closes
 * the panel once that queue entry no longer exists.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class BarrackFullControl : BaseBlock
{
    #region Fields

    /// <summary>
    /// Dictionary entry for the trained unit; CreateControls takes the icon and name from it.
    /// </summary>
    private readonly DictionaryInfo.Unit _unit;
    private readonly Property<string> _descriptionTextProperty = new Property<string>();
    private readonly Property<string> _unitsNumberTextProperty = new Property<string>();
    private readonly Property<string> _unitNameTextProperty = new Property<string>();
    private readonly Property<string> _questionTextProperty = new Property<string>();
    private readonly Property<string> _redButtonTextProperty = new Property<string>();
    private readonly Property<string> _greyButtonTextProperty = new Property<string>();
    private readonly Property<Texture2D> _imageProperty = new Property<Texture2D>();
    private readonly Property<float> _scrollValueProperty = new Property<float>();
    private readonly Property<string> _timeTextProperty = new Property<string>();

    #endregion

    #region Constructors

    public BarrackFullControl(UnitId unitId, int count)
        : base("BuildingsPanel/Barrack/BarrackUnitTrainingLimit")
    {
        _unit = Core.Game.Dictionary.Units[unitId];
        if (_unit == null)
            Clean();

        // The count is shown with an "x" prefix and the helper's number formatting, e.g. 25
        // becomes "x25".
        UnitsNumberText = "x" + Helper.FormatNumberWithSeparator(count);
    }

    #endregion

    #region Properties

    public Property<string> DescriptionTextProperty
    {
        get { return _descriptionTextProperty; }
    }

    public string DescriptionText
    {
        get { return DescriptionTextProperty.GetValue(); }
        set { DescriptionTextProperty.SetValue(value); }
    }

    public Property<string> UnitsNumberTextProperty
    {
        get { return _unitsNumberTextProperty; }
    }

    public string UnitsNumberText
    {
        get { return UnitsNumberTextProperty.GetValue(); }
        set { UnitsNumberTextProperty.SetValue(value); }
    }

    public Property<string> UnitNameTextProperty
    {
        get { return _unitNameTextProperty; }
    }

    public string UnitNameText
    {
        get { return UnitNameTextProperty.GetValue(); }
        set { UnitNameTextProperty.SetValue(value); }
    }

    public Property<string> QuestionTextProperty
    {
        get { return _questionTextProperty; }
    }

    public string QuestionText
    {
        get { return QuestionTextProperty.GetValue(); }
        set { QuestionTextProperty.SetValue(value); }
    }

    public Property<string> RedButtonTextProperty
    {
        get { return _redButtonTextProperty; }
    }

    public string RedButtonText
    {
        get { return RedButtonTextProperty.GetValue(); }
        set { RedButtonTextProperty.SetValue(value); }
    }

    public Property<string> GreyButtonTextProperty
    {
        get { return _greyButtonTextProperty; }
    }

    public string GreyButtonText
    {
        get { return GreyButtonTextProperty.GetValue(); }
        set { GreyButtonTextProperty.SetValue(value); }
    }

    public Property<Texture2D> ImageProperty
    {
        get { return _imageProperty; }
    }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    public Property<float> ScrollValueProperty
    {
        get { return _scrollValueProperty; }
    }

    public float ScrollValue
    {
        get { return ScrollValueProperty.GetValue(); }
        set { ScrollValueProperty.SetValue(value); }
    }

    public Property<string> TimeTextProperty
    {
        get { return _timeTextProperty; }
    }

    public string TimeText
    {
        get { return TimeTextProperty.GetValue(); }
        set { TimeTextProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get { return new Point(570, 628); }
    }

    #endregion

    protected override void CreateControls()
    {
        base.CreateControls();
        SetImage(ImageProperty, _unit.Icon);

        // The block stretches in both directions. The question and the button labels are fixed
        // texts; only the description comes from the dialog.
        IsFlexibleWidth = IsFlexibleHeight = true;
        QuestionText = Language.Message.GoToSpeedUp;
        RedButtonText = Language.Common.Yes;
        GreyButtonText = Language.Common.Noo;

        UnitNameText = _unit.Name;
    }

    protected override void UnitsUpdated()
    {
        base.UnitsUpdated();
        // Skips the check while the panel is being torn down or has no data.
        if (Data == null || IsPanelCleaning)
            return;

        // Once the queue entry for this city and key is gone there is nothing left to speed up, so
        // the panel closes itself.
        if (DataHelper.GetUnitQueueData(Data.CityId, Data.QueueKey) == null)
        {
            PanelManager.Back();
        }
    }

    public void CloseClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close");
        PanelManager.Back();
    }

    public void SpeedUpClick()
    {
        // Opens the speed-up screen for the same city and queue without closing this panel, which
        // keeps watching the queue.
        PanelManager.ShowUnitTrainingSpeedup(Data.CityId, Data.QueueKey);
    }

    /// <summary>
    /// Runs every frame, so the time text and the progress bar follow the queue continuously.
    /// </summary>
    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        UpdateProgressTime();
    }

    private void UpdateProgressTime()
    {
        Data.UnitData unitData = DataHelper.GetUnitQueueData(Data.CityId, Data.QueueKey);
        // Keeps the last shown values when the queue entry is missing; closing is handled by
        // UnitsUpdated.
        if (unitData ==null)
            return;

        TimeText = Helper.SecondsToString(unitData.RemainingTime);
        // Progress is the elapsed share, e.g. TotalTime 600 and RemainingTime 150 give (600 - 150)
        // / 600 = 0.75.
        ScrollValue = ((float)unitData.TotalTime - unitData.RemainingTime)/unitData.TotalTime;
    }
}
