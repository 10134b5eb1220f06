/*
 * Builds the start-time picker: one tile per key in the assault timers dictionary, with the key-1
 * tile active at first. A tile click goes to OnItemClickHandler, which leaves only that tile
 * active and stores its key in _currentTimeIndex. AssaultClick writes the key into the shared
 * panel Data as "startTime" and opens the send panel with that same Data. CreateControls must run
 * before any click, since it fills _tiles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Data;
using Object = UnityEngine.Object;

/// <summary>
/// Content for SelectAssaultStartTimePanel
/// </summary>
class SelectAssaultStartTimeContent : DynamicControl
{
    /// <summary>
    /// Every tile created is kept here so a click can switch the others off; CreateControls starts
    /// a new list each time it runs.
    /// </summary>
    List<AssaultStartTimeItem> _tiles;

    /// <summary>
    /// Holds a timer dictionary key, not a position in _tiles.
    /// </summary>
    private int _currentTimeIndex;

    private readonly EZData.Property<string> _privatedescriptionProperty = new EZData.Property<string>();

    public EZData.Property<string> descriptionProperty
    {
        get { return _privatedescriptionProperty; }
    }

    public string description
    {
        get
        {
            return descriptionProperty.GetValue();
        }
        set
        {
            descriptionProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateCancelTextProperty = new EZData.Property<string>();

    public EZData.Property<string> CancelTextProperty
    {
        get { return _privateCancelTextProperty; }
    }

    public string CancelText
    {
        get
        {
            return CancelTextProperty.GetValue();
        }
        set
        {
            CancelTextProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateStartTextProperty = new EZData.Property<string>();

    public EZData.Property<string> StartTextProperty
    {
        get { return _privateStartTextProperty; }
    }

    public string StartText
    {
        get
        {
            return StartTextProperty.GetValue();
        }
        set
        {
            StartTextProperty.SetValue(value);
        }
    }

    public SelectAssaultStartTimeContent() : base("Assault/SelectAssaultStartTimeDialog")
    {
        
    }

    protected override Transform ContentTransform { get { return Instance.transform.Find("TilesContainer"); } }

    /// <summary>
    /// The size is fixed and does not grow with the number of tiles.
    /// </summary>
    public override Point PreferableSize
    {
        get { return new Point(556, 552, 0); }
    }

    public void AssaultClick()
    {
        // The send block uses this key to look up the timer duration in AssaultTimers when the
        // Data holds no assault data.
        this.Data.Set("startTime", _currentTimeIndex);
        PanelManager.Instance.OpenPanel(typeof(WorldSendAssaultPanel), this.Data);
    }

    public void CancelClick()
    {
        PanelManager.Back();
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        description = Language.Locations_Dialog
            .ChooseTimeTillBeginningOfJointOnslaughtOfTargetWithinAllForcesUnitedUnderYourBanners;
        StartText = Language.Common.Select;
        CancelText = Language.Common.Cancel;
        // Key 1 is the default choice, matching the tile that starts active below; if the timers
        // have no key 1, nothing shows as selected while index 1 is still sent.
        _currentTimeIndex = 1;
        _tiles = new List<AssaultStartTimeItem>();
        foreach (var assaultTimer in Core.Game.Dictionary.AssaultTimers)
        {
            // Passing true only for key 1 makes it the single tile that starts active.
            var assaultTimerTile = new AssaultStartTimeItem(assaultTimer.Key, assaultTimer.Key == 1);
            assaultTimerTile.OnClickEvent +=OnItemClickHandler;
            AddChild(assaultTimerTile);
            _tiles.Add(assaultTimerTile);
        }
    }

    /// <summary>
    /// Only one tile stays active at a time; the chosen index is what AssaultClick passes on as
    /// "startTime".
    /// </summary>
    private void OnItemClickHandler(int timeindex)
    {
        foreach (var tile in _tiles)
        {
            tile.SetIsActive(tile.TimeIndex == timeindex);
        }
        _currentTimeIndex = timeindex;
    }

}
