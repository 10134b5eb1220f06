/*
 * Shows the foreign-march button and a pulsing screen-edge warning for incoming marches.
 * UpdateData walks the sorted foreign marches, skips scouts, and counts Attack and Pillage as
 * attacks and ReturnReinforcement and Garrison as non-attacks. From these it picks one march to
 * show, preferring attack, then returning reinforcement, then garrison. UpdateButton and
 * UpdateScreenWarning turn that state into visibility, sprites and the command center's pin
 * effect, gated by the watchtower levels recomputed on game start and building changes. A
 * per-frame coroutine refreshes the timer text and animates the warning's size and alpha.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Braredex.Vikings.Server.API;

using Object = UnityEngine.Object;
using EZData;

public class ForeignMarchButton : Control
{
    #region Properties

    readonly EZData.Property<string> _privateBackSpriteProperty = new EZData.Property<string>();
    public Property<string> BackSpriteProperty { get { return _privateBackSpriteProperty; } }

    public string BackSprite
    {
        get { return BackSpriteProperty.GetValue(); }
        set { BackSpriteProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateTextBackSpriteProperty = new EZData.Property<string>();
    public Property<string> TextBackSpriteProperty { get { return _privateTextBackSpriteProperty; } }

    public string TextBackSprite
    {
        get { return TextBackSpriteProperty.GetValue(); }
        set { TextBackSpriteProperty.SetValue(value); }
    }

    readonly EZData.Property<int> _privateCountProperty = new EZData.Property<int>();
    public Property<int> CountProperty { get { return _privateCountProperty; } }

    public int Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateTimeProperty = new EZData.Property<string>();
    public Property<string> TimeProperty { get { return _privateTimeProperty; } }

    public string Time
    {
        get { return TimeProperty.GetValue(); }
        set { TimeProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateImageSpriteProperty = new EZData.Property<string>();
    public Property<string> ImageSpriteProperty { get { return _privateImageSpriteProperty; } }

    public string ImageSprite
    {
        get { return ImageSpriteProperty.GetValue(); }
        set { ImageSpriteProperty.SetValue(value); }
    }

    readonly EZData.Property<bool> _privateClickEffectVisibleProperty = new EZData.Property<bool>();
    public Property<bool> ClickEffectVisibleProperty { get { return _privateClickEffectVisibleProperty; } }

    public bool ClickEffectVisible
    {
        get { return ClickEffectVisibleProperty.GetValue(); }
        set { ClickEffectVisibleProperty.SetValue(value); }
    }

    readonly EZData.Property<bool> _privateTimeVisibleProperty = new EZData.Property<bool>();
    public Property<bool> TimeVisibleProperty { get { return _privateTimeVisibleProperty; } }

    public bool TimeVisible
    {
        get { return TimeVisibleProperty.GetValue(); }
        set { TimeVisibleProperty.SetValue(value); }
    }

    #endregion

    #region Vars

    /// <summary>
    /// View of the command center, looked up on the first ScreenWarningVisible set that finds one
    /// and reused after that.
    /// </summary>
    private BuildingView _buildingView = null;
    /// <summary>
    /// Written only by UpdateData and read by the update methods and the coroutine; _march is the
    /// march whose timer is shown.
    /// </summary>
    private bool _isAttack = false;
    private Data.ForeignMarchData _march = null;

    private int _attackCount = 0;
    private int _nonAttackCount = 0;

    /// <summary>
    /// Watchtower gates: _canShowMarch needs a watchtower of level 0 or more, and _canShowTime
    /// needs level 5 or more.
    /// </summary>
    private bool _canShowMarch = false;
    private bool _canShowTime = false;

    #endregion

    #region Methods

    /// <summary>
    /// Opens the command center panel on its marches page; does nothing while no command center
    /// exists.
    /// </summary>
    public void Click()
    {
        var building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.CommandCenter);
        if (building == null)
            return;

        PanelManager.OpenBuildingPanel(building, (int)BuildingPageType.Marches);
    }

    public void ClickStart()
    {
        ClickEffectVisible = true;
    }

    public void ClickEnd()
    {
        ClickEffectVisible = false;
    }

    #endregion

    #region ScreenWarningEffect

    readonly EZData.Property<bool> _privateScreenWarningVisibleProperty = new EZData.Property<bool>();
    public Property<bool> ScreenWarningVisibleProperty { get { return _privateScreenWarningVisibleProperty; } }

    public bool ScreenWarningVisible
    {
        get { return ScreenWarningVisibleProperty.GetValue(); }
        // The property value is always stored, but the pin effect is only pushed once the command
        // center's view is found. If that view is not loaded yet, the push waits for
        // BuildingLoaded. Removing the handler first keeps at most one pending subscription when
        // the value is set many times before loading.
        set
        {
            ScreenWarningVisibleProperty.SetValue(value);

            if (_buildingView == null)
            {
                var building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.CommandCenter);
                if (building == null)
                    return;

                _buildingView = CityView_v2.Instance.GetBuildingViewByKey(building.Key);
                if (_buildingView == null)
                    return;
            }

            _buildingView.BuildingLoaded -= BuildingLoadedHandler;

            if (_buildingView.IsLoaded)
                BuildingLoadedHandler(_buildingView);
            else
                _buildingView.BuildingLoaded += BuildingLoadedHandler;
        }
    }

    /// <summary>
    /// One-shot: it removes itself and reads ScreenWarningVisible when the load happens, so the
    /// latest value wins. It uses the stored view, not the argument.
    /// </summary>
    private void BuildingLoadedHandler(BuildingView view)
    {
        _buildingView.BuildingLoaded -= BuildingLoadedHandler;
        _buildingView.EnablePinnEffect(ScreenWarningVisible);
    }

    readonly EZData.Property<int> _privateScreenHeightProperty = new EZData.Property<int>();
    public Property<int> ScreenHeightProperty { get { return _privateScreenHeightProperty; } }

    public int ScreenHeight
    {
        get { return ScreenHeightProperty.GetValue(); }
        set { ScreenHeightProperty.SetValue(value); }
    }

    readonly EZData.Property<Color> _privateScreenWarningColorProperty = new EZData.Property<Color>();
    public Property<Color> ScreenWarningColorProperty { get { return _privateScreenWarningColorProperty; } }

    public Color ScreenWarningColor
    {
        get { return ScreenWarningColorProperty.GetValue(); }
        set { ScreenWarningColorProperty.SetValue(value); }
    }

    readonly EZData.Property<Vector3> _privateScreenPositionProperty = new EZData.Property<Vector3>();
    public Property<Vector3> ScreenPositionProperty { get { return _privateScreenPositionProperty; } }

    public Vector3 ScreenPosition
    {
        get { return ScreenPositionProperty.GetValue(); }
        set { ScreenPositionProperty.SetValue(value); }
    }
    #endregion

    #region Common

    /// <summary>
    /// Nothing is computed here; the state stays empty until GameStarted or another subscribed
    /// event fires.
    /// </summary>
    public override void Init()
    {
        base.Init();

        Core.Game.MarchManager.ForeignMarchChanged += ForeignMarchChangedHandler;
        Core.Game.BuildingManager.Changed += BuildingChangedHandler;

        PanelManager.Instance.PanelOpened += PanelChangedHandler;
        PanelManager.Instance.PanelClosed += PanelChangedHandler;
        PanelManager.Instance.OutdoorFullscreenChanged += OutdoorFullscreenChangedHandler;

        Ngui.Instance.StartCoroutine(FrameUpdateCoroutine());

        Core.Game.GameStarted += GameStartedHandler;
    }

    private void GameStartedHandler()
    {
        // The watchtower gates must be set before UpdateButton runs, since both gates feed its
        // visibility test.
        _canShowMarch = CanShowForeignMarchValue(0);
        _canShowTime = CanShowForeignMarchValue(5);

        UpdateData();
        UpdateButton();
        UpdateScreenWarning();
    }

    /// <summary>
    /// Arguments are ignored; the whole state is rebuilt from the full march list.
    /// </summary>
    private void ForeignMarchChangedHandler(UpdateTypes type, List<int> list)
    {
        UpdateData();
        UpdateButton();
        UpdateScreenWarning();
    }

    /// <summary>
    /// Opening or closing a panel only affects visibility, so the march data is not rebuilt.
    /// </summary>
    private void PanelChangedHandler(DynamicControl v)
    {
        UpdateButton();
        UpdateScreenWarning();
    }

    private void OutdoorFullscreenChangedHandler(bool v)
    {
        UpdateButton();
        UpdateScreenWarning();
    }

    /// <summary>
    /// A building change may change the watchtower level, so both gates are recomputed before the
    /// display is refreshed.
    /// </summary>
    private void BuildingChangedHandler(UpdateTypes type, int cityId, List<int> list)
    {
        _canShowMarch = CanShowForeignMarchValue(0);
        _canShowTime = CanShowForeignMarchValue(5);
        UpdateButton();
        UpdateScreenWarning();
    }

    private void UpdateData()
    {
        // For each kind, the first match in this order is kept, so which march gets shown depends
        // on DataHelper's sorting.
        var marches = DataHelper.GetSortedForeignMarches();

        _attackCount = 0;
        _nonAttackCount = 0;
        Data.ForeignMarchData attackMarch = null;
        Data.ForeignMarchData nonAttackMarch = null;
        Data.ForeignMarchData garrisonMarch = null;
        // Example: [Garrison, Attack, Pillage] gives _attackCount 2 and _nonAttackCount 1, with
        // _march set to the Attack march and _isAttack true.
        for (int i = 0; i < marches.Count; i++)
        {
            Data.ForeignMarchData march = marches[i].Value;

            // ignore scout marches
            if (march.Type == MarchType.Scout)
                continue;

            switch (march.Type)
            {
                case MarchType.Attack:
                case MarchType.Pillage:
                    _attackCount++;
                    if (attackMarch == null)
                        attackMarch = march;
                    break;
                case MarchType.ReturnReinforcement:
                    _nonAttackCount++;
                    if (nonAttackMarch == null)
                        nonAttackMarch = march;
                    break;
                case MarchType.Garrison:
                    _nonAttackCount++;
                    if (garrisonMarch == null)
                        garrisonMarch = march;
                    break;
                // Other march types are neither counted nor chosen.
                default:
                    break;
            }
        }
        _isAttack = _attackCount > 0;

        if (attackMarch != null)
            _march = attackMarch;
        else if (nonAttackMarch != null)
            _march = nonAttackMarch;
        else
            _march = garrisonMarch;
    }

    private void UpdateButton()
    {
        // && binds tighter than ||, so outside the city view the button can only show for an
        // attack that has a march to display.
        bool isVisibleValue = PanelManager.Instance.IsSceneVisible && !Ngui.gui.Common.IsFullscreen;
        isVisibleValue &= ViewSwitcher.Instance.CurrentViewType == GUILocationType.City || _isAttack && _march != null;

        // A failed gate hides the button but leaves Count, the sprites and TimeVisible as they
        // were.
        if (!isVisibleValue || !_canShowMarch)
        {
            Visible = false;
            Ngui.gui.Common.UpdateRightBottomButtons();
            return;
        }

        // In the city with no chosen march, the button is hidden even though every gate passed.
        Visible = _march != null;
        Ngui.gui.Common.UpdateRightBottomButtons();

        if (!Visible)
            return;

        if (_isAttack)
        {
            // Attack mode shows the attack count only, even when non-attack marches also exist.
            Count = _attackCount;
            string suffix = "red";
            TextBackSprite = suffix;
            BackSprite = suffix;
            ImageSprite = "attack";
        }
        else
        {
            // Count covers returning reinforcements and garrisons together; the image follows the
            // single chosen march.
            Count = _nonAttackCount;
            string suffix = "green";
            TextBackSprite = suffix;
            BackSprite = suffix;
            ImageSprite = _march.Type == MarchType.ReturnReinforcement ? "defense" : "resources";
        }

        // Non-attack marches always show their timer; an attack timer needs watchtower level 5 or
        // more.
        TimeVisible = !_isAttack || _canShowTime;
    }

    private void UpdateScreenWarning()
    {
        // Unlike the button, the warning does not check the view type or fullscreen.
        ScreenWarningVisible = _march != null && _isAttack && PanelManager.Instance.IsSceneVisible && _canShowMarch;
    }

    /// <summary>
    /// Yields first, so every pass runs on a new frame; alpha and delta are kept across frames in
    /// the loop's locals.
    /// </summary>
    private IEnumerator FrameUpdateCoroutine()
    {
        int lastHeight = 0;
        float alpha = 0.0f;
        float delta = 0.05f;

        while (true)
        {
            yield return null;

            if (_march == null)
                continue;

            if (TimeVisible)
                Time = Helper.SecondsToString(_march.RemainingTime, " ");

            // The timer above keeps updating even while the warning is off.
            if (!ScreenWarningVisible || !_isAttack)
                continue;

            // The geometry is computed every frame but only pushed when the height changes.
            var rc = GetFrameRect();
            if (lastHeight != rc.Height)
            {
                lastHeight = rc.Height;
                // Extends the frame by one pixel past each edge: position -1 and height +2.
                ScreenPosition = new Vector3(-1f, -rc.Offset + 1, 0f);
                ScreenHeight = lastHeight + 2;
            }

            // Alpha starts at 0 and rises 0.05 per frame. Once above 1 it falls by 0.015 per
            // frame, and once below 0.5 it rises again at that rate. Under 60 seconds remaining
            // the rate is 0.045, so after the first rise it pulses between about 0.5 and 1, faster
            // when time is short.
            ScreenWarningColor = new Color(1f, 1f, 1f, alpha);
            alpha += delta;
            if (alpha > 1)
                delta = -0.015f * (_march.RemainingTime < 60 ? 3 : 1);
            else if (alpha < 0.5f)
                delta = 0.015f * (_march.RemainingTime < 60 ? 3 : 1);
        }
    }

    /// <summary>
    /// Returns the space between the top and bottom panels in UI units. Example: Screen.height
    /// 1080, Scale 1.5, offset 100 and h 120 give (1080 - 330) / 1.5 = 500.
    /// </summary>
    private ScreenParam GetFrameRect()
    {
        int offset = PanelManager.Instance.LargeUpPanelHeight;
        int h = PanelManager.Instance.BottomPanelHeight;
        if (ViewSwitcher.Instance.CurrentView == ViewSwitcher.Instance.WorldView || ViewSwitcher.Instance.CurrentView == ViewSwitcher.Instance.KingdomsView)
        {
            if (Ngui.gui.Common.IsFullscreen)
            {
                h = 0;
                offset = 0;
            }
            else
            {
                // In the world and kingdoms views outside fullscreen, the top offset is the
                // outdoor panel height minus 80, and the bottom height stays as it was.
                offset = PanelManager.Instance.OutdoorUpPanelHeight - 80;
            }
        }

        float height = Screen.height - (offset + h) * PanelManager.Instance.Scale;
        height /= PanelManager.Instance.Scale;

        return new ScreenParam(offset, (int)height);
    }

    #endregion

    #region IsVisible

    /// <summary>
    /// Gate used with level 0 and 5; false whenever no watchtower is found, whatever the level
    /// asked.
    /// </summary>
    private bool CanShowForeignMarchValue(int level)
    {
        var building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Watchtower);
        return building != null && building.Level >= level;
    }

    #endregion

    #region ScreenParams

    /// <summary>
    /// Offset and height in UI units as returned by GetFrameRect; the setters are private, so only
    /// the constructor fills them.
    /// </summary>
    struct ScreenParam
    {
        public ScreenParam(int offset, int height)
            : this()
        {
            Offset = offset;
            Height = height;
        }

        public int Offset { get; private set; }
        public int Height { get; private set; }
    }

    #endregion
}
