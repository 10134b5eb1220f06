// UI kit stand-in (plain stand-in): panels and input. UIPanel (depth, alpha, clipping and clip
// region), UIRoot, UIDrawCall, UIScrollView (moves its panel over the content's bounds by drag
// amount), UIDragScrollView, UICamera (camera list, hovered object, touches), UIForwardEvents
// (passes press, drag and scroll on to a target) and UIButton (runs onClick). Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draw call settings; only the clipping modes are kept.
/// </summary>
public class UIDrawCall
{
    public enum Clipping
    {
        None,
        TextureMask,
        SoftClip,
        ConstrainButDontClip,
    }

    /// <summary>
    /// Frees the draw calls no panel uses; there are none.
    /// </summary>
    public static void ReleaseInactive()
    {
    }
}

/// <summary>
/// Root of the UI; activeHeight is the height the UI is laid out for.
/// </summary>
public class UIRoot : MonoBehaviour
{
    public int activeHeight
    {
        get { return Screen.height; }
    }
}

/// <summary>
/// Group of widgets with a depth, an alpha and an optional clip region (x, y = centre,
/// z, w = size) moved by clipOffset.
/// </summary>
public class UIPanel : UIRect
{
    /// <summary>
    /// Set by PanelManager around bulk panel changes.
    /// </summary>
    public static bool CacheFind = false;

    protected float mAlpha = 1f;
    protected int mDepth = 0;

    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);
    public Vector2 clipOffset = Vector2.zero;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    /// <summary>
    /// Clip region width, or the screen width when the panel does not clip.
    /// </summary>
    public float width
    {
        get { return clipping == UIDrawCall.Clipping.None ? Screen.width : baseClipRegion.z; }
    }

    public float height
    {
        get { return clipping == UIDrawCall.Clipping.None ? Screen.height : baseClipRegion.w; }
    }

    public Matrix4x4 worldToLocal
    {
        get { return cachedTransform.worldToLocalMatrix; }
    }

    public void SetHeight(float h)
    {
        baseClipRegion.w = h;
    }

    /// <summary>
    /// Clip region after clipOffset: x, y = centre, z, w = size.
    /// </summary>
    internal Vector4 finalClipRegion
    {
        get { return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, width, height); }
    }
}

/// <summary>
/// Scrolls the content under its panel: the panel's transform moves one way and its clipOffset the
/// other, so the clip region slides over the content. Drag amount 0 shows the top/left end of the
/// content, 1 the bottom/right end.
/// </summary>
public class UIScrollView : MonoBehaviour
{
    private UIPanel mPanel;
    private Bounds mBounds;
    private bool mCalculatedBounds;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = GetComponent<UIPanel>();
            return mPanel;
        }
    }

    /// <summary>
    /// Bounds of the content in the panel's space, kept until ResetBounds.
    /// </summary>
    public Bounds bounds
    {
        get
        {
            if (!mCalculatedBounds)
            {
                mCalculatedBounds = true;
                mBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
            }
            return mBounds;
        }
    }

    public void ResetBounds()
    {
        mCalculatedBounds = false;
    }

    public Vector2 GetDragAmount()
    {
        Vector4 clip = panel.finalClipRegion;
        Vector4 range = GetRange(clip);
        float x = range.y > range.x ? (clip.x - range.x) / (range.y - range.x) : 0f;
        float y = range.z > range.w ? (range.z - clip.y) / (range.z - range.w) : 0f;
        return new Vector2(x, y);
    }

    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        UIPanel p = panel;
        Vector4 clip = p.finalClipRegion;
        Vector4 range = GetRange(clip);
        float cx = range.y > range.x ? Mathf.Lerp(range.x, range.y, x) : (range.x + range.y) * 0.5f;
        float cy = range.z > range.w ? Mathf.Lerp(range.z, range.w, y) : (range.z + range.w) * 0.5f;
        Vector2 shift = new Vector2(cx - clip.x, cy - clip.y);
        Transform t = p.cachedTransform;
        t.localPosition = t.localPosition - new Vector3(shift.x, shift.y, 0f);
        p.clipOffset = p.clipOffset + shift;
    }

    /// <summary>
    /// True when the height y of the panel's space lies inside the clip region.
    /// </summary>
    public bool IsPointVisible(float y)
    {
        Vector4 clip = panel.finalClipRegion;
        float half = clip.w * 0.5f;
        return y >= clip.y - half && y <= clip.y + half;
    }

    /// <summary>
    /// Centre positions the clip region can take: x = leftmost, y = rightmost, z = top, w = bottom.
    /// </summary>
    private Vector4 GetRange(Vector4 clip)
    {
        Bounds b = bounds;
        float hx = clip.z * 0.5f;
        float hy = clip.w * 0.5f;
        return new Vector4(b.min.x + hx, b.max.x - hx, b.max.y - hy, b.min.y + hy);
    }
}

/// <summary>
/// Marks a widget whose drags scroll the scroll view above it.
/// </summary>
public class UIDragScrollView : MonoBehaviour
{
}

/// <summary>
/// UI event camera: the list of such cameras, the hovered object and the touches.
/// </summary>
public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    public static List<UICamera> list = new List<UICamera>();
    public static GameObject hoveredObject;
    public static int currentTouchID = -1;
    public static Camera currentCamera;

    private static readonly Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();

    /// <summary>
    /// The record of the touch with this id, made on first use.
    /// </summary>
    public static MouseOrTouch GetTouch(int id)
    {
        MouseOrTouch touch;
        if (!mTouches.TryGetValue(id, out touch))
        {
            touch = new MouseOrTouch();
            mTouches[id] = touch;
        }
        return touch;
    }

    protected void OnEnable()
    {
        if (!list.Contains(this)) list.Add(this);
    }

    protected void OnDisable()
    {
        list.Remove(this);
    }
}

/// <summary>
/// Passes the events it is sent (press, drag, scroll) on to target when their flag is set.
/// </summary>
public class UIForwardEvents : MonoBehaviour
{
    public GameObject target;
    public bool onPress = false;
    public bool onDrag = false;
    public bool onScroll = false;

    protected void OnPress(bool pressed)
    {
        if (onPress && target != null) target.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
    }

    protected void OnDrag(Vector2 delta)
    {
        if (onDrag && target != null) target.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
    }

    protected void OnScroll(float delta)
    {
        if (onScroll && target != null) target.SendMessage("OnScroll", delta, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>
/// Button: a click runs the onClick list.
/// </summary>
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    protected void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}
