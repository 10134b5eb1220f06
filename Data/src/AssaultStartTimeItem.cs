/*
 * A selectable tile for one start-time option, labelled from Language.Locations_Dialog.Timing at
 * its index. SetIsActive switches the label color between the active and inactive tags, and
 * ClickTile reports the tile's index through OnClickEvent so the owner can update the selection.
 */
using UnityEngine;

/// <summary>
/// Datacontrol for each tile which represent each item in option list to select start time
/// </summary>
class AssaultStartTimeItem : DynamicControl
{
    /// <summary>
    /// Index into Language.Locations_Dialog.Timing; it must be within that list's range, since it
    /// is used for indexing with no check.
    /// </summary>
    readonly int _timeIndex;

    /// <summary>
    /// Receives the clicked tile's index instead of the tile itself.
    /// </summary>
    public delegate void OnClick(int timeIndex);

    public OnClick OnClickEvent;


    /// <summary>
    /// The initial active flag is stored before CreateControls builds the label from it.
    /// </summary>
    public AssaultStartTimeItem(int timeIndex, bool isActive = false) : base("Assault/TimeSelectTile")
    {
        IsActive = isActive;
        _timeIndex = timeIndex;
    }

    private readonly EZData.Property<bool> _privateIsActiveProperty = new EZData.Property<bool>();

    public EZData.Property<bool> IsActiveProperty
    {
        get { return _privateIsActiveProperty; }
    }

    public bool IsActive
    {
        get
        {
            return IsActiveProperty.GetValue();
        }
        set
        {
            IsActiveProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateTimeNameProperty = new EZData.Property<string>();

    public EZData.Property<string> TimeNameProperty
    {
        get { return _privateTimeNameProperty; }
    }

    public string TimeName
    {
        get
        {
            return TimeNameProperty.GetValue();
        }
        set
        {
            TimeNameProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateColorProperty = new EZData.Property<string>();

    public EZData.Property<string> ColorProperty
    {
        get { return _privateColorProperty; }
    }

    public string Color
    {
        get
        {
            return ColorProperty.GetValue();
        }
        set
        {
            ColorProperty.SetValue(value);
        }
    }

    public int TimeIndex
    {
        get { return _timeIndex; }
    }

    /// <summary>
    /// Every tile has the same fixed size, 489 by 82.
    /// </summary>
    public override Point PreferableSize
    {
        get { return new Point(489, 82, 0); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The label is rebuilt in the color matching the stored active flag.
        SetIsActive(IsActive);
        if (IsActive)
        {
            TimeName = "[8e0802]" + Language.Locations_Dialog.Timing[_timeIndex] + "[8e0802]";
        }
        else
        {
            TimeName = "[553615]" + Language.Locations_Dialog.Timing[_timeIndex] + "[553615]";
        }
    }

    public void ClickTile()
    {
        if (OnClickEvent != null)
            OnClickEvent(_timeIndex);
    }

    /// <summary>
    /// Sets the active flag and re-colors the label with it, so a selection change needs no
    /// rebuild.
    /// </summary>
    public void SetIsActive(bool value)
    {
        IsActive = value;
        if (IsActive)
        {
            TimeName = "[8e0802]" + Language.Locations_Dialog.Timing[_timeIndex] + "[8e0802]";
        }
        else
        {
            TimeName = "[553615]" + Language.Locations_Dialog.Timing[_timeIndex] + "[553615]";
        }
    }
}
