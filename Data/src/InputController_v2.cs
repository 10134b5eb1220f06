/*
 * Turns screen touches into map events. Dragging one finger moves the map, pinching zooms and pans
 * it, and a tap counts as a click. Each frame Update runs UpdateMobile, which tracks the touch
 * state in fields. Finger movement is projected onto the world plane z = 0, so ScrollEvent
 * receives world-space displacements. When a drag is released, AutoScroll keeps scrolling with the
 * last velocity for one second, then fires DragEndEvent. While a drag or glide runs, the frame
 * rate is raised and, depending on Core.Params, animation sampling and particles are frozen; both
 * are restored when it ends.
 */
using System.Linq;
using UnityEngine;

public class InputController_v2 : MonoBehaviour
{
    /// <summary>
    /// The plane through the origin with normal +z, i.e. z = 0; all screen positions are ray-cast
    /// onto it.
    /// </summary>
    private Plane plane = new Plane(Vector3.forward, 0);

    public delegate void ClickEventDelegate(Vector3 position);

    public delegate void ScrollEventDelegate(Vector3 delta);

    public delegate void ZoomEventDelegate(float delta);

    public delegate void DragEventDelegate();

    /// <summary>
    /// Receives a world-space displacement to apply this frame: a finger delta, a glide step or a
    /// pinch-center delta.
    /// </summary>
    public event ScrollEventDelegate ScrollEvent;

    /// <summary>
    /// Receives the screen position of a tap that neither dragged nor pinched.
    /// </summary>
    public event ClickEventDelegate ClickEvent;

    /// <summary>
    /// For a pinch, receives the ratio previous finger distance / current finger distance, so
    /// values above 1 mean the fingers moved together.
    /// </summary>
    public event ZoomEventDelegate ZoomEvent;

    public event DragEventDelegate DragStartEvent;

    public event DragEventDelegate DragEndEvent;

    /// <summary>
    /// Movement threshold in pixels that separates a tap from a drag; set once in Awake.
    /// </summary>
    private float _clickDelta;

    private Vector3 _previousMousePosition
        = Vector3.zero;

    private Vector2 _startTouchPosition
        = Vector2.zero;

    private Vector2 _previousTouchPosition
        = Vector2.zero;

    /// <summary>
    /// Set from the first frame a drag passes _clickDelta and kept through the glide; AutoScroll
    /// only runs while it is set.
    /// </summary>
    private bool _mapDragged = false;

    /// <summary>
    /// Set while two fingers are down and cleared only when every finger is lifted, so a finger
    /// left over after a pinch can neither drag nor click.
    /// </summary>
    private bool _zoomed = false;

    private bool _previousMagnitudeSet = false;

    private float _previousMagnitude;

    private Vector3 _previousMultitouchCenter
        = Vector2.zero;

    /// <summary>
    /// World-space velocity of the last drag frame, in units per second; AutoScroll decays it.
    /// </summary>
    private Vector3 _momentum
        = Vector3.zero;

    public float DesktopZoomSpeed = 100f;

    public float ScrollMoment = 1f;
    /// <summary>
    /// Both are reset on every drag frame, so the glide lasts one second measured from the last
    /// finger movement.
    /// </summary>
    private float autoScrollEndTime;
    private float autoScrollStartTime;

    public float MaxMomentSpeed = 30f;

    /// <summary>
    /// Set when more than one finger is down and cleared only at zero touches, so lifting the last
    /// finger after a multi-finger touch is not a click.
    /// </summary>
    private bool _multiTouch = false;

    /// <summary>
    /// True from drag start until the finger lifts, while _mapDragged also covers the glide; while
    /// it is true, UI hover does not interrupt input.
    /// </summary>
    private bool _mapDragging = false;

    /// <summary>
    /// Static, so one hovered object is shared by every controller instance.
    /// </summary>
    private static InteractiveMapObject _hoveredObject = null;

    public static InteractiveMapObject HoveredObject
    {
        get { return _hoveredObject; }
        // The old object gets OnHover(false) before the new one gets OnHover(true); assigning the
        // current value does nothing, so no hover callback repeats.
        set
        {
            if (value == HoveredObject)
                return;

            if (HoveredObject != null)
                HoveredObject.OnHover(false);

            _hoveredObject = value;

            if (HoveredObject != null)
                HoveredObject.OnHover(true);
        }
    }

    // Use this for initialization
	void Awake ()
	{
	    // For example, a 1080 x 1920 screen gives 1080 * 0.014 ≈ 15.1 pixels.
	    _clickDelta = Mathf.Min(Screen.width, Mathf.Min(Screen.height))*0.014f;
	}
	
	// Update is called once per frame

    void Update()
    {
        // Only the touch path runs here.
        UpdateMobile();
    }

    private void UpdateDesktop()
    {
        if (!_mapDragging && UICamera.hoveredObject != null)
        {
            if (Input.GetMouseButton(0))
            {
                _mapDragged = false;
                _previousMousePosition = Input.mousePosition;
            }

            HoveredObject = null;
            AutoScroll();
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (_mapDragged && DragEndEvent != null)
                DragEndEvent();
            _previousMousePosition = Input.mousePosition;
            _mapDragged = false;
            Application.targetFrameRate = Core.Params.CityMapDynamicFramerate;
        }

        if (Input.GetMouseButton(0))
            if (_mapDragged || (!_mapDragged
                && (_previousMousePosition - Input.mousePosition).magnitude > _clickDelta))
            {
                if (Core.Params.FreezeAnimationOnScroll)
                    AnimationHelper.AllowSampling = false;
                if(Core.Params.FreezeOffectsOnScroll)
                    ParticleSystemHelper.Toggle(false);

                if (!_mapDragging && DragStartEvent != null)
                    DragStartEvent();

                _mapDragging = true;
                if (!_mapDragged)
                    _previousMousePosition = Input.mousePosition;
                _mapDragged = true;

                _momentum = GetPlaneDelta(_previousMousePosition, Input.mousePosition);
                autoScrollStartTime = Time.time;
                autoScrollEndTime = Time.time + 1;

                if (ScrollEvent != null)
                    ScrollEvent(_momentum);
                _momentum /= Time.deltaTime;

                _previousMousePosition = Input.mousePosition;
            }

        if (Input.GetMouseButtonUp(0))
        {
            if (!_mapDragged)
            {
                Application.targetFrameRate = Core.Params.CityMapStaticFramerate;

                if (Core.Params.FreezeAnimationOnScroll)
                    AnimationHelper.AllowSampling = true;
                if (Core.Params.FreezeOffectsOnScroll)
                    ParticleSystemHelper.Toggle(true);

                if (ClickEvent != null)
                    ClickEvent(Input.mousePosition);
            }
            else
            {
                _mapDragging = false;
            }
        }

        float scroll = -Input.GetAxis("Mouse ScrollWheel");
        if (!Mathf.Approximately(scroll, 0f) && ZoomEvent != null)
            ZoomEvent(scroll);

        if (!Input.GetMouseButton(0))
            AutoScroll();
    }

    /// <summary>
    /// Called on frames with no finger down. It advances the glide started by the last drag, or
    /// ends it and restores the frame rate and animation state.
    /// </summary>
    private void AutoScroll()
    {
        if (!_mapDragged)
            return;

        if (autoScrollEndTime > Time.time)
            if (ScrollEvent != null)
            {
                // On the City and Kingdoms views the speed falls off as 1 - t^(1/3), where t is
                // the seconds since the last move. Elsewhere it falls off linearly as 1 - t, and
                // once its magnitude drops to 1 or below the glide stops early.
                if (ViewSwitcher.Instance.CurrentViewType == GUILocationType.City
                    || ViewSwitcher.Instance.CurrentViewType == GUILocationType.Kingdoms)
                {
                    var m = _momentum.magnitude;
                    // Caps the glide speed at a magnitude of 15000; a velocity of 30000 is halved.
                    var momentum = m < 15000 ? _momentum : _momentum*(15000/m);
                    // For example, at t = 0.125 the cube root is 0.5, so half the speed is
                    // applied, and at t = 1 nothing moves.
                    ScrollEvent((momentum - momentum*Mathf.Pow(Time.time - autoScrollStartTime, 1/3f))*Time.deltaTime);
                }
                else if (_momentum.magnitude > 1f)
                    ScrollEvent(_momentum
                        *((autoScrollEndTime - Time.time)/
                          (autoScrollEndTime - autoScrollStartTime))*Time.deltaTime);
                else
                {
                    // Speed too low to continue on views other than City and Kingdoms: end the
                    // drag now.
                    if (DragEndEvent != null)
                        DragEndEvent();
                    _mapDragged = false;
                    Application.targetFrameRate = Core.Params.CityMapStaticFramerate;

                    if (Core.Params.FreezeAnimationOnScroll)
                        AnimationHelper.AllowSampling = true;
                    if (Core.Params.FreezeOffectsOnScroll)
                        ParticleSystemHelper.Toggle(true);
                }
            }
            else
            {
                // With no ScrollEvent subscriber the glide is dropped without firing DragEndEvent.
                _mapDragged = false;
                Application.targetFrameRate = Core.Params.CityMapStaticFramerate;

                if (Core.Params.FreezeAnimationOnScroll)
                    AnimationHelper.AllowSampling = true;
                if (Core.Params.FreezeOffectsOnScroll)
                    ParticleSystemHelper.Toggle(true);
            }
        else
        {
            // The one-second window has passed; _mapDragged is known to be true here because of
            // the early return.
            if (_mapDragged && DragEndEvent != null)
                DragEndEvent();
            _mapDragged = false;
            Application.targetFrameRate = Core.Params.CityMapStaticFramerate;

            if (Core.Params.FreezeAnimationOnScroll)
                AnimationHelper.AllowSampling = true;
            if (Core.Params.FreezeOffectsOnScroll)
                ParticleSystemHelper.Toggle(true);
        }
    }

    private void UpdateMobile()
    {
        // A finger on a UI element does not move the map unless a map drag is already in progress.
        if (!_mapDragging && UICamera.hoveredObject != null)
        {
            if (Input.touchCount == 1) 
            {
                // Clearing this before AutoScroll makes AutoScroll return at once, so touching UI
                // stops a glide.
                _mapDragged = false;
                
                var touch = Input.GetTouch(0);
                _previousTouchPosition = touch.position;
                _previousMousePosition = _previousTouchPosition;
            } 
            AutoScroll();
            // Forces the next pinch to record a fresh baseline instead of zooming relative to
            // stale finger distances.
            _previousMagnitudeSet = false;
            return;
        }


        // The multi-finger flags are evaluated before the single-touch switch, so the switch sees
        // the current frame's state.
        if (Input.touchCount > 1)
            _multiTouch = true;

        if (Input.touchCount == 0)
            _multiTouch = false;

        if (Input.touchCount == 1)
        {
            var touch = Input.GetTouch(0);

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    // A new touch during a glide ends the previous drag first.
                    if (_mapDragged && DragEndEvent != null)
                        DragEndEvent();
                    _startTouchPosition = touch.position;
                    _previousTouchPosition = touch.position;
                    _mapDragged = false;
                    Application.targetFrameRate = Core.Params.CityMapDynamicFramerate;
                    break;
                case TouchPhase.Moved:
                    // Continues an existing drag, or starts one once the finger is more than
                    // _clickDelta pixels from where it began; after a pinch nothing happens.
                    if (!_zoomed && !(!_mapDragged && (touch.position - _startTouchPosition).magnitude <= _clickDelta))
                    {
                        if (!_mapDragged)
                        {
                            if (Core.Params.FreezeAnimationOnScroll)
                                AnimationHelper.AllowSampling = false;
                            if (Core.Params.FreezeOffectsOnScroll)
                                ParticleSystemHelper.Toggle(false);

                            if (!_mapDragging && DragStartEvent != null)
                                DragStartEvent();

                            _mapDragging = true;
                            // Rebasing to the current point makes the first drag delta zero, so
                            // the map does not jump by the threshold distance.
                            _previousTouchPosition = touch.position;
                        }
                        _momentum = GetPlaneDelta(_previousTouchPosition, touch.position);
                        _previousTouchPosition = touch.position;
                        autoScrollStartTime = Time.time;
                        autoScrollEndTime = Time.time + 1;

                        if (ScrollEvent != null)
                            ScrollEvent(_momentum);
                        // ScrollEvent received the per-frame delta; dividing by deltaTime stores a
                        // per-second velocity for the glide.
                        _momentum /= Time.deltaTime;

                        _mapDragged = true;
                    }
                    break;
                case TouchPhase.Stationary:

                    break;
                case TouchPhase.Ended:
                    // A touch that dragged, pinched or had other fingers is not a click; if it
                    // dragged, the glide continues from AutoScroll on the next zero-touch frame.
                    if (_mapDragged || _zoomed || _multiTouch)
                    {
                        if (_zoomed)
                            Application.targetFrameRate = Core.Params.CityMapStaticFramerate;
                        if (!_mapDragged && !_zoomed)
                        {
                            if (Core.Params.FreezeAnimationOnScroll)
                                AnimationHelper.AllowSampling = true;
                            if (Core.Params.FreezeOffectsOnScroll)
                                ParticleSystemHelper.Toggle(true);
                        }

                        _mapDragging = false;
                    }
                    else
                    {
                        Application.targetFrameRate = Core.Params.CityMapStaticFramerate;
                        if (Core.Params.FreezeAnimationOnScroll)
                            AnimationHelper.AllowSampling = true;
                        if (Core.Params.FreezeOffectsOnScroll)
                            ParticleSystemHelper.Toggle(true);

                        // A plain tap.
                        if (ClickEvent != null)
                            ClickEvent(Input.GetTouch(0).position);
                    }
                    break;
                case TouchPhase.Canceled:

                    break;
            }
        }


        if (Input.touchCount == 2)
        {
            var touch0 = Input.GetTouch(0);
            var touch1 = Input.GetTouch(1);
            // Finger separation in pixels; it is compared with the previous frame's value to get
            // the zoom ratio.
            var magnitude = (touch1.position - touch0.position).magnitude;

            var multitouch_center = Vector3.zero;
            if (_previousMagnitudeSet)
            {
                // For example, fingers moving from 200 to 100 pixels apart give 200 / 100 = 2.
                if (ZoomEvent != null)
                    ZoomEvent(_previousMagnitude/magnitude);
                multitouch_center = GetPlanePosition((touch0.position + touch1.position)/2f);
                if (ScrollEvent != null)
                    ScrollEvent(multitouch_center - _previousMultitouchCenter);
                // The midpoint is projected again after ScrollEvent, so if a handler moved
                // Camera.main, the next frame's pan is measured from the new camera position.
                multitouch_center = GetPlanePosition((touch0.position + touch1.position)/2f);
            }
            else
            {
                multitouch_center = GetPlanePosition((touch0.position + touch1.position)/2f);
            }

            _previousMultitouchCenter = multitouch_center;
            _previousMagnitude = magnitude;
            _previousMagnitudeSet = true;

            // Blocks single-finger dragging and clicking until all fingers are lifted.
            _zoomed = true;
        }
        else
        {
            // Any count other than two breaks the pinch sequence.
            _previousMagnitudeSet = false;
        }

        if (Input.touchCount == 0)
        {
            _zoomed = false;
            // The glide only advances while no finger is on the screen.
            AutoScroll();
        }
    }
    
    /// <summary>
    /// Casts a ray from Camera.main through the screen point onto the z = 0 plane. It returns
    /// Vector3.zero if the ray is parallel to the plane or points away from it.
    /// </summary>
    private Vector3 GetPlanePosition(Vector3 pos)
    {
        var ray = Camera.main.ScreenPointToRay(pos);
        var distance = 0f;

        if (plane.Raycast(ray, out distance))
        {
            return ray.GetPoint(distance);
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Difference of the two plane projections: how far a map point under the finger moved in world
    /// space.
    /// </summary>
    private Vector3 GetPlaneDelta(Vector3 pos1, Vector3 pos2)
    {
        return GetPlanePosition(pos2) - GetPlanePosition(pos1);
    }
}
