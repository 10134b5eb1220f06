/*
 * Builds one list entry for a map location. It wraps the given LocationData in a
 * WorldLocationData, fills bindable text and flag properties from it, and exposes public action
 * methods. CreateControls subscribes to march-queue changes so that UpdateList reruns and the
 * action flags follow march state. UpdateList first clears every flag, then branches on location
 * type and owner (city, free location, own location, someone else's), and CheckFriend may override
 * flags by alliance. Help and Recall start server exchanges whose handlers unsubscribe themselves,
 * and Clean detaches all server handlers.
 */
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class SentinelItem : DynamicControl
{
	/// <summary>
	/// Each private Property below backs a public pair: an XProperty getter that hands out the
	/// Property object itself for binding, and a plain X accessor that reads or writes its value
	/// through GetValue and SetValue.
	/// </summary>
	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

	private readonly Property<string> _privateTypeTextProperty = new Property<string>();

	private readonly Property<string> _privateLevelTextProperty = new Property<string>();

	private readonly Property<string> _privateLinkTextProperty = new Property<string>();

	private readonly Property<string> _privateDistanceTextProperty = new Property<string>();

	private readonly Property<string> _privateSpyTextProperty = new Property<string>();

	private readonly Property<string> _privateAttackTextProperty = new Property<string>();

	private readonly Property<string> _privateReinforceTextProperty = new Property<string>();

	private readonly Property<string> _privateCaptureTextProperty = new Property<string>();

	private readonly Property<string> _privateCaptureLevelTextProperty = new Property<string>();

	private readonly Property<string> _privateCaptureNameTextProperty = new Property<string>();

	private readonly Property<bool> _privateIsCapturedProperty = new Property<bool>();

	private readonly Property<bool> _privateIsAttackActiveProperty = new Property<bool>();

	private readonly Property<bool> _privateIsSpyActiveProperty = new Property<bool>();

	private readonly Property<bool> _privateIsReinforceActiveProperty = new Property<bool>();

	private readonly Property<bool> _privateIsRecallActiveProperty = new Property<bool>();

	private readonly Property<string> _privateRecallTextProperty = new Property<string>();

	private readonly Property<bool> _privateIsCityReinforceActiveProperty = new Property<bool>();

	private readonly Property<bool> _privateIsHelpActiveProperty = new Property<bool>();

	private readonly Property<string> _privateTitleProperty = new Property<string>();

	private readonly Property<bool> _privateIsCityProperty = new Property<bool>();

	private readonly Property<bool> _privateIsCaptureActiveProperty = new Property<bool>();

	private readonly Property<string> _privateNotCapturedInfoTextProperty = new Property<string>();

	private readonly Property<string> _privateCapturedInfoTextProperty = new Property<string>();

	private readonly Property<string> _privateCapturedInfoNameTextProperty = new Property<string>();

	/// <summary>
	/// Cached Background child of the instantiated view, filled lazily by InnerContent.
	/// </summary>
	private GameObject _innerContent;

	/// <summary>
	/// Wrapped form of the current location; it is replaced wholesale by the constructor and
	/// UpdateData, and every display and action method reads it.
	/// </summary>
	private WorldLocationData _worldLocationData;

	/// <summary>
	/// Owner statistics from the server; stays null until OnStatisticReceived runs, and
	/// ShowPlayerInfo does nothing until then.
	/// </summary>
	private UserStatistic _statistic;

	/// <summary>
	/// Alliance of the location's user, set by UpdateList only when that alliance exists with a
	/// nonzero Id; CheckFriend compares it with the player's own alliance.
	/// </summary>
	private AllianceData _allianceData;

	/// <summary>
	/// Alliance members sorted by name, filled by AllianceInfoHandler and searched by
	/// OpenSendResourcesPanel.
	/// </summary>
	private List<AllianceMemberData> _members;

	public EZData.Property<Texture2D> ImageProperty
	{
		get
		{
			return _privateImageProperty;
		}
	}

	public Texture2D Image
	{
		get
		{
			return ImageProperty.GetValue();
		}
		set
		{
			ImageProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TypeTextProperty
	{
		get
		{
			return _privateTypeTextProperty;
		}
	}

	public string TypeText
	{
		get
		{
			return TypeTextProperty.GetValue();
		}
		set
		{
			TypeTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> LevelTextProperty
	{
		get
		{
			return _privateLevelTextProperty;
		}
	}

	public string LevelText
	{
		get
		{
			return LevelTextProperty.GetValue();
		}
		set
		{
			LevelTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> LinkTextProperty
	{
		get
		{
			return _privateLinkTextProperty;
		}
	}

	public string LinkText
	{
		get
		{
			return LinkTextProperty.GetValue();
		}
		set
		{
			LinkTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> DistanceTextProperty
	{
		get
		{
			return _privateDistanceTextProperty;
		}
	}

	public string DistanceText
	{
		get
		{
			return DistanceTextProperty.GetValue();
		}
		set
		{
			DistanceTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> SpyTextProperty
	{
		get
		{
			return _privateSpyTextProperty;
		}
	}

	public string SpyText
	{
		get
		{
			return SpyTextProperty.GetValue();
		}
		set
		{
			SpyTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> AttackTextProperty
	{
		get
		{
			return _privateAttackTextProperty;
		}
	}

	public string AttackText
	{
		get
		{
			return AttackTextProperty.GetValue();
		}
		set
		{
			AttackTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ReinforceTextProperty
	{
		get
		{
			return _privateReinforceTextProperty;
		}
	}

	public string ReinforceText
	{
		get
		{
			return ReinforceTextProperty.GetValue();
		}
		set
		{
			ReinforceTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CaptureTextProperty
	{
		get
		{
			return _privateCaptureTextProperty;
		}
	}

	public string CaptureText
	{
		get
		{
			return CaptureTextProperty.GetValue();
		}
		set
		{
			CaptureTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CaptureLevelTextProperty
	{
		get
		{
			return _privateCaptureLevelTextProperty;
		}
	}

	public string CaptureLevelText
	{
		get
		{
			return CaptureLevelTextProperty.GetValue();
		}
		set
		{
			CaptureLevelTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CaptureNameTextProperty
	{
		get
		{
			return _privateCaptureNameTextProperty;
		}
	}

	public string CaptureNameText
	{
		get
		{
			return CaptureNameTextProperty.GetValue();
		}
		set
		{
			CaptureNameTextProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsCapturedProperty
	{
		get
		{
			return _privateIsCapturedProperty;
		}
	}

	public bool IsCaptured
	{
		get
		{
			return IsCapturedProperty.GetValue();
		}
		set
		{
			IsCapturedProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsAttackActiveProperty
	{
		get
		{
			return _privateIsAttackActiveProperty;
		}
	}

	public bool IsAttackActive
	{
		get
		{
			return IsAttackActiveProperty.GetValue();
		}
		set
		{
			IsAttackActiveProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsSpyActiveProperty
	{
		get
		{
			return _privateIsSpyActiveProperty;
		}
	}

	public bool IsSpyActive
	{
		get
		{
			return IsSpyActiveProperty.GetValue();
		}
		set
		{
			IsSpyActiveProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsReinforceActiveProperty
	{
		get
		{
			return _privateIsReinforceActiveProperty;
		}
	}

	public bool IsReinforceActive
	{
		get
		{
			return IsReinforceActiveProperty.GetValue();
		}
		set
		{
			IsReinforceActiveProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsRecallActiveProperty
	{
		get
		{
			return _privateIsRecallActiveProperty;
		}
	}

	public bool IsRecallActive
	{
		get
		{
			return IsRecallActiveProperty.GetValue();
		}
		set
		{
			IsRecallActiveProperty.SetValue(value);
		}
	}

	public EZData.Property<string> RecallTextProperty
	{
		get
		{
			return _privateRecallTextProperty;
		}
	}

	public string RecallText
	{
		get
		{
			return RecallTextProperty.GetValue();
		}
		set
		{
			RecallTextProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsCityReinforceActiveProperty
	{
		get
		{
			return _privateIsCityReinforceActiveProperty;
		}
	}

	public bool IsCityReinforceActive
	{
		get
		{
			return IsCityReinforceActiveProperty.GetValue();
		}
		set
		{
			IsCityReinforceActiveProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsHelpActiveProperty
	{
		get
		{
			return _privateIsHelpActiveProperty;
		}
	}

	public bool IsHelpActive
	{
		get
		{
			return IsHelpActiveProperty.GetValue();
		}
		set
		{
			IsHelpActiveProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TitleProperty
	{
		get
		{
			return _privateTitleProperty;
		}
	}

	public string Title
	{
		get
		{
			return TitleProperty.GetValue();
		}
		set
		{
			TitleProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsCityProperty
	{
		get
		{
			return _privateIsCityProperty;
		}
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

	public EZData.Property<bool> IsCaptureActiveProperty
	{
		get
		{
			return _privateIsCaptureActiveProperty;
		}
	}

	public bool IsCaptureActive
	{
		get
		{
			return IsCaptureActiveProperty.GetValue();
		}
		set
		{
			IsCaptureActiveProperty.SetValue(value);
		}
	}

	public EZData.Property<string> NotCapturedInfoTextProperty
	{
		get
		{
			return _privateNotCapturedInfoTextProperty;
		}
	}

	public string NotCapturedInfoText
	{
		get
		{
			return NotCapturedInfoTextProperty.GetValue();
		}
		set
		{
			NotCapturedInfoTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CapturedInfoTextProperty
	{
		get
		{
			return _privateCapturedInfoTextProperty;
		}
	}

	public string CapturedInfoText
	{
		get
		{
			return CapturedInfoTextProperty.GetValue();
		}
		set
		{
			CapturedInfoTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CapturedInfoNameTextProperty
	{
		get
		{
			return _privateCapturedInfoNameTextProperty;
		}
	}

	public string CapturedInfoNameText
	{
		get
		{
			return CapturedInfoNameTextProperty.GetValue();
		}
		set
		{
			CapturedInfoNameTextProperty.SetValue(value);
		}
	}

	public GameObject InnerContent
	{
		get
		{
			// Unity's bool conversion treats a destroyed object as false, so a stale cached
			// reference is looked up again; while Instance is missing the getter returns whatever
			// is cached.
			if (!_innerContent && (bool)Instance)
			{
				_innerContent = Instance.transform.Find("Background").gameObject;
			}
			return _innerContent;
		}
	}

	/// <summary>
	/// Raised from MarchReturn after the server reports a march return following a Recall.
	/// </summary>
	public event EmptyHandler OnUpdateItemData;

	/// <summary>
	/// Only wraps the data here; UI values are filled by CreateControls and UpdateData.
	/// </summary>
	public SentinelItem(LocationData locationData) : base("BuildingsPanel/Sentinel/SentinelItem")
	{
		_worldLocationData = GetWorldLocationData(locationData);
	}

	/// <summary>
	/// Replaces the wrapped location and refreshes every displayed value and action flag in one
	/// pass.
	/// </summary>
	public void UpdateData(LocationData locationData)
	{
		_worldLocationData = GetWorldLocationData(locationData);
		UpdateControls();
	}

	/// <summary>
	/// Subscribes before the first UpdateControls so later march changes rerun UpdateList; Clean
	/// removes this subscription.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		Core.Server.March.MarchQueueChanged += MarchOnMarchQueueChanged;
		UpdateControls();
	}

	protected override void UpdateControls()
	{
		// Resource locations show a localized name found by casting the location type to an index
		// into the names table; any other location shows its own Name.
		TypeText = ((!DataHelper.IsResourceLocation(_worldLocationData)) ? _worldLocationData.Data.Name : Language.Locations.Name[(int)_worldLocationData.Data.Type].Value);
		AttackText = Language.Common.Attack;
		SpyText = Language.Common.Spy;
		ReinforceText = Language.Common.Reinforcement;
		CaptureText = Language.Common.Capture;
		CaptureNameText = Language.Information_AboutOtherPlayers_Dialog.Tab_Player;
		RecallText = Language.Common.Withdraw;
		// Coordinates are wrapped in underline markup tags, e.g. point (120, 45) gives "[u]x: 120,
		// y: 45[/u]".
		LinkText = "[u]x: " + _worldLocationData.Data.Point.X + ", y: " + _worldLocationData.Data.Point.Y + "[/u]";
		// Distance from the location to the player's current city, rounded to a whole number
		// before formatting; e.g. 12.6 becomes 13.
		DistanceText = string.Format(Language.WatchTower_Dialog.Distance, Mathf.RoundToInt(_worldLocationData.Data.Point.DistanceTo(Core.Game.User.CurrentCity.Point)));
		UpdateIcon();
		UpdateList();
		// The base update runs only after every property here has its new value.
		base.UpdateControls();
	}

	private void UpdateIcon()
	{
		// Loads the icon for this location's path into ImageProperty through SetImage.
		SetImage(ImageProperty, DataHelper.GetLocationIconPath(_worldLocationData));
	}

	private void UpdateList()
	{
		// All flags are cleared and the cached alliance dropped first, so each branch below only
		// turns on what applies and flags from a previous call never carry over.
		IsAttackActive = false;
		IsSpyActive = false;
		IsReinforceActive = false;
		IsCaptureActive = false;
		IsRecallActive = false;
		IsCityReinforceActive = false;
		IsHelpActive = false;
		IsCity = false;
		IsCaptured = false;
		_allianceData = null;
		// Cities: the title is the owner's name, prefixed with the bracketed alliance tag when the
		// owner has an alliance with a nonzero Id, e.g. tag T and name N give "[T]N".
		if (_worldLocationData.Data.Type == LocationType.City)
		{
			UserData user = _worldLocationData.Data.User;
			AllianceData allianceData = ((user == null) ? null : user.Alliance);
			if (allianceData == null || allianceData.Id == 0)
			{
				Title = _worldLocationData.Data.User.Name;
			}
			else
			{
				_allianceData = allianceData;
				Title = "[" + _allianceData.Tag + "]" + _worldLocationData.Data.User.Name;
			}
			// CaptureLevelText shows the owner's user level and LevelText the city level;
			// CheckFriend then sets the action flags by alliance.
			IsCity = true;
			CaptureLevelText = _worldLocationData.Data.User.UserLevel.ToString();
			LevelText = _worldLocationData.Data.User.CityLevel.ToString();
			CheckFriend();
		}
		else
		{
			// Non-city locations show their own level and then split on whether anyone holds them.
			LevelText = _worldLocationData.Data.Level.ToString();
			if (_worldLocationData.Data.User == null)
			{
				// Free location: capture is offered unless a march of the player's from
				// Data.CityId involves this point.
				IsCaptureActive = true;
				MarchData marchByPoint = DataHelper.GetMarchByPoint(_worldLocationData.Data.Point, Data.CityId);
				if (marchByPoint != null)
				{
					// Marches heading to or fighting at the location, or stationed there, switch
					// the entry to recall and turn capture off; a march heading to base only
					// changes the text and leaves capture on; directions not listed keep the
					// earlier info text.
					switch (marchByPoint.Direction)
					{
					case MarchDirection.ToLocation:
					case MarchDirection.AttackBack:
						NotCapturedInfoText = Language.Locations_Dialog.YourForcesAreAttackingLocation;
						IsRecallActive = true;
						IsCaptureActive = false;
						break;
					case MarchDirection.ToLocationReturn:
						NotCapturedInfoText = Language.Locations_Dialog.YourForcesAreInLocation;
						IsRecallActive = true;
						IsCaptureActive = false;
						break;
					case MarchDirection.ToBase:
						NotCapturedInfoText = Language.Locations_Dialog.YourForcesAreLeavingLocation;
						break;
					}
				}
				else
				{
					NotCapturedInfoText = Language.WatchTower_Dialog.LocationNotCaptured;
				}
			}
			else
			{
				// Held location: the title is the holder's name, and the holder's statistics are
				// requested so ShowPlayerInfo can open them later.
				Title = _worldLocationData.Data.User.Name;
				CapturedInfoText = Language.WatchTower_Dialog.CapturedByPlayer;
				Core.Server.Enemy.RequestUserStatistic(_worldLocationData.Data.User.Id);
				Core.Server.Enemy.UserStatisticReceivedEvent += OnStatisticReceived;
				// Own location: with no march at this point the entry shows the not-captured text
				// with capture on and recall off; with a march the direction decides, and a march
				// heading to base switches capture back on.
				if (_worldLocationData.Data.User.Id == Core.Game.User.Id)
				{
					IsRecallActive = true;
					MarchData marchByPoint2 = DataHelper.GetMarchByPoint(_worldLocationData.Data.Point, Data.CityId);
					if (marchByPoint2 != null)
					{
						IsRecallActive = false;
						switch (marchByPoint2.Direction)
						{
						case MarchDirection.ToLocation:
						case MarchDirection.AttackBack:
							NotCapturedInfoText = Language.Locations_Dialog.YourForcesAreAttackingLocation;
							IsRecallActive = true;
							IsCaptureActive = false;
							break;
						case MarchDirection.ToLocationReturn:
							NotCapturedInfoText = Language.Locations_Dialog.YourForcesAreInLocation;
							IsRecallActive = true;
							IsCaptureActive = false;
							break;
						case MarchDirection.ToBase:
							NotCapturedInfoText = Language.Locations_Dialog.YourForcesAreLeavingLocation;
							IsCaptureActive = true;
							IsRecallActive = false;
							break;
						}
					}
					else
					{
						NotCapturedInfoText = Language.WatchTower_Dialog.LocationNotCaptured;
						IsCaptureActive = true;
						IsRecallActive = false;
					}
				}
				else
				{
					// Location held by another player: marked captured, with the holder shown as
					// [tag]name when they have an alliance with a nonzero Id.
					IsCaptured = true;
					if (_worldLocationData.Data.User.Alliance == null || _worldLocationData.Data.User.Alliance.Id == 0)
					{
						CapturedInfoNameText = _worldLocationData.Data.User.Name;
					}
					else
					{
						_allianceData = _worldLocationData.Data.User.Alliance;
						CapturedInfoNameText = "[" + _worldLocationData.Data.User.Alliance.Tag + "]" + _worldLocationData.Data.User.Name;
					}
					// A march of the player's at this point decides the flags as above; with none,
					// CheckFriend decides by alliance using the _allianceData set just above.
					MarchData marchByPoint3 = DataHelper.GetMarchByPoint(_worldLocationData.Data.Point, Data.CityId);
					if (marchByPoint3 != null)
					{
						switch (marchByPoint3.Direction)
						{
						case MarchDirection.ToLocation:
						case MarchDirection.AttackBack:
							NotCapturedInfoText = Language.Locations_Dialog.YourForcesAreAttackingLocation;
							IsRecallActive = true;
							IsCaptureActive = false;
							break;
						case MarchDirection.ToLocationReturn:
							NotCapturedInfoText = Language.Locations_Dialog.YourForcesAreInLocation;
							IsRecallActive = true;
							IsCaptureActive = false;
							break;
						case MarchDirection.ToBase:
							NotCapturedInfoText = Language.Locations_Dialog.YourForcesAreLeavingLocation;
							IsCaptureActive = true;
							IsRecallActive = false;
							break;
						}
					}
					else
					{
						CheckFriend();
					}
				}
			}
		}
	}

	/// <summary>
	/// Any march queue change, whatever its type or data, rebuilds the flags so the buttons follow
	/// the current march list.
	/// </summary>
	private void MarchOnMarchQueueChanged(UpdateTypes type, MarchEventData data)
	{
		UpdateList();
	}

	/// <summary>
	/// Compares _allianceData with the player's alliance: same alliance gives city reinforce and
	/// help for cities and no actions for other locations; a different alliance, or either side
	/// without one, enables attack and spy and turns capture, recall and reinforce off.
	/// </summary>
	private void CheckFriend()
	{
		if (_allianceData != null && Core.Game.User.Alliance != null)
		{
			if (_allianceData.Id == Core.Game.User.Alliance.Id)
			{
				if (_worldLocationData.Data.Type == LocationType.City)
				{
					IsAttackActive = false;
					IsSpyActive = false;
					IsCaptureActive = false;
					IsRecallActive = false;
					IsCityReinforceActive = true;
					IsHelpActive = true;
				}
				else
				{
					IsAttackActive = false;
					IsSpyActive = false;
					IsReinforceActive = false;
					IsCaptureActive = false;
					IsRecallActive = false;
				}
			}
			else
			{
				IsAttackActive = true;
				IsSpyActive = true;
				IsReinforceActive = false;
				IsCaptureActive = false;
				IsRecallActive = false;
				if (_worldLocationData.Data.Type != LocationType.City)
				{
					CapturedInfoText = Language.WatchTower_Dialog.CapturedByPlayer;
				}
			}
		}
		else
		{
			IsAttackActive = true;
			IsSpyActive = true;
			IsReinforceActive = false;
			IsCaptureActive = false;
			IsRecallActive = false;
		}
	}

	/// <summary>
	/// Detaches every server handler this class may attach in CreateControls, UpdateList, Help and
	/// Recall, so server events stop calling into a discarded entry.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		Core.Server.March.MarchReturn -= MarchReturn;
		Core.Server.March.MarchQueueChanged -= MarchOnMarchQueueChanged;
		Core.Server.Alliance.AllianceInfo -= AllianceInfoHandler;
		Core.Server.Enemy.UserStatisticReceivedEvent -= OnStatisticReceived;
	}

	public void GoToPoint()
	{
		Core.Game.KingdomManager.NavigateToLocation(_worldLocationData.Data.Point, true);
	}

	/// <summary>
	/// Navigates to the holder's own location point rather than this location, so the location
	/// needs a user.
	/// </summary>
	public void GoToPlayer()
	{
		Core.Game.KingdomManager.NavigateToLocation(_worldLocationData.Data.User.Location.Point, true);
	}

	public void ShowPlayerInfo()
	{
		// Does nothing until the statistics requested in UpdateList have arrived.
		if (_statistic != null)
		{
			PanelData panelData = new PanelData();
			panelData.Set("user", _statistic);
			PanelManager.Instance.OpenPanel(typeof(EnemyPlayerPanel), panelData, -1f);
		}
	}

	/// <summary>
	/// Stores the reply and removes this handler, so it runs once per subscription.
	/// </summary>
	private void OnStatisticReceived(UserStatistic statistic)
	{
		_statistic = statistic;
		Core.Server.Enemy.UserStatisticReceivedEvent -= OnStatisticReceived;
	}

	/// <summary>
	/// Opens the attack march panel only when the target may be attacked and a march can leave
	/// Data.CityId; if a check fails nothing happens.
	/// </summary>
	public void Attack()
	{
		if (MarchManager.CanAttackCity(_worldLocationData.Data) && MarchManager.CanSendMarch(Data.CityId, true, false))
		{
			if (_worldLocationData != null)
			{
				SoundManager.Instance.PlaySoundByName("click_base");
				PanelManager.ShowWorldSendUnitsPanel(_worldLocationData, MarchType.Attack);
			}
		}
	}

	/// <summary>
	/// Like Attack, but it checks the current city and shows a no-forces alert instead of the panel
	/// when that city has no units for a spy march.
	/// </summary>
	public void Spy()
	{
		if (MarchManager.CanAttackCity(_worldLocationData.Data) && MarchManager.CanSendMarch(Core.Game.User.CurrentCityId, false, true))
		{
			if (!DataHelper.HasUnits(MarchType.Spy, Core.Game.User.CurrentCityId))
			{
				PanelManager.OpenAlertDialog(Language.Common.Spy, Language.Message.NoAvailableForces, PanelManager.Back, Language.Common.Back, null, null, false);
			}
			else if (_worldLocationData != null)
			{
				SoundManager.Instance.PlaySoundByName("click_base");
				PanelManager.ShowWorldSendUnitsPanel(_worldLocationData, MarchType.Spy);
			}
		}
	}

	public void Help()
	{
		// Returns while the server is waiting on a command, when the target is neither an alliance
		// member nor attackable, or when no march can leave; the last flag passed to CanSendMarch
		// is true only for non-members.
		if (Server.BasePlugin.IsWaitCommand || (!DataHelper.IsAllianceMember(_worldLocationData) && !MarchManager.CanAttackCity(_worldLocationData.Data)) || !MarchManager.CanSendMarch(Data.CityId, false, !DataHelper.IsAllianceMember(_worldLocationData)))
		{
			return;
		}
		// Alliance members get resources: this needs at least one Market in the current city,
		// otherwise an alert names the missing building; with a Market, alliance info is requested
		// and AllianceInfoHandler continues the flow.
		if (DataHelper.IsAllianceMember(_worldLocationData))
		{
			List<BuildingData> buildingsByType = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Market, Core.Game.User.CurrentCityId);
			if (buildingsByType.Count == 0)
			{
				var name = Language.Buildings.Name;
				DictionaryInfo.Building buildingInfo = DataHelper.GetBuildingInfo(DictionaryInfo.BuildingType.Market);
				string message = string.Format(Language.Message.ToPerformThisActionYouHaveToConstructBuildingN, name[buildingInfo.Id]);
				PanelManager.OpenAlertDialog(Language.Message.Attention, message, PanelManager.Back, Language.Common.Close, null, null, true);
			}
			else
			{
				Core.Server.Alliance.AllianceInfo += AllianceInfoHandler;
				Core.Game.AllianceManager.GetAllianceInfo(Core.Game.User.Alliance.Id);
			}
		}
		else
		{
			// Non-members get the spy march panel instead.
			PanelManager.ShowWorldSendUnitsPanel(_worldLocationData, MarchType.Spy);
		}
	}

	private void AllianceInfoHandler(AllianceData ally)
	{
		// Unsubscribes first so only one reply is handled, and ignores replies for any alliance
		// other than the player's current one.
		Core.Server.Alliance.AllianceInfo -= AllianceInfoHandler;
		if (Core.Game.User.Alliance == null || ally.Id != Core.Game.User.Alliance.Id)
		{
			return;
		}
		_members = ally.Members.List;
		// Members are sorted by user name with string.Compare before the panel opens.
		_members.Sort(delegate(AllianceMemberData mmb1, AllianceMemberData mmb2)
		{
			return string.Compare(mmb1.User.Name, mmb2.User.Name);
		});
		OpenSendResourcesPanel();
	}

	private void OpenSendResourcesPanel()
	{
		// Does nothing until AllianceInfoHandler has filled the list.
		if (_members == null)
		{
			return;
		}
		// Finds the member who holds this location; if the current city already has as many
		// marches as GetMaxMarch allows, e.g. 3 of 3, an alert replaces the send-resources panel.
		// The loop stops at the first match, and with no match nothing opens.
		for (int i = 0; i < _members.Count; i++)
		{
			if (_members[i].User.Id != _worldLocationData.Data.User.Id)
			{
				continue;
			}
			if (Core.Game.User.CurrentCity.March.Count >= DataHelper.GetMaxMarch(Core.Game.User.CurrentCityId))
			{
				PanelManager.OpenAlertDialog(Language.Message.Attention, string.Format(Language.Market_Dialog.ReachedMaxNumberOfTradingCaravansSentAtTheSameTime), PanelManager.Back, Language.Common.Back, null, null, false);
			}
			else
			{
				PanelManager.OpenSendResourcePanel(_members[i], Data.CityId);
			}
			break;
		}
	}

	public void Reinforce()
	{
		// Checks only that the current city can send a march and has reinforcement units; unlike
		// Attack it does not ask whether the target may be attacked.
		if (MarchManager.CanSendMarch(Core.Game.User.CurrentCityId, true, false))
		{
			if (!DataHelper.HasUnits(MarchType.Reinforce, Core.Game.User.CurrentCityId))
			{
				PanelManager.OpenAlertDialog(Language.Common.Reinforcement, Language.Message.NoAvailableForces, PanelManager.Back, Language.Common.Back, null, null, false);
			}
			else if (_worldLocationData != null)
			{
				SoundManager.Instance.PlaySoundByName("click_base", false);
				PanelManager.ShowWorldSendUnitsPanel(_worldLocationData, MarchType.Reinforce);
			}
		}
	}

	public void Capture()
	{
		// Capture uses the attack march type, so it needs attack units in the current city and
		// opens the same panel as Attack.
		if (MarchManager.CanAttackCity(_worldLocationData.Data) && MarchManager.CanSendMarch(Core.Game.User.CurrentCityId, true, false))
		{
			if (!DataHelper.HasUnits(MarchType.Attack, Core.Game.User.CurrentCityId))
			{
				PanelManager.OpenAlertDialog(Language.Common.Capture, Language.Message.NoAvailableForces, PanelManager.Back, Language.Common.Back, null, null, false);
			}
			else if (_worldLocationData != null)
			{
				SoundManager.Instance.PlaySoundByName("click_base", false);
				PanelManager.ShowWorldSendUnitsPanel(_worldLocationData, MarchType.Attack);
			}
		}
	}

	public void Recall()
	{
		if (_worldLocationData == null)
		{
			return;
		}
		// Looks up the march to this point from the player's current city; with no march nothing
		// happens.
		MarchData marchByPoint = DataHelper.GetMarchByPoint(_worldLocationData.Data.Point, Core.Game.User.CurrentCityId);
		if (marchByPoint == null)
		{
			return;
		}
		// Outbound or stationed marches get the cancel dialog and a MarchReturn subscription; a
		// march heading to base is left alone, and any other direction, such as AttackBack, shows
		// an alert titled with RecallText.
		if (marchByPoint.Direction == MarchDirection.ToLocationReturn || marchByPoint.Direction == MarchDirection.ToLocation)
		{
			PanelManager.OpenCancelMarchDialog(marchByPoint);
			Core.Server.March.MarchReturn += MarchReturn;
		}
		else if (marchByPoint.Direction != MarchDirection.ToBase)
		{
			PanelManager.OpenAlertDialog(RecallText, Language.Message.YourForcesOnTheirWay, PanelManager.Back, Language.Common.Back, null, null, false);
		}
	}

	/// <summary>
	/// Notifies listeners that item data should be refreshed, then unsubscribes so each Recall
	/// yields one notification.
	/// </summary>
	private void MarchReturn()
	{
		if (this.OnUpdateItemData != null)
		{
			this.OnUpdateItemData();
		}
		Core.Server.March.MarchReturn -= MarchReturn;
	}

	/// <summary>
	/// Shared by the constructor and UpdateData so the wrapper is always built the same way from
	/// the location's own point.
	/// </summary>
	private WorldLocationData GetWorldLocationData(LocationData locationData)
	{
		return new WorldLocationData(locationData.Point, locationData, 0f);
	}
}
