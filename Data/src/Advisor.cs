/*
 * Base class for tutorial advisors that point an on-screen arrow at either a city building view or
 * a UI widget. Start subscribes forwarding handlers to the panel manager, the building, research
 * and units managers, and the view switcher. Those handlers re-raise each event through protected
 * events that subclasses attach to after calling base.Start. UpdateAdvisor scales its rotation by
 * Time.deltaTime, so it expects a call every frame; each call turns the current target into a
 * viewport rectangle, eases the arrow's rotation and shows the unbordered tutorial screen. Stop
 * removes the subscriptions, clears subclass handlers, resets both targets and shows the empty
 * tutorial screen.
 */
using UnityEngine;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class Advisor : IAdvisor
{
    /// <summary>
    /// Advisor-owned copies of the external events: the Internal handlers re-raise into them, and
    /// ClearEvents nulls them all, so a subclass's subscriptions last only for one Start-to-Stop
    /// run.
    /// </summary>
    protected event ParameterHandler<DynamicControl> PanelOpened;
    protected event ParameterHandler<DynamicControl> PanelClosed;
    protected event Parameter3Handler<UpdateTypes, int, List<int>> BuildQueueChanged;
    protected event Parameter3Handler<UpdateTypes, int, List<int>> BuildingManagerChanged;
    protected event Parameter2Handler<UpdateTypes, List<int>> ResearchQueueChanged;
    protected event Parameter2Handler<UpdateTypes, List<ResearchType>> ResearchChanged;
    protected event Parameter3Handler<UpdateTypes, int, List<UnitId>> UnitsManagerChanged;
    protected event Parameter3Handler<UpdateTypes, int, List<int>> UnitsQueueChanged;
    protected event EmptyHandler ViewChanged;

    protected BuildingView _targetView;
    /// <summary>
    /// Vertical viewport limits, used as the lower (x) and upper (y) bounds in Mathf.Clamp; they
    /// are recomputed on every update while boundingScroll is set.
    /// </summary>
    protected Vector2 scrollBounds = Vector2.zero;
    /// <summary>
    /// While true, UpdateAdvisor returns at once and leaves the tutorial screen as it was last
    /// shown; a subclass sets it while a dialog is up.
    /// </summary>
    protected bool forceStopUpdate;
    /// <summary>
    /// While true, UpdateArrowDirection leaves ArrowDirection untouched, so a subclass can pin the
    /// arrow at a fixed rotation; Start resets it to false.
    /// </summary>
    protected bool isForceArrowDirection;
    /// <summary>
    /// An all-infinity vector marks "no direction yet": its sqrMagnitude is positive infinity, and
    /// the code tests for that to decide whether to snap the arrow or ease it.
    /// </summary>
    Vector3 _arrowDirection = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
    /// <summary>
    /// Z rotation of 180 degrees, used when the target sits in the upper half of the viewport.
    /// </summary>
    Vector3 _downDirection = new Vector3(0, 0, 180f);
    /// <summary>
    /// Depth of the first arrow widget, captured in Start; it is used to restore consecutive depths
    /// when the arrow goes back under its own panel.
    /// </summary>
    protected int _cachedDepth;
    protected Scroll boundingScroll;
    protected UIWidget _targetWidget;

    protected BuildingView TargetView
    {
        get 
        {
            return _targetView;
        }
        set
        {
            _targetView = value;

            // Changing the target resets the direction marker, so the arrow snaps to the new
            // target's side instead of easing from the old angle.
            if (!float.IsPositiveInfinity(ArrowDirection.sqrMagnitude))
                ArrowDirection = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);

            if (_targetView != null)
            {
                // For a world-space target, the arrow sprite moves under the object named
                // OutdoorUIPanel, and its widgets get depths -10, -9, -8 and so on in child order.
                Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.transform.parent = GameObject.Find("OutdoorUIPanel").transform; 
                int cnt = -10;
                foreach (UIWidget w in Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.GetComponentsInChildren<UIWidget>())
                    w.depth = cnt++;
                return;
            }

            // Clearing the target puts the sprite back under the input blocker's Arrow transform
            // at its origin and renumbers widget depths upward from _cachedDepth, for example 5,
            // 6, 7 for three widgets.
            Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.transform.parent = Ngui.gui.InputBlockerPanel.Arrow.transform;
            Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.transform.localPosition = Vector3.zero;
            int cnt2 = _cachedDepth;
            foreach (UIWidget w in Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.GetComponentsInChildren<UIWidget>())
                w.depth = cnt2++;
        }
    }

    protected UIWidget TargetWidget
    {
        get
        {
            return _targetWidget;
        }
        set
        {
            _targetWidget = value;

            if (!float.IsPositiveInfinity(ArrowDirection.sqrMagnitude))
                ArrowDirection = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);

            // A null widget restores the arrow exactly as clearing TargetView does.
            if (_targetWidget == null)
            {
                Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.transform.parent = Ngui.gui.InputBlockerPanel.Arrow.transform;
                Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.transform.localPosition = Vector3.zero;
                int cnt = _cachedDepth;
                foreach (UIWidget w in Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.GetComponentsInChildren<UIWidget>())
                    w.depth = cnt++;
                return;
            }

            // A widget target only reparents the sprite; its position and depths are not changed
            // here.
            Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.transform.parent = _targetWidget.gameObject.transform;
        }
    }

    /// <summary>
    /// Each Internal handler is attached to an external source in PrepareEvents and forwards to the
    /// matching protected event only when that event has subscribers.
    /// </summary>
    protected virtual void InternalPanelOpenedHandler(DynamicControl panel)
    {
        if (this.PanelOpened != null)
            this.PanelOpened(panel);
    }
    protected virtual void InternalPanelClosedHandler(DynamicControl panel)
    {
        if (this.PanelClosed != null)
            this.PanelClosed(panel);
    }
    protected virtual void InternalBuildQueueChangedHandler(UpdateTypes type, int cityId, List<int> list)
    {
        if (this.BuildQueueChanged != null)
            this.BuildQueueChanged(type, cityId, list);
    }
    protected virtual void InternalBuildingManagerChangedHandler(UpdateTypes type, int cityId, List<int> list)
    {
        if (this.BuildingManagerChanged != null)
            this.BuildingManagerChanged(type, cityId, list);
    }
    protected virtual void InternalUnitsQueueChangedHandler(UpdateTypes type, int cityId, List<int> list)
    {
        if (this.UnitsQueueChanged != null)
            this.UnitsQueueChanged(type, cityId, list);
    }
    protected virtual void InternalUnitsManagerChangedHandler(UpdateTypes type, int cityId, List<UnitId> list)
    {
        if (this.UnitsManagerChanged != null)
            this.UnitsManagerChanged(type, cityId, list);
    }
    protected virtual void InternalResearchQueueChangedHandler(UpdateTypes type, List<int> list)
    {
        if (this.ResearchQueueChanged != null)
            this.ResearchQueueChanged(type, list);
    }
    protected virtual void InternalResearchChangedHandler(UpdateTypes type, List<ResearchType> list)
    {
        if (this.ResearchChanged != null)
            this.ResearchChanged(type, list);
    }
    protected virtual void InternalViewChangedHandler()
    {
        if (this.ViewChanged != null)
            this.ViewChanged();
    }

    public virtual void Start()
    {
        // This must come first, because PrepareEvents clears the protected events; subclasses
        // therefore add their handlers after base.Start returns.
        PrepareEvents();

        forceStopUpdate = false;
        isForceArrowDirection = false;
        boundingScroll = null;
        scrollBounds = Vector2.zero;
        // Read before TargetView = null, because that setter renumbers depths starting from
        // _cachedDepth.
        _cachedDepth = Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.GetComponentInChildren<UIWidget>().depth;
        TargetView = null;
        TargetWidget = null;
        ArrowDirection = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
    }

    protected Vector3 ArrowDirection
    {
        get
        {
            return this._arrowDirection;
        }
        set
        {
            this._arrowDirection = value;
        }
    }

    /// <summary>
    /// Eases the arrow between 0 degrees (target in the lower half) and 180 degrees (upper half) at
    /// 500 degrees per second. With a 0.02 s frame that is 10 degrees, so a full turn takes 18
    /// frames. Only viewportPos.y is read; callers pass a Vector4, which converts implicitly and
    /// drops w.
    /// </summary>
    private void UpdateArrowDirection(Vector3 viewportPos)
    {
        if (isForceArrowDirection)
            return;

        if (float.IsPositiveInfinity(ArrowDirection.sqrMagnitude))
        {
            // The first update after a reset snaps straight to the final angle.
            if (viewportPos.y > 0.5f)
                ArrowDirection = _downDirection;
            else
                ArrowDirection = Vector3.zero;
        }
        else
        {
            float newRotation = ArrowDirection.z;

            if (viewportPos.y > 0.5f && newRotation < 180)
                newRotation += 500 * Time.deltaTime;

            if (viewportPos.y <= 0.5f && newRotation > 0)
                newRotation -= 500 * Time.deltaTime;

            // Clamping stops overshoot, so 175 plus 10 becomes 180.
            newRotation = Mathf.Clamp(newRotation, 0f, 180f);

            ArrowDirection = new Vector3(0f, 0f, newRotation);
        }
    }

    /// <summary>
    /// A TargetView takes precedence over a TargetWidget; each branch pushes position and rotation
    /// to the unbordered screen and shows it.
    /// </summary>
    public virtual void UpdateAdvisor()
    {
        if (forceStopUpdate)
            return;

        if (TargetView != null)
        {
            // Projects the view's origin and the point offset by the sprite's full size; half the
            // viewport difference gives the half-extents, so x values of 0.40 and 0.50 yield a
            // half-width of 0.05.
            Vector3 viewportPos = Camera.main.WorldToViewportPoint(TargetView.transform.position);
            float width = TargetView.SpriteRndr.sprite.bounds.size.x;
            float height = TargetView.SpriteRndr.sprite.bounds.size.y;
            Vector3 viewportPos2 = Camera.main.WorldToViewportPoint(TargetView.transform.position + new Vector3(width, height, 0));

            width = Mathf.Abs(viewportPos2.x - viewportPos.x) / 2f;
            height = Mathf.Abs(viewportPos2.y - viewportPos.y) / 2f;

            // The half-extents are carried in z and w of targetViewportPos.
            Vector4 targetViewportPos = new Vector4(viewportPos.x, viewportPos.y, width, height);

            UpdateArrowDirection(targetViewportPos);
            TutorialScreenManager.AdvisorUnborderedScreen.UpdatePosition(targetViewportPos);
            TutorialScreenManager.AdvisorUnborderedScreen.ForceArrowRotation(ArrowDirection);

            TutorialScreenManager.Show(TutorialScreenManager.AdvisorUnborderedScreen);

            return;
        }
        else if (TargetWidget != null)
        {
            Vector4 widgetViewportPos = TutorialHelper.GetViewportPosFromWidget(TargetWidget);

            // With a bounding scroll, y is clamped into the range TutorialHelper returns for the
            // scroll's widget, so the arrow stays within that vertical span.
            if (boundingScroll != null)
            { 
                scrollBounds = TutorialHelper.GetVerticalBoundsPositions(boundingScroll.UIWidget);
                widgetViewportPos = new Vector4(widgetViewportPos.x, Mathf.Clamp(widgetViewportPos.y, scrollBounds.x, scrollBounds.y), widgetViewportPos.z, widgetViewportPos.w);
            }

            UpdateArrowDirection(widgetViewportPos);

            TutorialScreenManager.AdvisorUnborderedScreen.UpdatePosition(widgetViewportPos);
            TutorialScreenManager.AdvisorUnborderedScreen.ForceArrowRotation(ArrowDirection);
            TutorialScreenManager.Show(TutorialScreenManager.AdvisorUnborderedScreen);

            return;
        }

        // With no target, the marker is reset so the next target snaps rather than eases.
        if (!float.IsPositiveInfinity(ArrowDirection.sqrMagnitude))
            ArrowDirection = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
    }

    /// <summary>
    /// Detaches everything PrepareEvents attached, drops subclass handlers, clears the active
    /// advisor in TutorialManager and switches to the empty screen. Clearing both targets also puts
    /// the arrow sprite back under its own panel.
    /// </summary>
    public virtual void Stop()
    {
        PanelManager.Instance.PanelOpened -= InternalPanelOpenedHandler;
        PanelManager.Instance.PanelClosed -= InternalPanelClosedHandler;
        Core.Game.BuildingManager.QueueChanged -= InternalBuildQueueChangedHandler;
        Core.Game.BuildingManager.Changed -= InternalBuildingManagerChangedHandler;
        Core.Game.ResearchManager.QueueChanged -= InternalResearchQueueChangedHandler;
        Core.Game.ResearchManager.Changed -= InternalResearchChangedHandler;
        Core.Game.UnitsManager.Changed -= InternalUnitsManagerChangedHandler;
        Core.Game.UnitsManager.QueueChanged -= InternalUnitsQueueChangedHandler;
        ViewSwitcher.Instance.Changed -= InternalViewChangedHandler;
        ClearEvents();
        TutorialManager.Instance.SetActiveAdvisor(null);
        TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
        TargetView = null;
        TargetWidget = null;
        boundingScroll = null;
    }

    private void PrepareEvents()
    {
        // Each -= before += keeps a single subscription even if Start runs again without a Stop in
        // between.
        PanelManager.Instance.PanelOpened -= InternalPanelOpenedHandler;
        PanelManager.Instance.PanelOpened += InternalPanelOpenedHandler;
        PanelManager.Instance.PanelClosed -= InternalPanelClosedHandler;
        PanelManager.Instance.PanelClosed += InternalPanelClosedHandler;
        Core.Game.BuildingManager.QueueChanged -= InternalBuildQueueChangedHandler;
        Core.Game.BuildingManager.QueueChanged += InternalBuildQueueChangedHandler;
        Core.Game.BuildingManager.Changed -= InternalBuildingManagerChangedHandler;
        Core.Game.BuildingManager.Changed += InternalBuildingManagerChangedHandler;
        Core.Game.ResearchManager.QueueChanged -= InternalResearchQueueChangedHandler;
        Core.Game.ResearchManager.QueueChanged += InternalResearchQueueChangedHandler;
        Core.Game.ResearchManager.Changed -= InternalResearchChangedHandler;
        Core.Game.ResearchManager.Changed += InternalResearchChangedHandler;
        Core.Game.UnitsManager.Changed -= InternalUnitsManagerChangedHandler;
        Core.Game.UnitsManager.Changed += InternalUnitsManagerChangedHandler;
        Core.Game.UnitsManager.QueueChanged -= InternalUnitsQueueChangedHandler;
        Core.Game.UnitsManager.QueueChanged += InternalUnitsQueueChangedHandler;
        ViewSwitcher.Instance.Changed -= InternalViewChangedHandler;
        ViewSwitcher.Instance.Changed += InternalViewChangedHandler;
        // Removes any handlers a subclass left from an earlier run.
        ClearEvents();
    }

    /// <summary>
    /// All of the advisor's own events are cleared here.
    /// </summary>
    private void ClearEvents()
    {
        // Runs at the end of both PrepareEvents and Stop.
        PanelOpened = null;
        PanelClosed = null;
        BuildQueueChanged = null;
        BuildingManagerChanged = null;
        ResearchQueueChanged = null;
        ResearchChanged = null;
        UnitsManagerChanged = null;
        UnitsQueueChanged = null;
        ViewChanged = null;
    }
}
