/*
 * Shows the defence reinforcements of either the current city or an alliance world wonder as a
 * sorted, clickable list. A summary block of unit counts sits above the list, and a placeholder
 * replaces it when the list is empty. For a city, UpdateData runs at creation and again on each
 * defence change from the march manager. For a wonder, LoadDefences requests the data, and
 * DefendersRecieve stores it in Data under "reinforce" and rebuilds the list. Server update
 * notices repeat that request. Clean removes the subscriptions that CreateControls added.
 */
using System.Collections.Generic;
using Data;

public class EmbassyClassListContent : DynamicControl
{
	private Scroll _scroll = null;
	private DynamicControl _noBlock = null;
	private CommonUnitsContent content = null;
	private bool _showAssaultTeams = false; // if false - show common defence
	private bool _isWorldWonderPanel = false;
	private CommonUnitsContent _commonUnits;
	private DynamicControl _block;

	/// <summary>
	/// Raised with the reinforcement of the list item that was clicked; items forward their own
	/// clicks here.
	/// </summary>
	public event ParameterHandler<ReinforceData> Clicked;

	public EmbassyClassListContent(bool showAssaultTeams = false, bool isWorldWonderPanel = false)
		: base()
	{
		_showAssaultTeams = showAssaultTeams;
		_isWorldWonderPanel = isWorldWonderPanel;
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		IsFlexibleWidth = IsFlexibleHeight = true;

		AddChild(new SpacingControl(0, 15));

		if (_isWorldWonderPanel)
		{
			_commonUnits = new WonderCommonUnitsContent();
			((WonderCommonUnitsContent)_commonUnits).ItemClicked += CommonUnitsItemClickHandler;
		}
		else
			_commonUnits = new CommonUnitsContent();

		AddChild (_commonUnits);
		// This one-pixel spacer is the anchor used when the wonder summary block is recreated, so
		// the block returns to its place above the scroll.
		_block = AddChild (new SpacingControl (0, 1));
		_scroll = AddChild <Scroll>();

		AddChild(new VBorderSpacingControl(11));

		_noBlock = AddChild(new NoBlock(Language.Embassy_Dialog.NoReinforcements), this);
		_noBlock.IsFlexibleHeight = true;
		_noBlock.Visible = false;

		if (_isWorldWonderPanel)
		{
			LoadDefences();
			Core.Server.Alliance.WonderDefendersUpdate += DefendersUpdateHandler;
		}
		else
		{
			UpdateData();
			Core.Game.MarchManager.DefenceChanged += DefenceChangedHandler;
		}
	}

	private void DefendersUpdateHandler()
	{
		LoadDefences();
	}

	/// <summary>
	/// Subscribes to the list reply before sending the request, and the handler unsubscribes
	/// itself, so each request handles one reply.
	/// </summary>
	private void LoadDefences()
	{
		Core.Server.Alliance.WonderDefendersListRecieve += DefendersRecieve;
		Core.Server.Alliance.RequestWonderDefenders();
	}

	private void DefendersRecieve(ReinforceEventData reinforce)
	{
		Core.Server.Alliance.WonderDefendersListRecieve -= DefendersRecieve;

		Data.Set("reinforce", reinforce);
		UpdateData();

		PrepareCommonUnitsData();

		if (_commonUnits != null)
			_commonUnits.Update();
	}

	/// <summary>
	/// Sums survivors from the leader's combined defence, counting scouts as spies and every other
	/// unit type as battle units: 30 scouts and 120 others give 30 and 120. The casts treat the
	/// summary block as the wonder variant.
	/// </summary>
	private void PrepareCommonUnitsData()
	{
		int spiesCount = 0;
		int attackersCount = 0;

		foreach (UnitData unit in Data.Get<ReinforceEventData>("reinforce").LeaderAllDefence.Units.List)
		{
			if (Core.Game.Dictionary.Units[unit.Id].Type == Braredex.Vikings.Server.API.Dictionary.UnitType.Scout)
				spiesCount += unit.Survived;
			else
				attackersCount += unit.Survived;
		}

		if (_commonUnits != null)
		{
			((WonderCommonUnitsContent)_commonUnits).SpyUnitsCount = Helper.FormatNumberWithSeparator(spiesCount);
			((WonderCommonUnitsContent)_commonUnits).BattleUnitsCount = Helper.FormatNumberWithSeparator(attackersCount);
		}
	}

	public override void Clean()
	{
		base.Clean();

		if (_noBlock != null)
		{
			RemoveChild(_noBlock);
			_noBlock.Clean(); 
			_noBlock = null;
		}

		if (_isWorldWonderPanel)
		{
			Core.Server.Alliance.WonderDefendersUpdate -= DefendersUpdateHandler;
			if (_commonUnits != null)
				((WonderCommonUnitsContent)_commonUnits).ItemClicked -= CommonUnitsItemClickHandler;
		}
		else
			Core.Game.MarchManager.DefenceChanged -= DefenceChangedHandler;
	}

	private void UpdateData()
	{
		LockUpdate (true);

		_scroll.CleanChilds ();

		CityData cityData = Data.City;

		List<ReinforceData> defenceList = new List<ReinforceData>();
		
		// A wonder uses the list stored under "reinforce"; a city copies the values of its
		// defence-march dictionary.
		if (_isWorldWonderPanel)
		{
			defenceList = Data.Get<ReinforceEventData>("reinforce").List;
		}
		else
		{
			foreach (var defence in cityData.DefenceMarch)
				defenceList.Add(defence.Value);
		}

		// Entries without a user come first, and the rest follow by descending total power, so
		// totals of 500 and 800 put 800 ahead.
		defenceList.Sort(
			(a, b) =>
			{
				if (a.User == null && b.User == null)
					return 0;
				if (a.User == null)
					return -1;
				if (b.User == null)
					return 1;
				return b.User.PowerTotal - a.User.PowerTotal;
			});

		// Only entries whose assault flag matches the mode are added, but the visibility below
		// uses the count of the whole list.
		for (int n = 0; n < defenceList.Count; n++)
		{
			if (_showAssaultTeams == defenceList[n].IsAssaultTeam)
				AddDefence(defenceList[n]);
		}
		if (!_isWorldWonderPanel)
			_commonUnits.Visible = defenceList.Count != 0;
		_scroll.Visible = defenceList.Count != 0;
		_noBlock.Visible = defenceList.Count == 0;

		if (_isWorldWonderPanel)
			ToggleCommonUnits(defenceList.Count == 0);

		LockUpdate (false);
	}

	/// <summary>
	/// Removes the wonder summary block when there are no defenders and recreates it before the
	/// spacer when defenders return. Its click subscription is added and removed together with the
	/// block.
	/// </summary>
	private void ToggleCommonUnits(bool hide)
	{
		if (hide)
		{
			if (_commonUnits != null)
			{
				((WonderCommonUnitsContent)_commonUnits).ItemClicked -= CommonUnitsItemClickHandler;
				RemoveChild(_commonUnits);
				_commonUnits.Clean();
				_commonUnits = null;
			}
		}
		else
		{
			if (_commonUnits == null)
			{
				_commonUnits = new WonderCommonUnitsContent();
				AddChild(_commonUnits, _block);
				((WonderCommonUnitsContent)_commonUnits).ItemClicked += CommonUnitsItemClickHandler;
			}
		}
	}

	/// <summary>
	/// For a city, the summary count grows by each added entry's survivors.
	/// </summary>
	private void AddDefence(ReinforceData defence)
	{
		if (!_isWorldWonderPanel)
		{
			_commonUnits.CountValue += defence.SurvivedUnitCount;
			_commonUnits.CountValueString = Helper.FormatNumberWithSeparator(_commonUnits.CountValue);
		}
		EmbassyClassListItem item = new EmbassyClassListItem(defence, _isWorldWonderPanel);
		item.Clicked += ClickedHandler;
		_scroll.AddChild(item);
	}

	private void ClickedHandler(ReinforceData reinforce)
	{
		if (Clicked != null)
			Clicked(reinforce);
	}

	/// <summary>
	/// The count is zeroed first because AddDefence adds to it during UpdateData.
	/// </summary>
	private void DefenceChangedHandler(UpdateTypes type, int cityId, List<int> list)
	{
		if (!_isWorldWonderPanel)
		{
			_commonUnits.CountValue = 0;
			_commonUnits.CountValueString = Helper.FormatNumberWithSeparator(_commonUnits.CountValue);
		}
		UpdateData();
		if (_scroll != null)
			_scroll.Update();
	}

	private void CommonUnitsItemClickHandler()
	{
		PanelManager.OpenEmbassyReinforceDetails(Data.Get<ReinforceEventData>("reinforce").LeaderAllDefence, false);
	}
}
