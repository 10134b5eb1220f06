using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// Represents bottom panel.
/// </summary>
public class BottomPanel : Control
{
	// internal variables
	bool _isFullscreen = false;
	bool _shouldPlayMailCountAnim = false;
	bool _shouldPlayAssaultCountAnim = false;

	#region Properties

	/// <summary>
	/// Gets or sets value indicating whether current location is city.
	/// </summary>
	readonly EZData.Property<bool> _privateIsCityProperty = new EZData.Property<bool>();
	public EZData.Property<bool> IsCityProperty
	{
		get { return _privateIsCityProperty; }
	}
	public bool IsCity
	{
		get
		{
			return IsCityProperty.GetValue();
		}
		set
		{
			IsCityProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Gets or sets value indicating whether city world button back is visible.
	/// </summary>
	readonly EZData.Property<bool> _privateCityWorldBtnBackIsVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> CityWorldBtnBackIsVisibleProperty
	{
		get { return _privateCityWorldBtnBackIsVisibleProperty; }
	}
	public bool CityWorldBtnBackIsVisible
	{
		get
		{
			return CityWorldBtnBackIsVisibleProperty.GetValue();
		}
		set
		{
			CityWorldBtnBackIsVisibleProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Gets or sets value indicating whether items button back is visible.
	/// </summary>
	readonly EZData.Property<bool> _privateItemsBtnBackIsVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> ItemsBtnBackIsVisibleProperty
	{
		get { return _privateItemsBtnBackIsVisibleProperty; }
	}
	public bool ItemsBtnBackIsVisible
	{
		get
		{
			return ItemsBtnBackIsVisibleProperty.GetValue();
		}
		set
		{
			ItemsBtnBackIsVisibleProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Gets or sets value indicating whether mail button back is visible.
	/// </summary>
	readonly EZData.Property<bool> _privateMailBtnBackIsVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> MailBtnBackIsVisibleProperty
	{
		get { return _privateMailBtnBackIsVisibleProperty; }
	}
	public bool MailBtnBackIsVisible
	{
		get
		{
			return MailBtnBackIsVisibleProperty.GetValue();
		}
		set
		{
			MailBtnBackIsVisibleProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Gets or sets value indicating whether train button back is visible.
	/// </summary>
	readonly EZData.Property<bool> _privateTrainBtnBackIsVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> TrainBtnBackIsVisibleProperty
	{
		get { return _privateTrainBtnBackIsVisibleProperty; }
	}
	public bool TrainBtnBackIsVisible
	{
		get
		{
			return TrainBtnBackIsVisibleProperty.GetValue();
		}
		set
		{
			TrainBtnBackIsVisibleProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Gets or sets value indicating whether alliance button back is visible.
	/// </summary>
	readonly EZData.Property<bool> _privateAllianceBtnBackIsVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> AllianceBtnBackIsVisibleProperty
	{
		get { return _privateAllianceBtnBackIsVisibleProperty; }
	}
	public bool AllianceBtnBackIsVisible
	{
		get
		{
			return AllianceBtnBackIsVisibleProperty.GetValue();
		}
		set
		{
			AllianceBtnBackIsVisibleProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Gets or sets value indicating whether more button back is visible.
	/// </summary>
	readonly EZData.Property<bool> _privateMoreBtnBackIsVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> MoreBtnBackIsVisibleProperty
	{
		get { return _privateMoreBtnBackIsVisibleProperty; }
	}
	public bool MoreBtnBackIsVisible
	{
		get
		{
			return MoreBtnBackIsVisibleProperty.GetValue();
		}
		set
		{
			MoreBtnBackIsVisibleProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Gets or sets value indicating whether city world button press indicator is shown.
	/// </summary>
	readonly EZData.Property<bool> _privateCityWorldBtnPressIndicatorProperty = new EZData.Property<bool>();
	public EZData.Property<bool> CityWorldBtnPressIndicatorProperty
	{
		get { return _privateCityWorldBtnPressIndicatorProperty; }
	}
	public bool CityWorldBtnPressIndicator
	{
		get
		{
			return CityWorldBtnPressIndicatorProperty.GetValue();
		}
		set
		{
			CityWorldBtnPressIndicatorProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Gets or sets value indicating whether items button press indicator is shown.
	/// </summary>
	readonly EZData.Property<bool> _privateItemsBtnPressIndicatorProperty = new EZData.Property<bool>();
	public EZData.Property<bool> ItemsBtnPressIndicatorProperty
	{
		get { return _privateItemsBtnPressIndicatorProperty; }
	}
	public bool ItemsBtnPressIndicator
	{
		get
		{
			return ItemsBtnPressIndicatorProperty.GetValue();
		}
		set
		{
			ItemsBtnPressIndicatorProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Gets or sets value indicating whether mail button press indicator is shown.
	/// </summary>
	readonly EZData.Property<bool> _privateMailBtnPressIndicatorProperty = new EZData.Property<bool>();
	public EZData.Property<bool> MailBtnPressIndicatorProperty
	{
		get { return _privateMailBtnPressIndicatorProperty; }
	}
	public bool MailBtnPressIndicator
	{
		get
		{
			return MailBtnPressIndicatorProperty.GetValue();
		}
		set
		{
			MailBtnPressIndicatorProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Gets or sets value indicating whether train button press indicator is shown.
	/// </summary>
	readonly EZData.Property<bool> _privateTrainBtnPressIndicatorProperty = new EZData.Property<bool>();
	public EZData.Property<bool> TrainBtnPressIndicatorProperty
	{
		get { return _privateTrainBtnPressIndicatorProperty; }
	}
	public bool TrainBtnPressIndicator
	{
		get
		{
			return TrainBtnPressIndicatorProperty.GetValue();
		}
		set
		{
			TrainBtnPressIndicatorProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Gets or sets value indicating whether alliance button press indicator is shown.
	/// </summary>
	readonly EZData.Property<bool> _privateAllianceBtnPressIndicatorProperty = new EZData.Property<bool>();
	public EZData.Property<bool> AllianceBtnPressIndicatorProperty
	{
		get { return _privateAllianceBtnPressIndicatorProperty; }
	}
	public bool AllianceBtnPressIndicator
	{
		get
		{
			return AllianceBtnPressIndicatorProperty.GetValue();
		}
		set
		{
			AllianceBtnPressIndicatorProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Gets or sets value indicating whether more button press indicator is shown.
	/// </summary>
	readonly EZData.Property<bool> _privateMoreBtnPressIndicatorProperty = new EZData.Property<bool>();
	public EZData.Property<bool> MoreBtnPressIndicatorProperty
	{
		get { return _privateMoreBtnPressIndicatorProperty; }
	}
	public bool MoreBtnPressIndicator
	{
		get
		{
			return MoreBtnPressIndicatorProperty.GetValue();
		}
		set
		{
			MoreBtnPressIndicatorProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Gets or sets city world button title.
	/// </summary>
	readonly EZData.Property<string> _privateCityWorldBtnTitleProperty = new EZData.Property<string>();
	public EZData.Property<string> CityWorldBtnTitleProperty
	{
		get { return _privateCityWorldBtnTitleProperty; }
	}
	public string CityWorldBtnTitle
	{
		get
		{
			return CityWorldBtnTitleProperty.GetValue();
		}
		set
		{
			CityWorldBtnTitleProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Gets or sets CityWorld button GameObject to place FTUE tooltip
	/// </summary>
	readonly EZData.Property<GameObject> _privateCityWorldBtnGameObjectProperty = new EZData.Property<GameObject>();
	public EZData.Property<GameObject> CityWorldBtnGameObjectProperty
	{
		get { return _privateCityWorldBtnGameObjectProperty; }
	}
	public GameObject CityWorldBtnGameObject
	{
		get
		{
			return CityWorldBtnGameObjectProperty.GetValue();
		}
		set
		{
			CityWorldBtnGameObjectProperty.SetValue(value);
		}
	}


	/// <summary>
	/// Gets or sets mails count.
	/// </summary>
	readonly EZData.Property<int> _privateMailsCountProperty = new EZData.Property<int>();
	public EZData.Property<int> MailsCountProperty
	{
		get { return _privateMailsCountProperty; }
	}
	public int MailsCount
	{
		get
		{
			return MailsCountProperty.GetValue();
		}
		set
		{
			MailsCountProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Gets or sets assault count.
	/// </summary>
	readonly EZData.Property<int> _privateAssaultCountProperty = new EZData.Property<int>();
	public EZData.Property<int> AssaultCountProperty
	{
		get { return _privateAssaultCountProperty; }
	}
	public int AssaultCount
	{
		get
		{
			return AssaultCountProperty.GetValue();
		}
		set
		{
			AssaultCountProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Gets or sets GameObject of mail count to play animation.
	/// </summary>
	readonly EZData.Property<GameObject> _privateMailsCountGameObjectProperty = new EZData.Property<GameObject>();
	public EZData.Property<GameObject> MailsCountGameObjectProperty
	{
		get { return _privateMailsCountGameObjectProperty; }
	}
	public GameObject MailsCountGameObject
	{
		get
		{
			return MailsCountGameObjectProperty.GetValue();
		}
		set
		{
			MailsCountGameObjectProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Gets or sets GameObject of assault count to play animation.
	/// </summary>
	readonly EZData.Property<GameObject> _privateAssaultCountGameObjectProperty = new EZData.Property<GameObject>();
	public EZData.Property<GameObject> AssaultCountGameObjectProperty
	{
		get { return _privateAssaultCountGameObjectProperty; }
	}
	public GameObject AssaultCountGameObject
	{
		get
		{
			return AssaultCountGameObjectProperty.GetValue();
		}
		set
		{
			AssaultCountGameObjectProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Gets or sets mails button GameObject.
	/// </summary>
	readonly EZData.Property<GameObject> _privateMailsButtonGameObjectProperty = new EZData.Property<GameObject>();
	public EZData.Property<GameObject> MailsButtonGameObjectProperty
	{
		get { return _privateMailsButtonGameObjectProperty; }
	}
	public GameObject MailsButtonGameObject
	{
		get
		{
			return MailsButtonGameObjectProperty.GetValue();
		}
		set
		{
			MailsButtonGameObjectProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Gets or sets mails button background GameObject.
	/// </summary>
	readonly EZData.Property<GameObject> _privateMailsButtonBackgroundGameObjectProperty = new EZData.Property<GameObject>();
	public EZData.Property<GameObject> MailsButtonBackgroundGameObjectProperty
	{
		get { return _privateMailsButtonBackgroundGameObjectProperty; }
	}
	public GameObject MailsButtonBackgroundGameObject
	{
		get
		{
			return MailsButtonBackgroundGameObjectProperty.GetValue();
		}
		set
		{
			MailsButtonBackgroundGameObjectProperty.SetValue(value);
		}
	}
	
	/// <summary>
	/// Gets or sets TutorialRectMapButton GameObject to place FTUE tooltip
	/// </summary>
	readonly EZData.Property<GameObject> _privateTutorialRectMapButtonGameObjectProperty = new EZData.Property<GameObject>();
	public EZData.Property<GameObject> TutorialRectMapButtonGameObjectProperty
	{
		get { return _privateTutorialRectMapButtonGameObjectProperty; }
	}
	public GameObject TutorialRectMapButtonGameObject
	{
		get
		{
			return TutorialRectMapButtonGameObjectProperty.GetValue();
		}
		set
		{
			TutorialRectMapButtonGameObjectProperty.SetValue(value);
		}
	}
	
	#endregion
	
	#region Handlers

	#region Button events

	/// <summary>
	/// quests button clicked event handler.
	/// </summary>
	public void OpenQuests()
	{
		PanelManager.OpenRoulette();
	}

	/// <summary>
	/// CityWorld button clicked event handler.
	/// </summary>
	public void CityWorldBtnClicked()
	{
		// Ignores clicks while a panel is still opening, so a second location change cannot start
		// during the transition.
		if (PanelManager.Instance.IsPanelOpening)
			return;

		// The button always leads to the other location: from the city to the world, otherwise
		// back to the city.
		if (IsCity)
			OpenWorld();
		else
			OpenCity();
	}

	/// <summary>
	/// Items button clicked event handler.
	/// </summary>
	public void ItemsBtnClicked()
	{
		// Opens the shop on all item types. The -1 is passed through unchanged.
		PanelManager.OpenItemShop(ItemType.All, -1);
	}

	/// <summary>
	/// Mail button clicked event handler.
	/// </summary>
	public void MailBtnClicked()
	{
		PanelManager.OpenMails();
		SoundManager.Instance.PlaySoundByName("mail");
	}

	/// <summary>
	/// Train button clicked event handler.
	/// </summary>
	public void TrainBtnClicked()
	{
		// If the current city has no Barracks, the click does nothing.
		BuildingData building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Barracks, Core.Game.User.CurrentCityId);
		if (building != null)
			PanelManager.OpenBuildingPanel(building);
	}

	/// <summary>
	/// Alliance button clicked event handler.
	/// </summary>
	public void AllianceBtnClicked()
	{
		PanelManager.Instance.OpenPanel(typeof(AlliancePanel));
		SoundManager.Instance.PlaySoundByName("alliance");
	}

	/// <summary>
	/// More button clicked event handler.
	/// </summary>
	public void MoreBtnClicked()
	{
		PanelManager.ShowMainMenu();
		SoundManager.Instance.PlaySoundByName("more");
	}

	/// <summary>
	/// CityWorld button pressed event handler.
	/// </summary>
	public void CityWorldBtnPressed()
	{
		// Toggles rather than sets. Init starts the backgrounds shown and the indicators off, so
		// each toggle keeps the two flags opposite to each other.
		CityWorldBtnPressIndicator = !CityWorldBtnPressIndicator;
		CityWorldBtnBackIsVisible = !CityWorldBtnBackIsVisible;
	}

	/// <summary>
	/// Items button pressed event handler.
	/// </summary>
	public void ItemsBtnPressed()
	{
		ItemsBtnPressIndicator = !ItemsBtnPressIndicator;
		ItemsBtnBackIsVisible = !ItemsBtnBackIsVisible;
	}

	/// <summary>
	/// Mail button pressed event handler.
	/// </summary>
	public void MailBtnPressed()
	{
		MailBtnPressIndicator = !MailBtnPressIndicator;
		MailBtnBackIsVisible = !MailBtnBackIsVisible;
	}

	/// <summary>
	/// Train button pressed event handler.
	/// </summary>
	public void TrainBtnPressed()
	{
		TrainBtnPressIndicator = !TrainBtnPressIndicator;
		TrainBtnBackIsVisible = !TrainBtnBackIsVisible;
	}

	/// <summary>
	/// Alliance button pressed event handler.
	/// </summary>
	public void AllianceBtnPressed()
	{
		AllianceBtnPressIndicator = !AllianceBtnPressIndicator;
		AllianceBtnBackIsVisible = !AllianceBtnBackIsVisible;
	}

	/// <summary>
	/// More button pressed event handler.
	/// </summary>
	public void MoreBtnPressed()
	{
		MoreBtnPressIndicator = !MoreBtnPressIndicator;
		MoreBtnBackIsVisible = !MoreBtnBackIsVisible;
	}

	#endregion

	#region Mail counts

	/// <summary>
	/// Gets a value indicating whether mail count is now visible.
	/// </summary>
	bool IsMailsCountVisible
	{
		get
		{
			// The mail animation is held back while a load screen, a spot highlight or a tutorial
			// dialog covers the panel, or while the scene itself is hidden.
			return Visible 
				&& !Ngui.gui.LoadScreenPanel.Visible 
				&& PanelManager.Instance.IsSceneVisible 
				&& !Ngui.gui.InputBlockerPanel.SpotVisible 
				&& !Ngui.gui.InputBlockerPanel.TutorialDialogVisible;
		}
	}

	#endregion

	#endregion
	
	#region Override/Implementations

	/// <summary>
	/// Order matters: IsCity is set before UpdateButtons so the first title matches the city
	/// location. Counts start at zero, so the first mail or assault update with a positive value
	/// counts as a rise.
	/// </summary>
	public override void Init()
	{
		base.Init();

		IsCity = true;
		UpdateButtons();
		MailsCount = 0;
		AssaultCount = 0;

		// All backgrounds start visible, matching the indicators, which start off; the press
		// handlers keep them opposite from this point on.
		MoreBtnBackIsVisible =
		AllianceBtnBackIsVisible =
		TrainBtnBackIsVisible = 
		MailBtnBackIsVisible =
		ItemsBtnBackIsVisible = 
		CityWorldBtnBackIsVisible = true;

		// subscribe to core events
		Core.Game.GameStopped += GameStoppedHandler;
		ViewSwitcher.Instance.Changed += ViewChangedHandler;
		PanelManager.Instance.PanelClosed += PanelChangeHandler;
		PanelManager.Instance.PanelOpened += PanelChangeHandler;
		PanelManager.Instance.OutdoorFullscreenChanged += OutdoorFullscreenChangedHandler;
		Core.Game.MailManager.CounterChanged += CounterChangedHandler;
		Core.Game.AssaultManager.AssaultCountUpdate += AssaultCountUpdateHandler;
		Core.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
		Core.Game.BuildingManager.Changed += BuildingChangeHandler;
		Core.Game.BuildingManager.QueueChanged += BuildingChangeHandler;
		Core.Game.BuildingManager.DestroyChanged += BuildingChangeHandler;

		// The panel starts shown and not fullscreen, whatever state an earlier session left
		// behind.
		_isFullscreen = false;
		Visible = true;
	}

	/// <summary>
	/// Any building change, queue change or destroy change rechecks assaults, because a
	/// MilitaryBlock appearing or disappearing decides whether the badge updates.
	/// </summary>
	void BuildingChangeHandler (UpdateTypes type, int cityId, List<int> list)
	{
		AssaultCountUpdateHandler();
	}

	protected override void LanguageChanged()
	{
		UpdateButtons();
	}

	void GameStoppedHandler()
	{
		// When the game stops, the toolbar returns to the city state so the next session opens on
		// the map title.
		IsCity = true;
		UpdateButtons();
	}

	public void ViewChangedHandler()
	{
		// Any view other than City is treated as the world for the button title and the click
		// behaviour.
		IsCity = ViewSwitcher.Instance.CurrentViewType == GUILocationType.City;
		UpdateButtons();
	}

	void UpdateButtons()
	{
		// The title names the destination, not the current place: Map while in the city, City
		// elsewhere. It is rebuilt on language change so it follows the new language.
		CityWorldBtnTitle = IsCity ? Language.BottomPanel.Map : Language.BottomPanel.City;
	}

	void OpenCity()
	{
		Core.GuiManager.ChangeLocation(GUILocationType.City);
	}

	void OpenWorld()
	{
		// The world view is centred on the player's current city before switching to it.
		KingdomView_v2.Instance.TargetLocationPoint = Core.Game.User.CurrentCity.Point;
		Core.GuiManager.ChangeLocation(GUILocationType.World);
	}

	/// <summary>
	/// Opening or closing any panel recomputes visibility. Fullscreen outdoor always hides the
	/// toolbar; otherwise it shows when no panel is open or the scene is still visible behind one.
	/// </summary>
	void PanelChangeHandler(DynamicControl panel)
	{
		// if it has fullscreen outdoor
		if (_isFullscreen)
			Visible = false;
		// if it has fullscreen panel
		else
			Visible = !PanelManager.Instance.IsAnyPanelVisible || PanelManager.Instance.IsSceneVisible;
		// Becoming visible is the point where a mail animation that was held back can finally
		// play.
		TryPlayMailsCountAnimation();
	}

	/// <summary>
	/// Stores the fullscreen state so that later panel events keep the toolbar hidden while it
	/// lasts.
	/// </summary>
	void OutdoorFullscreenChangedHandler(bool isFullscreen)
	{
		_isFullscreen = isFullscreen;

		// if it has fullscreen outdoor
		if (_isFullscreen)
			Visible = false;
		// if it has fullscreen panel
		else
			Visible = !PanelManager.Instance.IsAnyPanelVisible;
		TryPlayMailsCountAnimation();
	}

	void CounterChangedHandler(MailCounterData v)
	{
		// The badge shows the sum of Unread over every mail group, not only the group whose
		// counter raised the event.
		int unreadMailCount = 0;
		foreach (KeyValuePair<MailGroup, MailCounterData> counter in Core.Game.User.MailCounters)
			unreadMailCount += counter.Value.Unread;

		// The flag is only ever raised here, never lowered, so a pending animation survives later
		// updates until it is played. The comparison uses MailsCount before it is overwritten
		// below: going from 2 to 3 unread raises it, 3 to 1 does not, and 0 to 0 never does.
		if (!_shouldPlayMailCountAnim)
			_shouldPlayMailCountAnim = unreadMailCount > MailsCount && unreadMailCount > 0;

		// Runs before MailsCount is assigned, so the animation starts on the old value while the
		// new one is bound.
		TryPlayMailsCountAnimation();
		MailsCount = unreadMailCount;
	}

	/// <summary>
	/// Plays the mail count animation once a rise has been recorded, but only while the count is on
	/// screen. The pending flag is cleared only after playing, so a rise seen while the panel was
	/// hidden still animates on the next visibility change.
	/// </summary>
	void TryPlayMailsCountAnimation()
	{
		if (!_shouldPlayMailCountAnim || !IsMailsCountVisible)
			return;

		Helper.PlayAnimation(MailsCountGameObject);
		_shouldPlayMailCountAnim = false;
	}

	void AssaultCountUpdateHandler()
	{
		// Until the user's assault data exists, the event is ignored and the badge is left as is.
		if (Core.Game.User.AssaultCount == null)
			return;
		// Uses |=, so a pending animation stays pending until it plays. Any positive JoinCount
		// raises it, not only an increase.
		_shouldPlayAssaultCountAnim |= Core.Game.User.AssaultCount.JoinCount > 0;
		BuildingData militaryBlock = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.MilitaryBlock, Core.Game.User.CurrentCityId);
		// The badge is updated only when the current city has a MilitaryBlock. Without one, the
		// count keeps its previous value.
		if (militaryBlock != null)
		{
			// Called before AssaultCount is assigned, so the zero check above sees the count
			// already on screen, not the new JoinCount.
			TryPlayAssaultCountAnimation();
			AssaultCount = Core.Game.User.AssaultCount.JoinCount;
		}
	}

	/// <summary>
	/// Plays the assault animation only while a rise is pending and AssaultCount is not zero.
	/// </summary>
	void TryPlayAssaultCountAnimation()
	{
		if (!_shouldPlayAssaultCountAnim || AssaultCount == 0)
			return;

		Helper.PlayAnimation(AssaultCountGameObject);
		_shouldPlayAssaultCountAnim = false;
	}

	void AllianceChangedHandler(UpdateTypes v)
	{
		// Leaving an alliance clears the badge. Other alliance updates leave it alone.
		if (v == UpdateTypes.Remove)
			AssaultCount = 0;
	}

	#endregion
}
