/*
 * Drives the top HUD panel through observable EZData properties that bound views read. Init sets
 * defaults, subscribes to game, view and panel events, and starts a once-per-second loop for the
 * VIP timer. View switches pick a layout State, reset fullscreen and attach or detach the kingdom
 * map's position events. Position events update the coordinate label and a fading distance badge
 * whose arrow points from the player's city toward the viewed point. Button handlers open shops,
 * building panels, the bank and map dialogs, and the press start and end pairs toggle click-effect
 * flags.
 */
#region using

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

public class UpPanel : Control
{
	/// <summary>
	/// Backing flag for fullscreen. It is always written together with FullscreenIsOn in a chained
	/// assignment. CheckKingdomsPanelPos and CheckWorldPanelPos read this field, so it must be
	/// updated before they are called.
	/// </summary>
	private bool _isFullScreen;

	/// <summary>
	/// Gates UpdateVipStatusTime. VipStatusChangedHandler sets it to true once a user exists, and
	/// GameStoppedHandler clears it. Until a VIP change arrives after a game start, the timer text
	/// is left untouched.
	/// </summary>
	private bool _initVip;
	/// <summary>
	/// Icon path of the hero avatar texture currently loaded. InitHeroBlock compares against it to
	/// skip reloading the same texture, and passes it to UnloadAsset before replacing it.
	/// </summary>
	private string _lastHeroPath;

	/// <summary>
	/// Every bindable value follows the same pattern. A private readonly EZData.Property holds the
	/// value, the XxxProperty getter exposes that object for binding, and the plain property
	/// forwards reads and writes through GetValue and SetValue, so views bound to the Property
	/// object see each change.
	/// </summary>
	private readonly EZData.Property<string> _privateRatingTextProperty = new EZData.Property<string>();
	public EZData.Property<string> RatingTextProperty { get { return _privateRatingTextProperty; } }
	public string RatingText
	{
		get { return RatingTextProperty.GetValue(); }
		set { RatingTextProperty.SetValue(value); }
	}

	/// <summary>
	/// Layout selector written only by UpdateState. It is 0 for the city view or when a panel
	/// covers the scene, 1 for the world view and 2 for the kingdoms view.
	/// </summary>
	private readonly EZData.Property<int> _privateStateProperty = new EZData.Property<int>();
	public EZData.Property<int> StateProperty { get { return _privateStateProperty; } }
	public int State
	{
		get { return StateProperty.GetValue(); }
		set { StateProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<bool> _privateDistanceVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> DistanceVisibleProperty { get { return _privateDistanceVisibleProperty; } }
	public bool DistanceVisible
	{
		get { return DistanceVisibleProperty.GetValue(); }
		set { DistanceVisibleProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateDistanceLabelProperty = new EZData.Property<string>();
	public EZData.Property<string> DistanceLabelProperty { get { return _privateDistanceLabelProperty; } }
	public string DistanceLabel
	{
		get { return DistanceLabelProperty.GetValue(); }
		set { DistanceLabelProperty.SetValue(value); }
	}
	
	/// <summary>
	/// Root of the distance badge. Its UIWidget alpha is faded by the distance coroutines, and its
	/// child named "DistanceArrow" is rotated in Instance_PositionChanged. While it is null,
	/// position updates stop after writing CurrentPosition.
	/// </summary>
	private readonly EZData.Property<GameObject> _privateDistanceGameObjectProperty = new EZData.Property<GameObject>();
	public EZData.Property<GameObject> DistanceGameObjectProperty { get { return _privateDistanceGameObjectProperty; } }
	public GameObject DistanceGameObject
	{
		get { return DistanceGameObjectProperty.GetValue(); }
		set { DistanceGameObjectProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<bool> _privateFullStateVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> FullStateVisibleProperty { get { return _privateFullStateVisibleProperty; } }
	public bool FullStateVisible
	{
		get { return FullStateVisibleProperty.GetValue(); }
		set { FullStateVisibleProperty.SetValue(value); }
	}

	/// <summary>
	/// Set by ViewChangedHandler to 1 in the city view and to 2 in the world and kingdoms views.
	/// Other values are never written here.
	/// </summary>
	private readonly EZData.Property<int> _privateCityWorldCloseButtonVisibilityProperty = new EZData.Property<int>();
	public EZData.Property<int> CityWorldCloseButtonVisibilityProperty { get { return _privateCityWorldCloseButtonVisibilityProperty; } }
	public int CityWorldCloseButtonVisibility
	{
		get { return CityWorldCloseButtonVisibilityProperty.GetValue(); }
		set { CityWorldCloseButtonVisibilityProperty.SetValue(value); }
	}

	private readonly EZData.Property<GameObject> _privateUpPanelMovableProperty = new EZData.Property<GameObject>();
	public EZData.Property<GameObject> UpPanelMovableProperty { get { return _privateUpPanelMovableProperty; } }
	public GameObject UpPanelMovable
	{
		get { return UpPanelMovableProperty.GetValue(); }
		set { UpPanelMovableProperty.SetValue(value); }
	}

	private readonly EZData.Property<GameObject> _privateBottomPanelMovableProperty = new EZData.Property<GameObject>();
	public EZData.Property<GameObject> BottomPanelMovableProperty { get { return _privateBottomPanelMovableProperty; } }
	public GameObject BottomPanelMovable
	{
		get { return BottomPanelMovableProperty.GetValue(); }
		set { BottomPanelMovableProperty.SetValue(value); }
	}

	private readonly EZData.Property<GameObject> _privateTweenPositionStartProperty = new EZData.Property<GameObject>();
	public EZData.Property<GameObject> TweenPositionStartProperty { get { return _privateTweenPositionStartProperty; } }
	public GameObject TweenPositionStart
	{
		get { return TweenPositionStartProperty.GetValue(); }
		set { TweenPositionStartProperty.SetValue(value); }
	}

	private readonly EZData.Property<Texture2D> _privateHeroAvatarProperty = new EZData.Property<Texture2D>();
	public EZData.Property<Texture2D> HeroAvatarProperty { get { return _privateHeroAvatarProperty; } }
	public Texture2D HeroAvatar
	{
		get { return HeroAvatarProperty.GetValue(); }
		set { HeroAvatarProperty.SetValue(value); }
	}

	private readonly EZData.Property<string> _privatePlayerVipStatusTypeProperty = new EZData.Property<string>();
	public EZData.Property<string> PlayerVipStatusTypeProperty { get { return _privatePlayerVipStatusTypeProperty; } }
	public string PlayerVipStatusType
	{
		get { return PlayerVipStatusTypeProperty.GetValue(); }
		set { PlayerVipStatusTypeProperty.SetValue(value); }
	}

	private readonly EZData.Property<string> _privatePlayerVipStatusTimeLeftProperty = new EZData.Property<string>();
	public EZData.Property<string> PlayerVipStatusTimeLeftProperty { get { return _privatePlayerVipStatusTimeLeftProperty; } }
	public string PlayerVipStatusTimeLeft
	{
		get { return PlayerVipStatusTimeLeftProperty.GetValue(); }
		set { PlayerVipStatusTimeLeftProperty.SetValue(value); }
	}


	private readonly EZData.Property<int> _privatePlayerVipStatusBackgroundProperty = new EZData.Property<int>();
	public EZData.Property<int> PlayerVipStatusBackgroundProperty { get { return _privatePlayerVipStatusBackgroundProperty; } }
	public int PlayerVipStatusBackground
	{
		get { return PlayerVipStatusBackgroundProperty.GetValue(); }
		set { PlayerVipStatusBackgroundProperty.SetValue(value); }
	}

	/// <summary>
	/// Remaining VIP time in whole seconds, truncated by an int cast. For example, 3599.7 seconds
	/// becomes 3599.
	/// </summary>
	private readonly EZData.Property<int> _privatePlayerVipStatusProperty = new EZData.Property<int>();
	public EZData.Property<int> PlayerVipStatusProperty { get { return _privatePlayerVipStatusProperty; } }
	public int PlayerVipStatus
	{
		get { return PlayerVipStatusProperty.GetValue(); }
		set { PlayerVipStatusProperty.SetValue(value); }
	}

	private readonly EZData.Property<string> _privatePlayerRatingValueProperty = new EZData.Property<string>();
	public EZData.Property<string> PlayerRatingValueProperty { get { return _privatePlayerRatingValueProperty; } }
	public string PlayerRatingValue
	{
		get { return PlayerRatingValueProperty.GetValue(); }
		set { PlayerRatingValueProperty.SetValue(value); }
	}

	private readonly EZData.Property<string> _privatePlayerLevelValueProperty = new EZData.Property<string>();
	public EZData.Property<string> PlayerLevelValueProperty { get { return _privatePlayerLevelValueProperty; } }
	public string PlayerLevelValue
	{
		get { return PlayerLevelValueProperty.GetValue(); }
		set { PlayerLevelValueProperty.SetValue(value); }
	}

	private readonly EZData.Property<string> _privateCurrentPositionProperty = new EZData.Property<string>();
	public EZData.Property<string> CurrentPositionProperty { get { return _privateCurrentPositionProperty; } }
	public string CurrentPosition
	{
		get { return CurrentPositionProperty.GetValue(); }
		set { CurrentPositionProperty.SetValue(value); }
	}


	private readonly EZData.Property<string> _privatePlayerRatingTextProperty = new EZData.Property<string>();
	public EZData.Property<string> PlayerRatingTextProperty { get { return _privatePlayerRatingTextProperty; } }
	public string PlayerRatingText
	{
		get { return PlayerRatingTextProperty.GetValue(); }
		set { PlayerRatingTextProperty.SetValue(value); }
	}

	private readonly EZData.Property<string> _privateCurrentKingdomNameProperty = new EZData.Property<string>();
	public EZData.Property<string> CurrentKingdomNameProperty { get { return _privateCurrentKingdomNameProperty; } }
	public string CurrentKingdomName
	{
		get { return CurrentKingdomNameProperty.GetValue(); }
		set { CurrentKingdomNameProperty.SetValue(value); }
	}

	/// <summary>
	/// Fraction of the current Xp over the Xp required for the next level. It is forced to 1 when
	/// no next level exists in the dictionary.
	/// </summary>
	private readonly EZData.Property<float> _privateExpSliderValueProperty = new EZData.Property<float>();
	public EZData.Property<float> ExpSliderValueProperty { get { return _privateExpSliderValueProperty; } }
	public float ExpSliderValue
	{
		get { return ExpSliderValueProperty.GetValue(); }
		set { ExpSliderValueProperty.SetValue(value); }
	}

	private readonly EZData.Property<string> _privatePlayerNameProperty = new EZData.Property<string>();
	public EZData.Property<string> PlayerNameProperty { get { return _privatePlayerNameProperty; } }
	public string PlayerName
	{
		get { return PlayerNameProperty.GetValue(); }
		set { PlayerNameProperty.SetValue(value); }
	}

	private readonly EZData.Property<string> _privateExpTextProperty = new EZData.Property<string>();
	public EZData.Property<string> ExpTextProperty { get { return _privateExpTextProperty; } }
	public string ExpText
	{
		get { return ExpTextProperty.GetValue(); }
		set { ExpTextProperty.SetValue(value); }
	}

	/// <summary>
	/// True only while the city view is active, as set in ViewChangedHandler.
	/// </summary>
	private readonly EZData.Property<bool> _privateLocationProperty = new EZData.Property<bool>();
	public EZData.Property<bool> LocationProperty { get { return _privateLocationProperty; } }
	public bool Location
	{
		get { return LocationProperty.GetValue(); }
		set { LocationProperty.SetValue(value); }
	}
	/// <summary>
	/// Bound mirror of _isFullScreen. Every write in this class assigns both values at once.
	/// </summary>
	private readonly EZData.Property<bool> _privateFullscreenIsOnProperty = new EZData.Property<bool>();
	public EZData.Property<bool> FullscreenIsOnProperty { get { return _privateFullscreenIsOnProperty; } }
	public bool FullscreenIsOn
	{
		get { return FullscreenIsOnProperty.GetValue(); }
		set { FullscreenIsOnProperty.SetValue(value); }
	}
	/// <summary>
	/// Hidden only while fullscreen is on and either no panel is open or the single open panel is a
	/// WorldLocationDialog or a GoToPositionDialog. PanelChangeHandler recomputes this after each
	/// panel open or close.
	/// </summary>
	private readonly EZData.Property<bool> _privateOutdoorSmallPanelVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> OutdoorSmallPanelVisibleProperty { get { return _privateOutdoorSmallPanelVisibleProperty; } }
	public bool OutdoorSmallPanelVisible
	{
		get { return OutdoorSmallPanelVisibleProperty.GetValue(); }
		set { OutdoorSmallPanelVisibleProperty.SetValue(value); }
	}
	/// <summary>
	/// Each ...ClickEffectEnable flag is true only between the matching PressStart and PressEnd
	/// calls, so the bound button can show a pressed effect.
	/// </summary>
	private readonly EZData.Property<bool> _privateHeroAvatarClickEffectEnableProperty = new EZData.Property<bool>();
	public EZData.Property<bool> HeroAvatarClickEffectEnableProperty { get { return _privateHeroAvatarClickEffectEnableProperty; } }
	public bool HeroAvatarClickEffectEnable
	{
		get { return HeroAvatarClickEffectEnableProperty.GetValue(); }
		set { HeroAvatarClickEffectEnableProperty.SetValue(value); }
	}
	private readonly EZData.Property<bool> _privateGoToUserCityClickEffectEnableProperty = new EZData.Property<bool>();
	public EZData.Property<bool> GoToUserCityClickEffectEnableProperty { get { return _privateGoToUserCityClickEffectEnableProperty; } }
	public bool GoToUserCityClickEffectEnable
	{
		get { return GoToUserCityClickEffectEnableProperty.GetValue(); }
		set { GoToUserCityClickEffectEnableProperty.SetValue(value); }
	}
	private readonly EZData.Property<bool> _privateShowBookmarksClickEffectEnableProperty = new EZData.Property<bool>();
	public EZData.Property<bool> ShowBookmarksClickEffectEnableProperty { get { return _privateShowBookmarksClickEffectEnableProperty; } }
	public bool ShowBookmarksClickEffectEnable
	{
		get { return ShowBookmarksClickEffectEnableProperty.GetValue(); }
		set { ShowBookmarksClickEffectEnableProperty.SetValue(value); }
	}
	private readonly EZData.Property<bool> _privateShowGoToPositionClickEffectEnableProperty = new EZData.Property<bool>();
	public EZData.Property<bool> ShowGoToPositionClickEffectEnableProperty { get { return _privateShowGoToPositionClickEffectEnableProperty; } }
	public bool ShowGoToPositionClickEffectEnable
	{
		get { return ShowGoToPositionClickEffectEnableProperty.GetValue(); }
		set { ShowGoToPositionClickEffectEnableProperty.SetValue(value); }
	}
	private readonly EZData.Property<bool> _privateShowNavigatorClickEffectEnableProperty = new EZData.Property<bool>();
	public EZData.Property<bool> ShowNavigatorClickEffectEnableProperty { get { return _privateShowNavigatorClickEffectEnableProperty; } }
	public bool ShowNavigatorClickEffectEnable
	{
		get { return ShowNavigatorClickEffectEnableProperty.GetValue(); }
		set { ShowNavigatorClickEffectEnableProperty.SetValue(value); }
	}
	private readonly EZData.Property<bool> _privateFullScreenBtnClickEffectEnableProperty = new EZData.Property<bool>();
	public EZData.Property<bool> FullScreenBtnClickEffectEnableProperty { get { return _privateFullScreenBtnClickEffectEnableProperty; } }
	public bool FullScreenBtnClickEffectEnable
	{
		get { return FullScreenBtnClickEffectEnableProperty.GetValue(); }
		set { FullScreenBtnClickEffectEnableProperty.SetValue(value); }
	}
	private readonly EZData.Property<bool> _privateVipStatusClickEffectEnableProperty = new EZData.Property<bool>();
	public EZData.Property<bool> VipStatusClickEffectEnableProperty { get { return _privateVipStatusClickEffectEnableProperty; } }
	public bool VipStatusClickEffectEnable
	{
		get { return VipStatusClickEffectEnableProperty.GetValue(); }
		set { VipStatusClickEffectEnableProperty.SetValue(value); }
	}
	private readonly EZData.Property<string> _privateKingdomsMapCaptionProperty = new EZData.Property<string>();
	public EZData.Property<string> KingdomsMapCaptionProperty { get { return _privateKingdomsMapCaptionProperty; } }
	public string KingdomsMapCaption
	{
		get { return KingdomsMapCaptionProperty.GetValue(); }
		set { KingdomsMapCaptionProperty.SetValue(value); }
	}

	/// <summary>
	/// Only the y component is changed, by CheckWorldPanelPos. It is 0 in fullscreen and -54
	/// otherwise, and x and z are kept.
	/// </summary>
	private readonly EZData.Property<Vector3> _privateControlPanelPositionProperty = new EZData.Property<Vector3>();
	public EZData.Property<Vector3> ControlPanelPositionProperty { get { return _privateControlPanelPositionProperty; } }
	public Vector3 ControlPanelPosition
	{
		get { return ControlPanelPositionProperty.GetValue(); }
		set { ControlPanelPositionProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<Vector3> _privateKingdomsControlPanelPositionProperty = new EZData.Property<Vector3>();
	public EZData.Property<Vector3> KingdomsControlPanelPositionProperty { get { return _privateKingdomsControlPanelPositionProperty; } }
	public Vector3 KingdomsControlPanelPosition
	{
		get { return KingdomsControlPanelPositionProperty.GetValue(); }
		set { KingdomsControlPanelPositionProperty.SetValue(value); }
	}
	
	/// <summary>
	/// Starts false and becomes true on the first kingdom change. Until then, position updates hide
	/// the distance badge.
	/// </summary>
	private readonly EZData.Property<bool> _privateKingdomViewHomeKingdomProperty = new EZData.Property<bool>();
	public EZData.Property<bool> KingdomViewHomeKingdomProperty { get { return _privateKingdomViewHomeKingdomProperty; } }
	public bool KingdomViewHomeKingdom
	{
		get { return KingdomViewHomeKingdomProperty.GetValue(); }
		set { KingdomViewHomeKingdomProperty.SetValue(value); }
	}
	
	#region Handlers

	/// <summary>
	/// Press handlers only switch the click-effect flag and do nothing else. The release handler
	/// below switches it back.
	/// </summary>
	public void FullScreenBtnPressStart()
	{
		FullScreenBtnClickEffectEnable = true;
	}
	
	public void FullScreenBtnPressEnd()
	{
		FullScreenBtnClickEffectEnable = false;
	}

	/// <summary>
	/// Toggles fullscreen, shows or hides the small outdoor panel as the opposite of the new state,
	/// moves both control panels, plays a click sound and tells PanelManager the new mode.
	/// </summary>
	public void FullScreenBtnClick()
	{
		Core.LogWarning("Fullscreen");
		FullscreenIsOn = _isFullScreen = !_isFullScreen;
		OutdoorSmallPanelVisible = !_isFullScreen;
		// Both panel positions are updated whatever the current view is, so the offset is already
		// correct when the other view opens later.
		CheckKingdomsPanelPos();
		CheckWorldPanelPos();
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.Instance.OutdoorFullscreen(_isFullScreen);
	}

	#region Profile handlers

	/// <summary>
	/// The five OpenBuy handlers differ only in the item type. Each passes the current city id and
	/// an "itemType" entry to SimpleResourcesShopPanel.
	/// </summary>
	public void OpenBuyFood()
	{
		var panelData = new PanelData();
		panelData.CityId = Core.Game.User.CurrentCityId;
		panelData.Set("itemType", Braredex.Vikings.Server.API.Dictionary.ItemType.Food);
		PanelManager.Instance.OpenPanel(typeof(SimpleResourcesShopPanel), panelData);
	}

	public void OpenBuyWood()
	{
		var panelData = new PanelData();
		panelData.CityId = Core.Game.User.CurrentCityId;
		panelData.Set("itemType", Braredex.Vikings.Server.API.Dictionary.ItemType.Wood);
		PanelManager.Instance.OpenPanel(typeof(SimpleResourcesShopPanel), panelData);
	}

	public void OpenBuyStone()
	{
		var panelData = new PanelData();
		panelData.CityId = Core.Game.User.CurrentCityId;
		panelData.Set("itemType", Braredex.Vikings.Server.API.Dictionary.ItemType.Stone);
		PanelManager.Instance.OpenPanel(typeof(SimpleResourcesShopPanel), panelData);
	}

	public void OpenBuyIron()
	{
		var panelData = new PanelData();
		panelData.CityId = Core.Game.User.CurrentCityId;
		panelData.Set("itemType", Braredex.Vikings.Server.API.Dictionary.ItemType.Iron);
		PanelManager.Instance.OpenPanel(typeof(SimpleResourcesShopPanel), panelData);
	}

	public void OpenBuySilver()
	{
		var panelData = new PanelData();
		panelData.CityId = Core.Game.User.CurrentCityId;
		panelData.Set("itemType", Braredex.Vikings.Server.API.Dictionary.ItemType.Silver);
		PanelManager.Instance.OpenPanel(typeof(SimpleResourcesShopPanel), panelData);
	}

	/// <summary>
	/// Opens the panel of the first PalaceWarrior building found in the current city, passing 1 and
	/// 0 as the extra arguments.
	/// </summary>
	public void HeroAvatarClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		SoundManager.Instance.PlaySoundByBuildingId(DictionaryInfo.BuildingType.PalaceWarrior);
		var list = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.PalaceWarrior, Core.Game.User.CurrentCityId);
		// If no building of that type exists, an alert is shown whose button runs
		// PanelManager.Back, and nothing else is opened.
		if (list.Count == 0)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, "Здание Чертог Воина не построено.Х", PanelManager.Back, Language.Common.Back);
			return;
		}
		var data = list[0];
		PanelManager.OpenBuildingPanel(data, 1, 0);
	}

	public void HeroAvatarPressStart()
	{
		HeroAvatarClickEffectEnable = true;
	}

	public void HeroAvatarPressEnd()
	{
		HeroAvatarClickEffectEnable = false;
	}

	public void VipStatusPressStart()
	{
		VipStatusClickEffectEnable = true;
	}

	/// <summary>
	/// Opens BuildingPanel for the first Castle in the current city. The panel data carries the
	/// building's city and placement ids, the building itself under "buildingData" and 1 under
	/// "tabIndex". If there is no castle, an alert is shown instead.
	/// </summary>
	public void PowerClickHandler()
	{
		SoundManager.Instance.PlaySoundByName("click_base");		
		var list = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Castle, Core.Game.User.CurrentCityId);
		if (list.Count == 0)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, "Здание Дворец не построено.Х", PanelManager.Back, Language.Common.Back);
			return;
		}
		var data = list[0];
		var panelData = new PanelData();
		panelData.CityId = data.CityId;
		panelData.PlacementId = data.PlacementId;
		panelData.Set("buildingData", data);
		panelData.Set("tabIndex", 1);
		PanelManager.Instance.OpenPanel(typeof(BuildingPanel), panelData);		
	}

	public void VipStatusPressEnd()
	{
		VipStatusClickEffectEnable = false;
	}

	public void OpenVipStatusPanel()
	{
		SoundManager.Instance.PlaySoundByName("vip_status_click");
		PanelManager.Instance.OpenPanel(typeof(VipAccountPanel));
	}

	#endregion

	#region Bank

	/// <summary>
	/// The deposit trigger is recorded before the bank opens. The "notEnougthMoney" key, spelled as
	/// shown, is set to false.
	/// </summary>
	public void BankBtnClick()
	{
		BillingStatistics.DepositTriggerEvent(DepositTriggerType.ClickBankButton);
		SoundManager.Instance.PlaySoundByName("bank_click");
		var panelData = new PanelData();
		panelData.Set("notEnougthMoney", false);
		PanelManager.Instance.OpenPanel(typeof(BankPanel), panelData);
	}

	#endregion

	#region Bookmarks

	/// <summary>
	/// Centres the kingdom map on the player's current city and then closes the top panel with
	/// Back.
	/// </summary>
	public void GoToUserCity()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		KingdomView_v2.ShowLocation(Core.Game.User.CurrentCity.Point);
		PanelManager.Back();
	}

	public void GoToUserCityPressStart()
	{
		GoToUserCityClickEffectEnable = true;
	}

	public void GoToUserCityPressEnd()
	{
		GoToUserCityClickEffectEnable = false;
	}

	public void ShowBookmarksPanel()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.OpenBookmarksPanel(false);
	}

	public void ShowBookmarksPressStart()
	{
		ShowBookmarksClickEffectEnable = true;
	}

	public void ShowBookmarksPressEnd()
	{
		ShowBookmarksClickEffectEnable = false;
	}

	#endregion

	#region Navigator

	public void ShowNavigatorPressStart()
	{
		ShowNavigatorClickEffectEnable = true;
	}

	public void ShowNavigatorPressEnd()
	{
		ShowNavigatorClickEffectEnable = false;
	}

	public void ShowNavigatorPanel()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.OpenNavigation();
	}

	#endregion

	#region GoToPosition

	public void ShowGoToPositionPressStart()
	{
		ShowGoToPositionClickEffectEnable = true;
	}

	public void ShowGoToPositionPressEnd()
	{
		ShowGoToPositionClickEffectEnable = false;
	}

	/// <summary>
	/// All open panels are closed first, so the go-to-position dialog opens on an empty stack.
	/// </summary>
	public void ShowGoToPositionDialog()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.CloseAll();
		PanelManager.ShowGoToPositionDialog();
	}

	#endregion

	#region Kingdom

	public void FindKingdom()
	{
		PanelManager.Instance.OpenPanel(typeof(KingdomFindDialog));
	}

	/// <summary>
	/// Points the kingdoms view at the kingdom that holds the player's current city.
	/// </summary>
	public void HomeKingdom()
	{
		KingdomsView.Instance.LookAtKingdom(Core.Game.User.CurrentCity.KingdomId);
	}

	#endregion

	/// <summary>
	/// Sets the default state (fullscreen off, small panel shown, level "1", State 0) before
	/// subscribing, so the bindings have values before any event fires. UpdateState runs last,
	/// after every handler is attached.
	/// </summary>
	public override void Init()
	{
		base.Init();

		FullscreenIsOn = _isFullScreen = false;
		OutdoorSmallPanelVisible = true;
		PlayerLevelValue = "1";
		State = 0;

		// The refresh loop runs on Core.Game, not on this control.
		Core.Game.StartCoroutine(UpdateFrameCoroutine());
		// Hero level and Xp events both lead to UpdateLevelValue, hero changes rebuild the whole
		// hero block, user changes refresh the power value, and panel opens and closes both go to
		// PanelChangeHandler.
		Core.Game.CityManager.CityChanged += ChangeUpPanelParametersHandler;
		Core.Game.VipStatusManager.Changed += VipStatusChangedHandler;
		Core.Game.HeroManager.HeroChanged += HeroChangedHandler;
		ViewSwitcher.Instance.Changed += ViewChangedHandler;
		PanelManager.Instance.PanelClosed += PanelChangeHandler;
		PanelManager.Instance.PanelOpened += PanelChangeHandler;
		Core.Game.HeroManager.HeroLevelChanged += HeroXpChangeHandler;
		Core.Game.HeroManager.HeroXpChanged += HeroXpChangeHandler1;
		Core.Game.UserManager.UserChanged += UserChangetHandler;

		Core.Game.GameStopped += GameStoppedHandler;

		UpdateState();

	}

	private void UserChangetHandler()
	{
		UpdateRatingValue();
	}

	/// <summary>
	/// Both Xp handlers do the same thing. One matches the parameterless Xp event and the other
	/// matches the level event, whose int argument is ignored.
	/// </summary>
	private void HeroXpChangeHandler1()
	{
		UpdateLevelValue();
	}

	private void HeroXpChangeHandler(int v)
	{
		UpdateLevelValue();
	}

	private void HeroChangedHandler(int v)
	{
		InitHeroBlock();
	}

	/// <summary>
	/// Refreshes the power value, then the avatar texture, name and level for the hero of the
	/// current city. If the hero's SkinId is not in HeroSkins, path stays empty.
	/// </summary>
	private void InitHeroBlock()
	{
		UpdateRatingValue();
		var heroData = Core.Game.User.CurrentCity.Hero;
		string path = string.Empty;
		DictionaryInfo.HeroSkin heroSkin;
		if (Core.Game.Dictionary.HeroSkins.TryGetValue(heroData.SkinId, out heroSkin))
		{
			path = heroSkin.Icon;
		}

		// The texture is reloaded only when the icon path changes. The previous asset is unloaded
		// before _lastHeroPath is overwritten, because after that the old path is no longer known.
		if (path != _lastHeroPath)
		{
			Bundles.Textures.UnloadAsset(_lastHeroPath);
			_lastHeroPath = path;
			// HeroAvatar is set when the loader invokes the callback, not on return from Load.
			Bundles.Textures.Load(new LoadWaiter<Texture2D>
			{
				sender = this,
				Callback = texture =>
				{
					HeroAvatar = texture;
				}
			}, _lastHeroPath, false, 1);
		}

		PlayerName = heroData.Name;
		UpdateLevelValue();
	}

	/// <summary>
	/// Copies the user's Power into PlayerRatingValue as a string, formatted by
	/// Helper.FormatNumberWithSeparator with the arguments 0 and ",".
	/// </summary>
	private void UpdateRatingValue()
	{
		PlayerRatingValue = Helper.FormatNumberWithSeparator(Core.Game.User.Power, 0, ",");
	}

	/// <summary>
	/// The progress bar measures Xp against the requirement of level + 1, not of the current level.
	/// </summary>
	private void UpdateLevelValue()
	{
		var heroData = Core.Game.User.CurrentCity.Hero;
		PlayerLevelValue = heroData.Level.ToString();
		// If level + 1 has no entry in HeroLevels, the hero is treated as maxed out: the bar is
		// full and the text is empty.
		if (!Core.Game.Dictionary.HeroLevels.ContainsKey(heroData.Level + 1))
		{
			ExpSliderValue = 1.0f;
			ExpText = string.Empty;
		}
		else
		{
			var heroLevel = Core.Game.Dictionary.HeroLevels[heroData.Level + 1];
			// For example, Xp 150 with 300 needed for the next level gives a slider value of 0.5
			// and the text "150/300". The int is cast to float first so that the division is not
			// integer division.
			ExpSliderValue = (float)heroData.Xp / heroLevel.Xp;
			ExpText = string.Format("{0}/{1}", heroData.Xp, heroLevel.Xp);
		}
	}

	/// <summary>
	/// Returns early if there is no kingdom map instance. In the city view it detaches from the
	/// map's events. In the other views it attaches and immediately replays the current kingdom and
	/// target point, so the labels are filled without waiting for the map to move.
	/// </summary>
	private void UpdateOutdoorPosition()
	{
		if (KingdomView_v2.Instance == null) return;
		if (ViewSwitcher.Instance.CurrentViewType == GUILocationType.City)
		{
			KingdomView_v2.Instance.KingdomChanged -= Instance_KingdomChanged;
			KingdomView_v2.Instance.PositionChanged -= Instance_PositionChanged;
		}
		else
		{
			KingdomView_v2.Instance.KingdomChanged += Instance_KingdomChanged;
			KingdomView_v2.Instance.PositionChanged += Instance_PositionChanged;
			// The kingdom handler is replayed before the position handler because the position
			// handler checks KingdomViewHomeKingdom, which the kingdom handler sets.
			int kingdom = KingdomView_v2.Instance.CurrentKingdomId;
			Instance_KingdomChanged(kingdom);
			Instance_PositionChanged(KingdomView_v2.Instance.TargetLocationPoint);
		}
	}

	/// <summary>
	/// Shows the kingdom's name, or "Undefined" when the id is not in KingdomsById, and marks that
	/// a kingdom has been seen.
	/// </summary>
	private void Instance_KingdomChanged(int kingdomId)
	{
		KingdomViewHomeKingdom = true;

		CurrentKingdomName = Core.Game.KingdomManager.KingdomsById.ContainsKey(kingdomId)
			? Core.Game.KingdomManager.KingdomsById[kingdomId].Name
			: "Undefined";
	}

	/// <summary>
	/// Writes the coordinate text, then decides whether the distance badge is shown. The badge is
	/// hidden when the player's own city is near the centre of the view. Otherwise it shows the
	/// rounded distance, restarts the 5 second auto-hide and points the arrow toward the viewed
	/// point.
	/// </summary>
	private void Instance_PositionChanged(Point position)
	{
		CurrentPosition = " X: " +  position.X + " Y: " + position.Y;
		if (!KingdomViewHomeKingdom)
		{
			DistanceVisible = false;
			return;
		}
		// Without a badge object there is nothing to fade or rotate, so everything after the
		// coordinate text is skipped.
		if (DistanceGameObject == null)	return;
		
		
		// The city counts as being in view when its map coordinates fall inside x in (-1, 1) and y
		// in (-2, 1). For example, coords (0.5, -1.5) count as in view, and (0.5, -2.5) do not.
		var coords = KingdomView_v2.Instance.GetCoords(Core.Game.User.CurrentCity.Point);
		bool isCurrentKingdom = (coords.x < 1f && coords.x > -1f && coords.y < 1f && coords.y > -2f);
		
		UpdateVisible(!isCurrentKingdom);
		
		// When the city is in view, the badge is fully hidden only once its alpha has already
		// reached 0. Otherwise, the quick-hide started above finishes the fade.
		if (isCurrentKingdom)
		{
			if (DistanceGameObject.GetComponent<UIWidget>().alpha <= 0)
				DistanceVisible = false;
			return;
		}
		
		DistanceVisible = true;
		DistanceLabel = string.Format(Language.WatchTower_Dialog.League, Mathf.RoundToInt(Core.Game.User.CurrentCity.Point.DistanceTo(position)));
		
		// Restarting the hide coroutine on every move keeps the badge up for 5 seconds after the
		// last position change.
		if (_hideDistanceCoroutine != null)
			PanelManager.Instance.StopCoroutine(_hideDistanceCoroutine);
		PanelManager.Instance.StartCoroutine(_hideDistanceCoroutine = HideDistanceCoroutine());

		// The angle is measured from the city to the viewed point and negated for the z rotation.
		// For example, city (10,10) and point (20,20) give dx 10 and dy 10, an angle of 45 degrees
		// and a rotation of -45 about Vector3.forward.
		var distanceX = position.X - Core.Game.User.CurrentCity.Point.X;
		var distanceY = position.Y - Core.Game.User.CurrentCity.Point.Y;
		float angle = Mathf.Atan2(distanceY, distanceX) * Mathf.Rad2Deg;
		DistanceGameObject.transform.FindChild("DistanceArrow").rotation =
			Quaternion.AngleAxis(-angle, Vector3.forward);
	}

	/// <summary>
	/// Handles of the three fade coroutines, all started on PanelManager.Instance. Show and
	/// quick-hide are kept mutually exclusive by UpdateVisible.
	/// </summary>
	IEnumerator _hideDistanceCoroutine;
	IEnumerator _quickhideDistanceCoroutine;
	IEnumerator _showDistanceCoroutine;

	/// <summary>
	/// For true, any quick-hide is stopped and a fade-in is started unless one is already running.
	/// For false, the reverse happens. Repeated calls with the same value therefore do not restart
	/// a fade that is in progress.
	/// </summary>
	private void UpdateVisible(bool b)
	{
		if (b)
		{
			if (_quickhideDistanceCoroutine != null)
				PanelManager.Instance.StopCoroutine(_quickhideDistanceCoroutine);
			_quickhideDistanceCoroutine = null;

			if (_showDistanceCoroutine == null)
			{
				_showDistanceCoroutine = ShowDistanceCoroutine();
				PanelManager.Instance.StartCoroutine(_showDistanceCoroutine);
			}
		}
		else
		{
			if (_showDistanceCoroutine != null)
				PanelManager.Instance.StopCoroutine(_showDistanceCoroutine);
			_showDistanceCoroutine = null;

			if (_quickhideDistanceCoroutine == null)
			{
				_quickhideDistanceCoroutine = QuickHideDistanceCoroutine();
				PanelManager.Instance.StartCoroutine(_quickhideDistanceCoroutine);
			}
		}
	}

	/// <summary>
	/// After 0.1 seconds, resets alpha to 0 and then raises it by 0.05 each frame until it reaches
	/// 1, which takes about 20 frames.
	/// </summary>
	IEnumerator ShowDistanceCoroutine()
	{
		yield return new WaitForSeconds(0.1f);
		DistanceGameObject.GetComponent<UIWidget>().alpha = 0;
		while (DistanceGameObject.GetComponent<UIWidget>().alpha < 1f)
		{
			DistanceGameObject.GetComponent<UIWidget>().alpha += 0.05f;
			yield return null;
		}
	}

	/// <summary>
	/// Waits 5 seconds, then fades from 1 to 0 at 0.05 per frame.
	/// </summary>
	private IEnumerator HideDistanceCoroutine()
	{
		yield return new WaitForSeconds(5f);
		DistanceGameObject.GetComponent<UIWidget>().alpha = 1f;
		while (DistanceGameObject.GetComponent<UIWidget>().alpha > 0f)
		{
			DistanceGameObject.GetComponent<UIWidget>().alpha -= 0.05f;
			yield return null;
		}
		
		// Clears its own handle and the show handle at the end, so a later UpdateVisible(true) can
		// start a new fade-in.
		PanelManager.Instance.StopCoroutine(_hideDistanceCoroutine);
		_hideDistanceCoroutine = null;
		
		if (_showDistanceCoroutine != null)
			PanelManager.Instance.StopCoroutine(_showDistanceCoroutine);
		_showDistanceCoroutine = null;
	}

	/// <summary>
	/// Same fade as HideDistanceCoroutine but after only 0.1 seconds. It is used when the player's
	/// city comes back into view.
	/// </summary>
	private IEnumerator QuickHideDistanceCoroutine()
	{
		yield return new WaitForSeconds(0.1f);
		DistanceGameObject.GetComponent<UIWidget>().alpha = 1f;
		while (DistanceGameObject.GetComponent<UIWidget>().alpha > 0f)
		{
			DistanceGameObject.GetComponent<UIWidget>().alpha -= 0.05f;
			yield return null;
		}
			
		PanelManager.Instance.StopCoroutine(_quickhideDistanceCoroutine);
	}
	
	/// <summary>
	/// Stops all three fades and nulls their handles. ViewChangedHandler calls this so that no fade
	/// started in the previous view keeps running.
	/// </summary>
	private void ClearDistanceCoroutines()
	{
		if (_hideDistanceCoroutine != null)
			PanelManager.Instance.StopCoroutine(_hideDistanceCoroutine);
		_hideDistanceCoroutine = null;
		
		if (_showDistanceCoroutine != null)
			PanelManager.Instance.StopCoroutine(_showDistanceCoroutine);
		_showDistanceCoroutine = null;
		
		if (_quickhideDistanceCoroutine != null)
			PanelManager.Instance.StopCoroutine(_quickhideDistanceCoroutine);
		_quickhideDistanceCoroutine = null;
	}

	/// <summary>
	/// Runs for the lifetime of the coroutine, refreshing the VIP timer about once per second.
	/// </summary>
	private IEnumerator UpdateFrameCoroutine()
	{
		while (true)
		{
			yield return new WaitForSeconds(1.0f);
			// While the user or the city list is missing, the loop waits an extra second, about 2
			// seconds per check, and skips the refresh.
			if (Core.Game.User == null || Core.Game.User.Cities == null)
			{
				yield return new WaitForSeconds(1.0f);
				continue;
			}
			UpdateVipStatusTime();
			UpdateFrame();
		}
	}

	private void UpdateFrame()
	{
		if (Core.Game.User == null)
		{
			return;
		}
	}

	/// <summary>
	/// Maps the new view to Location and the close-button value, then rebuilds the layout with
	/// fullscreen forced off. An unknown view type is logged, but the rest of the handler still
	/// runs.
	/// </summary>
	private void ViewChangedHandler()
	{
		switch (ViewSwitcher.Instance.CurrentViewType)
		{
			case GUILocationType.City:
				Location = true;
				CityWorldCloseButtonVisibility = 1;
				break;
			case GUILocationType.World:
			case GUILocationType.Kingdoms:
				Location = false;
				CityWorldCloseButtonVisibility = 2;
				break;
			default:
				Core.LogError("Unkonwn view type: {0}", ViewSwitcher.Instance.CurrentViewType);
				break;
		}
		// UpdateState(true) runs before the explicit fullscreen reset below. UpdateOutdoorPosition
		// comes last, so the replayed position events see the cleared coroutine handles and the
		// non-fullscreen layout.
		UpdateState(true);
		ClearDistanceCoroutines();
		FullscreenIsOn = _isFullScreen = false;
		OutdoorSmallPanelVisible = true;
		PanelManager.Instance.OutdoorFullscreen(_isFullScreen);
		UpdateOutdoorPosition();
	}

	private void InputControllerScrollHandler(float x, float y)
	{
	}

	public void ChangeUpPanelParametersHandler(int id)
	{
	}

	/// <summary>
	/// Because &amp;&amp; binds tighter than ||, the panel is visible whenever fullscreen is off.
	/// For example, with fullscreen on and only a WorldLocationDialog open, the count is 1 and that
	/// dialog is found, so the result is false and the panel is hidden.
	/// </summary>
	private void PanelChangeHandler(DynamicControl v)
	{
		OutdoorSmallPanelVisible = PanelManager.Instance.PanelCount > 0
			&& (PanelManager.Instance.PanelCount != 1 || (PanelManager.Instance.GetPanelByType(typeof(WorldLocationDialog)) == null && PanelManager.Instance.GetPanelByType(typeof(GoToPositionDialog)) == null))
			                                           || !FullscreenIsOn;
	}

	/// <summary>
	/// Chooses State and FullStateVisible for the current view. With disableFullscreen set, the
	/// world and kingdoms cases also turn fullscreen off before repositioning their control panel.
	/// </summary>
	private void UpdateState(bool disableFullscreen = false)
	{
		// A visible panel that hides the scene overrides the view type and always gives the full
		// city-style layout.
		if (PanelManager.Instance.IsAnyPanelVisible && !PanelManager.Instance.IsSceneVisible)
		{
			State = 0;
			FullStateVisible = true;
			return;
		}
		switch (ViewSwitcher.Instance.CurrentViewType)
		{
			case GUILocationType.City:
				State = 0;
				FullStateVisible = true;
				break;
			case GUILocationType.World:
				State = 1;
				FullStateVisible = false;
				// This branch only clears the flags. PanelManager.OutdoorFullscreen is not called
				// here, unlike in ViewChangedHandler.
				if (disableFullscreen)
				{
					FullscreenIsOn = _isFullScreen = false;
					OutdoorSmallPanelVisible = true;
				}
				CheckWorldPanelPos();
				break;
			case GUILocationType.Kingdoms:
				State = 2;
				FullStateVisible = false;
				if (disableFullscreen)
				{
					FullscreenIsOn = _isFullScreen = false;
					OutdoorSmallPanelVisible = true;
				}
				CheckKingdomsPanelPos();
				UpdateLanguage();
				break;
			default:
				State = 0;
				FullStateVisible = true;
				break;
		}
	}

	/// <summary>
	/// Refreshes the two localized captions shown in the kingdoms layout. It is called each time
	/// that layout is selected.
	/// </summary>
	private void UpdateLanguage()
	{
		PlayerRatingText = Language.RewardForBuildingsImprovement.Power;
		KingdomsMapCaption = Language.Kingdom_Dialog.Win_Name;
	}

	/// <summary>
	/// Stops VIP timer updates until the next VIP change event re-enables them.
	/// </summary>
	private void GameStoppedHandler()
	{
		_initVip = false;
	}

	/// <summary>
	/// Ignored while there is no user. Otherwise enables the periodic timer and refreshes it at
	/// once, without waiting for the next tick.
	/// </summary>
	private void VipStatusChangedHandler(VipStatusData data)
	{
		if (Core.Game.User == null)
		{
			return;
		}
		_initVip = true;
		UpdateVipStatusTime();
	}

	/// <summary>
	/// Reads the remaining time from the VIP manager and writes it both as truncated whole seconds
	/// and as the string from Helper.SecondsToString with a " " separator.
	/// </summary>
	private void UpdateVipStatusTime()
	{
		if (!_initVip)
		{
			return;
		}
		float time = Core.Game.VipStatusManager.statusTime.RemainingTime;
		PlayerVipStatus = (int)time;
		PlayerVipStatusTimeLeft = Helper.SecondsToString(time, " ");
	}

	/// <summary>
	/// For example, a position of (12, 0, 5) outside fullscreen becomes (12, -54, 5), and in
	/// fullscreen it becomes (12, 0, 5).
	/// </summary>
	private void CheckKingdomsPanelPos()
	{
		KingdomsControlPanelPosition = new Vector3(KingdomsControlPanelPosition.x, _isFullScreen ? 0 : -54,
			KingdomsControlPanelPosition.z);
	}

	void CheckWorldPanelPos()
	{
		ControlPanelPosition = new Vector3(ControlPanelPosition.x, _isFullScreen ? 0 : -54, ControlPanelPosition.z);
	}

	#endregion
}
