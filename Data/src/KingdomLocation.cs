/*
 * Drives one cell of the kingdom map: Init points the component at a cell and resets it, and
 * SetLocation applies that cell's LocationData. SetLocation requests a skin model from
 * KingdomView_v2, and SkinLoadedCallback installs the loaded model and reads its "lvl" and "flag"
 * children to place the level and bookmark widgets. Each frame, Update deactivates empty cells,
 * expires the protection dome and positions the pooled bookmark, name and level widgets. The
 * widget, dome and green-square pools are static and shared by all instances: the first Awake
 * builds them, and Clear makes the next Awake fill them again. A click plays a fade on rdr and
 * then hands the cell to KingdomManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Data;

public class KingdomLocation : MonoBehaviour
{
	/// <summary>
	/// Each size is also how many items Prepare creates ahead of time when the static pools are
	/// filled.
	/// </summary>
	private const int BOOKMARK_POOL_SIZE = 15;
	private const int NAME_POOL_SIZE = 50;
	private const int LEVEL_POOL_SIZE = 50;
	private const int DOME_POOL_SIZE = 20;
	private const int GREEN_POOL_SIZE = 10;

	//shared material for elements
	static Material _sharedMaterial;
	/// <summary>
	/// The first click animation that finds the static _sharedMaterial empty copies this field into
	/// it and sets its render queue to 3500; the renderer is switched back to that shared material
	/// after every fade.
	/// </summary>
	public Material SharedMaterial;

	//members
	public MeshRenderer rdr;
	private Coroutine _clickAnimationCoroutine;
	/// <summary>
	/// True while a click fade runs; a new fade only reassigns the shared material when this is
	/// false.
	/// </summary>
	private bool _playing = false; //is cross playing

    //point data
	private Point _point;
	private LocationType _type;
    private LocationData _locationData;
	private int _level;
	/// <summary>
	/// True while the renderer is at double scale for cell 256,512, so the scale is only rewritten
	/// when the component enters or leaves that cell.
	/// </summary>
	private bool needResetScale;
	/// <summary>
	/// Screen point where the widgets were last placed; a move of 0.05 squared pixels or less does
	/// not reposition them.
	/// </summary>
	private Vector3 _oldUIPos = Vector3.zero;
	public Point Point { get { return _point; } }

	//dome
	private Transform _shield;
	private GameObject _domeObject;
	private DateTime _domeEnd = DateTime.MinValue;
	private bool _domeEnabled;
	private GameObject _greenObject;
	
	//UI
	private static float minHOffset,maxHOffset,maxVOffset,minVOffset;
	private LocationUIBookmark _bookmarkUI;
	private bool isBookmark;
	private int bookmarkType;
	/// <summary>
	/// World-space offset from the cell to the flag widget; stays at the default until a loaded
	/// model has a "flag" child.
	/// </summary>
	private Vector3 _bookmarkOffset = _defaultBookmarkOffset;
	private LocationUILevel _levelUI;
	private bool isLevel;
	/// <summary>
	/// Flag set built by InitNameAndLevelUI and passed to the level widget when it is popped or
	/// re-initialised.
	/// </summary>
	private LocationUILevel.IconType locationType;
	private Vector3 _levelOffset = Vector3.zero;
	private LocationUIName _nameUI;
	private bool isName;

	//location data
    private UserData usr;
    private AllianceData ally;

	//frames
	private Transform _cachedTransform;
	private Matrix4x4 _localToWorldMatrix = Matrix4x4.identity;

	//viking
	private GameObject _lastModel;
	private string _skin;
	/// <summary>
	/// Set after a model loads so the next UpdateUIPosition moves the widgets even if the anchor
	/// did not move on screen.
	/// </summary>
	private bool _forceUpdateUIPos;

	private void Awake()
	{
		_cachedTransform = transform;
		_cachedTransform.hasChanged = true;

		#region Screen measures
		// Margins scale with the screen; for example, a 1536x2048 screen gives a horizontal range
		// from -384 to 1920 and a vertical range from -384 to 2048.
		if (needCalcOffset)
		{
            needCalcOffset = false;
            minHOffset = 192f * Screen.width / 768f;
            maxHOffset = Screen.width + minHOffset;
            minHOffset = -minHOffset;

            maxVOffset = Screen.height;
            minVOffset = -(192f * Screen.height / 1024f);
            Core.Log("Global map names trimming 0x" + minHOffset + "-" + maxVOffset + "x" + maxHOffset);
		}
		#endregion

		InitPool();
	}

	/// <summary>
	/// Builds all five pools once, from the first instance. The lambdas given to each pool
	/// deactivate an item, reactivate it, create one and destroy one, in that order.
	/// </summary>
	void InitPool()
	{
		if (needInitPool)
		{
			needInitPool = false;
			#region Bookmark UI Pool
			_bookmarkPool = new PoolHelper<LocationUIBookmark>
			(
				bkm => bkm.gameObject.SetActive(false),
				bkm => bkm.gameObject.SetActive(true),
				() =>
				{
					var newBkm = Instantiate(UnityEngine.Resources.Load<GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUIBookmark"));
					// New widgets are parented to LocationUIController.Panel, so that panel must
					// exist whenever a pool creates an item; scale is reset to one after
					// reparenting.
					newBkm.transform.parent = LocationUIController.Panel.gameObject.transform;
					newBkm.transform.localScale = Vector3.one;

					return newBkm.GetComponent<LocationUIBookmark>();
				},
				bkm => UnityEngine.Object.Destroy(bkm.gameObject),
				BOOKMARK_POOL_SIZE
			);
			#endregion

			#region Name UI Pool
			_namePool = new PoolHelper<LocationUIName>
			(
				nam =>
				{
					// A released name widget is emptied, so a reused one shows no old owner until
					// UpdateUIPosition calls Init on it.
					nam.Init(null, null);
					nam.gameObject.SetActive(false);
				},
				nam => nam.gameObject.SetActive(true),
				() =>
				{
					var newName = Instantiate(UnityEngine.Resources.Load<GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUIName"));
					newName.transform.parent = LocationUIController.Panel.gameObject.transform;
					newName.transform.localScale = Vector3.one;					
					
					return newName.GetComponent<LocationUIName>();
				},
				nam => UnityEngine.Object.Destroy(nam.gameObject),
				NAME_POOL_SIZE
			);
			#endregion

			#region Level UI Pool Setup
			_levelPool = new PoolHelper<LocationUILevel>
			(
				lvl =>
				{
					lvl.Init(0, LocationUILevel.IconType.Resource);
					lvl.gameObject.SetActive(false);
				},
				lvl => lvl.gameObject.SetActive(true),
				() =>
				{
                    var newName = Instantiate(UnityEngine.Resources.Load<GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUILevel"));
                    newName.transform.parent = LocationUIController.Panel.gameObject.transform;
                    newName.transform.localScale = Vector3.one;

					return newName.GetComponent<LocationUILevel>();
				},
				lvl => Destroy(lvl.gameObject),
				LEVEL_POOL_SIZE
			);
            #endregion

			#region Shield Pool
			_domePool = new PoolHelper<GameObject>
			(
				dome =>
				{
					dome.SetActive(false);
					// Released domes move under the view's Pool transform so they are not left
					// under a cell that gets reused.
					Helper.AttachToParent(dome.transform, KingdomView_v2.Instance.Pool);
				},
				dome => dome.SetActive(true),
				() =>
				{
					return GameObject.Instantiate(Resources.Load<GameObject>("Effects/Gravity/Dome"));
				},
				dome => Destroy(dome),
				DOME_POOL_SIZE
			);
			#endregion

			#region Green Pool
			_greenPool = new PoolHelper<GameObject>
			(
			green =>
				{
					green.SetActive(false);
					Helper.AttachToParent(green.transform, KingdomView_v2.Instance.Pool);
				},
				green => green.SetActive(true),
				() =>
				{
					return GameObject.Instantiate(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/Green"));
				},
				green => Destroy(green),
				GREEN_POOL_SIZE
				);
			#endregion
		}
		// Runs on the first Awake and again on the first Awake after Clear, which sets this flag
		// without rebuilding the pools.
		if (needPreparePool)
		{
			needPreparePool = false;
			_bookmarkPool.Prepare(BOOKMARK_POOL_SIZE);
			_namePool.Prepare(NAME_POOL_SIZE);
			_levelPool.Prepare(LEVEL_POOL_SIZE);
			_domePool.Prepare(DOME_POOL_SIZE);
			_greenPool.Prepare(GREEN_POOL_SIZE);
		}
	}

	/// <summary>
	/// Points this component at new coordinates and a kingdom. It drops the location data, hides
	/// the model, releases the name and level widgets but keeps the bookmark widget, then checks
	/// the bookmark again. Call SetLocation afterwards to show the cell's contents.
	/// </summary>
	public void Init(int x, int y, int kingdomId)
	{
		_point = new Point();
		_point.X = x;
		_point.Y = y;

		if (x == 256 && y == 512)
		{
			if (!needResetScale)
			{
				needResetScale = true;
				rdr.gameObject.transform.localScale = Vector3.one*2*0.1767767f;
			}
		}
		else if (needResetScale)
		{
			needResetScale = false;
			rdr.gameObject.transform.localScale = Vector3.one * 0.1767767f;
		}
		_point.Z = kingdomId;
		_locationData = null;
        if (_lastModel != null)
        {
            _lastModel.SetActive(false);
        }
		// The bookmark widget is kept here because UpdateBookmark, right after, decides whether it
		// stays.
		ClearUI(false);
		UpdateBookmark();
		DisableDome();
		HideGreen();
	}
	public void SetLocation(LocationData loc)
	{
		// Passing the same instance again returns at once, so fields changed in place on that
		// object are not applied again.
		if (_locationData == loc) return;
		_locationData = loc;
		_type = LocationType.Unassigned;
		var locationObj = gameObject;


		//если клетка пуста
		if (_locationData == null || _locationData.Type == LocationType.EmptyTile || _locationData.Type == LocationType.Unassigned)
		{
			// Clearing _skin makes the next non-empty location request its model again.
			_skin = null;
			ClearUI();
			_levelOffset = Vector3.zero;
			_bookmarkOffset = _defaultBookmarkOffset;

			if (_lastModel != null)
			{
				Destroy(_lastModel);
				_lastModel = null;
			}
			DisableDome();
			HideGreen();
			UpdateBookmark();
			return;
		}

		//активируем игровой обьект
		if (!locationObj.activeSelf) locationObj.SetActive(true);

		//подготавливаем данные о локации
		PrepareLocationInfo();

		//если наш город, то подсвечивем зеленым квадратом
		if (usr != null && usr.Id == Core.Game.User.Id && DataHelper.IsResourceLocation(_type))
			ShowGreen();
		else HideGreen();

        //если есть щит на локации - показываем и устанавливаем таймер
		if (_locationData.Boosts.ContainsKey(BoostType.ProtectDome))
        {
            BoostData boostData = _locationData.Boosts[BoostType.ProtectDome];
            EnableDome(boostData.ReceiveTime.AddSeconds(boostData.RemainingTime));
        }
		else DisableDome();

        // A wonder's model comes from its kingdom; any other type takes its model from the
        // dictionary entry for its type and level, and stays empty if no entry exists. A burning
        // location uses the destroyed file, for example "x.unity3d" becomes "x_destroyed.unity3d".
        String skin = string.Empty;
		if (_type == LocationType.Wonder)
			skin = DataHelper.GetWonderByKingdom(_locationData.Point.Z).Model;
		else
		{
			DictionaryInfo.Location lDict = DataHelper.Dictionary.Location[_type];
			if (lDict != null && lDict.Levels.ContainsKey(_level)) skin = lDict.Levels[_level].Skin;
			if (_locationData.InFire) skin = skin.Replace(".unity3d", "_destroyed.unity3d");
		}

		//если модели нет или она другая - сбрасываем смещения, загружаем новую модель и нижний код не выполняем
		if (_lastModel == null || _skin != skin)
		{
			// Loading is asynchronous. SkinLoadedCallback ignores any path other than the current
			// _skin, so only the newest request installs a model.
			_levelOffset = Vector3.zero;
			_bookmarkOffset = _defaultBookmarkOffset;
			_skin = skin;
			KingdomView_v2.Instance.RequestSkin(this, _skin);
			UpdateBookmark();
			InitNameAndLevelUI();
			return;
		}

		// A wonder's shield is visible only while the wonder is taken.
		if (_locationData.Type == LocationType.Wonder && _shield != null)
			_shield.gameObject.SetActive(_locationData.WonderState == WonderLocationState.Taken);
		_lastModel.SetActive(true);
		UpdateBookmark();
		InitNameAndLevelUI();
	}
	/// <summary>
	/// Copies the type, owner, level and owner's alliance; a level of 0 falls back to the owner's
	/// city level.
	/// </summary>
	void PrepareLocationInfo()
	{
		_type = _locationData.Type;
		usr = _locationData.User;		
		_level = _locationData.Level;
		ally = usr != null ? usr.Alliance : null;

		if (_level == 0 && usr != null)
			_level = usr.CityLevel;
	}
	/// <summary>
	/// Only records whether a bookmark exists and its type; the widget is popped later by
	/// UpdateUIPosition, and a widget already held just gets its type updated.
	/// </summary>
	public void UpdateBookmark()
	{
        if (_point == null)
        {
            isBookmark = false;
            _bookmarkPool.PushAndNull(ref _bookmarkUI);
            return;
        }
		BookmarkData bkm = DataHelper.GetBookmark(_point);
		if (bkm == null)
		{
            isBookmark = false;
            _bookmarkPool.PushAndNull(ref _bookmarkUI);
			return;
		}
        // The object is activated so that Update runs and shows the flag, even on an empty cell.
        if (!gameObject.activeSelf) gameObject.SetActive(true);
        bookmarkType = bkm.Type;
        isBookmark = true;
		if (_bookmarkUI != null) _bookmarkUI.SetBookmark(bookmarkType);
	}

	/// <summary>
	/// Does nothing while any panel is opening. Otherwise it sets the global opening flag, which
	/// the coroutine clears when it finishes, or OnDisable clears if the object is disabled first.
	/// </summary>
	public void OnClick()
	{
		if (rdr == null) return;
		if (PanelManager.Instance.IsPanelOpening) return;
		PanelManager.Instance.IsPanelOpening = true;

		GameObject LocationObj = gameObject;
		if (!LocationObj.activeSelf) LocationObj.SetActive(true);

		if (_clickAnimationCoroutine != null)
			StopCoroutine(_clickAnimationCoroutine);
		
		_clickAnimationCoroutine = StartCoroutine(ClickAnimationCoroutine());
	}

	/// <summary>
	/// Stopping the coroutine here means it never resets IsPanelOpening, so the flag is released here.
	/// </summary>
	private void OnDisable()
	{
		if (_lastModel != null) _lastModel.SetActive(false);
		if (_clickAnimationCoroutine != null)
		{
			StopCoroutine(_clickAnimationCoroutine);
			_clickAnimationCoroutine = null;
			PanelManager.Instance.IsPanelOpening = false;
		}
		if (rdr != null)
		{
			rdr.enabled = false;
			rdr.sharedMaterial = _sharedMaterial;
		}
		_playing = false;
		ClearUI();
	}

	/// <summary>
	/// After one frame, the alpha goes up and then down in steps of 0.1 every 0.015 s; from an
	/// alpha of 0 that is ten steps each way, about 0.3 s.
	/// </summary>
	private IEnumerator ClickAnimationCoroutine()
	{
		//start after 1 frame wait for click processing
		yield return null;

		rdr.enabled = true;

		if (!_playing)
		{
			if (_sharedMaterial == null && SharedMaterial != null)
			{
				_sharedMaterial = SharedMaterial;
                _sharedMaterial.renderQueue = 3500;
			}
			rdr.sharedMaterial = _sharedMaterial;
		}

		_playing = true;

		Color col = rdr.material.color;

		//фейдим на самый верх
		while (col.a < 1)
		{
			col.a += 0.1f;
			if (col.a > 1) col.a = 1;
			rdr.material.color = col;
			yield return new WaitForSeconds(0.015f);
		}

		//потом фейдим в самый низ
		while (col.a > 0)
		{
			col.a -= 0.1f;
			if (col.a < 0) col.a = 0;
			rdr.material.color = col;
			yield return new WaitForSeconds(0.015f);
		}

		rdr.enabled = false;

		if (_sharedMaterial == null && SharedMaterial != null)
		{
			_sharedMaterial = SharedMaterial;
            _sharedMaterial.renderQueue = 3500;
		}
		rdr.sharedMaterial = _sharedMaterial;
		
		_playing = false;
		_clickAnimationCoroutine = null;

		PanelManager.Instance.IsPanelOpening = false;

		// The click reaches KingdomManager only while the world view is current; otherwise only
		// the fade plays.
		if (ViewSwitcher.Instance == null || ViewSwitcher.Instance.CurrentViewType != GUILocationType.World)
			yield break;

        Core.Log(string.Format("Location clicked. kingdomId:{3} locationId:{0}#{1}, type:{2}", 
			_point.X, _point.Y, _type, _point.Z));

		//выполняем обработку события. нельзя перед этим, т.к. прогружается большое количество ресурсов с сервера, и видно долгую отрисовку клетки.
		Core.Game.KingdomManager.LocationClicked(_point);

        // An empty cell with no bookmark turns itself off once its click is handled.
        if (_locationData == null && !isBookmark) gameObject.SetActive(false);
	}
	private void Update()
	{
		// Empty cells with no bookmark and no running fade turn themselves off; OnDisable then
		// returns their widgets to the pools.
		if (_locationData == null || _locationData.Type == LocationType.EmptyTile || _locationData.Type == LocationType.Unassigned)
		{
			if (!isBookmark && _clickAnimationCoroutine == null)
			{
				gameObject.SetActive(false);
				return;
			}
		}

        // The dome and widgets are only updated while KingdomView_v2 allows UI updates.
        if (!KingdomView_v2.Instance.UpdateUI) return;

		UpdateDome();
		UpdateUIPosition();
	}
	private void OnDestroy()
	{
		DisableDome();
		HideGreen();

		ClearUI();
	}
	/// <summary>
	/// Returns the widgets to their pools and clears the flags, so UpdateUIPosition pops nothing
	/// until UpdateBookmark or InitNameAndLevelUI set the flags again.
	/// </summary>
	void ClearUI(bool clearBookmark = true)
	{
        if (clearBookmark) _bookmarkPool.PushAndNull(ref _bookmarkUI);
		_levelPool.PushAndNull(ref _levelUI);
		_namePool.PushAndNull(ref _nameUI);

		if (clearBookmark)
			isBookmark = false;
		isName = false;
		isLevel = false;
	}
	/// <summary>
	/// The anchor is _nameOffset in the cell's local space, projected to the screen. Off-screen,
	/// the widgets are only deactivated and stay held; on-screen, they are popped when first needed
	/// and moved when they reappear or the anchor moves.
	/// </summary>
	void UpdateUIPosition()
    {
		if (!isBookmark && !isName && !isLevel) return;

		_localToWorldMatrix = _cachedTransform.localToWorldMatrix;
		Vector3 wp = Camera.main.WorldToScreenPoint(_localToWorldMatrix.MultiplyPoint3x4(_nameOffset));

		if (wp.x < minHOffset || wp.x > maxHOffset || wp.y < minVOffset || wp.y > maxVOffset)
		{
			if (_bookmarkUI != null && _bookmarkUI.gameObject.activeSelf)
				_bookmarkUI.gameObject.SetActive(false);
			if (_nameUI != null && _nameUI.gameObject.activeSelf)
				_nameUI.gameObject.SetActive(false);
			if (_levelUI != null && _levelUI.gameObject.activeSelf)
				_levelUI.gameObject.SetActive(false);
			return;
		}

		bool needUpdate = _forceUpdateUIPos || (wp - _oldUIPos).sqrMagnitude > 0.05f;
		_forceUpdateUIPos = false;
		if (needUpdate) _oldUIPos = wp;

		bool needActive = false;
		if (isBookmark)
		{
			if (_bookmarkUI == null)
			{
				_bookmarkUI = _bookmarkPool.Pop();
				_bookmarkUI.SetBookmark(bookmarkType);
				needActive = true;
			}
			else if (!_bookmarkUI.gameObject.activeSelf)
			{
				_bookmarkUI.gameObject.SetActive(true);
				needActive = true;
			}
			
			if (needActive || needUpdate)
			{
				// The bookmark and level positions add world-space offsets to the cell position
				// and are projected on their own, apart from the name anchor.
				Vector3 bp = _cachedTransform.position + _bookmarkOffset;
				Vector3 bwp = Camera.main.WorldToScreenPoint(bp);
				
				_bookmarkUI.UpdatePosition(bwp);
			}
			needActive = false;
		}
		if (isName)
		{
			if (_nameUI == null)
			{
				_nameUI = _namePool.Pop();
				_nameUI.Init(usr, ally);
				needActive = true;
			}
			else if (!_nameUI.gameObject.activeSelf)
			{
				_nameUI.gameObject.SetActive(true);
				needActive = true;
			}

			if (needActive || needUpdate)
			{
				_nameUI.UpdatePosition(wp);
			}
			needActive = false;
		}
		if (isLevel)
		{
			if (_levelUI == null)
			{
				_levelUI = _levelPool.Pop();
				_levelUI.Init(_level, locationType);
				needActive = true;
			}
			else if (!_levelUI.gameObject.activeSelf)
			{
				_levelUI.gameObject.SetActive(true);
				needActive = true;
			}

			if (needActive || needUpdate)
			{
				Vector3 lp = _cachedTransform.position + _levelOffset;
                Vector3 lwp = Camera.main.WorldToScreenPoint(lp);
				_levelUI.UpdatePosition(lwp);
			}
		}
				
	}
	/// <summary>
	/// Builds the level icon flags: Resource for anything but a city, Me for the user's own cells,
	/// Ally for a shared nonzero alliance, and Enemy otherwise, including when either side has no
	/// alliance. For example, another member's mine in the user's alliance gets Resource and Ally.
	/// Only owned cities get a name, and only a level above 0 shows the level widget.
	/// </summary>
	void InitNameAndLevelUI()
	{
		if (_locationData == null) return;

		isLevel = _level > 0;
		locationType = 0;
		if (_locationData.Type != LocationType.City)
			locationType |= LocationUILevel.IconType.Resource;

		if (usr != null)
		{
			var me = Core.Game.User;
			if (usr.Id == me.Id)
				locationType |= LocationUILevel.IconType.Me;
			else
			{
				var meAlly = me.Alliance;
				if (ally != null && ally.Id != 0 && meAlly != null)
				{
					if (ally.Id == meAlly.Id) locationType |= LocationUILevel.IconType.Ally;
					else locationType |= LocationUILevel.IconType.Enemy;
				}
				else locationType |= LocationUILevel.IconType.Enemy;
			}

			isName = _locationData.Type == LocationType.City;
			if (isName && _nameUI != null)
				_nameUI.Init(usr, ally);
		}
		else
		{
			isName = false;
			_namePool.PushAndNull(ref _nameUI);
		}

		if (_locationData.Type == LocationType.EmptyTile || _locationData.Type == LocationType.Unassigned)
		{
            if (!isName)
            {
                isLevel = false;
                _levelPool.PushAndNull(ref _levelUI);
                return;
            }
		}
		if (_levelUI != null)
			_levelUI.Init(_level,locationType);
	}
    void UpdateDome()
    {
        if (!_domeEnabled) return;
        if (_domeEnd < DateTime.Now) DisableDome();
    }
    /// <summary>
    /// The end time is the boost's ReceiveTime plus RemainingTime seconds, compared with local
    /// time; if that time has passed, the dome is released at once. A dome already held is kept,
    /// and only its end time changes.
    /// </summary>
    void EnableDome(DateTime dateTime)
    {
        _domeEnd = dateTime;
        if (_domeEnd < DateTime.Now)
        {
            DisableDome();
            return;
        }
        _domeEnabled = true;
        if (_domeObject != null) return;
		_domeObject = _domePool.Pop();
		Helper.AttachToParent(_domeObject.transform, transform);
		_domeObject.transform.localEulerAngles = new Vector3(-90, 0, 0);
    }
	void ShowGreen()
	{
		if (_greenObject == null)
		{
			_greenObject = _greenPool.Pop();
			Helper.AttachToParent(_greenObject.transform, transform);
			// The green square is shown at 0.2 scale under the cell.
			_greenObject.transform.localScale = new Vector3(.2f, .2f, .2f);
		}
	}
	void HideGreen()
	{
		_greenPool.PushAndNull(ref _greenObject);
	}
    void DisableDome()
    {
        _domeEnabled = false;
		_domePool.PushAndNull(ref _domeObject);
    }
	
	private static bool needInitPool = true;
	private static bool needPreparePool = true;
	private static PoolHelper<LocationUIBookmark> _bookmarkPool = null;
	private static PoolHelper<LocationUIName> _namePool = null;
	private static PoolHelper<LocationUILevel> _levelPool = null;
	private static PoolHelper<GameObject> _domePool = null;
	private static PoolHelper<GameObject> _greenPool = null;
	/// <summary>
	/// Empties the pools if they were built and requests a new Prepare; the pools themselves are
	/// not rebuilt.
	/// </summary>
	public static void Clear()
	{
		if (!needInitPool)
		{
			_bookmarkPool.Clear();
			_namePool.Clear();
			_levelPool.Clear();
		    _domePool.Clear();
		    _greenPool.Clear();
		}
		needPreparePool = true;
	}

	private static bool needCalcOffset = true;

	/// <summary>
	/// Every loaded model gets this local rotation.
	/// </summary>
	private static Quaternion modelRotation = Quaternion.Euler(0, -180, -45);
	private static readonly Vector3 _defaultBookmarkOffset = new Vector3(0.086f, 0.029f, 0);

	private static readonly Vector3 _nameOffset = new Vector3(0, -.1f, 0);

	/// <summary>
	/// The this == null check uses Unity's destroyed-object comparison, so a late load for a
	/// destroyed cell is dropped. A copy of the loaded object replaces the previous model at a
	/// fixed 0.0012 scale, then the widget offsets are worked out again.
	/// </summary>
	public void SkinLoadedCallback(GameObject go, string path)
	{
        if (this == null || path != _skin || _locationData == null) return;
		go = UnityEngine.Object.Instantiate(go);

		if (_locationData.Type == LocationType.Wonder)
		{
			_shield = go.transform.Find("Dome");
			if (_shield != null)
				_shield.gameObject.SetActive(_locationData.WonderState == WonderLocationState.Taken);
		}

		if (_lastModel != null)
			UnityEngine.Object.Destroy(_lastModel);
		go.transform.parent = transform;
		go.transform.localScale = new Vector3(0.0012f, 0.0012f, 0.0012f);
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = modelRotation;
		_lastModel = go;

		UpdateLocationInfoOffset();
	}

	/// <summary>
	/// Offsets are the world positions of the model's "lvl" and "flag" children minus the cell
	/// position; a missing child logs a warning and falls back to the default.
	/// </summary>
	public void UpdateLocationInfoOffset()
	{
		_forceUpdateUIPos = true;
		if (_lastModel == null)
		{
			_levelOffset = Vector3.zero;
			_bookmarkOffset = _defaultBookmarkOffset;
			return;
		}

		//try set level offset
		Transform lvl = _lastModel.transform.Find("lvl");
		if (lvl != null) _levelOffset = lvl.position - _cachedTransform.position;
		else
		{
			_levelOffset = Vector3.zero;
			Core.LogWarning("No level pivot:" + (_skin == null ? string.Empty : _skin));
		}

		//try set bookmark offset
		Transform flagTr = _lastModel.transform.Find("flag");
		if (flagTr != null) _bookmarkOffset = flagTr.position - _cachedTransform.position;
		else
		{
			_bookmarkOffset = _defaultBookmarkOffset;
			Core.LogWarning("No flag pivot:" + (_skin == null ? string.Empty : _skin));
		}
	}
}
