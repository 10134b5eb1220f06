/*
 * Drives a tutorial overlay that blocks input, highlights one screen area and passes selected
 * presses and clicks to whatever lies beneath it. Callers set a target rectangle in viewport units
 * with SetPosition, then call UpdateSpotPosition, UpdateArrowPosition or
 * UpdateAnimationEffectPosition. All three read the same X, Y, Width and Height fields. The
 * ScrollBlocker press and click handlers test input against that same rectangle before handing it
 * to SendMessageToObject. IsActive gates most visibility setters, so while the panel is inactive
 * they store false whatever they are given. Dialog text is revealed by a coroutine hosted on
 * TutorialManager.Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EZData;
using Braredex.Vikings.Server.API;
using Data;

public class InputBlockerPanel : PanelControl
{
    /// <summary>
    /// Starts true, but Init sets IsActive to false. From then on the panel stays hidden and the
    /// gated visibility setters store false until a caller activates it.
    /// </summary>
    private Boolean _IsActive = true;
    /*
     * Property name="TutorialDialogVisible" type="Boolean" value="false" description="flag which needed visibility of tutorial dialog"
     */
    public event EventHandler TutorialDialogVisibleChanged;
    private readonly Property<Boolean> _privateTutorialDialogVisibleProperty = new Property<Boolean>();
    public Property<Boolean> TutorialDialogVisibleProperty
    {
        get { return _privateTutorialDialogVisibleProperty; }
    }
    public Boolean TutorialDialogVisible
    {
        get { return TutorialDialogVisibleProperty.GetValue(); }
        // Stores the value only while IsActive. The bottom panel is hidden exactly when the stored
        // value is true, so HideElements or a later false brings the bottom panel back.
        set
        {
            var oldValue = TutorialDialogVisible;
            _privateTutorialDialogVisibleProperty.SetValue(IsActive && value);
            Ngui.gui.BottomPanel.Visible = !(IsActive && value);
            // The event fires when the requested value differs from the value stored before this
            // set, and it passes null event args.
            if (oldValue != value && TutorialDialogVisibleChanged != null)
            {
                TutorialDialogVisibleChanged(this, null);
            }
        }
    }

    /*
     * Property name="Spot" type="GameObject" value="null" description="game object with spot material"
     */
    private readonly Property<GameObject> _privateSpotProperty = new Property<GameObject>();
    public Property<GameObject> SpotProperty
    {
        get { return _privateSpotProperty; }
    }
    public GameObject Spot
    {
        get { return SpotProperty.GetValue(); }
        set { _privateSpotProperty.SetValue(value); }
    }
    private UITexture _spotTex = null;

    /*
     * Property name="Arrow" type="GameObject" value="null" description="game object with arrow material"
     */
    private readonly Property<GameObject> _privateArrowProperty = new Property<GameObject>();
    public Property<GameObject> ArrowProperty
    {
        get { return _privateArrowProperty; }
    }
    public GameObject Arrow
    {
        get { return ArrowProperty.GetValue(); }
        set { _privateArrowProperty.SetValue(value); }
    }

    /*
     * Property name="ArrowSpriteGameObject" type="GameObject" value="null" description="game object with arrow material"
     */
    private readonly Property<GameObject> _privateArrowSpriteGameObjectProperty = new Property<GameObject>();
    public Property<GameObject> ArrowSpriteGameObjectProperty
    {
        get { return _privateArrowSpriteGameObjectProperty; }
    }
    public GameObject ArrowSpriteGameObject
    {
        get
        {
            // Created on first read. The movableArrow prefab is loaded from Resources once and
            // cached, and each new instance is parented under Arrow at zero local offset and unit
            // scale. Arrow must therefore be assigned before the first read.
            if (_privateArrowSpriteGameObjectProperty.GetValue() == null)
            {
                if (_arrowSpritePrefab == null)
                {
                    _arrowSpritePrefab = Resources.Load<GameObject>("Tutorial/movableArrow");
                }
                GameObject go = GameObject.Instantiate(_arrowSpritePrefab);
                go.transform.parent = Arrow.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                _privateArrowSpriteGameObjectProperty.SetValue(go);
            }
            return _privateArrowSpriteGameObjectProperty.GetValue();
        }
        set { _privateArrowSpriteGameObjectProperty.SetValue(value); }
    }
    /// <summary>
    /// Material built by UpdateSpotPosition. The previous one is destroyed before each rebuild so
    /// repeated calls do not leave old materials behind.
    /// </summary>
    private UnityEngine.Material _dynamicSpotMaterial = null;

    private GameObject _arrowSpritePrefab = null;
    /*
     * Property name="AnimationEffect" type="GameObject" value="null" description="game object with animation blinking material"
     */
    private readonly Property<GameObject> _privateAnimationEffectProperty = new Property<GameObject>();
    public Property<GameObject> AnimationEffectProperty
    {
        get { return _privateAnimationEffectProperty; }
    }
    public GameObject AnimationEffect
    {
        get { return AnimationEffectProperty.GetValue(); }
        set { _privateAnimationEffectProperty.SetValue(value); }
    }

    /*
     * Property name="NextButtonGameObject" type="GameObject" value="null" description="next button in tutorial effect"
     */
    private readonly Property<GameObject> _privateNextButtonGameObjectProperty = new Property<GameObject>();
    public Property<GameObject> NextButtonGameObjectProperty
    {
        get { return _privateNextButtonGameObjectProperty; }
    }
    public GameObject NextButtonGameObject
    {
        get { return NextButtonGameObjectProperty.GetValue(); }
        set { _privateNextButtonGameObjectProperty.SetValue(value); }
    }


    /*
     * Property name="ArrowWidth" type="int" value="0" description="width of a tutorial arrow"
     */
    private readonly Property<int> _privateArrowWidthProperty = new Property<int>();
    public Property<int> ArrowWidthProperty
    {
        get { return _privateArrowWidthProperty; }
    }
    public int ArrowWidth
    {
        get { return ArrowWidthProperty.GetValue(); }
        set { _privateArrowWidthProperty.SetValue(value); }
    }

    /// <summary>
    /// When non-null, a passed-through click runs only this delegate. The hit object gets no
    /// OnClick and AdditionalAction is skipped.
    /// </summary>
    public Action FakeAction = null;
    /*
     * Property name="SpotVisible" type="Boolean" value="false" description="visibility of clear spot window"
     */
    private readonly Property<Boolean> _privateSpotVisibleProperty = new Property<Boolean>();
    public Property<Boolean> SpotVisibleProperty
    {
        get { return _privateSpotVisibleProperty; }
    }
    public Boolean SpotVisible
    {
        get { return SpotVisibleProperty.GetValue(); }
        set { _privateSpotVisibleProperty.SetValue(IsActive && value); }
    }

    /*
     * Property name="BlockerVisible" type="Boolean" value="false" description="visibility of a locked window"
     */
    private readonly Property<Boolean> _privateBlockerVisibleProperty = new Property<Boolean>();
    public Property<Boolean> BlockerVisibleProperty
    {
        get { return _privateBlockerVisibleProperty; }
    }
    public Boolean BlockerVisible
    {
        get { return BlockerVisibleProperty.GetValue(); }
        set { _privateBlockerVisibleProperty.SetValue(IsActive && value); }
    }

    /*
     * Property name="ArrowVisible" type="Boolean" value="false" description="visibility of a arrow in tutorial window"
     */
    private readonly Property<Boolean> _privateArrowVisibleProperty = new Property<Boolean>();
    public Property<Boolean> ArrowVisibleProperty
    {
        get { return _privateArrowVisibleProperty; }
    }
    public Boolean ArrowVisible
    {
        get { return ArrowVisibleProperty.GetValue(); }
        set { _privateArrowVisibleProperty.SetValue(IsActive && value); }
    }

    /*
     * Property name="RectEffectVisible" type="Boolean" value="false" description="visibility of a rect animation blinking in tutorial window"
     */
    private readonly Property<Boolean> _privateRectEffectVisibleProperty = new Property<Boolean>();
    public Property<Boolean> RectEffectVisibleProperty
    {
        get { return _privateRectEffectVisibleProperty; }
    }
    public Boolean RectEffectVisible
    {
        get { return RectEffectVisibleProperty.GetValue(); }
        set { _privateRectEffectVisibleProperty.SetValue(IsActive && value); }
    }

    /*
     * Property name="RoundEffectVisible" type="Boolean" value="false" description="visibility of a round animation blinking in tutorial window"
     */
    private readonly Property<Boolean> _privateRoundEffectVisibleProperty = new Property<Boolean>();
    public Property<Boolean> RoundEffectVisibleProperty
    {
        get { return _privateRoundEffectVisibleProperty; }
    }
    public Boolean RoundEffectVisible
    {
        get { return RoundEffectVisibleProperty.GetValue(); }
        // Unlike the other visibility setters, this one is not gated by IsActive, so it can hold
        // true on an inactive panel.
        set { _privateRoundEffectVisibleProperty.SetValue(value); }
    }

    /*
     * Property name="DialogShadingVisible" type="Boolean" value="false" description="flag which needed visibility blocker window"
     */
    private readonly Property<Boolean> _privateDialogShadingVisibleProperty = new Property<Boolean>();
    public Property<Boolean> DialogShadingVisibleProperty
    {
        get { return _privateDialogShadingVisibleProperty; }
    }
    public Boolean DialogShadingVisible
    {
        get { return DialogShadingVisibleProperty.GetValue(); }
        set { _privateDialogShadingVisibleProperty.SetValue(IsActive && value); }
    }

    /*
     * Property name="ScrollBlocker" type="GameObject" value="null" description="blocker for scrolling in scroll object for true tutorial decisions"
     */
    private readonly Property<GameObject> _privateScrollBlockerProperty = new Property<GameObject>();
    public Property<GameObject> ScrollBlockerProperty
    {
        get { return _privateScrollBlockerProperty; }
    }
    public GameObject ScrollBlocker
    {
        get { return ScrollBlockerProperty.GetValue(); }
        set { _privateScrollBlockerProperty.SetValue(value); }
    }

    /*
     * Property name="AnimationEffectHeight" type="int" value="0" description="height of a animation"
     */
    private readonly Property<int> _privateAnimationEffectHeightProperty = new Property<int>();
    public Property<int> AnimationEffectHeightProperty
    {
        get { return _privateAnimationEffectHeightProperty; }
    }
    public int AnimationEffectHeight
    {
        get { return AnimationEffectHeightProperty.GetValue(); }
        set { _privateAnimationEffectHeightProperty.SetValue(value); }
    }

    /*
     * Property name="AnimationEffectWidth" type="int" value="0" description="width of a animation"
     */
    private readonly Property<int> _privateAnimationEffectWidthProperty = new Property<int>();
    public Property<int> AnimationEffectWidthProperty
    {
        get { return _privateAnimationEffectWidthProperty; }
    }
    public int AnimationEffectWidth
    {
        get { return AnimationEffectWidthProperty.GetValue(); }
        set {
            // Values above 99% of the screen width, truncated to int, are reduced by 10. With
            // Screen.width 1000 the limit is 990, so 1000 is stored as 990 while 990 is stored
            // unchanged.
            if (value > ((int)(Screen.width * 0.99f)))
            {
                _privateAnimationEffectWidthProperty.SetValue(value - 10);
            }
            else
            {
                _privateAnimationEffectWidthProperty.SetValue(value); 
            }
        }
    }

    /*
     * Property name="ContinueCaption" type="string" value="CONTINUE" description="continue button caption text in a center"
     */
    private readonly Property<string> _privateContinueCaptionProperty = new Property<string>();
    public Property<string> ContinueCaptionProperty
    {
        get { return _privateContinueCaptionProperty; }
    }
    public string ContinueCaption
    {
        get { return ContinueCaptionProperty.GetValue(); }
        set { _privateContinueCaptionProperty.SetValue(value); }
    }

    /*
     * Property name="DescriptionText" type="string" value="" description="decription text in a center"
     */
    private readonly Property<string> _privateDescriptionTextProperty = new Property<string>();
    public Property<string> DescriptionTextProperty
    {
        get { return _privateDescriptionTextProperty; }
    }
    public string DescriptionText
    {
        get { return DescriptionTextProperty.GetValue(); }
        set { _privateDescriptionTextProperty.SetValue(value); }
    }

    /*
     * Action delegate invoked after a click is passed through
     */
    public Action AdditionalAction = null;

    /*
     * Action delegate for continue button
     */
    public Action DialogContinueAction = null;

    /// <summary>
    /// When set, every forwarded press and click goes to this object and no raycast is made.
    /// </summary>
    public GameObject TargetObject = null;

    /// <summary>
    /// Setting this also shows or hides the whole panel. The gated setters read the flag only when
    /// they are called, so flags already stored are not cleared by deactivation.
    /// </summary>
    public bool IsActive
    {
        set
        {
            _IsActive = value;
            Visible = value;
        }
        get { return _IsActive; }
    }
    public override void Init()
    {
        base.Init();
        // Spot must be assigned before Init, because UpdateSpotPosition writes its material to
        // this cached texture.
        if (Spot != null)
        {
            _spotTex = Spot.GetComponent<UITexture>();
        }
        IsActive = false;
        // For example, a 1280-pixel-wide screen gives an arrow width of 256.
        ArrowWidth = (int)(0.2f * Screen.width);

        // init animation coroutine
        textAnimateRoutine = AnimateTextRoutine(string.Empty);
    }

    /// <summary>
    /// Holds the current text animation so AnimateText can stop it on the coroutine host before
    /// starting another. Init seeds it with an empty-text routine so the first stop has an
    /// enumerator to pass.
    /// </summary>
    private IEnumerator textAnimateRoutine = null;

    /// <summary>
    /// True only between a press that began inside the target rectangle and its matching release.
    /// </summary>
    private bool pressing = false;

    /// <summary>
    /// Screen position of the accepted press. The release is sent to the object under this point,
    /// not under the release point.
    /// </summary>
    private Vector3 pressStartPos;

    public void ScrollBlockerPressStart()
    {
        Vector3 clickPosition = Vector3.zero;
        if (Application.isMobilePlatform)
        {
            clickPosition = Input.GetTouch(0).position;
        }
        else
        {
            clickPosition = Input.mousePosition;
        }

        // Viewport coordinates run from 0 to 1 across the camera, the same units SetPosition
        // takes, so the bounds test needs no scaling.
        Vector3 relativePosition = Ngui.Camera.ScreenToViewportPoint(clickPosition);
        
        // Width and Height hold half extents, so this accepts a box centred on X, Y. After
        // SetPosition(0.5, 0.5, 0.2, 0.1), x must lie in 0.4–0.6 and y in 0.45–0.55, edges
        // included.
        if (relativePosition.x > X + Width || relativePosition.x < X - Width ||
            relativePosition.y > Y + Height || relativePosition.y < Y - Height)
        {
            // A press outside the box is swallowed and also cancels any earlier press, so the next
            // release sends nothing.
            pressing = false;
            return;
        }

        pressStartPos = clickPosition;

        pressing = true;

        SendMessageToObject(clickPosition, "OnPress", true);
    }

    public void ScrollBlockerPressEnd()
    {
        if (pressing)
        {
            pressing = false;
            SendMessageToObject(pressStartPos, "OnPress", false);
        }
    }

    public void ScrollBlockerClick()
    {
        Vector3 clickPosition = Vector3.zero;
        if (Application.isMobilePlatform)
        {
            clickPosition =Input.GetTouch(0).position;
        }
        else
        {
            clickPosition = Input.mousePosition;
        }

        Vector3 relativePosition = Ngui.Camera.ScreenToViewportPoint(clickPosition);
        // Same bounds test as for a press; clicks outside the rectangle are dropped and nothing is
        // forwarded.
        if (relativePosition.x > X + Width || relativePosition.x < X - Width ||
            relativePosition.y > Y + Height || relativePosition.y < Y - Height)
        {
            return;
        }

        SendMessageToObject(clickPosition, "OnClick");
    }

    /// <summary>
    /// Makes a running text animation finish: at its next step it shows the whole text and ends.
    /// </summary>
    public void TutorialDialogClick()
    {
        _forceStopTextAnimation = true;
    }

    /// <summary>
    /// The click sound plays even when no continue action is set.
    /// </summary>
    public void DialogContinueClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        if (DialogContinueAction != null)
        {
            DialogContinueAction();
        }
    }

    private bool _forceStopTextAnimation = false;
    /// <summary>
    /// Restarts the reveal from the beginning. The text is cleared and any running animation
    /// stopped first; null or empty input leaves the description empty with nothing running.
    /// </summary>
    public void AnimateText(string text)
    {
        DescriptionText = string.Empty;
        TutorialManager.Instance.StopCoroutine(textAnimateRoutine);
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        textAnimateRoutine = AnimateTextRoutine(text);
        // Reset after the stop, so a skip requested for the previous text does not cut the new one
        // short.
        _forceStopTextAnimation = false;
        TutorialManager.Instance.StartCoroutine(textAnimateRoutine);
    }

    /// <summary>
    /// Reveals one more character every 0.025 seconds, with the "[a]" string placed at the reveal
    /// point. For "Hi" it shows "[a]Hi", then "H[a]i", then "Hi". A 40-character text takes about
    /// one second.
    /// </summary>
    private IEnumerator AnimateTextRoutine(string text)
    {
        DescriptionText = "[a]" + text;
        for (int i = 1; i <= text.Length; i++)
        {
            // Checked once per step, so a skip takes effect at the next step and jumps straight to
            // the full text.
            if (_forceStopTextAnimation)
            {
                DescriptionText = text;
                yield break;
            }
            if (i == text.Length)
            {
                DescriptionText = text;
            }
            else
            {
                DescriptionText = text.Substring(0, i) + "[a]" + text.Substring(i, text.Length - i);
            }
            yield return new WaitForSeconds(0.025f);
        }
    }

    /// <summary>
    /// The last object that received a forwarded click, and when it did. Together with lastTime it
    /// drops repeat clicks on the same object within two seconds.
    /// </summary>
    private GameObject _cachedTargetObject = null;
    DateTime  lastTime = DateTime.MinValue; 
    /// <summary>
    /// Finds the object under the given screen point and passes methodName to it through
    /// SendMessage, without requiring a receiver.
    /// </summary>
    private void SendMessageToObject(Vector3 clickPosition, string methodName, object value = null)
    {
        GameObject targetObj = null;

        if (TargetObject != null)
        {
            targetObj = TargetObject;
        }
        else
        {
            Ray ray = new Ray();
            // The blocker's own collider is switched off during the raycast so the ray reaches
            // what lies beneath it. It is switched back on at the end of this method, also when
            // TargetObject is used.
            ScrollBlocker.GetComponent<Collider>().enabled = false;
            ray = Ngui.Camera.ScreenPointToRay(clickPosition);
            RaycastHit[] nguiHits = Physics.RaycastAll(ray, float.PositiveInfinity);
            if (nguiHits != null && nguiHits.Length > 0)
            {
                // Picks the NGUI widget with the highest raycastDepth among the hits. The start
                // value is 0 and the test is strict, so only widgets with depth above zero can
                // win; on a tie the first hit is kept.
                int maxRaycastDepth = 0;
                UIWidget tempWidget = null;
                foreach (RaycastHit hit in nguiHits)
                {
                    var widget = hit.collider.gameObject.GetComponent<UIWidget>();
                    if (widget != null && widget.raycastDepth > maxRaycastDepth)
                    {
                        maxRaycastDepth = widget.raycastDepth;
                        tempWidget = widget;
                    }
                }
                if (tempWidget != null)
                {
                    targetObj = tempWidget.gameObject;
                }
            }
            // When no widget was hit, falls back to a 2D physics ray from the main camera, using
            // only the x and y of the ray's origin and direction.
            if (targetObj == null)
            {
                ray = UnityEngine.Camera.main.ScreenPointToRay(clickPosition);
                RaycastHit2D hit2D = Physics2D.Raycast(new Vector2(ray.origin.x, ray.origin.y), new Vector2(ray.direction.x, ray.direction.y));
                if (hit2D.collider != null)
                {
                    targetObj = hit2D.collider.gameObject;
                }
            }
        }
        if (string.Equals(methodName, "OnClick"))
        {
            // Forwards a click only if the target differs from the last forwarded one or more than
            // two seconds have passed. For example, clicks on the same button at 0 s, 1.5 s and
            // 2.5 s forward the first and the third. A null target also takes part in this
            // comparison.
            if (_cachedTargetObject != targetObj || (DateTime.Now - lastTime).TotalSeconds > 2)
            {
                lastTime = DateTime.Now;
                _cachedTargetObject = targetObj;
                if (FakeAction == null && targetObj != null)
                {
                    targetObj.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
                }
                // AdditionalAction runs after the click is forwarded, and also when nothing was
                // hit.
                if (FakeAction == null && AdditionalAction != null)
                {
                    AdditionalAction();
                }
                if (FakeAction != null)
                {
                    FakeAction();
                }
            }
        }
        else if (targetObj != null)
        {
            // Presses are not debounced and go straight to the hit object, if there is one.
            targetObj.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        ScrollBlocker.GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// Every flag is written false, and clearing TutorialDialogVisible also shows the bottom panel
    /// again.
    /// </summary>
    public void HideElements()
    {
        SpotVisible = false;
        DialogShadingVisible = false;
        TutorialDialogVisible = false;
        BlockerVisible = false;
        ArrowVisible = false;
        RectEffectVisible = false;
        RoundEffectVisible = false;
    }

    /// <summary>
    /// Only the continue action is cleared; AdditionalAction, FakeAction and TargetObject keep
    /// their values.
    /// </summary>
    public void ClearActions()
    {
        DialogContinueAction = null;
    }

    public void SetPosition(Vector4 pos)
    {
        // The vector packs centre x, centre y, width and height in viewport units.
        SetPosition(pos.x, pos.y, pos.z, pos.w);
    }

    /// <summary>
    /// Half extents and centre of the target rectangle in viewport units. The bounds tests and all
    /// the Update methods share them.
    /// </summary>
    private float Width;
    private float Height;
    private float X;
    private float Y;
    /// <summary>
    /// Stores the centre as given and halves the size. Nothing is redrawn until one of the Update
    /// methods is called.
    /// </summary>
    public void SetPosition(float x, float y, float width, float height)
    {
        X = x;
        Y = y;
        Width = width / 2;
        Height = height / 2;
    }


    public void UpdateArrowPosition()
    {
        // The viewport centre is turned into screen pixels and used as the arrow's local position.
        // The sprite then copies the arrow's world position, and reading ArrowSpriteGameObject may
        // create it.
        Vector3 position = Ngui.Camera.ViewportToScreenPoint(
                                    new Vector3(X, Y, 0));
        Arrow.gameObject.transform.localPosition = position;
        ArrowSpriteGameObject.transform.position = Arrow.gameObject.transform.position;

        // A target in the upper half of the viewport (Y above 0.5, since viewport y grows upward)
        // turns the arrow 180 degrees around z. Otherwise the arrow is unrotated.
        if (Y > 0.5f)
        {
            Arrow.gameObject.transform.localEulerAngles = new Vector3(0, 0, 180);
        }
        else
        {
            Arrow.gameObject.transform.localEulerAngles = Vector3.zero;
        }
        ArrowSpriteGameObject.transform.rotation = Arrow.gameObject.transform.rotation;
    }
    /// <summary>
    /// Same placement as the other overload, but the caller supplies the arrow's local Euler angles
    /// instead of the upper/lower-half rule.
    /// </summary>
    public void UpdateArrowPosition(Vector3 direction)
    {
        Vector3 position = Ngui.Camera.ViewportToScreenPoint(
                                    new Vector3(X, Y, 0));
        Arrow.gameObject.transform.localPosition = position;
        ArrowSpriteGameObject.transform.position = Arrow.gameObject.transform.position;

        Arrow.gameObject.transform.localEulerAngles = direction;
        ArrowSpriteGameObject.transform.rotation = Arrow.gameObject.transform.rotation;
    }

    public void UpdateAnimationEffectPosition()
    {
        Vector3 position = Ngui.Camera.ViewportToScreenPoint(
                                    new Vector3(X, Y, 0));
        AnimationEffect.gameObject.transform.localPosition = position;
        // The effect spans the full target size in pixels. A half width of 0.1 on a 1920-pixel
        // screen gives 384, which then passes through the AnimationEffectWidth limit.
        AnimationEffectWidth = (int)(Screen.width * (2 * Width));
        AnimationEffectHeight = (int)(Screen.height * (2 * Height));
    }

    public void UpdateSpotPosition()
    {
        if (_dynamicSpotMaterial != null)
        {
            GameObject.Destroy(_dynamicSpotMaterial);
        }

        // A half width above 0.45 means the target covers more than 90% of the screen width. In
        // that case the list selection shader gets the centre and half extents directly.
        if (Width > 0.45f)
        {
            _dynamicSpotMaterial = new UnityEngine.Material(Shader.Find("Custom/TutorialListSelectionShader"));
            _dynamicSpotMaterial.SetFloat("_U", X);
            _dynamicSpotMaterial.SetFloat("_V", Y);
            _dynamicSpotMaterial.SetFloat("_W", Width);
            _dynamicSpotMaterial.SetFloat("_H", Height);
        }
        else
        {
            _dynamicSpotMaterial = new UnityEngine.Material(Shader.Find("Custom/TutorialSpotShader"));
            float maxSize = Mathf.Max(Height, Width);
            float minSize = Mathf.Min(Height, Width);

            // A zero-sized side puts both points at the centre with zero distance, which also
            // avoids dividing by zero below.
            if (maxSize == 0 || minSize == 0)
            {
                _dynamicSpotMaterial.SetFloat("_U1", X);
                _dynamicSpotMaterial.SetFloat("_V1", Y);
                _dynamicSpotMaterial.SetFloat("_U2", X);
                _dynamicSpotMaterial.SetFloat("_V2", Y);
                _dynamicSpotMaterial.SetFloat("_D", 0);
                _spotTex.material = _dynamicSpotMaterial;
                return;
            }
            // Equal width and height count as vertical, but then l is zero and both points sit at
            // the centre anyway.
            bool isHorizontalSpot = Width > Height;
            // Scaling both half extents by √2 gives an ellipse through the rectangle's corners,
            // since x²/(2a²) + y²/(2b²) = 1 at (a, b). Here d is that ellipse's major axis and e
            // its centre-to-focus distance.
            maxSize = maxSize * Mathf.Sqrt(2);
            minSize = minSize * Mathf.Sqrt(2);
            float d = 2 * maxSize;
            float l = Mathf.Sqrt(1 - (minSize * minSize) / (maxSize * maxSize));
            float e = maxSize * l;
            float u1 = X;
            float v1 = Y;
            float u2 = u1;
            float v2 = v1;
            // The two points are placed e either side of the centre along the longer axis. For
            // example, Width 0.2 and Height 0.1 give maxSize ≈ 0.283, minSize ≈ 0.141, d ≈ 0.566,
            // l ≈ 0.866 and e ≈ 0.245, so _U1 and _U2 are X ∓ 0.245.
            if (isHorizontalSpot)
            {
                u1 -= e;
                u2 += e;
            }
            else
            {
                v1 -= e;
                v2 += e;
            }
            _dynamicSpotMaterial.SetFloat("_U1", u1);
            _dynamicSpotMaterial.SetFloat("_V1", v1);
            _dynamicSpotMaterial.SetFloat("_U2", u2);
            _dynamicSpotMaterial.SetFloat("_V2", v2);
            _dynamicSpotMaterial.SetFloat("_D", d);
        }
        _spotTex.material = _dynamicSpotMaterial;
    }
}
