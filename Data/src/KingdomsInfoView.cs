/*
 * A map marker for one kingdom, showing the kingdom's wonder icon on a quad. Each frame it checks
 * whether its screen position lies within a margin around the screen. If it does, it borrows a
 * KingdomUILabel from a static pool and keeps it positioned; otherwise it returns the label. All
 * markers share the pool and the screen bounds.
 */
using System;
using Data;
using UnityEngine;

public class KingdomsInfoView : InteractiveMapObject
{
    private const int POOL_SIZE = 10;

    public MeshRenderer Texture;

    private KingdomData _data;

    private KingdomUILabel _label;
    private Transform _cachedTransform;

    private static PoolHelper<KingdomUILabel> _labelsPool;

    /// <summary>
    /// While true, the next Init builds the label pool; Clear sets it again.
    /// </summary>
    private static bool initPool = true;


    static float minHOffset;
    static float maxHOffset;
    static float maxVOffset;
    static float minVOffset;
    /// <summary>
    /// The bounds are computed once by the first marker's Awake and never recomputed.
    /// </summary>
    static bool needCalcOffset = true;

    void Awake()
    {
        _cachedTransform = transform;

        if (needCalcOffset)
        {
            needCalcOffset = false;
            // Horizontal margin scaled from a 768-wide reference. For example, width 1536 gives a
            // margin of 384 and a range of -384 to 1920.
            minHOffset = 192 * Screen.width/768f;
            maxHOffset = Screen.width + minHOffset;
            minHOffset = -minHOffset;
            maxVOffset = Screen.height;
            // Vertical margin scaled from a 1024-high reference, applied below the screen only;
            // the top bound is the screen edge.
            minVOffset = -(192 * Screen.height/1024f);
            Core.Log("Kingdoms map names trimming 0x" + minHOffset + "-" + maxVOffset + "x" + maxHOffset);
        }
    }

    /// <summary>
    /// Creates a marker from the view's prefab under parent at the given local position, for the
    /// kingdom at map point (x, y).
    /// </summary>
    public static GameObject AddInfoNode(int x, int y, Vector2 position, Transform parent)
    {
        GameObject node = Instantiate(KingdomsView.Instance.KingdomsInfoPrefab);
        node.transform.parent = parent;
        node.transform.localPosition = new Vector3(position.x, position.y);
        // The kingdom is looked up by (x, y) with z = 0; a missing key throws.
        node.GetComponent<KingdomsInfoView>().Init(Core.Game.KingdomManager.KingdomsByPoint[new Point(x, y, 0)]);
        return node;
    }

    public void Init(KingdomData data)
    {
        if (initPool)
        {
            initPool = false;

            // The first callback hides a label and resets its extra-info alpha; the second applies
            // the current extra-info setting and shows it. The factory parents new labels under
            // the UI panel at unit scale, and ten labels are created in advance.
            _labelsPool = new PoolHelper<KingdomUILabel>(name =>
            {
                name.gameObject.SetActive(false);
                name.SetAdditionalInfoVisibleForce(false);
            }, name =>
            {
                name.SetAdditionalInfoVisibleForce(KingdomsView.Instance.AdditionalInfovisible);
                name.gameObject.SetActive(true);
            },
            () =>
            {
                var labelObject = Instantiate(Resources.Load<GameObject>("ViewPrefabs/KingdomsMap/KingdomUILabel"));
                labelObject.transform.parent = LocationUIController.Panel.gameObject.transform;
                labelObject.transform.localScale = Vector3.one;
                return labelObject.GetComponent<KingdomUILabel>();      
            }
            , name => Destroy(name.gameObject)
            , POOL_SIZE);


            _labelsPool.Prepare(POOL_SIZE);
        }

        _data = data;
        CheckVisibility();

        // The material from a previous Init is destroyed before a new one is made, so a
        // re-initialized marker does not leak materials.
        if (mDynamicMat != null)
        {
            UnityEngine.Object.Destroy(mDynamicMat);
            mDynamicMat = null;
        }

        Texture2D wonderTexture = KingdomsView.Instance.preloadedTextures[DataHelper.GetWonderById(data.WonderType).WonderMapIcon];

        // A kingdom without a loaded wonder texture shows no icon.
        if (wonderTexture == null)
        {
            Texture.gameObject.SetActive(false);
            return;
        }

        mDynamicMat = new Material(Shader.Find("Unlit/Transparent"));
        mDynamicMat.mainTexture = wonderTexture;
        Texture.sharedMaterial = mDynamicMat;
        Texture.gameObject.SetActive(true);
    }

    void OnDestroy()
    {
        if (mDynamicMat != null)
        {
            UnityEngine.Object.Destroy(mDynamicMat);
        }
        // Returns this marker's label to the pool, if one was taken.
        if (_labelsPool != null)
            _labelsPool.PushAndNull(ref _label);
    }

    void Update()
    {
        // Run every frame because camera movement changes the marker's screen position.
        CheckVisibility();
    }

    /// <summary>
    /// A material owned by this marker, created per Init and destroyed in Init or OnDestroy.
    /// </summary>
    private Material mDynamicMat;

    public static void Clear()
    {
        initPool = true;

        // The next Init builds a new pool.
        if (_labelsPool != null)
            _labelsPool.Clear();

    }

    private void CheckVisibility()
    {
        Vector3 worldPos = _cachedTransform.position;
        Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);

        // Worked example at 1536 x 2048: the label is shown for x from -384 to 1920 and y from
        // -384 to 2048.
        var inside = !(screenPos.x < minHOffset || screenPos.x > maxHOffset || screenPos.y < minVOffset || screenPos.y > maxVOffset);
        if (inside)
        {
            if (_label == null)
            {
                _label = _labelsPool.Pop();
                _label.Init(_data);
                _label.SetAdditionalInfoVisibleForce(KingdomsView.Instance.AdditionalInfovisible);
            }
            _label.UpdatePosition(Camera.main.WorldToScreenPoint(worldPos));
            _label.SetAdditionalInfoVisible(KingdomsView.Instance.AdditionalInfovisible);
        }
        else
        {
            // Off screen: the label goes back to the pool so other markers can reuse it.
            _labelsPool.PushAndNull(ref _label);
        }
    }

    public override void OnHover(bool hover)
    {
    }

    public override void OnClick()
    {
        if (_data == null)
        {
            Debug.Log("null");
        }
        else
        {
            Core.Log("Kingdom clicked:" + _data.KingdomId);
        }
        // The dialog opens even when _data is null.
        PanelManager.ShowKingdomLocationDialog(_data);
    }
}
