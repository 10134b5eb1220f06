// UI kit stand-in (plain stand-in): the rect and widget bases (UIRect, UIWidget) and the picture
// widgets (UISprite, UI2DSprite, UITexture). Widgets keep their state (size, pivot, colour, alpha,
// depth, sprite and texture) so that callers read back what they set; nothing is drawn.
using UnityEngine;

/// <summary>
/// Base of widgets and panels: cached transform, alpha, anchor hooks and the update cycle
/// (Start runs OnStart and the first anchoring, Update runs the anchoring when reset and OnUpdate).
/// </summary>
public abstract class UIRect : MonoBehaviour
{
    /// <summary>
    /// True once ResetAnchors ran; while false, the next Update resolves the anchors again.
    /// </summary>
    public bool mAnchorsCached;

    protected Transform mTrans;

    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null) mTrans = transform;
            return mTrans;
        }
    }

    public abstract float alpha { get; set; }

    /// <summary>
    /// The UIRoot among the parents (or on this object), null if there is none.
    /// </summary>
    public UIRoot root
    {
        get { return GetComponentInParent<UIRoot>(); }
    }

    /// <summary>
    /// The rect on the nearest parent object, null if there is none.
    /// </summary>
    public UIRect parent
    {
        get
        {
            Transform t = cachedTransform.parent;
            return t != null ? t.GetComponentInParent<UIRect>() : null;
        }
    }

    public virtual void ResetAnchors()
    {
        mAnchorsCached = true;
    }

    public void UpdateAnchors()
    {
        OnAnchor();
    }

    protected virtual void Awake()
    {
        mTrans = transform;
    }

    protected void Start()
    {
        OnStart();
        ResetAnchors();
        UpdateAnchors();
    }

    public void Update()
    {
        if (!mAnchorsCached)
        {
            ResetAnchors();
            UpdateAnchors();
        }
        OnUpdate();
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnAnchor()
    {
    }

    protected virtual void OnUpdate()
    {
    }
}

/// <summary>
/// A rectangle of width x height placed around its pivot, with colour, alpha and depth.
/// </summary>
public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public enum AspectRatioSource
    {
        Free,
        BasedOnWidth,
        BasedOnHeight,
    }

    protected Color mColor = Color.white;
    protected Pivot mPivot = Pivot.Center;
    protected int mWidth = 100;
    protected int mHeight = 100;
    protected int mDepth = 0;
    protected Material mMat;
    protected Texture mTexture;
    protected Shader mShader;
    protected Vector4 mDrawRegion = new Vector4(0f, 0f, 1f, 1f);

    /// <summary>
    /// When set the widget is left out of the bounds that NGUIMath computes.
    /// </summary>
    public bool mIgnoreRect = false;

    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    public float aspectRatio = 1f;

    public virtual int width
    {
        get { return mWidth; }
        set
        {
            mWidth = Mathf.Max(value, 0);
            if (keepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(mWidth / aspectRatio);
        }
    }

    public virtual int height
    {
        get { return mHeight; }
        set
        {
            mHeight = Mathf.Max(value, 0);
            if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
        }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    public Vector2 localSize
    {
        get { return new Vector2(width, height); }
    }

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    /// <summary>
    /// Pivot as a fraction of the size: (0,0) bottom-left, (0.5,0.5) centre, (1,1) top-right.
    /// </summary>
    public Vector2 pivotOffset
    {
        get { return NGUIMath.GetPivotOffset(mPivot); }
    }

    public bool IsLeftAnchor()
    {
        return mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft;
    }

    public bool IsRightAnchor()
    {
        return mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight;
    }

    public bool IsTopAnchor()
    {
        return mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight;
    }

    public bool IsBottomAnchor()
    {
        return mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight;
    }

    /// <summary>
    /// Depth for picking among hit widgets: the panel's depth counts first, then the widget's.
    /// </summary>
    public int raycastDepth
    {
        get
        {
            UIPanel panel = GetComponentInParent<UIPanel>();
            return panel != null ? panel.depth * 1000 + mDepth : mDepth;
        }
    }

    public bool hasBoxCollider
    {
        get { return GetComponent<BoxCollider>() != null; }
    }

    /// <summary>
    /// Fraction of the rect drawn: x, y = start, z, w = end.
    /// </summary>
    public Vector4 drawRegion
    {
        get { return mDrawRegion; }
        set { mDrawRegion = value; }
    }

    /// <summary>
    /// Left, bottom, right and top edges of the rect in local space.
    /// </summary>
    public virtual Vector4 drawingDimensions
    {
        get
        {
            Vector2 offset = pivotOffset;
            float x0 = -offset.x * mWidth;
            float y0 = -offset.y * mHeight;
            return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
        }
    }

    public virtual Material material
    {
        get { return mMat; }
        set { mMat = value; }
    }

    public virtual Texture mainTexture
    {
        get
        {
            if (mTexture != null) return mTexture;
            Material mat = material;
            return mat != null ? mat.mainTexture : null;
        }
        set { mTexture = value; }
    }

    public virtual Shader shader
    {
        get { return mShader; }
        set { mShader = value; }
    }

    /// <summary>
    /// Geometry of the widget; plain widgets have none.
    /// </summary>
    public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
    }
}

/// <summary>
/// Sprite of an atlas, shown by name; fillAmount keeps the filled fraction.
/// </summary>
public class UISprite : UIWidget
{
    public string spriteName;

    public float fillAmount = 1f;
}

/// <summary>
/// Widget that shows an engine Sprite.
/// </summary>
public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
}

/// <summary>
/// Widget that shows a texture, or the uvRect part of it.
/// </summary>
public class UITexture : UIWidget
{
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}
