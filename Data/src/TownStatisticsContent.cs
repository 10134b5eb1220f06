public partial class TownStatisticsContent : BuildingContentControl
{
	/// <summary>
	/// Main statistics list. It is hidden while a detail view is open and rebuilt on each
	/// statistics reply.
	/// </summary>
	protected Scroll _scroll;
	/// <summary>
	/// Last statistics received, passed to the bonus, war and other detail views; null until the
	/// first reply.
	/// </summary>
	protected Data.UserStatistic _userStatistic;
	protected TabControl _tabControl;

	/// <summary>
	/// A non-null detail field means that view is currently open; Back and the Show methods rely on
	/// this.
	/// </summary>
	protected DetailTownResourcesStatistics _detailTownResourcesStatistics;
	protected DetailBuildingsBonusesStatistics _detailBuildingsBonusesStatistics;
	protected DetailWarStatistics _detailWarStatistics;
	protected DetailOtherStatistics _detailOtherStatistics;

	public TownStatisticsContent(TabControl tabControl)
		: base("EmptyControlWithBackground")
	{
		_tabControl = tabControl;

		IsFlexibleWidth = IsFlexibleHeight = true;

		// Subscribed in the constructor, before CreateControls, so a reply can arrive while
		// _scroll is still null; the handler then only stores the data. Clean removes the
		// subscription.
		Core.Game.EnemyManager.StatisticReceived += EnemyManager_StatisticReceived;
	}

	public override void Clean()
	{
		base.Clean();

		Core.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
	}

    /// <summary>
    /// Closes the first open detail view in fixed order and restores the caption to a fixed entry
    /// of the building-name table. It returns true so the caller treats Back as handled, and false
    /// when only the list is showing.
    /// </summary>
    public override bool Back()
    {
        if (_detailTownResourcesStatistics != null)
        {
            PanelCaption = Language.BuildingInfo.Building + ": " + Language.Buildings.Name[1];
            ShowResourcesDetailStatistics(false);
            return true;
        }

        if (_detailBuildingsBonusesStatistics != null)
        {
            PanelCaption = Language.BuildingInfo.Building + ": " + Language.Buildings.Name[1];
            ShowBuildingsBonusesDetailStatistics(false);
            return true;
        }

        if (_detailWarStatistics != null)
        {
            PanelCaption = Language.BuildingInfo.Building + ": " + Language.Buildings.Name[1];
            ShowWarDetailStatistics(false);
            return true;
        }

        if (_detailOtherStatistics != null)
        {
            PanelCaption = Language.BuildingInfo.Building + ": " + Language.Buildings.Name[1];
            ShowOtherDetailStatistics(false);
            return true;
        }

        return false;
    }

	/// <summary>
	/// Flexible sizing is also set in the constructor. The list sits between two border spacers.
	/// </summary>
	protected override void CreateControls()
	{
		IsFlexibleWidth = IsFlexibleHeight = true;

		base.CreateControls();

		AddChild(new VBorderSpacingControl(16));

		_scroll = new Scroll();
		AddChild(_scroll);

		AddChild(new VBorderSpacingControl(11));

		// Requested after _scroll exists, so the reply can fill the list through
		// EnemyManager_StatisticReceived.
		Core.Game.EnemyManager.RequestMyStatistics();
	}

	/// <summary>
	/// The tab control may be null when none was passed to the constructor.
	/// </summary>
	private void SetTabsVisibility(bool value)
	{
		if (_tabControl != null)
		{
			_tabControl.SetTabsVisibility(value);
		}
	}

	private void EnemyManager_StatisticReceived(Data.UserStatistic v)
	{
		_userStatistic = v;

		// Data received before CreateControls is kept for the detail views, and the list waits for
		// a later reply.
		if (_scroll == null)
		{
			return;
		}

		FillPanel();
	}

	protected void FillPanel()
	{
		// Old rows are cleared first, so repeated replies don't stack rows. The call order fixes
		// the section order in the list.
		_scroll.CleanChilds();

		FillResourceProduction();
		FillBonuses();
		FillMilitary();

		Update();
	}

	private void FillBonuses()
	{
		_scroll.AddChild(new TownStatisticsItemSepatator(Language.Stronghold_Statistics_AnyResourse_Screen.Bonuses));
		_scroll.AddChild(new VBottomBorderSpacingControl(2));

		// One row per enum value in declaration order, so a new BonusType gets a row
		// automatically. Its caption falls back to an empty string until GetBonusStatisticsCaption
		// handles it.
		foreach (TownBonusStatisticsItem.BonusType bonusType in System.Enum.GetValues(typeof(TownBonusStatisticsItem.BonusType)))
		{
			TownBonusStatisticsItem item = new TownBonusStatisticsItem(bonusType);
			item.Clicked += BonusItemClicked;

			_scroll.AddChild(item);
		}
	}

	private void FillMilitary()
	{
		_scroll.AddChild(new TownStatisticsItemSepatator(Language.Stronghold_Dialog.Military));
		_scroll.AddChild(new VBottomBorderSpacingControl(2));

		// Same pattern as the bonuses: one row per WarStatisticsType, then one per
		// OtherStatisticsType under its own separator.
		foreach (DetailWarStatistics.WarStatisticsType item in System.Enum.GetValues(typeof(DetailWarStatistics.WarStatisticsType)))
		{
			TownWarStatisticsItem warItem = new TownWarStatisticsItem(item);
			warItem.Clicked += WarItemClicked;

			_scroll.AddChild(warItem);
		}

		_scroll.AddChild(new TownStatisticsItemSepatator(Language.Stronghold_Dialog.Miscellaneous));
		_scroll.AddChild(new VBottomBorderSpacingControl(2));

		foreach (DetailOtherStatistics.OtherStatisticsType item in System.Enum.GetValues(typeof(DetailOtherStatistics.OtherStatisticsType)))
		{
			TownOtherStatisticsItem otherItem = new TownOtherStatisticsItem(item);
			otherItem.Clicked += OtherItemClicked;

			_scroll.AddChild(otherItem);
		}
	}

	private void OtherItemClicked(DetailOtherStatistics.OtherStatisticsType otherType)
	{
		// The view is created first so the field is non-null for ShowStatistics. _userStatistic is
		// passed as last received.
		ShowOtherDetailStatistics(true);
		_detailOtherStatistics.ShowStatistics(otherType, _userStatistic);
		PanelCaption = string.Format(Language.Stronghold_Statistics_AnyResourse_Screen.Win_Name, GetOtherStatisticsCaption(otherType));
	}

	private void WarItemClicked(DetailWarStatistics.WarStatisticsType warType)
	{
		ShowWarDetailStatistics(true);
		_detailWarStatistics.ShowStatistics(warType, _userStatistic);
		PanelCaption = string.Format(Language.Stronghold_Statistics_AnyResourse_Screen.Win_Name, GetWarStatisticsCaption(warType));
	}

	/// <summary>
	/// Maps a war type to its caption for the Win_Name format; unmatched values give an empty
	/// string.
	/// </summary>
	private string GetWarStatisticsCaption(DetailWarStatistics.WarStatisticsType warType)
	{
		switch (warType)
		{
			case DetailWarStatistics.WarStatisticsType.Common:
				{
					return Language.Stronghold_Dialog.Miscellaneous;
				}
			case DetailWarStatistics.WarStatisticsType.Attack:
				{
					return Language.Common.Attack;
				}
			case DetailWarStatistics.WarStatisticsType.Defence:
				{
					return Language.Stronghold_Dialog.Defense;
				}
			case DetailWarStatistics.WarStatisticsType.Spy:
				{
					return Language.Stronghold_Dialog.Espionage;
				}
			case DetailWarStatistics.WarStatisticsType.Reinforce:
				{
					return Language.Common.Reinforcement;
				}
			case DetailWarStatistics.WarStatisticsType.Hero:
				{
					return Language.Stronghold_Dialog.Hero;
				}
			default:
				{
					return string.Empty;
				}
		}
	}

	/// <summary>
	/// Unmatched other-statistics types give an empty caption.
	/// </summary>
	private string GetOtherStatisticsCaption(DetailOtherStatistics.OtherStatisticsType warType)
	{
		switch (warType)
		{
			case DetailOtherStatistics.OtherStatisticsType.Power:
				{
					return Language.Stronghold_Dialog.Power;
				}
			case DetailOtherStatistics.OtherStatisticsType.ResourcesHelp:
				{
					return Language.Stronghold_Dialog.HelpWithResources;
				}
			case DetailOtherStatistics.OtherStatisticsType.GrabResources:
				{
					return Language.Stronghold_Statistics_Looted_Screen.Win_Name;
				}
			default:
				{
					return string.Empty;
				}
		}
	}

	/// <summary>
	/// Same order as the other click handlers: open the view, show the data, then set the caption
	/// from the Win_Name format.
	/// </summary>
	private void BonusItemClicked(TownBonusStatisticsItem.BonusType bonusType)
	{
		ShowBuildingsBonusesDetailStatistics(true);
		_detailBuildingsBonusesStatistics.ShowStatistics(bonusType, _userStatistic);
		PanelCaption = string.Format(Language.Stronghold_Statistics_AnyResourse_Screen.Win_Name, GetBonusStatisticsCaption(bonusType));
	}

	private string GetBonusStatisticsCaption(TownBonusStatisticsItem.BonusType bonusType)
	{
		switch (bonusType)
		{
			case TownBonusStatisticsItem.BonusType.Buildings:
				{
					return Language.Stronghold_Dialog.Buildings;
				}
			case TownBonusStatisticsItem.BonusType.Research:
				{
					return Language.Stronghold_Dialog.Researches;
				}
			default:
				{
					return string.Empty;
				}
		}
	}

	private void ResourceItemClicked(Braredex.Vikings.Server.API.Dictionary.ResourceType type)
	{
		ShowResourcesDetailStatistics(true);
		// The resource view takes only the type, not _userStatistic.
		_detailTownResourcesStatistics.ShowStatistics(type);
		PanelCaption = string.Format(Language.Stronghold_Statistics_AnyResourse_Screen.Win_Name, GetResourceStatisticsCaption(type));
	}

	/// <summary>
	/// Gold maps to the Silver text. Types outside the five cases keep the empty default.
	/// </summary>
	private string GetResourceStatisticsCaption(Braredex.Vikings.Server.API.Dictionary.ResourceType resourceType)
	{
		string result = string.Empty;

		switch (resourceType)
		{
			case Braredex.Vikings.Server.API.Dictionary.ResourceType.Food:
				{
					result = Language.Common.Food;
					break;
				}
			case Braredex.Vikings.Server.API.Dictionary.ResourceType.Gold:
				{
					result = Language.Common.Silver;
					break;
				}
			case Braredex.Vikings.Server.API.Dictionary.ResourceType.Wood:
				{
					result = Language.Common.Wood;
					break;
				}
			case Braredex.Vikings.Server.API.Dictionary.ResourceType.Stone:
				{
					result = Language.Common.Stone;
					break;
				}
			case Braredex.Vikings.Server.API.Dictionary.ResourceType.Metal:
				{
					result = Language.Common.Metal;
					break;
				}
		}

		return result;
	}

	/// <summary>
	/// Pattern shared by the four Show methods. True creates a fresh view and adds it relative to
	/// _scroll; false removes, cleans and clears the field if a view is open. Either way the tabs
	/// and the list get the opposite visibility, so they come back when the view closes.
	/// </summary>
	private void ShowResourcesDetailStatistics(bool value)
	{
		if (value)
		{
			_detailTownResourcesStatistics = new DetailTownResourcesStatistics();
			AddChild(_detailTownResourcesStatistics, _scroll);
		}
		else if (_detailTownResourcesStatistics != null)
		{
			RemoveChild(_detailTownResourcesStatistics);
			_detailTownResourcesStatistics.Clean();
			_detailTownResourcesStatistics = null;
		}

		SetTabsVisibility(!value);
		_scroll.Visible = !value;
	}

	/// <summary>
	/// Same pattern as ShowResourcesDetailStatistics, for the bonus view.
	/// </summary>
	private void ShowBuildingsBonusesDetailStatistics(bool value)
	{
		if (value)
		{
			_detailBuildingsBonusesStatistics = new DetailBuildingsBonusesStatistics();
			AddChild(_detailBuildingsBonusesStatistics, _scroll);
		}
		else if (_detailBuildingsBonusesStatistics != null)
		{
			RemoveChild(_detailBuildingsBonusesStatistics);
			_detailBuildingsBonusesStatistics.Clean();
			_detailBuildingsBonusesStatistics = null;
		}

		SetTabsVisibility(!value);
		_scroll.Visible = !value;
	}

	/// <summary>
	/// Same pattern, for the war view.
	/// </summary>
	private void ShowWarDetailStatistics(bool value)
	{
		if (value)
		{
			_detailWarStatistics = new DetailWarStatistics();
			AddChild(_detailWarStatistics, _scroll);
		}
		else if (_detailWarStatistics != null)
		{
			RemoveChild(_detailWarStatistics);
			_detailWarStatistics.Clean();
			_detailWarStatistics = null;
		}

		SetTabsVisibility(!value);
		_scroll.Visible = !value;
	}

	/// <summary>
	/// Same pattern, for the other-statistics view.
	/// </summary>
	private void ShowOtherDetailStatistics(bool value)
	{
		if (value)
		{
			_detailOtherStatistics = new DetailOtherStatistics();
			AddChild(_detailOtherStatistics, _scroll);
		}
		else if (_detailOtherStatistics != null)
		{
			RemoveChild(_detailOtherStatistics);
			_detailOtherStatistics.Clean();
			_detailOtherStatistics = null;
		}

		SetTabsVisibility(!value);
		_scroll.Visible = !value;
	}
}
