/*
 * Keeps a panel's bindable UI state up to date: button visibility, button offsets, a daily bonus
 * countdown text and a chest animation. Init subscribes to game, view, panel, building mode,
 * fullscreen and daily bonus events, finds the "FishkaScene" objects and starts a coroutine that
 * refreshes the bonus state once a second. View-related events all lead to UpdateIsCityView, which
 * recomputes the visibility flags and shows or hides the scene object. The _chestOpened flag is
 * shared by ChestClick, ChestPanelOpenTimer, UpdateDailyBonusData, CloseChest and
 * DailyBonusAddHandler. ChestClick reads _dailyBonus, which DailyBonusAddHandler sets.
 */
using System.Collections;
using EZData;
using UnityEngine;

public class CommonPanel : Control
{
    /// <summary>
    /// Records the last state passed to PlayChestAnimation; Undefined holds only until Init plays
    /// Close.
    /// </summary>
    private enum ChestAnimationState
    {
        Undefined,
        Open,
        Close,
        Ring
    }

    /// <summary>
    /// Raised on each UpdateDailyBonusData pass that has bonus data, right after DailyBonusTime is
    /// rewritten, so subscribers read the new text.
    /// </summary>
    public event EmptyHandler ChestUpdate;

    /// <summary>
    /// Found by name in Init; the offer objects and the chest Animator are looked up beneath it,
    /// and UpdateIsCityView turns it on and off.
    /// </summary>
    private GameObject _fishkaScene;
    /// <summary>
    /// These three public fields are overwritten in Init with the children of the same names under
    /// the scene object.
    /// </summary>
    public GameObject PackageOffer;
    public GameObject SpecialOffer;
    public GameObject TriggerOffer;
    /// <summary>
    /// Null until DailyBonusAddHandler runs; UpdateDailyBonusData does nothing while it is null.
    /// </summary>
    private Data.DailyBonusData _dailyBonus;

    private Animator _chestAnimator;

    /// <summary>
    /// UpdateDailyBonusData checks this so that, once the bonus is ready, an Open animation is not
    /// replaced by Ring on the next tick.
    /// </summary>
    private ChestAnimationState _curentState = ChestAnimationState.Undefined;
    /// <summary>
    /// Countdown for ChestPanelOpenTimer; ChestClick sets it to 1, so the timer loop runs one pass.
    /// </summary>
    private int _chestTimerCount;

    /// <summary>
    /// Set when a click opens the panel or starts the open animation; cleared by CloseChest, by a
    /// new bonus, and by the timer when another panel is already open.
    /// </summary>
    private bool _chestOpened;
    /// <summary>
    /// True between a login bonus being added and being collected; one of the inputs to
    /// LoginBonusVisible.
    /// </summary>
    private bool _loginButtonEnabled;

    /// <summary>
    /// Each bindable value follows this pattern: a readonly Property holder plus a plain accessor
    /// that reads and writes through GetValue and SetValue.
    /// </summary>
    private readonly Property<bool> _privateFishkaVisibleProperty = new Property<bool>();
    public Property<bool> FishkaVisibleProperty
    {
        get { return _privateFishkaVisibleProperty; }
    }
    public bool FishkaVisible
    {
        get { return FishkaVisibleProperty.GetValue(); }
        set { FishkaVisibleProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateIsFullscreenProperty = new Property<bool>();
    public Property<bool> IsFullscreenProperty
    {
        get { return _privateIsFullscreenProperty; }
    }
    public bool IsFullscreen
    {
        get { return IsFullscreenProperty.GetValue(); }
        set { IsFullscreenProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateScreenButtonVisibleProperty = new Property<bool>();
    public Property<bool> ScreenButtonVisibleProperty
    {
        get { return _privateScreenButtonVisibleProperty; }
    }
    public bool ScreenButtonVisible
    {
        get { return ScreenButtonVisibleProperty.GetValue(); }
        set { ScreenButtonVisibleProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateMapButtonVisibleProperty = new Property<bool>();
    public Property<bool> MapButtonVisibleProperty
    {
        get { return _privateMapButtonVisibleProperty; }
    }
    public bool MapButtonVisible
    {
        get { return MapButtonVisibleProperty.GetValue(); }
        set { MapButtonVisibleProperty.SetValue(value); }
    }

    private readonly Property<string> _privateDailyBonusTimeProperty = new Property<string>();
    public Property<string> DailyBonusTimeProperty
    {
        get { return _privateDailyBonusTimeProperty; }
    }
    public string DailyBonusTime
    {
        get { return DailyBonusTimeProperty.GetValue(); }
        set { DailyBonusTimeProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateTimeVisibilityProperty = new Property<bool>();
    public Property<bool> TimeVisibilityProperty
    {
        get { return _privateTimeVisibilityProperty; }
    }
    public bool TimeVisibility
    {
        get { return TimeVisibilityProperty.GetValue(); }
        set { TimeVisibilityProperty.SetValue(value); }
    }

    /// <summary>
    /// Within this class it is only set, to 0, at the end of Init.
    /// </summary>
    private readonly Property<int> _privateChangeScreenStateProperty = new Property<int>();
    public Property<int> ChangeScreenStateProperty
    {
        get { return _privateChangeScreenStateProperty; }
    }
    public int ChangeScreenState
    {
        get { return ChangeScreenStateProperty.GetValue(); }
        set { ChangeScreenStateProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateLoginBonusVisibleProperty = new Property<bool>();
    public Property<bool> LoginBonusVisibleProperty
    {
        get { return _privateLoginBonusVisibleProperty; }
    }
    public bool LoginBonusVisible
    {
        get { return LoginBonusVisibleProperty.GetValue(); }
        set { LoginBonusVisibleProperty.SetValue(value); }
    }

    private readonly Property<GameObject> _privateSlot4Property = new Property<GameObject>();
    public Property<GameObject> Slot4Property
    {
        get { return _privateSlot4Property; }
    }
    public GameObject Slot4
    {
        get { return Slot4Property.GetValue(); }
        set { Slot4Property.SetValue(value); }
    }

    private readonly Property<GameObject> _privateSlot5Property = new Property<GameObject>();
    public Property<GameObject> Slot5Property
    {
        get { return _privateSlot5Property; }
    }
    public GameObject Slot5
    {
        get { return Slot5Property.GetValue(); }
        set { Slot5Property.SetValue(value); }
    }


    private readonly Property<GameObject> _privateSlot6Property = new Property<GameObject>();
    public Property<GameObject> Slot6Property
    {
        get { return _privateSlot6Property; }
    }
    public GameObject Slot6
    {
        get { return Slot6Property.GetValue(); }
        set { Slot6Property.SetValue(value); }
    }

    private readonly Property<GameObject> _privatePreferedButtonGameObjectProperty = new Property<GameObject>();
    public Property<GameObject> PreferedButtonGameObjectProperty
    {
        get { return _privatePreferedButtonGameObjectProperty; }
    }
    public GameObject PreferedButtonGameObject
    {
        get { return PreferedButtonGameObjectProperty.GetValue(); }
        set { PreferedButtonGameObjectProperty.SetValue(value); }
    }

    private readonly Property<GameObject> _privateBoostsButtonGameObjectProperty = new Property<GameObject>();
    public Property<GameObject> BoostsButtonGameObjectProperty
    {
        get { return _privateBoostsButtonGameObjectProperty; }
    }
    public GameObject BoostsButtonGameObject
    {
        get { return BoostsButtonGameObjectProperty.GetValue(); }
        set { BoostsButtonGameObjectProperty.SetValue(value); }
    }

    private readonly Property<GameObject> _privateEventsButtonGameObjectProperty = new Property<GameObject>();
    public Property<GameObject> EventsButtonGameObjectProperty
    {
        get { return _privateEventsButtonGameObjectProperty; }
    }
    public GameObject EventsButtonGameObject
    {
        get { return EventsButtonGameObjectProperty.GetValue(); }
        set { EventsButtonGameObjectProperty.SetValue(value); }
    }

    private readonly Property<Vector3> _privateRightButtonsPositionProperty = new Property<Vector3>();
    public Property<Vector3> RightButtonsPositionProperty
    {
        get { return _privateRightButtonsPositionProperty; }
    }
    public Vector3 RightButtonsPosition
    {
        get { return RightButtonsPositionProperty.GetValue(); }
        set { RightButtonsPositionProperty.SetValue(value); }
    }

    private readonly Property<Vector3> _privateRightTopLineButtonsPositionProperty = new Property<Vector3>();
    public Property<Vector3> RightTopLineButtonsPositionProperty
    {
        get { return _privateRightTopLineButtonsPositionProperty; }
    }
    public Vector3 RightTopLineButtonsPosition
    {
        get { return RightTopLineButtonsPositionProperty.GetValue(); }
        set { RightTopLineButtonsPositionProperty.SetValue(value); }
    }

    private readonly Property<Vector3> _privateMapButtonPositionProperty = new Property<Vector3>();
    public Property<Vector3> MapButtonPositionProperty
    {
        get { return _privateMapButtonPositionProperty; }
    }
    public Vector3 MapButtonPosition
    {
        get { return MapButtonPositionProperty.GetValue(); }
        set { MapButtonPositionProperty.SetValue(value); }
    }

    public void FishkaClick()
    {
        PanelManager.OpenRoulette();
    }

    public void LoginBonusClick()
    {
        PanelManager.OpenDailyLoginBonusPanel();
    }

    /// <summary>
    /// Clearing the flag lets the next ChestClick open the panel again, or start the open animation
    /// if the bonus is ready.
    /// </summary>
    public void CloseChest()
    {
        _chestOpened = false;
    }

    /// <summary>
    /// With more than 0.2 seconds left and the chest not opened, a click opens the bonus panel.
    /// Otherwise, a ready bonus on a closed chest plays the open animation and starts the timer.
    /// Example: RemainingTime 3600, first click opens the panel, and a second click does nothing
    /// until CloseChest runs.
    /// </summary>
    public void ChestClick()
    {
        // The sound plays on every click, including clicks that then return without doing
        // anything.
        SoundManager.Instance.PlaySoundByName( "chest_open", false );
        if ( _dailyBonus.RemainingTime > 0.2f && !_chestOpened)
        {
            _chestOpened = true;
            PanelManager.OpenDailyBonusPanel();
            return;
        }
        // Returns when the bonus is still counting down, or when the chest is already open.
        if(_dailyBonus.RemainingTime > 0.2f || _chestOpened)
            return;

        PlayChestAnimation( ChestAnimationState.Open );
        _chestTimerCount = 1;
        _chestOpened = true;
        // The coroutine runs on the PanelManager instance, not on this object.
        PanelManager.Instance.StartCoroutine(ChestPanelOpenTimer());
    }

    /// <summary>
    /// Event handlers are attached first; then the scene object is looked up, which needs an active
    /// object named "FishkaScene".
    /// </summary>
    public override void Init()
    {
        base.Init();
        // All of these except the bonus, fullscreen and panel events end in UpdateIsCityView; the
        // panel handler is empty.
        Ngui.gui.LoadScreenPanel.VisibleChanged += LoadscreenVisibleChangedHandler;
        ViewSwitcher.Instance.Changed += ViewChangedHandler;
        Core.Game.GameStarted += GameChangedHandler;
        Core.Game.GameStopped += GameChangedHandler;
        PanelManager.Instance.PanelOpened += PanelChangedhandler;
        PanelManager.Instance.PanelClosed += PanelChangedhandler;
        Core.Game.BuildingManager.BuildingModeChanged += BuildingModeChangedHandler;
        PanelManager.Instance.OutdoorFullscreenChanged += InstanceOnOutdoorFullscreenChangedHandler;
        Core.Game.DailyBonusManager.DailyBonusAdded += DailyBonusAddHandler;
        Core.Game.DailyBonusManager.DailyLoginBonusAdded += DailyBonusManagerOnDailyLoginBonusAdded;
        Core.Game.DailyBonusManager.DailyLoginBonusGetted += DailyBonusManagerOnDailyLoginBonusGetted;

        _fishkaScene = GameObject.Find("FishkaScene");
        TriggerOffer = _fishkaScene.transform.FindChild("TriggerOffer").gameObject;
        SpecialOffer = _fishkaScene.transform.FindChild("SpecialOffer").gameObject;
        PackageOffer = _fishkaScene.transform.FindChild("PackageOffer").gameObject;
        _loginButtonEnabled = false;
        UpdateLoginButtonVisibleState();
        // Must be assigned before the next line, because PlayChestAnimation calls Play on this
        // Animator.
        _chestAnimator = _fishkaScene.GetComponentInChildren<Animator>();
        PlayChestAnimation(ChestAnimationState.Close);
        // Has no exit condition, so the once-a-second refresh lasts as long as its host object.
        PanelManager.Instance.StartCoroutine(UpdateCoroutine());
        ChangeScreenState = 0;
    }

    /// <summary>
    /// Sets y to 0 when the bank button is visible and to 130 when it is not, then adds 54 in
    /// fullscreen. Example: hidden bank button in fullscreen gives 184. x and z keep their current
    /// values.
    /// </summary>
    public void UpdateRightTopButtons()
    {

        Vector3 pos = RightButtonsPosition;
        pos.y = Ngui.gui.BankPanelHelper.ButtonVisible ? 0 : 130;
        if ( IsFullscreen )
        {
            pos.y += 54;
        }
        RightButtonsPosition = pos;
    }

    /// <summary>
    /// x is -62 when the alliance help button is visible, otherwise 118; y is 200 in the city view,
    /// otherwise 86.
    /// </summary>
    public void UpdateRightBottomButtons()
    {
        Vector3 pos = RightTopLineButtonsPosition;
        pos.x = Ngui.gui.AllianceHelpButton.Visible ? -62 : 118;
        pos.y = ViewSwitcher.Instance.CurrentViewType == GUILocationType.City ? 200 : 86;
        RightTopLineButtonsPosition = pos;

    }

    /// <summary>
    /// Uses the same 54 fullscreen offset as the right-side buttons.
    /// </summary>
    public void UpdateLeftButtons()
    {
        Vector3 pos = MapButtonPosition;
        pos.y = IsFullscreen ? 54 : 0;
        MapButtonPosition = pos;
    }
    /// <summary>
    /// Both login bonus handlers change only the flag and then recompute LoginBonusVisible.
    /// </summary>
    private void DailyBonusManagerOnDailyLoginBonusAdded( int id )
    {
        _loginButtonEnabled = true;
        UpdateLoginButtonVisibleState();
    }

    private void DailyBonusManagerOnDailyLoginBonusGetted(int v)
    {
        _loginButtonEnabled = false;
        UpdateLoginButtonVisibleState();
    }

    /// <summary>
    /// Refreshes the countdown text and the chest animation once a second.
    /// </summary>
    private IEnumerator UpdateCoroutine()
    {
        while ( true )
        {
            UpdateDailyBonusData();
            yield return new WaitForSeconds( 1f );
        }
    }

    /// <summary>
    /// The int count is compared with 0.1f, so a count of 1 gives one pass. After one second it
    /// opens the bonus panel when no panel is open; otherwise it clears _chestOpened and rings, so
    /// the player can click again.
    /// </summary>
    private IEnumerator ChestPanelOpenTimer()
    {
        while(_chestTimerCount > 0.1f)
        {
            yield return new WaitForSeconds( 1f );
            if ( PanelManager.Instance.GetPanelsCount() == 0 )
            {
                PanelManager.OpenDailyBonusPanel();
            }
            else
            {
                _chestOpened = false;
                PlayChestAnimation( ChestAnimationState.Ring );
            }
            _chestTimerCount--;
        }
    }

    /// <summary>
    /// Below 0.5 seconds, and unless the chest is already in Open, the time text is hidden and the
    /// chest plays Open if it was clicked or Ring if not. At 0.5 or more it shows the time and
    /// plays Close. Example: RemainingTime 0.3 while the state is Open leaves everything unchanged.
    /// </summary>
    private void UpdateDailyBonusData()
    {
        if (_dailyBonus == null)
            return;
        DailyBonusTime = Helper.SecondsToString(_dailyBonus.RemainingTime, " ");
        if(ChestUpdate != null)
            ChestUpdate();

        if (_dailyBonus.RemainingTime < 0.5f && _curentState != ChestAnimationState.Open)
        {
            TimeVisibility = false;
            if (_chestOpened)
            {
                PlayChestAnimation( ChestAnimationState.Open );
            }
            else
            {
                PlayChestAnimation( ChestAnimationState.Ring );
            }
        }
        else if(_dailyBonus.RemainingTime >= 0.5f)
        {
            TimeVisibility = true;
            PlayChestAnimation( ChestAnimationState.Close );
        }
    }

    /// <summary>
    /// Maps each state to an Animator state name; Undefined plays nothing but is still recorded.
    /// </summary>
    private void PlayChestAnimation(ChestAnimationState state)
    {
        switch ( state )
        {
            case ChestAnimationState.Open:
                _chestAnimator.Play( "open" );
                break;
            case ChestAnimationState.Close:
                _chestAnimator.Play( "close" );
                break;
            case ChestAnimationState.Ring:
                _chestAnimator.Play( "ring" );
                break;
        }
        _curentState = state;
    }

    /// <summary>
    /// A new bonus resets the opened flag, so when it becomes ready the chest rings instead of
    /// opening.
    /// </summary>
    private void DailyBonusAddHandler(Data.DailyBonusData data)
    {
        _dailyBonus = data;
        _chestOpened = false;
    }

    /// <summary>
    /// IsFullscreen is set before both layout updates because each of them reads it.
    /// </summary>
    private void InstanceOnOutdoorFullscreenChangedHandler( bool fullscreen )
    {
        IsFullscreen = fullscreen;
        UpdateLeftButtons();
        UpdateRightTopButtons();
    }

    private void LoadscreenVisibleChangedHandler( object sender, System.EventArgs e )
    {
        UpdateIsCityView();
    }

    private void GameChangedHandler()
    {
        UpdateIsCityView();
    }

    private void ViewChangedHandler()
    {
        UpdateIsCityView();
    }

    private void PanelChangedhandler(DynamicControl v)
    {
    }

    private void BuildingModeChangedHandler(bool v)
    {
        UpdateIsCityView();
    }

    /// <summary>
    /// Returns early while the game or the PanelManager instance is missing.
    /// </summary>
    private void UpdateIsCityView()
    {
        if (Core.Game == null)
            return;

        if ( PanelManager.Instance == null )
        {
            return;
        }
        // The screen button needs the city view, a started game and no building mode.
        ScreenButtonVisible = !Core.Game.BuildingManager.IsBuildingMode && ViewSwitcher.Instance.CurrentViewType == GUILocationType.City && Core.Game.IsStarted;
        Ngui.gui.BankPanelHelper.UpdateVisibleState();
        UpdateLoginButtonVisibleState();
        // Uses the same conditions as the screen button, and also requires this panel itself to be
        // hidden.
        FishkaVisible = !Core.Game.BuildingManager.IsBuildingMode && !Visible && ViewSwitcher.Instance.CurrentViewType == GUILocationType.City && Core.Game.IsStarted;
        // The map button shows in any view other than the city view, once the game has started.
        MapButtonVisible = ViewSwitcher.Instance.CurrentView != ViewSwitcher.Instance.CityView && Core.Game.IsStarted;
        // Hiding the scene object also deactivates the chest Animator under it.
        _fishkaScene.SetActive( FishkaVisible );
        // Refreshes the bonus text and animation right away instead of waiting up to a second for
        // the coroutine.
        UpdateDailyBonusData();
    }

    /// <summary>
    /// Shown only while a login bonus is waiting, and under the same city conditions as the screen
    /// button.
    /// </summary>
    private void UpdateLoginButtonVisibleState()
    {
        LoginBonusVisible = _loginButtonEnabled && !Core.Game.BuildingManager.IsBuildingMode && ViewSwitcher.Instance.CurrentViewType == GUILocationType.City && Core.Game.IsStarted;
    }
}
