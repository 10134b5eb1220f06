/*
 * Shows the kingdoms map. MapView tracks whether a map is active, and KingdomsView builds this map
 * on activation and tears it down on deactivation. Activation runs as a coroutine: it places
 * background sprites, derives camera bounds from every kingdom's grid cell, centres the camera on
 * the player's kingdom, preloads the distinct back-screen textures, spawns info nodes, and only
 * then subscribes to click, zoom and scroll input. The input handlers share the static camera
 * position and the zoom field, clamp them through CalcCameraPosition and push them to
 * CameraHelper. Deactivation clears the textures, unsubscribes the handlers and destroys the
 * spawned objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Data;
using Braredex.Vikings.Server.API;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Base for the switchable maps: Init sets Active to false, and ChangeActiveState records the
/// requested state.
/// </summary>
public abstract class MapView : MonoBehaviour
{
    public bool Active { get; protected set; }

    /// <summary>
    /// ViewSwitcher reads this after activation: only maps returning true get the load-screen
    /// fade-out.
    /// </summary>
    public virtual bool HideClouds { get { return true; } }

    public virtual void Init()
    {
        Active = false;
    }

    public virtual void ChangeActiveState(bool activate)
    {
        Active = activate;
    }
}

public class KingdomsView : MapView
{
    /// <summary>
    /// Indices into BackSprites. Activate uses indices up to 10 (SPRITE_RIGHT_2), so BackSprites
    /// needs at least 11 entries.
    /// </summary>
    public const int SPRITE_LEFT = 0;
    public const int SPRITE_LEFT_2 = 9;
    public const int SPRITE_RIGHT = 1;
    public const int SPRITE_RIGHT_2 = 10;
    public const int SPRITE_BOTTOM = 2;
    public const int SPRITE_BOTTOM_2 = 11;
    public const int SPRITE_TOP = 3;
    public const int SPRITE_TOP_2 = 12;
    public const int SPRITE_TOP_RIGHT = 4;
    public const int SPRITE_TOP_LEFT = 5;
    public const int SPRITE_BOTTOM_LEFT = 6;
    public const int SPRITE_BOTTOM_RIGHT = 7;
    public const int SPRITE_MAIN_BACK = 8;

    public List<Sprite> BackSprites = new List<Sprite>();

    public float MinimumZoom;
    public float MaximumZoom;

    /// <summary>
    /// Pixel offsets of the kingdoms inside a 2048-pixel block, indexed by row (Y mod 4) and then
    /// column (X mod 5). CalcKingdomPosition turns them into fractions of a unit cell, with y
    /// flipped.
    /// </summary>
    private static readonly Vector3[][] _new_offsets = new Vector3[4][]
    {
        new Vector3[5] { new Vector3(168f,232f),new Vector3(811f,178f),new Vector3(1130f,525f),new Vector3(1383f,146f),new Vector3(1666f,464f)},
        new Vector3[5] { new Vector3(171f,808f),new Vector3(529f,550f),new Vector3(865f,825f),new Vector3(1426f,886f),new Vector3(1859f,765f)},
        new Vector3[5] { new Vector3(543f,1154f),new Vector3(922f,1490f),new Vector3(1104f,1197f),new Vector3(1676f,1140f),new Vector3(1959f,1372f)},
        new Vector3[5] { new Vector3(96f,1784f),new Vector3(511f,1694f),new Vector3(1104f,1820f),new Vector3(1440f,1608f),new Vector3(1741f,1991f)}
    };

    public GameObject KingdomsInfoPrefab;
    public GameObject KingdomsBackPrefab;

    /// <summary>
    /// Camera bounds in world units, rebuilt on every Activate from the kingdom cells.
    /// </summary>
    private static Vector3 MinimumPosition = Vector3.zero;
    private static Vector3 MaximumPosition = Vector3.zero;

    private float currentCameraZoom;
    /// <summary>
    /// Static, so the last camera position carries over to the next activation when
    /// RestoreCameraPosition finds no current city.
    /// </summary>
    private static Vector3 currentCameraPosition = Vector3.zero;
    private InputController_v2 _inputController;
    private float _lastClickTime;

    private List<GameObject> childs = new List<GameObject>();

    private static KingdomsView _instance = null;

    private Coroutine zoomCoroutine;

    public static KingdomsView Instance { get { return _instance; } }

    public bool AdditionalInfovisible;

    public void Awake()
    {
        _instance = this;

            // Starts halfway between the zoom limits: limits of 2 and 10 give 6.
            currentCameraZoom = MinimumZoom + (MaximumZoom - MinimumZoom)/2;
    }

    public override bool HideClouds { get { return true; } }

    public override void Init()
    {
        base.Init();

        // Input isn't subscribed here; Activate subscribes it after the map is built.
        _inputController = FindObjectOfType<InputController_v2>();
    }

    /// <summary>
    /// Eases the zoom to one limit and the camera toward a point, with 0.3 s smoothing. Each step
    /// goes through SetZoom, so the position is re-clamped for the new zoom. Once
    /// Mathf.Approximately matches, both values snap to their exact targets.
    /// </summary>
    private IEnumerator SwitchZoomCoroutine(bool toMin, Vector3 positionDiff)
    {
        Vector3 targetPosition = CameraHelper.Instance.position + positionDiff;
        float currentZoomSpeed = 0.0f, time = 0.0f;
        Vector3 currentScrollSpeed = new Vector3(0, 0, 0);

        float targetZoom = toMin ? MinimumZoom : MaximumZoom;
        while (!Mathf.Approximately(currentCameraZoom, targetZoom))
        {
            yield return null;
            currentCameraZoom = Mathf.SmoothDamp(currentCameraZoom, targetZoom, ref currentZoomSpeed, 0.3f);
            currentCameraPosition = Vector3.SmoothDamp(currentCameraPosition, targetPosition, ref currentScrollSpeed, 0.3f);

            SetZoom();
            time += Time.deltaTime;
        }

        currentCameraZoom = targetZoom;
        currentCameraPosition = targetPosition;
        SetZoom();
    }

    private void InputControllerClickEvent(Vector3 position)
    {
        if (!Active)
        {
            return;
        }

        // Any new input cancels a running zoom animation, so the two don't fight over the camera.
        if (zoomCoroutine != null)
        {
            StopCoroutine(zoomCoroutine);
        }

        InteractiveMapObject interactiveMapObject = null;

        Vector3 point = Camera.main.ScreenToWorldPoint(position);
        // A circle of radius float.Epsilon tests just the tapped point. A hit on an interactive
        // object takes the click, skips the double-tap check and leaves _lastClickTime unchanged.
        Collider2D hit = Physics2D.OverlapCircle(point, float.Epsilon);
        if (hit != null)
        {
            interactiveMapObject = hit.GetComponentInParent<InteractiveMapObject>();
            if (interactiveMapObject != null)
            {
                interactiveMapObject.OnClick();
                return;
            }
        }

        // Two taps within 0.3 s make a double tap. Above 80 % of MaximumZoom it animates to
        // MinimumZoom, otherwise to MaximumZoom, moving toward the tapped point. With MaximumZoom
        // 10, a zoom of 9 goes to the minimum.
        if (Time.time - _lastClickTime < 0.3)
        {
            zoomCoroutine = StartCoroutine(SwitchZoomCoroutine(currentCameraZoom > MaximumZoom * 0.8f, point - CameraHelper.Instance.position));
        }

        _lastClickTime = Time.time;

    }

    private void InputControllerZoomEvent(float delta)
    {
        if (!Active)
        {
            return;
        }

        if (zoomCoroutine != null)
        {
            StopCoroutine(zoomCoroutine);
        }

        // delta is a factor, not an offset: 1.1 raises the zoom by 10 % before the clamp.
        currentCameraZoom = Mathf.Clamp(currentCameraZoom*delta, MinimumZoom, MaximumZoom);

        SetZoom();
    }

    private void SetZoom()
    {
        // Extra info shows while the zoom is in the lower half of its range: with limits 2 and 10,
        // it shows below 6.
        if (currentCameraZoom - MinimumZoom < (MaximumZoom - MinimumZoom)/2)
            AdditionalInfovisible = true;
        else
            AdditionalInfovisible = false;
        CameraHelper.Instance.OrthographicSize = currentCameraZoom;
        // Re-clamped after every zoom change, because the visible half-extents grow with the zoom.
        currentCameraPosition = CalcCameraPosition(currentCameraPosition);
        CameraHelper.Instance.SetPosition(currentCameraPosition);
    }

    private Vector3 CalcCameraPosition(Vector3 currentCameraPosition)
    {
        // Half-extents of the orthographic view: the height equals the zoom and the width scales
        // by the screen aspect. Zoom 0.5 on a 1920×1080 screen gives about 0.89 by 0.5. Each axis
        // is then clamped between the bounds shrunk by these extents. z has no extent and the
        // bounds' z is zero, so z ends at zero.
        var w = currentCameraZoom*Screen.width/Screen.height;
        var v3Diff = new Vector3(w, currentCameraZoom);

        for (int i = 0; i < 3; i++)
        {
            currentCameraPosition[i] = Mathf.Clamp(currentCameraPosition[i], MinimumPosition[i] + v3Diff[i], MaximumPosition[i] - v3Diff[i]);
        }

        return currentCameraPosition;
    }

    private void InputControllerScrollEvent(Vector3 delta)
    {
        if (!Active)
        {
            return;
        }

        if (zoomCoroutine != null)
        {
            StopCoroutine(zoomCoroutine);
        }

        currentCameraPosition = CalcCameraPosition(currentCameraPosition - delta);
        CameraHelper.Instance.SetPosition(currentCameraPosition);
    }

    public void LookAtKingdom(int kingdomId)
    {
        // An unknown id leaves the camera where it is.
        if(!Core.Game.KingdomManager.KingdomsById.ContainsKey(kingdomId)) return;
        currentCameraPosition = CalcCameraPosition(CalcKingdomPosition(Core.Game.KingdomManager.KingdomsById[kingdomId].Point));
        CameraHelper.Instance.SetPosition(currentCameraPosition);

    }

    private void RestoreCameraPosition()
    {
        if (CameraHelper.Instance == null)
        {
            return;
        }

        // Puts the shared camera into the flat, orthographic setup this map uses every time it is
        // shown.
        CameraHelper.Instance.SetAngle(0);
        CameraHelper.Instance.CameraDistance = 500;
        CameraHelper.Instance.SetOrthographic(true);
        CameraHelper.Instance.OrthographicSize = currentCameraZoom;
        // With no current city, the camera keeps the static position from the last visit.
        if (Core.Game != null && Core.Game.KingdomManager != null && Core.Game.User != null && Core.Game.User.CurrentCity != null)
            currentCameraPosition = CalcCameraPosition(CalcKingdomPosition(Core.Game.KingdomManager.KingdomsById[Core.Game.User.CurrentCity.KingdomId].Point));

        CameraHelper.Instance.SetPosition(currentCameraPosition);
    }

    /// <summary>
    /// Maps grid coordinates to world units: each 5×4 block of kingdoms fills one unit cell. The
    /// block comes from division and the slot from the remainder; C# truncates toward zero, so
    /// negatives are shifted down. For X = -1, that turns block 0 with slot -1 into block -1 with
    /// slot 4. The slot's pixel offset, with y flipped and divided by 2048, places the kingdom
    /// inside the cell, and subtracting 0.5 centres it. For X = 0, Y = 0 the result is about
    /// (-0.42, 0.39). Block rows go down the screen as Y grows.
    /// </summary>
    private static Vector3 CalcKingdomPosition(Point kingdomData)
    {
        int xos = kingdomData.X / 5;
        int yos = kingdomData.Y / 4;
        int xloc = kingdomData.X % 5;
        int yloc = kingdomData.Y % 4;

        if (xloc < 0)
        {
            xos--;
            xloc += 5;
        }

        if (yloc < 0)
        {
            yos--;
            yloc += 4;
        }

        Vector3 kingOffset = _new_offsets[yloc][xloc];
        kingOffset.y = -kingOffset.y + 2048f;

        Vector3 offsetVector = (new Vector3(xos, -yos) + kingOffset / 2048f - Vector3.one / 2f);

        return offsetVector;
    }

    public override void ChangeActiveState(bool activate)
    {
        // A repeated call with the same state does nothing, so the map is never built or torn down
        // twice.
        if (Active == activate)
        {
            return;
        }
        Active = activate;

        // The object is enabled first because a coroutine can't start on an inactive object.
        // Disabling it also stops a running Activate.
        gameObject.SetActive(activate);

        if (activate)
        {
            SetActiveState();
        }
        else
        {
            SetInactiveState();
        }
    }

    private IEnumerator Activate()
    {
        // Background pieces go at fixed local offsets around the map.
        CreateSprite(SPRITE_LEFT, -1000, -1000);
        CreateSprite(SPRITE_LEFT_2, -1000, 1000);
        CreateSprite(SPRITE_RIGHT, 2000, -1000);
        CreateSprite(SPRITE_RIGHT_2, 2000, 1000);
        CreateSprite(SPRITE_MAIN_BACK, 500, 0);

        // The camera's bounds are the unit cells holding the kingdoms: a kingdom's position rounds
        // to the centre of its cell.
        MinimumPosition = new Vector3(float.MaxValue, float.MaxValue);
        MaximumPosition = new Vector3(float.MinValue, float.MinValue);
        foreach (KingdomData kingdom in Core.Game.KingdomManager.KingdomsById.Values)
        {
            Vector3 cell = CalcKingdomPosition(kingdom.Point);
            cell = new Vector3(Mathf.Round(cell.x), Mathf.Round(cell.y));
            MinimumPosition = Vector3.Min(MinimumPosition, cell - new Vector3(0.5f, 0.5f));
            MaximumPosition = Vector3.Max(MaximumPosition, cell + new Vector3(0.5f, 0.5f));
        }

        RestoreCameraPosition();

        // Several kingdoms can share one image key. The set loads each key once, and the wait
        // below counts distinct keys.
        HashSet<string> textureNames = new HashSet<string>();
        foreach (KeyValuePair<int, KingdomData> idKingdomData in Core.Game.KingdomManager.KingdomsById)
        {
            textureNames.Add(idKingdomData.Value.Point.KingdomBackScreenImageKey);
        }

        foreach(string textureName in textureNames)
        {
            Bundles.Textures.LoadAsset(textureName, ".png", delegate(Texture2D texture)
            {
                // Adding the same key twice would throw; the set above keeps keys distinct within
                // one activation.
                preloadedTextures.Add(textureName, texture);
                Bundles.Textures.UnloadAsset(textureName, unloadAllObjects: false);
            });
        }

       // The kingdoms' markers read these textures, and input is only subscribed after them, so
       // every distinct texture is preloaded first and early taps and scrolls are ignored.
       while (preloadedTextures.Count<textureNames.Count)
        {
            yield return null;
        }

        // One info node per kingdom at its world position, parented to this object and tracked in
        // childs for teardown.
        foreach (KeyValuePair<Point, KingdomData> pointKingdomData in Core.Game.KingdomManager.KingdomsByPoint)
        {
            Vector3 pos = CalcKingdomPosition(pointKingdomData.Key);
                childs.Add(KingdomsInfoView.AddInfoNode(pointKingdomData.Value.Point.X, pointKingdomData.Value.Point.Y, new Vector2(pos.x, pos.y), transform));
        }

        // One more node, at the origin, for the player's own kingdom.
        foreach (KeyValuePair<Point, KingdomData> pointKingdomData in Core.Game.KingdomManager.KingdomsByPoint)
        {
            if (pointKingdomData.Value.KingdomId == Core.Game.User.CurrentCity.KingdomId)
                childs.Add(KingdomsInfoView.AddInfoNode(pointKingdomData.Key.X, pointKingdomData.Key.Y, new Vector2(0f, 0f), transform));
        }

        // Subscribed last, so input moves the camera only once the map exists. SetInactiveState
        // removes these same handlers.
        if (_inputController != null)
        {
            _inputController.ScrollEvent += InputControllerScrollEvent;
            _inputController.ZoomEvent += InputControllerZoomEvent;
            _inputController.ClickEvent += InputControllerClickEvent;
        }
    }

    private void SetActiveState()
    {
        StartCoroutine(Activate());
        
    }

    /// <summary>
    /// Each background piece is a child tracked in childs, so SetInactiveState destroys it.
    /// </summary>
    private void CreateSprite(int index, float x, float y)
    {
        GameObject spriteNode = Instantiate(KingdomsBackPrefab);
        spriteNode.GetComponent<SpriteRenderer>().sprite = BackSprites[index];
        spriteNode.transform.parent = transform;
        spriteNode.transform.localPosition = new Vector3(x, y);
        childs.Add(spriteNode);
    }

    private void SetInactiveState()
    {
        // Cleared so the next activation reloads the textures without hitting existing keys.
        preloadedTextures.Clear();

        if (_inputController != null)
        {
            _inputController.ScrollEvent -= InputControllerScrollEvent;
            _inputController.ZoomEvent -= InputControllerZoomEvent;
            _inputController.ClickEvent -= InputControllerClickEvent;
        }
        childs.ForEach(Destroy);
        childs.Clear();
        KingdomsInfoView.Clear();
    }

    /// <summary>
    /// Filled by Activate as bundle loads finish, keyed by each kingdom's back-screen image key.
    /// </summary>
    public Dictionary<string, Texture2D> preloadedTextures = new Dictionary<string, Texture2D>();
}
