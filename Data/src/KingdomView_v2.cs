/*
 * Renders the world map of one kingdom as a grid of KingdomBlock tiles, each holding 4 columns by
 * 8 rows of locations, and overlays pooled march views on it. Scrolling, zooming, tutorial pans
 * and ShowLocation all end in Offset, which is measured in blocks. Its integer part picks which
 * blocks UpdateCameraPoints and UpdateMap lay out around the origin, and its fractional part moves
 * the camera within one block. Location and sector data from KingdomManager are written into the
 * matching active block, and decor refreshes for the affected blocks are batched into the next
 * frame. ChangeActiveState pairs SetActiveState and SetInactiveState, which attach and detach the
 * input and data handlers and tear down blocks and marches, while skin prefabs are loaded once per
 * path into static caches and handed to every KingdomLocation that asked for them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KingdomView_v2 : MapView
{
    public delegate void KingdomChangedDelegate(int kingdomId);
    public delegate void PositionChangedDelegate(Point position);

    /// <summary>
    /// Number of march views created up front by Prepare, either in Init or on each activation when
    /// the global map is unloaded.
    /// </summary>
    private const int MARCH_POOL_SIZE = 10;
    /// <summary>
    /// Used as the exclusive upper bound for a block column in QueueDecorUpdate and as the cap on
    /// deactivated blocks kept in _blocksPool.
    /// </summary>
    private const int POOL_SIZE = 128;

    /// <summary>
    /// Set in Init; the static ShowLocation goes through it, so Init must have run first.
    /// </summary>
    public static KingdomView_v2 Instance = null;

    /// <summary>
    /// Static caches keyed by prefab path and shared by every instance: finished skins, paths with
    /// a load in flight, and the KingdomLocations waiting for each path.
    /// </summary>
    private static Dictionary<string, PreparedSkinInfo> preparedSkins = new Dictionary<string, PreparedSkinInfo>();
    private static HashSet<string> loadingSkins = new HashSet<string>();
    private static Dictionary<string, List<KingdomLocation>> skinWaiters = new Dictionary<string, List<KingdomLocation>>();

    public GridHelper Grid;
    private UIPanel fogPanel;
    private GameObject shadow;
    public Light LightObject;
    public GameObject MarchesContainer;
    public GameObject KingdomBlockPrefab;
    public Transform BlockTransform;

    /// <summary>
    /// Grid position of the shown kingdom, taken from KingdomManager; march views are placed 512
    /// units per step away from it.
    /// </summary>
    [System.NonSerialized]
    [HideInInspector]
    public Point CurrentKingdom;

    [System.NonSerialized]
    [HideInInspector]
    public KingdomHelper.KingdomInfo CurrentKingdomSkin;

    public Transform Pool;

    /// <summary>
    /// Camera distance, kept between MinimumZoom and MaximumZoom and multiplied by each zoom delta.
    /// </summary>
    private float CurrentZoom;
    private InputController_v2 _inputController;
    /// <summary>
    /// Non-null while an UpdateDecorVisibility pass is pending, so StartDecorUpdate runs at most
    /// one; SetInactiveState resets it because deactivation stops the coroutine.
    /// </summary>
    private Coroutine _delayedDecorUpdate;
    private PoolHelper<MarchView> _marchesPool;
    /// <summary>
    /// Restarted on each change of the visible area, so sector subscription happens only once the
    /// view has stayed put for 20 frames.
    /// </summary>
    private Coroutine _subscribeCoroutine;
    /// <summary>
    /// While non-null, zoom and scroll input are ignored so they can't disturb the tutorial pan.
    /// </summary>
    private Coroutine currentTutorialCoroutine;

    public float MinimumZoom = 8f;
    public float MaximumZoom = 16f;

    [Range(0f, 60f)]
    public float CameraAngle = 50f;

    [Range(20f, 70f)]
    public float FieldOfView = 40f;

    /// <summary>
    /// Block offsets around the view centre that the camera can see, filled by CalcVisibleRect; a
    /// change here triggers a rebuild of the block grid.
    /// </summary>
    public Rect VisibleRect = default(Rect);
    /// <summary>
    /// Map position in block units, clamped to 0..128 on each axis; location (X, Y) sits at X / 4,
    /// Y / 8. The integer part selects blocks, the fractional part is the camera position.
    /// </summary>
    public Vector3 Offset = Vector3.zero;

    [System.NonSerialized]
    public int CurrentKingdomId = -1;

    public bool UpdateUI = true;

    /// <summary>
    /// SmoothDamp velocity carried between LookAtPoint calls; a click resets it to stop any
    /// leftover motion.
    /// </summary>
    private Vector3 currentCameraLookAtSpeed = Vector3.zero;

    /// <summary>
    /// Centre of the 512 by 1024 location grid; a Z of 0 is resolved to a kingdom by
    /// ShowLocationInternal.
    /// </summary>
    public Point TargetLocationPoint = new Point(256, 512, 0);

    /// <summary>
    /// Ground plane z = 0 that camera rays are intersected with to find visible and clicked map
    /// points.
    /// </summary>
    private Plane plane = new Plane(Vector3.forward, 0f);

    /// <summary>
    /// Viewport corners at indices 0 to 3 and the centre at index 4; CalcVisibleRect relies on this
    /// order.
    /// </summary>
    private readonly Vector2[] _viewPortPoints = new Vector2[]
    {
        new Vector2(1f, 0f),
        new Vector2(1f, 1f),
        new Vector2(0f, 0f),
        new Vector2(0f, 1f),
        new Vector2(0.5f, 0.5f)
    };

    /// <summary>
    /// Active blocks keyed by block coordinates; UpdateMap swaps in a new dictionary on each
    /// rebuild, so a reference taken from ActiveBlocks goes stale after a relayout.
    /// </summary>
    private Dictionary<Point, KingdomBlock> _activeBlocks = new Dictionary<Point, KingdomBlock>();
    /// <summary>
    /// Deactivated blocks ready for reuse, at most POOL_SIZE of them.
    /// </summary>
    private readonly Stack<KingdomBlock> _blocksPool = new Stack<KingdomBlock>();
    /// <summary>
    /// Blocks whose decor is refreshed on the next UpdateDecorVisibility pass.
    /// </summary>
    private HashSet<Point> _blocksToUpdateDecor = new HashSet<Point>();
    /// <summary>
    /// Enemy marches are keyed by their string id, user marches by int march id; both draw their
    /// views from _marchesPool.
    /// </summary>
    private readonly Dictionary<string, MarchView> _activeEnemyMarches = new Dictionary<string, MarchView>();
    private readonly Dictionary<int, MarchView> _activeMarches = new Dictionary<int, MarchView>();

    public event KingdomChangedDelegate KingdomChanged;
    public event PositionChangedDelegate PositionChanged;
    public event PositionChangedDelegate TutorialLocationShowed;

    public Dictionary<Point, KingdomBlock> ActiveBlocks
    {
        get { return _activeBlocks; }
    }

    public override bool HideClouds
    {
        get { return false; }
    }

    /// <summary>
    /// Creates the march pool and caches the scene objects by name that ChangeActiveState toggles,
    /// so it has to run before the view is first activated.
    /// </summary>
    public override void Init()
    {
        base.Init();
        Instance = this;
        // Panel events stay attached across activations; each handler checks that this view is the
        // current one.
        PanelManager.Instance.PanelOpened += PanelManager_PanelOpened;
        PanelManager.Instance.PanelWillChange += PanelManager_PanelWillChange;
        _inputController = FindObjectOfType<InputController_v2>();
        InitMarchesPool();

        shadow = GameObject.Find("OutDoorShadow");
        GameObject fogObject = GameObject.Find("OutDoorFogPanel");
        if (fogObject != null)
        {
            fogPanel = fogObject.GetComponent<UIPanel>();
        }
        if (fogPanel != null)
        {
            // Fog starts hidden at full alpha; ChangeActiveState shows it together with the view.
            fogPanel.gameObject.SetActive(false);
            fogPanel.alpha = 1f;
        }

        // Starts midway between the limits: with the defaults (16 - 8) / 2 + 8 = 12.
        CurrentZoom = (MaximumZoom - MinimumZoom) / 2f + MinimumZoom;
    }

    /// <summary>
    /// When a panel opens over the world view, UpdateUI and the location UI follow whether the
    /// scene is still visible.
    /// </summary>
    private void PanelManager_PanelOpened(DynamicControl control)
    {
        if (ViewSwitcher.Instance.CurrentView != this)
            return;

        UpdateUI = PanelManager.Instance.IsSceneVisible;
        LocationUIController.Panel.gameObject.SetActive(UpdateUI);
    }

    /// <summary>
    /// Reacts only when the scene is about to become visible, restoring the location UI that
    /// PanelManager_PanelOpened may have hidden.
    /// </summary>
    private void PanelManager_PanelWillChange(bool isSceneWillVisible)
    {
        if (!isSceneWillVisible || ViewSwitcher.Instance.CurrentView != this)
            return;

        LocationUIController.Panel.gameObject.SetActive(true);
        UpdateUI = true;
    }

    private void InitMarchesPool()
    {
        // Callbacks in order: reset a view (stop tracking, hide it), show it, create one under
        // MarchesContainer, destroy it.
        _marchesPool = new PoolHelper<MarchView>(
            mv =>
            {
                mv.Tracking = false;
                mv.gameObject.SetActive(false);
            },
            mv => mv.gameObject.SetActive(true),
            () => MarchView.Create(MarchesContainer),
            mv => Destroy(mv.gameObject),
            30);

        // With UnloadGlobalMap the pool is filled in SetActiveState instead, because
        // SetInactiveState empties it in that mode.
        if (!Core.Params.UnloadGlobalMap)
        {
            _marchesPool.Prepare(MARCH_POOL_SIZE);
        }
    }

    /// <summary>
    /// Any change to the user's march queue resyncs user march views without moving views that
    /// already exist.
    /// </summary>
    private void MarchManager_QueueChanged(UpdateTypes type, int cityId, List<int> marchIds)
    {
        RebuildUserMarches(false);
    }

    /// <summary>
    /// Writes one sector's locations into the block at (sector X, sector Y); ignored unless the
    /// sector belongs to the shown kingdom, the view is active and that block is currently laid
    /// out.
    /// </summary>
    private void OnSectorReceived(Data.WorldSectorData sectorData, HashSet<Point> missingLocations)
    {
        if (sectorData.KingdomId != CurrentKingdomId)
            return;
        if (!gameObject.activeSelf)
            return;

        List<Data.LocationData> locations = sectorData.Locations;
        if (!Core.Game.KingdomManager.KingdomsById.TryGetValue(sectorData.KingdomId, out _))
            return;

        Point blockPoint = new Point();
        blockPoint.X = sectorData.X;
        blockPoint.Y = sectorData.Y;

        KingdomBlock block;
        if (!_activeBlocks.TryGetValue(blockPoint, out block))
            return;

        for (int i = 0; i < locations.Count; i++)
        {
            Data.LocationData location = locations[i];
            // Local cell inside the block, 4 columns by 8 rows: location (9, 17) is cell (1, 1).
            Vector2 index = new Vector2(location.Point.X % 4, location.Point.Y % 8);
            // The demo location point shows DemoLocationData instead of the server data.
            if (KingdomManager.DemoLocationPoint == location.Point)
            {
                block.SetLocation(index, KingdomManager.DemoLocationData);
            }
            else
            {
                block.SetLocation(index, location);
            }
            QueueDecorUpdate(blockPoint, location.Point);
        }

        // Locations the sector no longer contains are removed from their cells.
        foreach (Point missing in missingLocations)
        {
            block.UnSetLocation(new Vector2(missing.X % 4, missing.Y % 8));
        }

        StartDecorUpdate();
    }

    /// <summary>
    /// Marks the block of a changed location for a decor refresh, plus neighbours beside its cell:
    /// columns 2 and 3 add the right block, columns 0 and 1 the left, rows 0 and 1 the block above
    /// and the matching upper diagonal. Example: location (9, 17) in block (2, 2), cell (1, 1),
    /// queues (2, 2), (1, 2), (1, 1) and (2, 1).
    /// </summary>
    private void QueueDecorUpdate(Point blockPoint, Point locationPoint)
    {
        int localX = locationPoint.X % 4;
        int localY = locationPoint.Y % 8;

        // Copies are stored because right and left are mutated after being added to the set.
        _blocksToUpdateDecor.Add(new Point(blockPoint));

        if (localX > 1)
        {
            Point right = new Point(blockPoint);
            right.X++;
            // Right neighbours stop below POOL_SIZE; left and upper neighbours stop at 0.
            if (right.X < POOL_SIZE)
                _blocksToUpdateDecor.Add(new Point(right));
            if (localY < 2)
            {
                right.Y--;
                if (right.Y >= 0)
                    _blocksToUpdateDecor.Add(new Point(right));
            }
        }

        if (localX < 2)
        {
            Point left = new Point(blockPoint);
            left.X--;
            if (left.X >= 0)
                _blocksToUpdateDecor.Add(new Point(left));
            if (localY < 2)
            {
                left.Y--;
                if (left.Y >= 0)
                    _blocksToUpdateDecor.Add(new Point(left));
            }
        }

        if (localY < 2)
        {
            Point upper = new Point(blockPoint);
            upper.Y--;
            if (upper.Y >= 0)
                _blocksToUpdateDecor.Add(new Point(upper));
        }
    }

    private void StartDecorUpdate()
    {
        if (_delayedDecorUpdate == null)
        {
            _delayedDecorUpdate = StartCoroutine(UpdateDecorVisibility());
        }
    }

    /// <summary>
    /// Waits one frame so all locations received in the same frame share one refresh per block;
    /// blocks that are no longer active are skipped.
    /// </summary>
    private IEnumerator UpdateDecorVisibility()
    {
        yield return null;

        foreach (Point point in _blocksToUpdateDecor)
        {
            KingdomBlock block = null;
            if (_activeBlocks.TryGetValue(point, out block))
            {
                block.UpdateDecorVisibility();
            }
        }

        _blocksToUpdateDecor.Clear();
        // Cleared so the next StartDecorUpdate can start a new pass.
        _delayedDecorUpdate = null;
    }

    /// <summary>
    /// Applies a single location update to block (X / 4, Y / 8), so (9, 17) lands in block (2, 2),
    /// cell (1, 1); a location of type None empties its cell.
    /// </summary>
    private void OnLocationReceived(Data.LocationData location)
    {
        if (!gameObject.activeSelf)
            return;

        Point locationPoint = location.Point;
        if (locationPoint.Z != CurrentKingdomId)
            return;

        Point blockPoint = new Point();
        if (!Core.Game.KingdomManager.KingdomsById.TryGetValue(locationPoint.Z, out _))
            return;

        blockPoint.X = locationPoint.X / 4;
        blockPoint.Y = locationPoint.Y / 8;

        KingdomBlock block;
        if (!_activeBlocks.TryGetValue(blockPoint, out block))
            return;

        Vector2 index = new Vector2(locationPoint.X % 4, locationPoint.Y % 8);
        if (location.Type != Braredex.Vikings.Server.API.Dictionary.LocationType.None)
        {
            block.SetLocation(index, location);
        }
        else
        {
            block.UnSetLocation(index);
        }

        QueueDecorUpdate(blockPoint, locationPoint);
        StartDecorUpdate();
    }

    /// <summary>
    /// Batch form of OnLocationReceived: entries for other kingdoms or for blocks not laid out are
    /// skipped, and a single decor pass covers the whole batch.
    /// </summary>
    private void OnLocationsReceived(Dictionary<Point, Data.LocationData> locations)
    {
        if (!gameObject.activeSelf)
            return;

        foreach (KeyValuePair<Point, Data.LocationData> pair in locations)
        {
            if (pair.Key.Z != CurrentKingdomId)
                continue;

            if (!Core.Game.KingdomManager.KingdomsById.TryGetValue(pair.Key.Z, out _))
                continue;

            Point blockPoint = new Point();
            blockPoint.X = pair.Key.X / 4;
            blockPoint.Y = pair.Key.Y / 8;

            KingdomBlock block;
            if (!_activeBlocks.TryGetValue(blockPoint, out block))
                continue;

            block.SetLocation(new Vector2(pair.Key.X % 4, pair.Key.Y % 8), pair.Value);
            QueueDecorUpdate(blockPoint, pair.Key);
        }

        StartDecorUpdate();
    }

    /// <summary>
    /// Called on activation: switches to a perspective camera with the configured angle and field
    /// of view and jumps to TargetLocationPoint, which ShowLocation may have set while the view was
    /// hidden.
    /// </summary>
    private void UpdateCameraSettings()
    {
        CameraHelper.Instance.SetOrthographic(false);
        CameraHelper.Instance.SetFieldOfView(FieldOfView);
        CameraHelper.Instance.SetAngle(CameraAngle);
        ShowLocationInternal(TargetLocationPoint);
    }

    /// <summary>
    /// Casts the five viewport points onto the ground plane, recomputes VisibleRect, and rebuilds
    /// blocks and march positions when the rect changed or force is set; a ray that misses the
    /// plane counts as the origin.
    /// </summary>
    private void UpdateCameraPoints(bool force = false)
    {
        Vector3[] corners = new Vector3[5];
        for (int i = 0; i < 5; i++)
        {
            Ray ray = Camera.main.ViewportPointToRay(_viewPortPoints[i]);
            Vector3 hitPoint = Vector3.zero;
            float distance;
            if (plane.Raycast(ray, out distance))
            {
                hitPoint = ray.GetPoint(distance);
            }
            corners[i] = hitPoint;
        }

        Rect previousRect = VisibleRect;
        CalcVisibleRect(corners);

        if (force
            || previousRect.xMin != VisibleRect.xMin
            || previousRect.xMax != VisibleRect.xMax
            || previousRect.yMin != VisibleRect.yMin
            || previousRect.yMax != VisibleRect.yMax)
        {
            UpdateMap();
            RebuildUserMarches(true);
            UpdateEnemyMarchesPosition();
            // Each rebuild restarts the 20-frame countdown, so fast scrolling subscribes only
            // after the movement settles.
            if (_subscribeCoroutine != null)
            {
                StopCoroutine(_subscribeCoroutine);
            }
            _subscribeCoroutine = StartCoroutine(Subscribe());
        }
    }

    /// <summary>
    /// After 20 quiet frames, subscribes to and requests from the server every active block whose
    /// kingdom is known, then clears enemy marches; blocks outside 0..127 were initialised with
    /// kingdom 0.
    /// </summary>
    private IEnumerator Subscribe()
    {
        for (int frame = 0; frame < 20; frame++)
        {
            yield return null;
        }

        List<Point> visiblePoints = new List<Point>();
        foreach (KeyValuePair<Point, KingdomBlock> block in _activeBlocks)
        {
            if (!Core.Game.KingdomManager.KingdomsById.ContainsKey(block.Value.KingdomId))
                continue;

            visiblePoints.Add(new Point(block.Value.SX, block.Value.SY, block.Value.KingdomId));
        }

        Core.Game.KingdomManager.SubscribeSectors(visiblePoints);
        Core.Game.KingdomManager.RequestKingdomSectorsFromServer(visiblePoints);
        Core.Game.MarchManager.ClearEnemyMarches();
        _subscribeCoroutine = null;
    }

    /// <summary>
    /// Turns the hit points into block offsets relative to the centre hit rect[4]; each bound is
    /// the centre minus the opposite extreme. Example: centre x 0 and corner x from -1.3 to 1.7
    /// give xMin = floor(0 - 1.7) = -2 and xMax = ceil(0 + 1.3) = 2.
    /// </summary>
    private void CalcVisibleRect(Vector3[] rect)
    {
        float minX = Mathf.Min(rect[0].x, rect[1].x, rect[2].x, rect[3].x);
        float maxX = Mathf.Max(rect[0].x, rect[1].x, rect[2].x, rect[3].x);
        float minY = Mathf.Min(rect[0].y, rect[1].y, rect[2].y, rect[3].y);
        float maxY = Mathf.Max(rect[0].y, rect[1].y, rect[2].y, rect[3].y);

        VisibleRect.xMin = Mathf.FloorToInt(rect[4].x - maxX);
        VisibleRect.xMax = Mathf.CeilToInt(rect[4].x - minX);
        VisibleRect.yMin = Mathf.FloorToInt(rect[4].y - maxY);
        VisibleRect.yMax = Mathf.CeilToInt(rect[4].y - minY);
    }

    /// <summary>
    /// Rebuilds the block layout for VisibleRect: blocks still visible stay, blocks that left the
    /// view are reused at new positions or else pooled or destroyed, and in-range new blocks are
    /// requested from the sector cache.
    /// </summary>
    private void UpdateMap()
    {
        if (BlockTransform == null)
            return;
        if (KingdomBlockPrefab == null)
            return;

        Dictionary<Point, KingdomBlock> blocksToMove = new Dictionary<Point, KingdomBlock>();
        List<Point> points = new List<Point>();
        List<Vector2> xy = new List<Vector2>();
        CheckExsistingsBlocks(blocksToMove, points, xy);

        // What remains in _activeBlocks after CheckExsistingsBlocks is out of view; those blocks
        // are the first reuse candidates.
        List<KingdomBlock> blocksToCache = new List<KingdomBlock>(_activeBlocks.Values);
        List<Point> blocksToRequest = new List<Point>();
        // A fresh dictionary, refilled by CreateMissingBlocks with exactly the visible points.
        _activeBlocks = new Dictionary<Point, KingdomBlock>();
        CreateMissingBlocks(blocksToCache, blocksToMove, blocksToRequest, points, xy);

        // Blocks left over after reuse are hidden into the pool up to POOL_SIZE; the rest are
        // destroyed.
        for (int i = 0; i < blocksToCache.Count; i++)
        {
            if (_blocksPool.Count < POOL_SIZE)
            {
                blocksToCache[i].gameObject.SetActive(false);
                _blocksPool.Push(blocksToCache[i]);
            }
            else
            {
                Destroy(blocksToCache[i].gameObject);
            }
        }

        if (blocksToRequest.Count > 0)
        {
            Core.Game.KingdomManager.RequestKingdomSectorsFromCache(blocksToRequest);
        }

        // Unloading unused assets is deferred by 5 seconds through Helper.Wait under the name
        // "UnloadMapAssets".
        Helper.Wait(5f, Core.UnloadUnusedAssets, "UnloadMapAssets");
    }

    /// <summary>
    /// Syncs march views with the user's cities: each march other than Stationed and None gets a
    /// view placed at its kingdom's offset from CurrentKingdom and re-initialised with current
    /// data, and views of marches that are gone return to the pool. Does nothing without a user.
    /// </summary>
    private void RebuildUserMarches(bool reposition)
    {
        if (Core.Game.User == null)
            return;

        // Starts with every active id; ids met below are removed, leaving only the stale ones.
        HashSet<int> marchesToRemove = new HashSet<int>(_activeMarches.Keys);

        foreach (KeyValuePair<int, CityData> city in Core.Game.User.Cities)
        {
            foreach (KeyValuePair<int, Data.MarchData> march in city.Value.March)
            {
                if (march.Value.Type == Braredex.Vikings.Server.API.MarchType.Stationed
                    || march.Value.Type == Braredex.Vikings.Server.API.MarchType.None)
                    continue;

                marchesToRemove.Remove(march.Key);

                MarchView view = null;
                if (!_activeMarches.TryGetValue(march.Key, out view))
                {
                    view = _marchesPool.Pop();
                    Point kingdomPoint = Core.Game.KingdomManager.KingdomsById[march.Value.Location.Point.Z].Point;
                    view.transform.localScale = Vector3.one;
                    // Views sit 512 units per kingdom step from the current kingdom: a march in
                    // kingdom (3, 1) seen from (2, 1) goes to (512, 0).
                    view.transform.localPosition = new Vector3((kingdomPoint.X - CurrentKingdom.X) * 512f, (kingdomPoint.Y - CurrentKingdom.Y) * 512f);
                    _activeMarches.Add(march.Key, view);
                }
                else if (reposition)
                {
                    // Existing views move only when reposition is set, as UpdateCameraPoints does
                    // on every rebuild.
                    Point kingdomPoint = Core.Game.KingdomManager.KingdomsById[march.Value.Location.Point.Z].Point;
                    view.transform.localPosition = new Vector3((kingdomPoint.X - CurrentKingdom.X) * 512f, (kingdomPoint.Y - CurrentKingdom.Y) * 512f);
                }

                view.Init(march.Value.GetViewData());
            }
        }

        // The container follows the integer part of Offset with x negated: Offset (25.125, 25.5)
        // puts it at (-25, 25).
        if (MarchesContainer != null)
        {
            Vector3 containerPosition = Offset;
            containerPosition.x = Mathf.Ceil(-containerPosition.x);
            containerPosition.y = Mathf.Floor(containerPosition.y);
            MarchesContainer.transform.localPosition = containerPosition;
        }

        foreach (int marchId in marchesToRemove)
        {
            MarchView view = null;
            if (_activeMarches.TryGetValue(marchId, out view))
            {
                _activeMarches.Remove(marchId);
                _marchesPool.Push(view);
            }
        }
    }

    /// <summary>
    /// For each visible point, takes in order the block already there, an out-of-view block (still
    /// active, so no SetActive), a pooled block (reactivated), or a new prefab instance under
    /// BlockTransform; then places it at (x, -y).
    /// </summary>
    private void CreateMissingBlocks(List<KingdomBlock> blocksToCache, Dictionary<Point, KingdomBlock> blocksToMove, List<Point> blocksToRequest, List<Point> points, List<Vector2> xy)
    {
        for (int i = 0; i < points.Count; i++)
        {
            Point point = points[i];
            bool fromPool = false;
            KingdomBlock block;

            if (!blocksToMove.TryGetValue(point, out block))
            {
                if (blocksToCache.Count > 0)
                {
                    block = blocksToCache[0];
                    blocksToCache.RemoveAt(0);
                    block.Clear();
                }
                else if (_blocksPool.Count > 0)
                {
                    block = _blocksPool.Pop();
                    block.Clear();
                    fromPool = true;
                }
                else
                {
                    GameObject blockObject = Instantiate(KingdomBlockPrefab);
                    block = blockObject.GetComponent<KingdomBlock>();
                    blockObject.transform.SetParent(BlockTransform);
                }

                // Points outside 0 to 127 get a filler block with kingdom 0 and no skin, and are
                // not requested.
                if (point.X < 0 || point.X > 127 || point.Y < 0 || point.Y > 127)
                {
                    block.Init(point.X, point.Y, 0, null);
                }
                else
                {
                    block.Init(point.X, point.Y, CurrentKingdomId, CurrentKingdomSkin);
                    // Only in-range blocks are queued for the sector cache request in UpdateMap.
                    blocksToRequest.Add(new Point(point.X, point.Y, CurrentKingdomId));
                }
            }

            block.transform.localPosition = new Vector3(xy[i].x, -xy[i].y, 0f);
            if (fromPool)
            {
                block.gameObject.SetActive(true);
            }
            _activeBlocks.Add(point, block);
        }
    }

    /// <summary>
    /// Walks VisibleRect inclusively and adds the integer part of Offset to turn each offset into
    /// an absolute block point, moving blocks already shown there into blocksToMove. points and xy
    /// are filled in parallel, one entry per visible cell; xMin -2, xMax 2 and Offset.x 25.4 give
    /// columns 23 to 27.
    /// </summary>
    private void CheckExsistingsBlocks(Dictionary<Point, KingdomBlock> blocksToMove, List<Point> points, List<Vector2> xy)
    {
        for (float x = VisibleRect.xMin; x <= VisibleRect.xMax; x++)
        {
            for (float y = VisibleRect.yMin; y <= VisibleRect.yMax; y++)
            {
                Point point = new Point();
                point.X = Mathf.RoundToInt(x) + Mathf.FloorToInt(Offset.x);
                point.Y = Mathf.RoundToInt(y) + Mathf.FloorToInt(Offset.y);

                KingdomBlock block;
                if (_activeBlocks.TryGetValue(point, out block))
                {
                    blocksToMove.Add(point, block);
                    _activeBlocks.Remove(point);
                }

                points.Add(point);
                xy.Add(new Vector2(x, y));
            }
        }
    }

    /// <summary>
    /// Eases Offset towards marchOffset / 4 with y negated; the tutorial passes x with the
    /// half-column shift and y as -Y / 2, giving (X / 4, Y / 8) as in ShowLocationCoroutine. p only
    /// selects and checks the kingdom, Z 0 meaning the user's current city kingdom, and time is the
    /// SmoothDamp smoothing time.
    /// </summary>
    public void LookAtPoint(Point p, Vector3 marchOffset, float time)
    {
        if (this == null || !gameObject.activeSelf)
            return;

        if (p.Z == 0)
        {
            p.Z = Core.Game.User.CurrentCity.KingdomId;
        }
        if (!Core.Game.KingdomManager.KingdomsById.TryGetValue(p.Z, out _))
            return;

        Vector3 target = new Vector3(marchOffset.x / 4f, -marchOffset.y / 4f);
        Vector3 newOffset = Vector3.SmoothDamp(Offset, target, ref currentCameraLookAtSpeed, time);

        // Offset is clamped to 0..128 on both axes, the same as for scrolling.
        if (newOffset.x < 0f)
            newOffset.x = 0f;
        else if (newOffset.x > 128f)
            newOffset.x = 128f;

        if (newOffset.y < 0f)
            newOffset.y = 0f;
        else if (newOffset.y > 128f)
            newOffset.y = 128f;

        // Called before Offset changes, since it compares against the old value.
        CheckPositionChanged(newOffset);

        // Blocks need a new layout only when the integer part of Offset changes; otherwise only
        // the camera moves.
        if (Mathf.FloorToInt(Offset.x) != Mathf.FloorToInt(newOffset.x) || Mathf.FloorToInt(Offset.y) != Mathf.FloorToInt(newOffset.y))
        {
            Offset = newOffset;
            UpdateCameraPoints(true);
        }
        else
        {
            Offset = newOffset;
        }

        // The camera keeps only the fractional part, with y negated to match blocks placed at -y:
        // Offset (25.125, 25.25) gives camera (0.125, -0.25).
        Vector3 cameraPosition = Offset;
        cameraPosition.x %= 1f;
        cameraPosition.y %= 1f;
        cameraPosition.y = -cameraPosition.y;
        CameraHelper.Instance.SetPosition(cameraPosition);
    }

    /// <summary>
    /// Starting a new pan stops one that is already running.
    /// </summary>
    public void ShowLocationTutorial(Point start, Point end)
    {
        if (currentTutorialCoroutine != null)
        {
            StopCoroutine(currentTutorialCoroutine);
        }
        currentTutorialCoroutine = StartCoroutine(ShowLocationTutorialCoroutine(start, end));
    }

    /// <summary>
    /// Waits a frame and then 2 seconds, pans towards end each frame until Offset is within 0.025
    /// of the target, then snaps there with ShowLocationInternal and raises TutorialLocationShowed.
    /// Example end (100, 200): even row, so x 100.5 and y -100, target offset (25.125, 25).
    /// </summary>
    private IEnumerator ShowLocationTutorialCoroutine(Point start, Point end)
    {
        yield return null;

        Vector3 endPosition = end.Vector2();
        endPosition.y = -endPosition.y / 2f;
        if (end.Y % 2 == 0)
        {
            endPosition.x += 0.5f;
        }

        Vector3 targetOffset = new Vector3(endPosition.x / 4f, -endPosition.y / 4f);
        bool stop = false;

        yield return new WaitForSeconds(2f);

        // One more LookAtPoint runs in the iteration where the distance check passes, before the
        // loop exits.
        while (!stop)
        {
            float magnitude = (targetOffset - Offset).magnitude;
            if (magnitude < 0.025f)
            {
                stop = true;
            }
            LookAtPoint(start, endPosition, 2f);
            yield return null;
        }

        // Cleared before ShowLocationInternal so zoom and scroll work again.
        currentTutorialCoroutine = null;
        ShowLocationInternal(end);

        if (TutorialLocationShowed != null)
        {
            TutorialLocationShowed(end);
        }
    }

    /// <summary>
    /// Returns a location's position in block units relative to Offset, or zero for another
    /// kingdom; even rows shift half a column. Example: Offset (25.125, 25) and point (104, 200)
    /// give (26.125, 25) - (25.125, 25) = (1, 0).
    /// </summary>
    public Vector2 GetCoords(Point p)
    {
        if (p.Z != CurrentKingdomId)
            return Vector2.zero;

        Vector2 coords = new Vector2(p.X, p.Y);
        if (p.Y % 2 == 0)
        {
            coords.x += 0.5f;
        }
        return new Vector3 { x = coords.x / 4f, y = coords.y / 8f } - Offset;
    }

    /// <summary>
    /// In the world view it jumps at once; otherwise it stores the point, which SetActiveState
    /// reaches through UpdateCameraSettings when this view is next activated, and switches the GUI
    /// location.
    /// </summary>
    public static void ShowLocation(Point point)
    {
        if (Core.GuiManager.CurrentLocation == GUILocationType.World)
        {
            Instance.ShowLocationInternal(point);
        }
        else
        {
            Instance.TargetLocationPoint = point;
            Core.GuiManager.ChangeLocation(GUILocationType.World);
        }
    }

    /// <summary>
    /// Resolves the target and starts ShowLocationCoroutine; does nothing while inactive, because a
    /// coroutine can't start on an inactive object.
    /// </summary>
    private void ShowLocationInternal(Point p)
    {
        if (!gameObject.activeInHierarchy)
            return;

        // A null point means the user's current city.
        TargetLocationPoint = p != null ? p : Core.Game.User.CurrentCity.Point;

        // Z -1 means the user's city kingdom; Z 0 means the kingdom already shown, or the city's
        // kingdom if none has been shown yet.
        if (TargetLocationPoint.Z == -1)
        {
            TargetLocationPoint.Z = Core.Game.User.CurrentCity.KingdomId;
        }
        if (TargetLocationPoint.Z == 0)
        {
            TargetLocationPoint.Z = CurrentKingdomId > 0 ? CurrentKingdomId : Core.Game.User.CurrentCity.KingdomId;
        }

        // The shadow is shown only while viewing a kingdom other than that of the user's current
        // city.
        if (shadow != null)
        {
            shadow.SetActive(TargetLocationPoint.Z != Core.Game.User.CurrentCity.KingdomId);
        }

        StartCoroutine(ShowLocationCoroutine());
    }

    /// <summary>
    /// Switches kingdom when needed, places Offset and the camera on TargetLocationPoint, then
    /// steps ChangeScreenState through 1, 2 and back to 0 with its waits.
    /// </summary>
    private IEnumerator ShowLocationCoroutine()
    {
        // Also taken while a screen transition is running, so the kingdom data is refreshed within
        // it.
        if (TargetLocationPoint.Z != CurrentKingdomId || Ngui.gui.Common.ChangeScreenState > 0)
        {
            CurrentKingdomId = TargetLocationPoint.Z;
            CurrentKingdom = Core.Game.KingdomManager.KingdomsById[CurrentKingdomId].Point;

            if (KingdomChanged != null)
            {
                KingdomChanged(CurrentKingdomId);
            }

            // Starts the transition and waits 0.8 s only if none is running yet.
            if (Ngui.gui.Common.ChangeScreenState == 0)
            {
                Ngui.gui.Common.ChangeScreenState = 1;
                yield return new WaitForSeconds(0.8f);
            }

            // Preloading is stepped from here so nested enumerators yield through this coroutine;
            // the skin is read only after it finishes.
            IEnumerator preload = Helper.EnumerateRecursively(KingdomHelper.PreloadResources());
            while (preload.MoveNext())
            {
                yield return preload.Current;
            }

            CurrentKingdomSkin = KingdomHelper.GetKingdom(CurrentKingdomId);
        }

        // Clamped to the 512 by 1024 location grid.
        if (TargetLocationPoint.X < 0)
            TargetLocationPoint.X = 0;
        else if (TargetLocationPoint.X > 511)
            TargetLocationPoint.X = 511;

        if (TargetLocationPoint.Y < 0)
            TargetLocationPoint.Y = 0;
        else if (TargetLocationPoint.Y > 1023)
            TargetLocationPoint.Y = 1023;

        Vector2 target = new Vector2(TargetLocationPoint.X, TargetLocationPoint.Y);
        // Even rows sit half a column to the right, as in GetCoords and the tutorial pan.
        if (TargetLocationPoint.Y % 2 == 0)
        {
            target.x += 0.5f;
        }

        // Example: (100, 200) gives target x 100.5, Offset (25.125, 25) and camera position
        // (0.125, 0), the fractional part of Offset with y negated.
        Offset.x = target.x / 4f;
        Offset.y = target.y / 8f;

        Vector2 offsetDelta = new Vector2(target.x % 4f / 4f, -(target.y % 8f) / 8f);
        CameraHelper.Instance.SetPosition(offsetDelta);

        if (PositionChanged != null)
        {
            PositionChanged(TargetLocationPoint);
        }

        // Forced, because Offset jumped without passing through CheckPositionChanged or the rect
        // comparison.
        UpdateCameraPoints(true);

        // Finishes a transition: after 0.2 s state 2, after another 0.7 s back to 0.
        if (Ngui.gui.Common.ChangeScreenState > 0)
        {
            yield return new WaitForSeconds(0.2f);
            Ngui.gui.Common.ChangeScreenState = 2;
            yield return new WaitForSeconds(0.7f);
            Ngui.gui.Common.ChangeScreenState = 0;
        }
    }

    /// <summary>
    /// A physics hit on a march view toggles its tracking and turns tracking off on the other user
    /// marches. Otherwise the ground hit is turned into a block and a cell of its 4 by 8 diamond
    /// grid, and the first location in that cell gets OnClick.
    /// </summary>
    private void InputControllerClickEvent(Vector3 position)
    {
        currentCameraLookAtSpeed = Vector3.zero;

        Ray ray = Camera.main.ScreenPointToRay(position);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit) && hit.rigidbody != null)
        {
            MarchView clickedMarch = hit.rigidbody.GetComponent<MarchView>();
            if (clickedMarch != null)
            {
                foreach (KeyValuePair<int, MarchView> march in _activeMarches)
                {
                    if (march.Value != clickedMarch)
                    {
                        march.Value.Tracking = false;
                    }
                }
                clickedMarch.Tracking = !clickedMarch.Tracking;
                return;
            }
        }

        float distance = 0f;
        if (!plane.Raycast(ray, out distance))
            return;

        Vector3 hitPoint = ray.GetPoint(distance);
        // Negated so y grows downwards like block rows laid out at -y.
        hitPoint.y = -hitPoint.y;

        // The position within the block, scaled to 0..8 on each axis.
        Vector3 blockPosition = hitPoint;
        float localX = blockPosition.x - Mathf.Floor(blockPosition.x);
        float localY = blockPosition.y - Mathf.Floor(blockPosition.y);
        localX *= 8f;
        localY *= 8f;

        // A 45 degree rotation divided by the square root of 2, i.e. ((lx + ly) / 2, (lx - ly) /
        // 2), floored onto the diamond axes. Example: lx 3.2 and ly 1.6 give (2.4, 0.8), floored
        // to (2, 0).
        Vector2 rotated = Vector2.zero;
        rotated.x = 0.70710677f * localX + 0.70710677f * localY;
        rotated.y = 0.70710677f * localX - 0.70710677f * localY;
        rotated /= 1.414214f;
        rotated.x = Mathf.Floor(rotated.x);
        rotated.y = Mathf.Floor(rotated.y);

        // Back to cell indices, with odd rows adding half a column: from (2, 0) the row is 2 and
        // the column floor(0 + 1) = 1, so cell (1, 2).
        Vector2 cell = Vector2.zero;
        cell.y = Mathf.Floor(rotated.x - rotated.y);
        cell.x = Mathf.Floor(rotated.y / 2f + rotated.x / 2f + ((int)cell.y % 2 == 1 ? 0.5f : 0f));

        // Column 4 or row 8 belongs to the next block, as cell 0 there.
        if (cell.x >= 4f)
        {
            cell.x = 0f;
            blockPosition.x++;
        }

        blockPosition.x += Mathf.Floor(Offset.x);
        blockPosition.y += Mathf.Floor(Offset.y);

        if (cell.y >= 8f)
        {
            cell.y = 0f;
            blockPosition.y++;
        }

        // Clicks outside blocks 0..128 are ignored.
        if (blockPosition.x < 0f || blockPosition.x > 128f || blockPosition.y < 0f || blockPosition.y > 128f)
            return;

        Point blockPoint = new Point(Mathf.FloorToInt(blockPosition.x), Mathf.FloorToInt(blockPosition.y), 0);
        KingdomBlock block = null;
        _activeBlocks.TryGetValue(blockPoint, out block);
        if (block == null)
            return;

        // Config entries match by cell index; empty cells are skipped and only the first match is
        // clicked.
        for (int i = 0; i < block.Config.Count; i++)
        {
            if (block.Config[i].Index != cell || block.Config[i].Location == null)
                continue;

            block.Config[i].Location.OnClick();
            break;
        }
    }

    /// <summary>
    /// Zoom is multiplicative: from 12 with delta 1.5 it would be 18, clamped to 16. The layout is
    /// rebuilt only if the visible rect actually changes.
    /// </summary>
    private void InputControllerZoomEvent(float delta)
    {
        if (currentTutorialCoroutine != null)
            return;

        float previousZoom = CurrentZoom;
        CurrentZoom = Mathf.Clamp(CurrentZoom * delta, MinimumZoom, MaximumZoom);
        if (CurrentZoom != previousZoom)
        {
            CameraHelper.Instance.CameraDistance = CurrentZoom;
            UpdateCameraPoints(false);
        }
    }

    /// <summary>
    /// The helper grid is visible only while a drag is in progress.
    /// </summary>
    private void InputControllerDragEndEvent()
    {
        Grid.Hide(false);
    }

    private void InputControllerDragStartEvent()
    {
        Grid.Show();
    }

    /// <summary>
    /// Scroll deltas are in block units, x subtracted and y added. Ignored during a tutorial pan or
    /// while any user or enemy march is tracked; otherwise the same clamp, event, relayout and
    /// camera steps as LookAtPoint.
    /// </summary>
    private void InputControllerScrollEvent(Vector3 delta)
    {
        if (currentTutorialCoroutine != null)
            return;

        foreach (KeyValuePair<int, MarchView> march in _activeMarches)
        {
            if (march.Value.Tracking)
                return;
        }
        foreach (KeyValuePair<string, MarchView> march in _activeEnemyMarches)
        {
            if (march.Value.Tracking)
                return;
        }

        Vector3 newOffset = Offset;
        newOffset.x -= delta.x;
        newOffset.y += delta.y;

        if (newOffset.x < 0f)
            newOffset.x = 0f;
        else if (newOffset.x > 128f)
            newOffset.x = 128f;

        if (newOffset.y < 0f)
            newOffset.y = 0f;
        else if (newOffset.y > 128f)
            newOffset.y = 128f;

        CheckPositionChanged(newOffset);

        // A relayout is needed only when the integer part changes; the assignment after the block
        // covers both cases.
        if (Mathf.FloorToInt(Offset.x) != Mathf.FloorToInt(newOffset.x) || Mathf.FloorToInt(Offset.y) != Mathf.FloorToInt(newOffset.y))
        {
            Offset = newOffset;
            UpdateCameraPoints(true);
        }
        Offset = newOffset;

        Vector3 cameraPosition = Offset;
        cameraPosition.x %= 1f;
        cameraPosition.y %= 1f;
        cameraPosition.y = -cameraPosition.y;
        CameraHelper.Instance.SetPosition(cameraPosition);
    }

    /// <summary>
    /// Raises PositionChanged when the whole location index under the view centre changes, scaling
    /// Offset back by 4 and 8. Example: Offset.x 25.1 to 25.3 moves from 100.4 to 101.2, so column
    /// 100 becomes 101 and the event fires with Z 0.
    /// </summary>
    private void CheckPositionChanged(Vector3 newOffset)
    {
        Vector3 oldPosition = Offset;
        Vector3 newPosition = newOffset;
        oldPosition.x *= 4f;
        newPosition.x *= 4f;
        oldPosition.y *= 8f;
        newPosition.y *= 8f;

        if (Mathf.FloorToInt(oldPosition.x) != Mathf.FloorToInt(newPosition.x) || Mathf.FloorToInt(oldPosition.y) != Mathf.FloorToInt(newPosition.y))
        {
            if (PositionChanged != null)
            {
                PositionChanged(new Point(Mathf.FloorToInt(newPosition.x), Mathf.FloorToInt(newPosition.y), 0));
            }
        }
    }

    /// <summary>
    /// Add replaces the whole enemy set, Update re-initialises only views already shown, Remove
    /// returns views to the pool.
    /// </summary>
    private void MarchManager_EnemyMarchesChanged(UpdateTypes type, List<Data.EnemyMarchData> data)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                RebuildEnemyMarches(data);
                break;
            case UpdateTypes.Update:
                foreach (Data.EnemyMarchData march in data)
                {
                    MarchView view = null;
                    if (_activeEnemyMarches.TryGetValue(march.Id, out view))
                    {
                        view.Init(march.GetViewData());
                    }
                }
                break;
            case UpdateTypes.Remove:
                foreach (Data.EnemyMarchData march in data)
                {
                    MarchView view = null;
                    if (_activeEnemyMarches.TryGetValue(march.Id, out view))
                    {
                        _marchesPool.Push(view);
                        _activeEnemyMarches.Remove(march.Id);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Re-places enemy views by kingdom offset after a relayout, with the same 512-unit rule as
    /// user marches.
    /// </summary>
    private void UpdateEnemyMarchesPosition()
    {
        foreach (KeyValuePair<string, MarchView> march in _activeEnemyMarches)
        {
            Point kingdomPoint = Core.Game.KingdomManager.KingdomsById[march.Value.marchData.KingdomId].Point;
            march.Value.transform.localPosition = new Vector3((kingdomPoint.X - CurrentKingdom.X) * 512f, (kingdomPoint.Y - CurrentKingdom.Y) * 512f);
        }
    }

    /// <summary>
    /// Drops views of marches absent from data, then creates or refreshes a view per march. Without
    /// a watchtower of level 3 or more, attack marches ending on one of the user's city points get
    /// no view; other attacks and other march types are shown.
    /// </summary>
    private void RebuildEnemyMarches(List<Data.EnemyMarchData> data)
    {
        HashSet<string> marchesToRemove = new HashSet<string>(_activeEnemyMarches.Keys);
        foreach (Data.EnemyMarchData march in data)
        {
            marchesToRemove.Remove(march.Id);
        }
        foreach (string marchId in marchesToRemove)
        {
            _marchesPool.Push(_activeEnemyMarches[marchId]);
            _activeEnemyMarches.Remove(marchId);
        }

        Data.BuildingData watchtower = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Watchtower, 0);
        bool watchtowerReady = watchtower != null && !(watchtower.Level < 3);

        foreach (Data.EnemyMarchData march in data)
        {
            if (!watchtowerReady && march.Type == Braredex.Vikings.Server.API.MarchType.Attack)
            {
                bool targetsOtherPoint = true;
                foreach (KeyValuePair<int, CityData> city in Core.Game.User.Cities)
                {
                    if (city.Value.Point == march.EndPoint)
                    {
                        targetsOtherPoint = false;
                        break;
                    }
                }
                if (!targetsOtherPoint)
                    continue;
            }

            MarchView view = null;
            if (!_activeEnemyMarches.TryGetValue(march.Id, out view))
            {
                view = _marchesPool.Pop();
                Point kingdomPoint = Core.Game.KingdomManager.KingdomsById[march.KingdomId].Point;
                view.transform.localScale = Vector3.one;
                view.transform.localPosition = new Vector3((kingdomPoint.X - CurrentKingdom.X) * 512f, (kingdomPoint.Y - CurrentKingdom.Y) * 512f);
                _activeEnemyMarches.Add(march.Id, view);
            }
            view.Init(march.GetViewData());
        }
    }

    /// <summary>
    /// After a city relocation, shows the new point if the view still exists and is active.
    /// </summary>
    private void City_CityPositionChanged(int cityId, Point point)
    {
        if (this == null || !gameObject.activeSelf)
            return;

        ShowLocationInternal(point);
    }

    /// <summary>
    /// Hands over a finished skin at once; otherwise queues the sender under the path and starts a
    /// load unless one is already running, and ProcessSkin later calls back every waiter.
    /// </summary>
    public void RequestSkin(KingdomLocation sender, string path)
    {
        PreparedSkinInfo prepared = null;
        if (preparedSkins.TryGetValue(path, out prepared))
        {
            sender.SkinLoadedCallback(prepared.SkinObject, prepared.ModelPath);
            return;
        }

        string key = string.Copy(path);
        List<KingdomLocation> waiters = null;
        if (!skinWaiters.TryGetValue(key, out waiters))
        {
            waiters = new List<KingdomLocation>();
            skinWaiters.Add(key, waiters);
        }
        waiters.Add(sender);

        if (!loadingSkins.Contains(key))
        {
            LoadSkin(key);
        }
    }

    /// <summary>
    /// Marks the path as loading and requests it from the prefab bundle. The callback stops if the
    /// view was destroyed; if the view is inactive it clears the mark and unloads the asset unless
    /// the game is closing, leaving waiters queued; a null result falls back to a prefab from
    /// Resources.
    /// </summary>
    private void LoadSkin(string path)
    {
        loadingSkins.Add(path);
        Bundles.Prefabs.Load(new LoadWaiter<GameObject>
        {
            sender = this,
            Callback = go =>
            {
                if (this == null)
                    return;

                if (!gameObject.activeSelf)
                {
                    loadingSkins.Remove(path);
                    if (!Game.ClosingGame)
                    {
                        Bundles.Prefabs.UnloadAsset(path, false);
                    }
                    return;
                }

                if (go == null)
                {
                    go = Resources.Load<GameObject>("ViewPrefabs/GlobalMap/red_cube");
                }

                ProcessSkin(go, path);
                loadingSkins.Remove(path);
            }
        }, path, false, 1);
    }

    /// <summary>
    /// Replaces the material on the root renderer and on the first child with "shadow" in its name,
    /// case-insensitive, with new copies, the shadow's at render queue 1500; then caches the skin
    /// and notifies and empties the waiter list for the path.
    /// </summary>
    private static void ProcessSkin(GameObject go, string path)
    {
        List<Object> tempObjects = new List<Object>();
        Transform root = go.transform;
        // TempObjects keeps the created materials with the skin; an entry is null when no material
        // was made.
        tempObjects.Add(RefreshMaterialOnGO(go, -1));

        Transform shadowTransform = null;
        for (int i = 0; i < root.childCount; i++)
        {
            Transform child = root.GetChild(i);
            if (!child.name.ToLower().Contains("shadow"))
                continue;

            shadowTransform = child;
            break;
        }

        if (shadowTransform != null)
        {
            tempObjects.Add(RefreshMaterialOnGO(shadowTransform.gameObject, 1500));
        }

        PreparedSkinInfo info = new PreparedSkinInfo();
        info.SkinObject = go;
        info.ModelPath = path;
        info.TempObjects = tempObjects;
        preparedSkins.Add(path, info);

        List<KingdomLocation> waiters = null;
        if (skinWaiters.TryGetValue(path, out waiters))
        {
            foreach (KingdomLocation waiter in waiters)
            {
                // Waiters may have been destroyed during the load; Unity's null check skips them.
                if (waiter != null)
                {
                    waiter.SkinLoadedCallback(go, path);
                }
            }
            waiters.Clear();
        }
    }

    /// <summary>
    /// Builds a new material from the shader found by the same name, copies the old properties into
    /// it, assigns it as sharedMaterial and returns it. Returns null without a renderer or
    /// material, and logs and returns null when Shader.Find fails; a renderQueue of 0 or less keeps
    /// the copied queue.
    /// </summary>
    private static Material RefreshMaterialOnGO(GameObject go, int renderQueue)
    {
        if (go != null && go.GetComponent<Renderer>() != null && go.GetComponent<Renderer>().sharedMaterial != null)
        {
            Shader originalShader = go.GetComponent<Renderer>().sharedMaterial.shader;
            Shader shader = Shader.Find(originalShader.name);
            if (shader == null)
            {
                Core.LogError("Missing shader " + originalShader.name + " on game object: " + go.name);
                return null;
            }

            Material material = new Material(shader);
            material.CopyPropertiesFromMaterial(go.GetComponent<Renderer>().sharedMaterial);
            if (renderQueue > 0)
            {
                material.renderQueue = renderQueue;
            }
            go.GetComponent<Renderer>().sharedMaterial = material;
            return material;
        }
        return null;
    }

    /// <summary>
    /// The tutorial field is cleared on every call; the rest runs only on a real state change.
    /// Deactivating unsubscribes sectors first, then disables the object, which also stops its
    /// coroutines.
    /// </summary>
    public override void ChangeActiveState(bool activate)
    {
        currentTutorialCoroutine = null;
        if (Active == activate)
            return;

        Active = activate;
        if (!Active)
        {
            Core.Game.KingdomManager.UnSubscribeSectors();
        }

        gameObject.SetActive(activate);

        // The shadow is hidden here in both directions; ShowLocationInternal turns it back on for
        // foreign kingdoms.
        if (shadow != null)
        {
            shadow.SetActive(false);
        }
        if (fogPanel != null)
        {
            fogPanel.gameObject.SetActive(Active);
        }
        if (LightObject != null)
        {
            LightObject.gameObject.SetActive(Active);
        }

        if (Active)
        {
            SetActiveState();
        }
        else
        {
            SetInactiveState();
        }
    }

    /// <summary>
    /// Puts the camera at the centre block's origin at the current zoom and attaches the handlers
    /// that SetInactiveState detaches, so repeated activations don't stack subscriptions; ends by
    /// jumping to TargetLocationPoint.
    /// </summary>
    private void SetActiveState()
    {
        if (Core.Params.UnloadGlobalMap)
        {
            _marchesPool.Prepare(MARCH_POOL_SIZE);
        }

        CameraHelper.Instance.SetPosition(Vector2.zero);
        CameraHelper.Instance.CameraDistance = CurrentZoom;

        if (_inputController != null)
        {
            _inputController.ScrollEvent += InputControllerScrollEvent;
            _inputController.ZoomEvent += InputControllerZoomEvent;
            _inputController.ClickEvent += InputControllerClickEvent;
            _inputController.DragStartEvent += InputControllerDragStartEvent;
            _inputController.DragEndEvent += InputControllerDragEndEvent;
        }

        Core.Server.City.CityPositionChanged += City_CityPositionChanged;
        Core.Game.KingdomManager.LocationsReceived += OnLocationsReceived;
        Core.Game.KingdomManager.LocationReceived += OnLocationReceived;
        Core.Game.KingdomManager.SectorReceived += OnSectorReceived;
        Core.Game.MarchManager.QueueChanged += MarchManager_QueueChanged;
        Core.Game.MarchManager.EnemyMarchesChanged += MarchManager_EnemyMarchesChanged;

        UpdateCameraSettings();
    }

    /// <summary>
    /// Detaches handlers, clears and destroys the blocks, returns the march views to the pool and,
    /// with UnloadGlobalMap, empties the march pool and the static caches.
    /// </summary>
    private void SetInactiveState()
    {
        if (_inputController != null)
        {
            _inputController.ScrollEvent -= InputControllerScrollEvent;
            _inputController.ZoomEvent -= InputControllerZoomEvent;
            _inputController.ClickEvent -= InputControllerClickEvent;
            _inputController.DragStartEvent -= InputControllerDragStartEvent;
            _inputController.DragEndEvent -= InputControllerDragEndEvent;
        }

        Core.Server.City.CityPositionChanged -= City_CityPositionChanged;
        Core.Game.KingdomManager.SectorReceived -= OnSectorReceived;
        Core.Game.KingdomManager.LocationsReceived -= OnLocationsReceived;
        Core.Game.KingdomManager.LocationReceived -= OnLocationReceived;
        Core.Game.MarchManager.QueueChanged -= MarchManager_QueueChanged;
        Core.Game.MarchManager.EnemyMarchesChanged -= MarchManager_EnemyMarchesChanged;
        _delayedDecorUpdate = null;

        // An inverted empty rect, so the first rect computed after reactivation differs from it.
        VisibleRect.xMin = float.PositiveInfinity;
        VisibleRect.xMax = float.NegativeInfinity;
        VisibleRect.yMin = float.PositiveInfinity;
        VisibleRect.yMax = float.NegativeInfinity;

        // Blocks are cleared before KingdomLocation.Clear and destroyed after it.
        foreach (KeyValuePair<Point, KingdomBlock> block in _activeBlocks)
        {
            block.Value.Clear();
        }
        foreach (KingdomBlock block in _blocksPool)
        {
            block.Clear();
        }

        KingdomLocation.Clear();

        foreach (KingdomBlock block in _blocksPool)
        {
            Destroy(block.gameObject);
        }
        foreach (KeyValuePair<Point, KingdomBlock> block in _activeBlocks)
        {
            Destroy(block.Value.gameObject);
        }
        _blocksPool.Clear();
        _activeBlocks.Clear();

        foreach (KeyValuePair<int, MarchView> march in _activeMarches)
        {
            _marchesPool.Push(march.Value);
        }
        _activeMarches.Clear();

        foreach (KeyValuePair<string, MarchView> march in _activeEnemyMarches)
        {
            _marchesPool.Push(march.Value);
        }
        _activeEnemyMarches.Clear();

        if (!Core.Params.UnloadGlobalMap)
            return;

        _marchesPool.Clear();
        KingdomBlock.ClearCache();
        AtlasHelper.ClearCache();
        KingdomHelper.ClearCache();

        if (Core.Game != null && Core.Game.KingdomManager != null)
        {
            Core.Game.KingdomManager.ClearCache();
        }
    }

    /// <summary>
    /// Four-integer key whose hash is cached until a setter changes a field. The hash is x &lt;&lt;
    /// 18 ^ y &lt;&lt; 12 ^ z &lt;&lt; 6 ^ w, so (1, 2, 3, 4) gives 262144 ^ 8192 ^ 192 ^ 4 =
    /// 270532.
    /// </summary>
    public class Point4
    {
        private int _x;
        private int _y;
        private int _z;
        private int _w;
        private bool _calcHash;
        private int _hash;

        /// <summary>
        /// Leaves the cached hash at 0 without marking it stale, which equals the computed hash of
        /// four zero fields.
        /// </summary>
        public Point4()
        {
        }

        /// <summary>
        /// The copy also takes over the cached hash and its stale flag.
        /// </summary>
        public Point4(Point4 orig)
        {
            _x = orig._x;
            _y = orig._y;
            _z = orig._z;
            _w = orig._w;
            _calcHash = orig._calcHash;
            _hash = orig._hash;
        }

        public Point4(int x, int y, int z, int w)
        {
            _x = x;
            _y = y;
            _z = z;
            _w = w;
            _calcHash = true;
        }

        public int X
        {
            get { return _x; }
            set
            {
                _x = value;
                _calcHash = true;
            }
        }

        public int Y
        {
            get { return _y; }
            set
            {
                _y = value;
                _calcHash = true;
            }
        }

        public int Z
        {
            get { return _z; }
            set
            {
                _z = value;
                _calcHash = true;
            }
        }

        public int W
        {
            get { return _w; }
            set
            {
                _w = value;
                _calcHash = true;
            }
        }

        public override int GetHashCode()
        {
            if (_calcHash)
            {
                CalcHash();
            }
            return _hash;
        }

        private void CalcHash()
        {
            _calcHash = false;
            _hash = _x << 18 ^ _y << 12 ^ _z << 6 ^ _w;
        }

        /// <summary>
        /// Cached hashes are compared first as a quick reject, then all four fields.
        /// </summary>
        public override bool Equals(object obj)
        {
            Point4 other = obj as Point4;
            if (other == null)
                return false;

            if (_calcHash)
            {
                CalcHash();
            }

            return _hash == other.GetHashCode()
                && _x == other._x && _y == other._y && _z == other._z && _w == other._w;
        }

        public override string ToString()
        {
            return string.Concat("{", _x, ",", _y, ",", _z, ",", _w, "}");
        }
    }

    /// <summary>
    /// A loaded skin prefab, its path and the materials ProcessSkin created for it.
    /// </summary>
    private class PreparedSkinInfo
    {
        public GameObject SkinObject;
        public string ModelPath;
        public List<Object> TempObjects = new List<Object>();
    }
}
