/*
 * Renders one city on a 2D map and drives its orthographic camera. Awake restores graphics
 * settings from PlayerPrefs and waits for the game to be ready, then hooks panel, game and
 * building-manager events. On game start, InitCity fetches the skin and builds skin containers,
 * map tiles, parallax layers, effects, one BuildingView per building key and the zone cells;
 * CityLoaded is raised once every building view reports loaded. Pan, pinch zoom and double-click
 * zoom all funnel through CalcCameraPosition, which keeps the view inside MapViewRect plus the
 * panel margins. ChangeActiveState wires input events and loads or releases the map sprites.
 */
using System.Collections.Generic;
using System.Collections;
using System.Text;

using UnityEngine;
using Material = UnityEngine.Material;

using Braredex.Vikings.Server.API;

using DictionaryInfo;

using Data;

public class CityView_v2 : MapView
{
	#region Fields


	/// <summary>
	/// True while a skin/level request for zone cells is pending. ShowZoneCells keeps overwriting
	/// the building and freeOnly fields during that time, and ShowZoneCellCallback reads them only
	/// when it runs, so repeated requests merge into one build that uses the latest arguments.
	/// </summary>
	private bool _showZoneCell = false;
	private Building _showZoneCell_building;
	private bool _showZoneCell_freeOnly;

	
	/// <summary>
	/// Each setting is stored as 1 or 0. Awake reads them back with defaults of on for animation,
	/// shadows and water, and off for effects.
	/// </summary>
	private const string IS_ANIMATION_KEY = "Vikings.CityAnimation";
	private const string IS_DYNAMICSHADOWS_KEY = "Vikings.CityShadows";
	private const string IS_EFFECTS_KEY = "Vikings.CityEffects";
	private const string IS_WATER_KEY = "Vikings.CityWater";

	/// <summary>
	/// Number of building views still loading. After it reaches 0 and CityLoaded fires, it is
	/// pushed to -1, so later decrements cannot bring it back to 0 and fire the event again.
	/// </summary>
	private int _requiredBuildings = 0;

	private InputController_v2 _inputController;

	private GameObject _skinContainer;
	private GameObject _objectsContainer;
	private GameObject _cellsContainer;
	/// <summary>
	/// One view per BuildingData.Key. Views are created by AddBuildingView, and CleanUp and the
	/// Remove update take them out again.
	/// </summary>
	private readonly Dictionary<int, BuildingView> _buildingViews = new Dictionary<int, BuildingView>();

	/// <summary>
	/// Inspector fractions of the orthographic size that fits the map height. UpdateZoomLimits
	/// multiplies them into the _minimumZoom and _maximumZoom limits that are actually used.
	/// </summary>
	[Range(0.01f, 1)]
	public float MinimumZoom = 0.25f;

	[Range(0.01f, 1)]
	public float MaximumZoom = 0.75f;
	/// <summary>
	/// The orthographic size applied to the camera. The zoom handler and UpdateZoomLimits keep it
	/// between _minimumZoom and _maximumZoom.
	/// </summary>
	public float currentCameraZoom;
	/// <summary>
	/// Makes the first UpdateZoomLimits call start the camera at the midpoint of the limits.
	/// </summary>
	bool _resetZoom = true;
	/// <summary>
	/// Radius in world units of the OverlapCircle hit test for clicks.
	/// </summary>
	public float ClickDelta = 10;

	/// <summary>
	/// The last camera position that has been clamped. Every pan, zoom and jump passes through
	/// CalcCameraPosition before being handed to CameraHelper.
	/// </summary>
	private Vector3 _currentCameraPosition = Vector2.zero;

	public Vector3 CurrentCameraPosition
	{
		get { return _currentCameraPosition; }
	}

    /// <summary>
    /// 0 after CleanUp, so the next InitCity for any real id reloads. InitCity skips the reload
    /// when the id is unchanged.
    /// </summary>
    public int CurrentCityId { get; protected set; }

	private Material defaultMtrl;
	private Material animatedMtrl;
	private bool _dynamicShadows = true;
	bool _showWater = true;
	bool _playAnimations = true;

	private GameObject cityEffects;
	private Transform cityWater;

	/// <summary>
	/// Margins in screen pixels by which the camera may go past the map edges.
	/// RestoreCameraPosition sets top and bottom from the scaled panel heights and left and right
	/// to 0. ViewportToPixel turns them into world units.
	/// </summary>
	private float LeftMargine;
	private float TopMargine;
	private float RightMargine;
	private float BottomMargine;

	/// <summary>
	/// Effective zoom limits in world units, computed by UpdateZoomLimits.
	/// </summary>
	public float _maximumZoom;
	public float _minimumZoom;
	public float _fakeMaxZoom;
	public float _fakeMinZoom;
	#endregion

	# region Properties

	private Material cityMaterial;

	/// <summary>
	/// Order is leftTop, rightTop, leftMiddle, rightMiddle, leftBottom, rightBottom, then parallax1
	/// and parallax2. AssignSprites pairs these by index with _mapSpriteRenderers, so this order
	/// must match the renderer creation order in CreateMapSprites followed by CreateParalaxSprites.
	/// </summary>
	private List<Sprite> _mapSprites;
	private List<SpriteRenderer> _mapSpriteRenderers;
	private Material _paralaxMaterial;
	private Material _mapPartMaterial;
	public Rect MapViewRect;

	private bool _showEffects = false;

	public event EmptyHandler CityLoaded;

	public static CityView_v2 Instance
	{
		get;
		private set;
	}

	public bool DynamicShadows
	{
		get { return _dynamicShadows; }
		set
		{
			// Returns early on an unchanged value, so Awake writes nothing when the stored value
			// equals the field default. Building views exist only after a city loads; until then
			// only the flag is stored.
			if (_dynamicShadows == value)
				return;

			_dynamicShadows = value;

			PlayerPrefs.SetInt(IS_DYNAMICSHADOWS_KEY, _dynamicShadows ? 1 : 0);
			foreach (var item in _buildingViews)
			{
				item.Value.CreateShadows();
			}
		}
	}
	/// <summary>
	/// Applies _showEffects to every child of the effects instance except the water, which
	/// ShowWater controls on its own, then lets each building view toggle its own effects.
	/// </summary>
	private void ToggleEffects()
	{
		if (cityEffects != null)
		{
			for(int i = 0; i < cityEffects.transform.childCount; i++)
			{
				var child = cityEffects.transform.GetChild(i);
				if (child != cityWater)
					child.gameObject.SetActive(_showEffects);
			}
		}
		foreach (var item in _buildingViews)
		{
			item.Value.ToggleEffects();
		}
	}


	public bool ShowEffects
	{
		get { return _showEffects; }
		set
		{
			if (_showEffects == value)
				return;

			_showEffects = value;

			PlayerPrefs.SetInt(IS_EFFECTS_KEY, _showEffects ? 1 : 0);

			ToggleEffects();
		}
	}

	public bool ShowWater
	{
		get { return _showWater; }
		set
		{
			if (_showWater == value)
				return;

			_showWater = value;

			PlayerPrefs.SetInt(IS_WATER_KEY, _showWater ? 1 : 0);

			// When the water does not exist yet, CreateCityMap applies _showWater as it creates
			// it.
			if (cityWater != null)
				cityWater.gameObject.SetActive(_showWater);
		}
	}

	public bool PlayAnimations
	{
		get { return _playAnimations; }
		set
		{
			if (_playAnimations == value)
				return;

			_playAnimations = value;

			PlayerPrefs.SetInt(IS_ANIMATION_KEY, _playAnimations ? 1 : 0);


			foreach (var item in _buildingViews)
			{
				item.Value.ToggleAnimations();
			}
		}
	}

	#endregion
	#region Public methods

	/// <summary>
	/// Sets the singleton and finds the input controller. RestoreCameraPosition, ShowPlacement and
	/// TutorialShowPlacement do nothing while no controller has been found.
	/// </summary>
	public override void Init()
	{
		base.Init();

		Instance = this;
		_inputController = FindObjectOfType<InputController_v2>();

	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so the children stay in place while this index
	/// loop walks them. Building views are children of ObjectsContainer and go with it. The three
	/// containers are recreated immediately so later calls in the same frame parent into the new
	/// ones.
	/// </summary>
	public void CleanUp()
	{
		CurrentCityId = 0;

		_buildingViews.Clear();
		for (int i = 0; i < transform.childCount; i++)
		{
			Destroy(transform.GetChild(i).gameObject);
		}

		_skinContainer = new GameObject("SkinContainer");
		_skinContainer.transform.parent = transform;

		_objectsContainer = new GameObject("ObjectsContainer");
		_objectsContainer.transform.parent = transform;

		_cellsContainer = new GameObject("CellsContainer");
		_cellsContainer.transform.parent = transform;
	}

	/// <summary>
	/// In building mode, the building being placed is passed so the cells are filtered by CanBuild
	/// for it. Otherwise null is passed.
	/// </summary>
	public void CreateGrid()
	{
		if (Core.Game != null && Core.Game.BuildingManager != null && Core.Game.BuildingManager.IsBuildingMode)
			ShowZoneCells(Core.Game.BuildingManager.Building);
		else
			ShowZoneCells(null);
	}

	public void ShowZoneCells(Building building, bool freeOnly = true)
	{
		// Existing cells are always cleared first, even when no new cells can be built because
		// there is no user or skin.
		RemoveZoneCells();
		
		if (Core.Game.User == null)
			return;

		var city = Core.Game.User.GetCity(CurrentCityId);
		if (city.Skin == null)
		{
			return;
		}

		// Stored before the pending check so a call made during a pending request still changes
		// what the callback builds.
		_showZoneCell_building = building;
		_showZoneCell_freeOnly = freeOnly;

		if (_showZoneCell)
			return;

		_showZoneCell = true;

		// The castle level captured here lets the callback notice whether the level changed while
		// the skin was loading.
		city.GetSkinAndLevel(() => ShowZoneCellCallback(city.Castle.Level));
	}

	/// <summary>
	/// The lowest camera x allowed by CalcCameraPosition. Half-width cS.x is the orthographic size
	/// times the aspect ratio: a size of 600 on 1920x1080 gives 1066.7, so with a zero margin and
	/// MapViewRect.x = 0 the result is 1066.7.
	/// </summary>
	public float GetLeftPosition()
	{
		var cS = Vector2.zero;
		cS.y = CameraHelper.Instance.OrthographicSize;
		cS.x = cS.y * Screen.width / Screen.height;
		return -ViewportToPixel(LeftMargine) + MapViewRect.x + cS.x;
	}

	/// <summary>
	/// The highest camera y allowed by CalcCameraPosition. The map lies at negative y because grid
	/// points are placed at -Y.
	/// </summary>
	public float GetTopPosition()
	{
		var cS = Vector2.zero;
		cS.y = CameraHelper.Instance.OrthographicSize;
		cS.x = cS.y * Screen.width / Screen.height;
		return ViewportToPixel(TopMargine) - MapViewRect.y - cS.y;
	}

	public BuildingView GetBuildingViewByKey(int key)
	{
		return _buildingViews.ContainsKey(key) ? _buildingViews[key] : null;
	}

	/// <summary>
	/// Returns the highest-level view of the type whose level is strictly below `level`; the
	/// default int.MaxValue accepts any level. With levels 2, 5 and 3 and level = 5, level 3 is
	/// returned. Ties keep the first one found in dictionary order.
	/// </summary>
	public BuildingView GetBuildingViewByType(BuildingType type, int level = int.MaxValue)
	{
		BuildingView view = null;
		foreach (var item in _buildingViews)
		{
			if (item.Value.Building.Building.Type == type && item.Value.Building.Level < level)
			{
				if (view == null || view.Building.Level < item.Value.Building.Level)
					view = item.Value;
			}
		} 
		return view;
	}

	public CellView GetRandomCellViewOfType(PlacementType placementType)
	{
		int placementId = GetRandomPlacementIdOfType(placementType);
		return GetCellViewByPlacementId(placementId);
	}

	/// <summary>
	/// Returns -1 when there is no city, the placement dictionary is empty, or no enabled placement
	/// of the type is free. Busy means used by one of this city's buildings. Random.Range with ints
	/// excludes the upper bound, so the index stays within the list.
	/// </summary>
	public int GetRandomPlacementIdOfType(PlacementType placementType)
	{
		List<int> busyPlacements = new List<int>();
		CityData city = Core.Game.User.GetCity(CurrentCityId);
		if (city == null || Core.Game.Dictionary.BuildingsPlacement == null || Core.Game.Dictionary.BuildingsPlacement.Count == 0)
			return -1;
		foreach (var building in city.Buildings)
		{
			busyPlacements.Add(building.Value.PlacementId);
		}

		List<int> freePlacements = new List<int>();

		foreach (var placement in Core.Game.Dictionary.BuildingsPlacement.Values)
		{
			if (placement.PlacementType == placementType && !busyPlacements.Contains(placement.Id) && placement.Enabled)
				freePlacements.Add(placement.Id);
		}
		if (freePlacements.Count == 0)
			return -1;
		int id = UnityEngine.Random.Range(0, freePlacements.Count);
		return freePlacements[id];

	}

	

	#endregion

	#region Private methods


	/// <summary>
	/// Searches only the zone cells currently shown, so it returns null when the cells were not
	/// built or when placementId is -1.
	/// </summary>
	private CellView GetCellViewByPlacementId(int placementId)
	{
		var cells = _cellsContainer.GetComponentsInChildren<CellView>();
		foreach (var cell in cells)
		{
			if (cell.PlacementId == placementId)
				return cell;
		}
		return null;
	}

	private void Awake()
	{
		// Convert.ToBoolean treats any nonzero value as true, while the other settings count only
		// an exact 1.
		PlayAnimations = System.Convert.ToBoolean(PlayerPrefs.GetInt(IS_ANIMATION_KEY, 1));
		DynamicShadows = PlayerPrefs.GetInt(IS_DYNAMICSHADOWS_KEY, 1) == 1;
		ShowEffects = PlayerPrefs.GetInt(IS_EFFECTS_KEY, 0) == 1;
		ShowWater = PlayerPrefs.GetInt(IS_WATER_KEY, 1) == 1;
		// Setting the values through the properties both applies and persists them. Initialization
		// waits for the game in a coroutine because Core.Game may not exist yet during Awake.
		StartCoroutine(InitCoroutine());
	}

	IEnumerator InitCoroutine()
	{
		// Polls once per frame until the game exists and reports ready.
		while (Core.Game == null || !Core.Game.IsReady)
		{
			yield return null;
		}

		yield return new WaitForSeconds(0.2f);

		PanelManager.Instance.PanelOpened += PanelOpenedHandler;
		PanelManager.Instance.PanelWillChange += PanelWillChangeHandler;
		Core.Game.GameStarted += GameStartedHandler;
		Core.Game.GameStopped += GameStoppedHandler;

        Core.Game.BuildingManager.Changed += BuildingManagerChangedHandler;

		if (MinimumZoom != 0 && MaximumZoom != 0 && MaximumZoom > MinimumZoom)
		{
			// Midpoint of the two fractions, e.g. 0.25 and 0.75 give 0.5. The first
			// UpdateZoomLimits call replaces it with the midpoint of the world-unit limits.
			currentCameraZoom = MinimumZoom + (MaximumZoom - MinimumZoom) / 2;
		}

		RestoreCameraPosition();
	}


	IEnumerator LoadMapSprites()
	{
		// Sprites are kept between activations, so a second load is skipped.
		if (_mapSprites != null)
			yield break;

		yield return null;

		var cityRequest = Resources.LoadAsync<Sprite>("city/map/map_1");
		yield return cityRequest;
		var leftBottom = cityRequest.asset as Sprite;
		cityRequest = Resources.LoadAsync<Sprite>("city/map/map_2");
		yield return cityRequest;
		var rightBottom = cityRequest.asset as Sprite;

		yield return new WaitForSeconds(0.5f);
		// map_3 and map_4 are split sprite sets whose sub-sprites 0, 1 and 2 are used as the left
		// tile, a parallax layer and the right tile.
		var container = Resources.LoadAll<Sprite>("city/map/map_3");
		var leftMiddle = container[0];
		var parallax1 = container[1];
		var rightMiddle = container[2];

		yield return new WaitForSeconds(1f);

		container = Resources.LoadAll<Sprite>("city/map/map_4");
		var leftTop = container[0];
		var parallax2 = container[1];
		var rightTop = container[2];

		yield return null;

		// Assigned only at the end, so _mapSprites stays null, and AssignSprites does nothing,
		// until every sprite is in hand.
		_mapSprites = new List<Sprite>();

		_mapSprites.Add(leftTop);
		_mapSprites.Add(rightTop);
		_mapSprites.Add(leftMiddle);
		_mapSprites.Add(rightMiddle);
		_mapSprites.Add(leftBottom);
		_mapSprites.Add(rightBottom);
		_mapSprites.Add(parallax1);
		_mapSprites.Add(parallax2);
	}

	#region Handlers

	/// <summary>
	/// The running double-click zoom. Any click, zoom, scroll or state change stops it.
	/// </summary>
	Coroutine zoomCoroutine;
    
	/// <summary>
	/// Eases the zoom to the chosen limit while panning by positionDiff, both with SmoothDamp over
	/// about 0.3 s. The loop ends once the zoom is approximately at the target, then snaps both
	/// values. SetZoom clamps the position every frame, so a target outside the bounds ends at the
	/// nearest edge.
	/// </summary>
	IEnumerator SwitchZoomCoroutine(bool toMin, Vector3 positionDiff)
	{
		var targetPosition = CameraHelper.Instance.position + positionDiff;
		float currentZoomSpeed = 0;
		Vector3 currentScrollSpeed = new Vector3(0, 0, 0);
		float time = 0;
		float targetZoom = toMin ? _minimumZoom : _maximumZoom;
		while (!Mathf.Approximately(currentCameraZoom, targetZoom))
		{
			yield return null;
			currentCameraZoom = Mathf.SmoothDamp(currentCameraZoom, targetZoom, ref currentZoomSpeed, 0.3f);
			_currentCameraPosition = Vector3.SmoothDamp(_currentCameraPosition, targetPosition, ref currentScrollSpeed, 0.3f);
			SetZoom();
			time += Time.deltaTime;
		}
		currentCameraZoom = targetZoom;
		_currentCameraPosition = targetPosition;
		SetZoom();
	}

    float _lastClickTime = 0;
	void InputControllerClickEvent(UnityEngine.Vector3 position)
	{
		if (!Active)
			return;
		if (zoomCoroutine != null)
			StopCoroutine(zoomCoroutine);
		var worldSpacePosition = Camera.main.ScreenToWorldPoint(position);
		// A click within ClickDelta of an interactive object's collider goes to that object and
		// ends handling, so it neither zooms nor counts toward a double click.
		Collider2D collider = Physics2D.OverlapCircle(worldSpacePosition, ClickDelta);
		if (collider != null)
		{
			InteractiveMapObject interactive = collider.GetComponentInParent<InteractiveMapObject>();
			if (interactive != null)
			{
				interactive.OnClick();
				return;
			}
		}
        
        // A second empty click within 0.3 s toggles zoom toward the clicked point. With
        // _maximumZoom 1000, a zoom of 850 is above 800, so toMin is true and the camera zooms in.
        // Every empty click updates _lastClickTime.
        if (Time.time - _lastClickTime < 0.3)
        zoomCoroutine = StartCoroutine(SwitchZoomCoroutine(currentCameraZoom > _maximumZoom * 0.8f, worldSpacePosition - CameraHelper.Instance.position));
        _lastClickTime = Time.time;
	}

	void InputControllerZoomEvent(float delta)
	{
		if (!Active)
			return;
		if (zoomCoroutine != null)
			StopCoroutine(zoomCoroutine);
		// delta is a multiplier: zoom 500 with delta 1.1 becomes 550, then it is clamped.
		currentCameraZoom = Mathf.Clamp(currentCameraZoom * delta, _minimumZoom, _maximumZoom);
		// Gives 0 at the minimum zoom and -0.8 at the maximum. With min 200, max 1000 and zoom
		// 600: 400 / -800 * 0.8 = -0.4.
		float mipMapLevel = ((currentCameraZoom - _minimumZoom) / (_minimumZoom - _maximumZoom)) * 0.8f;
		if (cityMaterial != null)
		{
			cityMaterial.SetFloat("_MipMapLevel", mipMapLevel);
		}
		SetZoom();
	}

	private void SetZoom()
	{
		// The size must be set before clamping because CalcCameraPosition reads it for the view's
		// half extents. Reversing the order would clamp with the old size and leave the view past
		// the map edge.
		CameraHelper.Instance.OrthographicSize = currentCameraZoom;

		_currentCameraPosition = CalcCameraPosition(_currentCameraPosition);
		CameraHelper.Instance.SetPosition(_currentCameraPosition);
	}

	void InputControllerScrollEvent(Vector3 delta)
	{
		if (!Active)
			return;
		if (zoomCoroutine != null)
			StopCoroutine(zoomCoroutine);
		
		// The delta is subtracted, so the map follows the finger while the camera moves the
		// opposite way.
		_currentCameraPosition = CalcCameraPosition(_currentCameraPosition - delta);
		CameraHelper.Instance.SetPosition(_currentCameraPosition);
	}

    #region BuildingManager

    private void BuildingManagerChangedHandler(UpdateTypes type, int cityId, List<int> keys)
    {
        // Changes for other cities, or before the skin is loaded, are ignored. The views are
        // rebuilt from data in InitCity anyway.
        if (cityId != CurrentCityId) return;

        var city = Core.Game.User.GetCity(cityId);
        if (city.Skin == null)
        {
            return;
        }

        foreach (var key in keys)
        {
            Data.BuildingData building = DataHelper.GetBuildingByKey(key, cityId);
            switch (type)
            {
                case UpdateTypes.Add:
                    AddBuildingView(building);
                    break;

                case UpdateTypes.Update:
                    if (!_buildingViews.ContainsKey(key)) continue;
                    // The building may have moved, so position and draw layer are recomputed from
                    // its current placement before the upgrade is applied.
                    var point = city.Skin.Grid[building.PlacementId];
                    _buildingViews[key].transform.localPosition = new Vector3(point.X, -point.Y);
                    _buildingViews[key].Layer = point.Y;
                    _buildingViews[key].Upgrade(building);
                    break;

                case UpdateTypes.Remove:
                    if (!_buildingViews.ContainsKey(key)) continue;

                    _buildingViews[key].Destroy();
                    _buildingViews.Remove(key);

                    break;

            }
        }
        // Any change can alter free placements and upgrade requirements, so the zone cells and the
        // upgrade flags are rebuilt.
        CreateGrid();
        CheckDependencies();

    }

    private BuildingView AddBuildingView(Data.BuildingData building)
    {
        // Returns null when there is no user, no skin, or the placement is missing from the grid;
        // the last case is logged. Callers treat null as a building that needs no waiting.
        if (Core.Game.User == null)
            return null;
        var city = Core.Game.User.GetCity(CurrentCityId);
        if (city.Skin == null)
        {
            return null;
        }
        if (!city.Skin.Grid.ContainsKey(building.PlacementId))
        {
            Core.LogError("Grid doesn't contain placement id={0}", building.PlacementId);
            return null;
        }

        var go = new GameObject("Building_" + building.Id);

        var view = go.AddComponent<BuildingView>();
        _buildingViews.Add(building.Key, view);
        go.transform.parent = _objectsContainer.transform;

        var point = city.Skin.Grid[building.PlacementId];

        // Grid Y increases downward while world y increases upward, hence -Y. The same Y value is
        // used as the draw layer.
        view.Layer = point.Y;
        go.transform.localPosition = new Vector3(point.X, -point.Y);
        view.Init(city, building);
        return view;
    }

	#endregion

	private void GameStartedHandler()
	{
		if (Core.Params.IsDebug)
		{
			Ngui.gui.LoadScreenPanel.DebugText = "9. Init city view";
		}
		// InitCity returns early if this city is already shown.
		InitCity(Core.Game.User.CurrentCityId);
	}

	private void GameStoppedHandler()
	{
		// Resets CurrentCityId to 0 so the next game start rebuilds the city.
		CleanUp();
	}

	private void PanelOpenedHandler(DynamicControl v)
	{
		if (!Active)
			return;
		if (PanelManager.Instance.IsSceneVisible && ViewSwitcher.Instance.CurrentView == this)
			return;
		// When a panel covers the scene, city objects are hidden after 0.8 s under a named wait.
		// PanelWillChangeHandler cancels that wait by the same name.
		Helper.Wait(0.8f, () => ToggleCityObjects(false), "CityView.IncreaseFPS");
	}

	private void PanelWillChangeHandler(bool isSceneWillVisible)
	{
		if (!isSceneWillVisible || ViewSwitcher.Instance.CurrentView != this)
			return;
		Helper.StopWait("CityView.IncreaseFPS");
		ToggleCityObjects(true);
	}

	#endregion

	private void ToggleCityObjects(bool visible)
	{
		ToggleSkins(visible);
		ToggleBuildings(visible);
	}

	/// <summary>
	/// Found by name, so the container name set in CleanUp must stay "SkinContainer".
	/// </summary>
	private void ToggleSkins(bool visible)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			var child = transform.GetChild(i);

			if (child.name == "SkinContainer")
				child.gameObject.SetActive(visible);
		}
	}

	/// <summary>
	/// Only the first child of each building view is toggled. The view itself stays active, so its
	/// scripts keep running.
	/// </summary>
	private void ToggleBuildings(bool visible)
	{
		foreach (var item in _buildingViews)
		{
			var view = item.Value.gameObject.transform;
			if (view.childCount == 0)
			{
				continue;
			}
			else
			{
				var _mainChild = view.GetChild(0);
				if (!_mainChild)
				{
					continue;
				}
				_mainChild.gameObject.SetActive(visible);
			}
		}
	}

	private void InitCity(int CityId)
	{
		if (CurrentCityId == CityId)
			return;

		CleanUp();

		CurrentCityId = CityId;

		var city = Core.Game.User.GetCity(CurrentCityId);
		// Once the skin is available the city is built, and 0.6 s later the load screen advances
		// one step.
		city.GetSkinAndLevel(() =>
		{
			CitySkinLoadCallback(city); 
			Helper.Wait(0.6f, () =>
			{
				Ngui.gui.LoadScreenPanel.IncrementStep(1);
			});
		}
			);
	}

	private void CitySkinLoadCallback(CityData city)
	{

		// Each call to CreateCityMap replaces cityEffects and _mapSpriteRenderers, so with several
		// skin materials only the last container's effects and renderers stay referenced.
		for (int i = 0; i < city.Skin.Materials.Count; i++)
		{
			var mat = city.Skin.Materials[i];

			var go = new GameObject("CitySkinMaterial_" + i);
			go.transform.parent = _skinContainer.transform;
			go.transform.localPosition = new Vector3(mat.X, -mat.Y, 1);

			CreateCityMap(go);
		}


		CreateGrid();

		// For example, with 10 buildings of which 7 are already loaded or failed to get a view, 3
		// remain. Each remaining view subscribes to BuildingLoaded, and the third event fires
		// CityLoaded. With 0 remaining, it fires right away below.
		_requiredBuildings = city.Buildings.Count;
		foreach (var building in city.Buildings)
		{
			var view = AddBuildingView(building.Value);
			if (view == null || view.IsLoaded)
			{
				--_requiredBuildings;
			}
			else
			{
				view.BuildingLoaded += BuildingLoadedHandler;
			}
		}

		CheckDependencies();
		RestoreCameraPosition();

		if (_requiredBuildings == 0)
		{
			_requiredBuildings--;
			FireCityLoaded();
		}
		
	}

	

	private void BuildingLoadedHandler(BuildingView view)
	{
		// Unsubscribing keeps a view from counting twice if it raises the event again.
		view.BuildingLoaded -= BuildingLoadedHandler;
		--_requiredBuildings;
		if (_requiredBuildings == 0)
		{
			_requiredBuildings--;
			FireCityLoaded();
		}
	}

	void FireCityLoaded()
	{
		// Hides the load screen and starts the tutorial before subscribers run, so they see the
		// city already visible.
		Ngui.gui.LoadScreenPanel.Visible = false;
		TutorialManager.Instance.Activate();

		if (CityLoaded != null)
		{
			CityLoaded();
		}
	}

	private void CreateCityMap(GameObject go, Sprite sprite = null)
	{
		
		// The pool may not hold the effects yet; the city is then shown without them.
		var effects = PoolManager.Instance.GetResource<GameObject>("Effects/CityEffects/CityEffects");
		// Each call makes a fresh effects instance under the given container.
		cityEffects = effects ? Instantiate(effects) : null;
		if (cityEffects != null)
		{
			cityEffects.AddComponent<ParticleSystemHelper>().Init(false);
			cityEffects.transform.parent = go.transform;
			cityWater = cityEffects.transform.FindChild("Water");
			if (cityWater != null)
			{
				cityWater.gameObject.SetActive(_showWater);
				// Render queue 2001 is one above the 2000 of the map-part material, so the water
				// draws after the map tiles.
				cityWater.renderer.sharedMaterial.renderQueue = 2001;
				

			}
			for(int i = 0; i < cityEffects.transform.childCount; i++)
			{
				var child = cityEffects.transform.GetChild(i);
				if(child != cityWater)
					child.gameObject.SetActive(_showEffects);
			}
		}
		
		// A new list for each call; the renderer order built next is what AssignSprites relies on.
		_mapSpriteRenderers = new List<SpriteRenderer>();

		CreateMapSprites(go);
		CreateParalaxSprites();
		AssignSprites();
	}

	/// <summary>
	/// Creates six tiles in two columns at x 0 and 2048 and three rows at y 0, -613 and -1253, in
	/// the same order as the first six _mapSprites. localPosition is set before parenting, and
	/// assigning Transform.parent keeps the world position, so these offsets are world coordinates.
	/// Sorting order -1 draws the tiles over the parallax layers at -3 and -2.
	/// </summary>
	private void CreateMapSprites(GameObject go)
	{
		// The material is created once and shared by every tile, and by the parallax layers
		// through CreateParalaxSprites.
		if (_mapPartMaterial == null)
		{
			_mapPartMaterial = new Material(Shader.Find("Custom/Default city shader"));
			_mapPartMaterial.renderQueue = 2000;
		}
		GameObject goc = new GameObject("Map part");

		SpriteRenderer _rend = goc.AddComponent<SpriteRenderer>();
		_rend.GetComponent<Renderer>().sharedMaterial = _mapPartMaterial;
		_rend.sortingOrder = -1;
		_rend.transform.localPosition = new Vector3();
		_rend.transform.parent = go.transform;

		_mapSpriteRenderers.Add(_rend);
		goc = new GameObject("Map part");

		_rend = goc.AddComponent<SpriteRenderer>();
		_rend.GetComponent<Renderer>().sharedMaterial = _mapPartMaterial;
		_rend.sortingOrder = -1;
		_rend.transform.localPosition = new Vector3(2048, 0, 0);
		_rend.transform.parent = go.transform;

		_mapSpriteRenderers.Add(_rend);
		goc = new GameObject("Map part");
		_rend = goc.AddComponent<SpriteRenderer>();
		_rend.GetComponent<Renderer>().sharedMaterial = _mapPartMaterial;
		_rend.sortingOrder = -1;
		_rend.transform.localPosition = new Vector3(0, -613, 0);
		_rend.transform.parent = go.transform;

		_mapSpriteRenderers.Add(_rend);
		goc = new GameObject("Map part");
		_rend = goc.AddComponent<SpriteRenderer>();
		_rend.GetComponent<Renderer>().sharedMaterial = _mapPartMaterial;
		_rend.sortingOrder = -1;
		_rend.transform.localPosition = new Vector3(2048, -613, 0);
		_rend.transform.parent = go.transform;

		_mapSpriteRenderers.Add(_rend);
		goc = new GameObject("Map part");
		_rend = goc.AddComponent<SpriteRenderer>();
		_rend.GetComponent<Renderer>().sharedMaterial = _mapPartMaterial;
		_rend.sortingOrder = -1;
		_rend.transform.localPosition = new Vector3(0, -1253, 0);
		_rend.transform.parent = go.transform;

		_mapSpriteRenderers.Add(_rend);
		goc = new GameObject("Map part");
		_rend = goc.AddComponent<SpriteRenderer>();
		_rend.GetComponent<Renderer>().sharedMaterial = _mapPartMaterial;
		_rend.sortingOrder = -1;
		_rend.transform.localPosition = new Vector3(2048, -1253, 0);
		_rend.transform.parent = go.transform;

		_mapSpriteRenderers.Add(_rend);
	}

	private void CreateParalaxSprites()
	{
		if (_paralaxMaterial == null)
		{
			// The same instance as the map-part material, so render-queue changes here apply to
			// both.
			_paralaxMaterial = _mapPartMaterial;
			_paralaxMaterial.renderQueue = 2000;
		}

		// Two layers with different ParallaxController_v2 scales, 0.3 and 0.5, each with a left
		// and a right renderer. They become renderer indices 6-7 and 8-9.
		var paralaxContainer1 = new GameObject("parallaxContainer1");
		paralaxContainer1.transform.parent = _skinContainer.transform;
		var controller = paralaxContainer1.AddComponent<ParallaxController_v2>();
		controller.Scale = 0.3f;

		var paralax1Left = new GameObject("paralax1Left");
		paralax1Left.transform.parent = paralaxContainer1.transform;
		var renderer = paralax1Left.AddComponent<SpriteRenderer>();
		renderer.material = _paralaxMaterial;
		renderer.sortingOrder = -3;

		_mapSpriteRenderers.Add(renderer);

		renderer = new GameObject("paralax1Right")
		{
			transform =
			{
				parent = paralaxContainer1.transform
			}
		}.AddComponent<SpriteRenderer>();
		renderer.material = _paralaxMaterial;
		renderer.sortingOrder = -3;
		_mapSpriteRenderers.Add(renderer);

		var paralaxContainer2 = new GameObject("parallaxContainer2");
		var controller2 = paralaxContainer2.AddComponent<ParallaxController_v2>();
		controller2.Scale = 0.5f;
		paralaxContainer2.transform.parent = _skinContainer.transform;
		renderer = new GameObject("paralax2Left")
		{
			transform =
			{
				parent = paralaxContainer2.transform
			}
		}.AddComponent<SpriteRenderer>();
		renderer.material = _paralaxMaterial;
		renderer.sortingOrder = -2;
		_mapSpriteRenderers.Add(renderer);
		renderer = new GameObject("paralax2Right")
		{
			transform =
			{
				parent = paralaxContainer2.transform
			}
		}.AddComponent<SpriteRenderer>();
		renderer.material = _paralaxMaterial;
		renderer.sortingOrder = -2;
		_mapSpriteRenderers.Add(renderer);
	}

	private void AssignSprites()
	{
		if (_mapSpriteRenderers == null || _mapSprites == null)
		{
			return;
		}
		// Assumes the ten renderers made by CreateCityMap. It returns quietly while sprites are
		// not loaded, and ChangeActiveState calls it again after loading.
		for (int i = 0; i < 6; ++i)
		{
			var renderer = _mapSpriteRenderers[i];
			if (!renderer)
			{
				continue;
			}

			renderer.sprite = _mapSprites[i];
		}
		for (int i = 0; i < 2; ++i)
		{
			var left = _mapSpriteRenderers[6 + 2 * i];
			var right = _mapSpriteRenderers[6 + 2 * i + 1];
			if (!left || !right)
			{
				continue;
			}

			left.sprite = _mapSprites[6 + i];
			right.sprite = _mapSprites[6 + i];

			var leftGo = left.gameObject;

			var rightGo = right.gameObject;
			// The right half uses the same sprite mirrored by a negative x scale. It is shifted by
			// twice the left width minus 2: a left width of 1024 puts it at x 2046.
			rightGo.transform.localScale = new Vector3(-1, 1, 1);
			rightGo.transform.localPosition = new Vector3(leftGo.GetComponent<Renderer>().bounds.size.x * 2 - 2, 0, 0);
		}

	}

	private void ShowZoneCellCallback(int castleLevel)
	{
		var city = Core.Game.User.GetCity(CurrentCityId);
		var cityCastleLevel = city.Castle.Level;
		// If the castle level changed while loading, or its skin level is not loaded yet, the
		// request is repeated. _showZoneCell stays true meanwhile, so further calls only update
		// the stored arguments.
		if (cityCastleLevel != castleLevel || !city.Skin.IsLevelLoaded(cityCastleLevel))
		{
			city.GetSkinAndLevel(() => ShowZoneCellCallback(cityCastleLevel));
			return;
		}
		_showZoneCell = false;

		List<int> busyPlacements = new List<int>();
		if (_showZoneCell_freeOnly)
		{
			foreach (var building in city.Buildings)
			{
				busyPlacements.Add(building.Value.PlacementId);
			}
		}

		GameObject prefab = PoolManager.Instance.GetResource<GameObject>("ViewPrefabs/CellView/CellView");

		StringBuilder sb = new StringBuilder();
		
		
		// A placement is skipped when freeOnly is set and it is occupied, when it has no grid
		// point, when it has no dictionary entry, or when CanBuild rejects the building; the
		// building is null outside building mode.
		foreach (var placementId in city.Skin.LevelPlacements[cityCastleLevel])
		{
			if (_showZoneCell_freeOnly && busyPlacements.Contains(placementId))
				continue;
			if (!city.Skin.Grid.ContainsKey(placementId))
				continue;
			if (!Core.Game.Dictionary.BuildingsPlacement.ContainsKey(placementId))
				continue;

			var placement = Core.Game.Dictionary.BuildingsPlacement[placementId];
			if (!placement.CanBuild(_showZoneCell_building))
			{
				continue;
			}

			GameObject instantiated = Instantiate(prefab);

			// One builder is reused for every name, in the form "placementId_type".
			sb.Remove(0, sb.Length);
			sb.Append(placementId);
			sb.Append("_");
			sb.Append(placement.PlacementTypeString);
			instantiated.name = sb.ToString();
			instantiated.transform.parent = _cellsContainer.transform;
			// z = -2 puts the cells nearer the camera than the skin tiles, which sit at z = 1.
			instantiated.transform.localPosition = new Vector3(city.Skin.Grid[placementId].X, -city.Skin.Grid[placementId].Y, -2);

			var cell = instantiated.GetComponent<CellView>();
			if (cell != null)
			{
				cell.PlacementId = placementId;
				cell.CityId = CurrentCityId;
			}
		}
	}

	public void RemoveZoneCells()
	{
		// Destroy is deferred, so the new container is made at once; new cells never go into the
		// old one.
		Destroy(_cellsContainer);
		_cellsContainer = new GameObject("CellsContainer");
		_cellsContainer.transform.parent = transform;
	}

	private void CheckDependencies()
	{
		var city = Core.Game.User.GetCity(CurrentCityId);
		foreach (var building in city.Buildings)
		{
			var data = building.Value;

			if (!_buildingViews.ContainsKey(data.Key)) continue;
			var problem = DataHelper.GetUpgradeProblems(data);
			// A building counts as upgradable only when its problem info exists and lists no
			// requirements; null counts as not upgradable.
			bool canUpgrade = problem != null && problem.Requirements.Count == 0;

            _buildingViews[building.Key].SetCanUpgrade(canUpgrade);
		}
	}

	private void RestoreCameraPosition()
	{
		// Does nothing until the input controller, a ready game, a user and the city skin all
		// exist. This is why it is called again from InitCoroutine, CitySkinLoadCallback and
		// ChangeActiveState.
		if (!_inputController)
			return;

		if (Core.Game == null || !Core.Game.IsReady || Core.Game.User == null)
		{
			return;
		}

		var city = Core.Game.User.GetCity(CurrentCityId);
		if (city.Skin == null)
		{
			return;
		}

		// The map covers x from 0 to Width and y from 0 down to -Height.
		MapViewRect = new Rect(0, 0, city.Skin.Width, city.Skin.Height);

		LeftMargine = 0;
		TopMargine = PanelManager.Instance.LargeUpPanelHeight * PanelManager.Instance.Scale;
		RightMargine = 0;
		BottomMargine = PanelManager.Instance.BottomPanelHeight * PanelManager.Instance.Scale;

		UpdateZoomLimits();

		CameraHelper.Instance.SetAngle(0);
		CameraHelper.Instance.CameraDistance = 3000;

		CameraHelper.Instance.SetOrthographic(true);
		CameraHelper.Instance.OrthographicSize = currentCameraZoom;

		// The start point is clamped, so it moves inward when the view does not fit around it.
		_currentCameraPosition = CalcCameraPosition(new Vector2(1810, -1500));
		CameraHelper.Instance.SetPosition(_currentCameraPosition);
		
	}

	void UpdateZoomLimits()
	{
		// The ratio of full screen height to the visible height between the panels. With a 1080
		// screen, panels of 100 and 80 and scale 1, the visible height is 900 and the ratio 1.2. A
		// map height of 2000 then gives orthoSize 1200, limits of 900 and 300, and a first zoom of
		// 600.
		float scaler = Screen.height - (PanelManager.Instance.LargeUpPanelHeight + PanelManager.Instance.BottomPanelHeight) * PanelManager.Instance.Scale;
		scaler = Screen.height / scaler;
		float orthoSize = scaler * MapViewRect.height / 2;

		_maximumZoom = MaximumZoom * orthoSize;
		_fakeMaxZoom = orthoSize;
		_minimumZoom = MinimumZoom * orthoSize;
		_fakeMinZoom = 0.1f * orthoSize;

		float orthoWidth = MapViewRect.width / 2;
		float orthoHeight = orthoSize;
		// The maximum is capped by half the map width and by orthoSize, and kept at least 1. The
		// minimum is kept between 1 and the maximum.
		_maximumZoom = Mathf.Max(Mathf.Min(_maximumZoom, orthoWidth, orthoHeight), 1);
		_minimumZoom = Mathf.Max(Mathf.Min(_minimumZoom, _maximumZoom), 1);

		if (_resetZoom)
		{
			_resetZoom = false;
			currentCameraZoom = (_maximumZoom - _minimumZoom) / 2 + _minimumZoom;
		}
		currentCameraZoom = Mathf.Clamp(currentCameraZoom, _minimumZoom, _maximumZoom);
		CameraHelper.Instance.OrthographicSize = currentCameraZoom;
	}

	/// <summary>
	/// Jumps the camera to the first free placement, in dictionary order, that CanBuild accepts for
	/// the building. Does nothing if none qualifies.
	/// </summary>
	public void ShowPlacement(Building building)
	{
		List<int> busyPlacements = new List<int>();
		CityData city = Core.Game.User.GetCity(CurrentCityId);
		foreach (var item in city.Buildings)
		{
			busyPlacements.Add(item.Value.PlacementId);
		}

		foreach (var placementId in Core.Game.Dictionary.BuildingsPlacement)
		{
			if (busyPlacements.Contains(placementId.Key))
				continue;
			if (!placementId.Value.CanBuild(building))
				continue;
			ShowPlacement(placementId.Key);
			break;
		}
	}

	private Coroutine _tutorialShowPlacementCoroutine;
	/// <summary>
	/// A previous tutorial move is stopped first. On any early return the callback is never called.
	/// </summary>
	public void TutorialShowPlacement(int placementId, System.Action callback)
	{
		if (_tutorialShowPlacementCoroutine != null)
			StopCoroutine(_tutorialShowPlacementCoroutine);
		if (!_inputController)
			return;

		var city = Core.Game.User.GetCity(CurrentCityId);
		if (city.Skin == null)
		{
			return;
		}

		if (city.Skin.Grid.ContainsKey(placementId) == false)
			return;
		var point = city.Skin.Grid[placementId];
		var position = new Vector2(point.X, -point.Y);
		_tutorialShowPlacementCoroutine = StartCoroutine(TutorialShowPlacementCoroutine(position, callback));
	}

	/// <summary>
	/// Phase one zooms out to 98% of the maximum, unless the camera is already exactly at the
	/// target. Phase two zooms toward the minimum while panning to the target and ends at 101% of
	/// the minimum. The position is then snapped and clamped, and the callback runs after the end
	/// of the frame.
	/// </summary>
	IEnumerator TutorialShowPlacementCoroutine(Vector3 targetPosition, System.Action callback)
	{
		bool needToMove = false;
		var positionDiff = targetPosition - CameraHelper.Instance.position;
		if (Mathf.Abs(positionDiff.x) > 0 || Mathf.Abs(positionDiff.y) > 0)
		{
			needToMove = true;
		}
		float currentZoomSpeed = 0;
		if (needToMove)
		{
			while (currentCameraZoom < _maximumZoom * 0.98f)
			{
				yield return null;
				currentCameraZoom = Mathf.SmoothDamp(currentCameraZoom, _maximumZoom, ref currentZoomSpeed, 0.3f);
				SetZoom();
			}
		}
		currentZoomSpeed = 0;

		Vector3 currentMoveSpeed = Vector3.zero;
		positionDiff = targetPosition - CameraHelper.Instance.position;
		while (currentCameraZoom > _minimumZoom * 1.01f)
		{
			yield return null;
			currentCameraZoom = Mathf.SmoothDamp(currentCameraZoom, _minimumZoom, ref currentZoomSpeed, 0.3f);
			_currentCameraPosition = Vector3.SmoothDamp(_currentCameraPosition, targetPosition, ref currentMoveSpeed, 0.3f);
			SetZoom();
		}
		_currentCameraPosition = CalcCameraPosition(targetPosition);
		SetZoom();
		_tutorialShowPlacementCoroutine = null;
		yield return new WaitForEndOfFrame();
		if (callback != null)
			callback();
	}

	/// <summary>
	/// Moves the camera at once, with no easing, to the placement's clamped grid point.
	/// </summary>
	public void ShowPlacement(int placementId)
	{
		if (!_inputController)
			return;

		var city = Core.Game.User.GetCity(CurrentCityId);
		if (city.Skin == null)
		{
			return;
		}

		if (city.Skin.Grid.ContainsKey(placementId) == false)
			return;
		var point = city.Skin.Grid[placementId];
		var position = new Vector2(point.X, -point.Y);

		_currentCameraPosition = CalcCameraPosition(position);

		CameraHelper.Instance.SetPosition(_currentCameraPosition);
	}

	/// <summary>
	/// Clamps each axis so the view stays inside the map plus the margins. With zero margins, a
	/// 4096 by 1866 map, size 600 and 16:9, x stays in [1066.7, 3029.3] and y in [-1266, -600].
	/// </summary>
	private Vector2 CalcCameraPosition(Vector2 position)
	{
		var cS = Vector2.zero;
		cS.y = CameraHelper.Instance.OrthographicSize;
		cS.x = cS.y * Screen.width / Screen.height;
		var newPosition = (Vector3)position;
		newPosition.x = Mathf.Clamp(newPosition.x, -ViewportToPixel(LeftMargine) + MapViewRect.x + cS.x, ViewportToPixel(RightMargine) + MapViewRect.x + MapViewRect.width - cS.x);
		newPosition.y = Mathf.Clamp(newPosition.y, -ViewportToPixel(BottomMargine) - MapViewRect.y - MapViewRect.height + cS.y, ViewportToPixel(TopMargine) - MapViewRect.y - cS.y);
		return newPosition;
	}

	private float ViewportToPixel(float f)
	{
		// Pixels times world units per pixel. 100 px with an orthographic size of 540 on a
		// 1080-pixel screen gives 100 units. It uses Camera.main's size at call time.
		return f * 2 * Camera.main.orthographicSize / Screen.height;
	}

	/// <summary>
	/// Drops the list and clears every renderer's sprite. Resources are not unloaded here.
	/// </summary>
	private void UnloadMapSprites()
	{
		_mapSprites = null;

		if (_mapSpriteRenderers == null)
		{
			return;
		}

		for (int i = 0; i < _mapSpriteRenderers.Count; ++i)
		{
			var renderer = _mapSpriteRenderers[i];
			if (!renderer)
			{
				continue;
			}

			renderer.sprite = null;
		}
	}
	#endregion

	#region Overrided methods

	/// <summary>
	/// No-op when the state is unchanged. Both camera coroutines are stopped so they cannot keep
	/// moving the camera once this view leaves or regains control.
	/// </summary>
	public override void ChangeActiveState(bool activate)
	{
		if (Active == activate)
			return;
		if (zoomCoroutine != null)
		{
			StopCoroutine(zoomCoroutine);
			zoomCoroutine = null;
		}
		if (_tutorialShowPlacementCoroutine != null)
		{
			StopCoroutine(_tutorialShowPlacementCoroutine);
			_tutorialShowPlacementCoroutine = null;
		}
		Active = activate;
		
		if (LightObject && LightObject.gameObject)
			LightObject.gameObject.SetActive(activate);
		ToggleCityObjects(activate);

		if (activate)
		{
			if (_inputController != null)
			{
				_inputController.ScrollEvent += InputControllerScrollEvent;
				_inputController.ZoomEvent += InputControllerZoomEvent;
				_inputController.ClickEvent += InputControllerClickEvent;
			}

			RestoreCameraPosition();

			// Reloads unless the sprites are cached and Params exists with UnloadCityMap off.
			// Stepping the enumerator with MoveNext runs every step inside this call, and the
			// yielded waits are only returned values, so no delay happens.
			if (_mapSprites != null && Core.Params && !Core.Params.UnloadCityMap)
				return;
			IEnumerator coroutine = LoadMapSprites();
			while (coroutine.MoveNext()) { }
			AssignSprites();
		}
		else
		{
			if (_inputController != null)
			{
				_inputController.ScrollEvent -= InputControllerScrollEvent;
				_inputController.ZoomEvent -= InputControllerZoomEvent;
				_inputController.ClickEvent -= InputControllerClickEvent;
			}

			// Sprites are released only when UnloadCityMap is on or Params is missing.
			if (Core.Params && !Core.Params.UnloadCityMap)
				return;
			UnloadMapSprites();
		}
	}



	#endregion

    /// <summary>
    /// Enabled and disabled together with this view in ChangeActiveState.
    /// </summary>
    public Light LightObject;
    public Object[] buildingsPreloadedObjects;
}
