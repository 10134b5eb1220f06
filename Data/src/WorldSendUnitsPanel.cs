/*
 * Lets the player pick units from a city for a march of a given type and sends that march to the
 * server. CreateControls builds a scroll holding a hero block and one item per eligible unit type,
 * plus a send block whose counters and march time UnitChangedHandler refreshes. Selections over
 * the march cap are trimmed by a fair-share pass that ChooseMaxUnits also uses. SendMarch runs a
 * chain of checks and prompts that can call it again with flags set, and WaitSendHandler handles
 * the server's reply.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class WorldSendUnitsPanel : CaptionPanel
{
	protected WorldSendBlock _info;
	protected DynamicControl _scroll;
	protected WorldSendHeroBlock _hero;
	protected Boolean _sendHero;
	protected MarchType _marchType;
	protected WorldLocationData _location;

	/// <summary>
	/// Set while AdjustSelectedUnitsToMaxMarchCapacity runs, so calls that arrive in the middle of
	/// a pass return at once.
	/// </summary>
	protected Boolean AdjustSelectedUnitsInProgress = false;

	public WorldSendUnitsPanel()
		: base()
	{
	}

	public override void Clean()
	{
		base.Clean();

		// The scroll also holds the hero block and spacers, so only children that are unit items
		// are unhooked; the other loops below skip them the same way.
		if (_scroll != null)
		{
			for (int i = 0; i < _scroll.ChildCount; i++)
			{
				WorldSendUnitItem item = _scroll.GetChild(i) as WorldSendUnitItem;
				if (item == null) continue;
				item.Changed -= UnitChangedHandler;
			}
		}

		_info.ChooseAll -= ChooseAllHandler;
		_info.UnselectAll -= UnselectAllHandler;
		_info.Send -= SendHandler;
		_hero.Changed -= SendHeroChanged;
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		DontCleanPanel = true;
		_location = Data.WorldLocation;
		DynamicControl _background = AddChild(new BackgroundControl());

		_background.AddChild(new VBorderSpacingControl(13));

		_scroll = _background.AddChild(new Scroll());
		// The hero block must exist before SetCaption runs, because SetCaption turns hero sending
		// off for Support marches.
		_hero = new WorldSendHeroBlock();
		_scroll.AddChild(_hero);
		_scroll.AddChild(new SpacingControl(0, 6));

		_marchType = Data.Get<MarchType>("marchType");

		SetCaption();

		_sendHero = _hero.SendHero;
		_hero.Changed += SendHeroChanged;

		_background.AddChild(new VBorderSpacingControl(5));

		// The three assault march types use their own send block, and every other type uses the
		// generic one.
		if (_marchType == MarchType.AssaultAttack || _marchType == MarchType.AssaultAttackForward || _marchType == MarchType.AssaultSupport)
		{
			_info = new WorldSendAssaultBlock();
		}
		else
		{
			_info = new WorldSendBlock("World/SendBlock");
		}

		_info.ChooseAll += ChooseAllHandler;
		_info.UnselectAll += UnselectAllHandler;
		_info.Send += SendHandler;

		_background.AddChild(_info);


		AddUnits();

		_info.UpdateCounters(0, 0, GetTotalUnitsCount());

		_background.AddChild(new VBorderSpacingControl(7));
	}

	private void SetCaption()
	{
		switch (_marchType)
		{
			case MarchType.Attack:
			Caption = Language.Attack_Dialog.Win_Name;
			break;

			case MarchType.Espionage:
			Caption = Language.Common.Reconnaissance;
			break;

			case MarchType.Support:
			Caption = Language.Common.Reinforcement;
			_hero.ToggleSendHero(false);
			break;

			case MarchType.AssaultAttack:
			case MarchType.AssaultAttackForward:
			case MarchType.AssaultSupport:
			Caption = Language.OnslaughtMoreDetailed_Dialog.Win_Name;
			break;
		}
	}

	/// <summary>
	/// Adds one item per dictionary unit type that the city holds. Attack and all assault types,
	/// including CityAssault, take only attack-class units, Espionage takes only spies, and other
	/// types take everything.
	/// </summary>
	private void AddUnits()
	{
		CityData city = Core.Game.User.GetCity(Data.CityId);

		foreach (var item in Core.Game.Dictionary.Units)
		{
			UnitData cityUnitData;
			if (!city.Units.TryGetValue(item.Key, out cityUnitData))
			{
				continue;
			}

			if (_marchType == MarchType.Attack && cityUnitData.Unit.Class != UnitClass.Attack)
			{
				continue;
			}

			if (_marchType == MarchType.Espionage && cityUnitData.Unit.Class != UnitClass.Spy)
			{
				continue;
			}

			if ((_marchType == MarchType.AssaultAttack ||
				_marchType == MarchType.AssaultAttackForward ||
				_marchType == MarchType.AssaultSupport ||
				_marchType == MarchType.CityAssault) &&
				cityUnitData.Unit.Class != UnitClass.Attack)
			{
				continue;
			}

			WorldSendUnitItem _item = new WorldSendUnitItem(cityUnitData);
			_item.Changed += UnitChangedHandler;

			_scroll.AddChild(_item);
			_scroll.AddChild(new VBorderSpacingControl(6));
		}
	}

	private void UnselectAllHandler()
	{
		for (int i = 0; i < _scroll.ChildCount; i++)
		{
			WorldSendUnitItem item = _scroll.GetChild(i) as WorldSendUnitItem;
			if (item == null) continue;

			item.UnselectAll();
		}
	}

	/// <summary>
	/// Filters by class only for Attack and Espionage marches; for other march types, every unit
	/// the city holds is counted.
	/// </summary>
	int GetTotalUnitsCount()
	{
		int count = 0;
		CityData city = Core.Game.User.GetCity(Data.CityId);
		foreach (var item in city.Units)
		{
			if (_marchType == MarchType.Attack && item.Value.Unit.Class != UnitClass.Attack)
			{
				continue;
			}

			if (_marchType == MarchType.Espionage && item.Value.Unit.Class != UnitClass.Spy)
			{
				continue;
			}

			count += item.Value.Count;
		}

		return count;
	}

	int GetSelectedUnitsCount()
	{
		int count = 0;
		for (int i = 0; i < _scroll.ChildCount; i++)
		{
			WorldSendUnitItem item = _scroll.GetChild(i) as WorldSendUnitItem;
			if (item == null) continue;

			count += item.SelectedCount;
		}

		return count;
	}

	int GetSelectedUnitsCapacity()
	{
		int count = 0;
		for (int i = 0; i < _scroll.ChildCount; i++)
		{
			WorldSendUnitItem item = _scroll.GetChild(i) as WorldSendUnitItem;
			if (item == null) continue;

			count += item.SelectedCapacity;
		}

		return count;
	}

	private void ChooseAllHandler()
	{
		SoundManager.Instance.PlaySoundByName("click_base");

		ChooseMaxUnits();
	}

	/// <summary>
	/// Selects as many eligible units as the march cap allows. byType holds the types still
	/// competing for a share, and result holds the amount chosen per type; both start at the full
	/// count the city holds.
	/// </summary>
	private void ChooseMaxUnits()
	{
		int maxCapacity = GetMaxMarchUnit(Data.CityId);
		int sum = 0;
		CityData city = Core.Game.User.GetCity(Data.CityId);
		Dictionary<UnitId, int> byType = new Dictionary<UnitId, int>();
		Dictionary<UnitId, int> result = new Dictionary<UnitId, int>();
		foreach (var item in city.Units)
		{
			if ((_marchType == MarchType.Attack || _marchType == MarchType.AssaultAttack || _marchType == MarchType.AssaultAttackForward || _marchType == MarchType.AssaultSupport || _marchType == MarchType.CityAssault)
				&& item.Value.Unit.Class != UnitClass.Attack)
			{
				continue;
			}


			if (_marchType == MarchType.Espionage && item.Value.Unit.Class != UnitClass.Spy)
			{
				continue;
			}
			byType[item.Key] = item.Value.Count;
			sum += item.Value.Count;
			result[item.Key] = item.Value.Count;
		}

		// Types whose full count is below an equal share of what is left are sent whole and leave
		// the pool, and the share is recomputed until no type drops out. Example: cap 100 with
		// A=10, B=60 and C=80 gives a share of 33, A drops out leaving 90, then the share is 45,
		// so the result is A=10, B=45, C=45.
		if (sum > maxCapacity)
		{
			sum = maxCapacity;
			Boolean dropped;
			do
			{
				dropped = false;
				int share = sum / byType.Count;
				List<UnitId> keys = new List<UnitId>(byType.Keys);
				foreach (var key in keys)
				{
					if (byType[key] < share)
					{
						byType.Remove(key);
						sum -= result[key];
						dropped = true;
					}
				}
				if (!dropped)
				{
					foreach (var key in keys)
					{
						result[key] = share;
						sum -= share;
					}
				}
			}
			while (dropped);

			// Integer division can leave a remainder, which goes one unit at a time to types that
			// still have units; with a cap of 101 in the example above, B or C gets one extra
			// unit.
			if (sum > 0)
			{
				List<UnitId> keys = new List<UnitId>(byType.Keys);
				foreach (var key in keys)
				{
					if (sum > 0 && byType[key] > result[key])
					{
						result[key]++;
						sum--;
					}
				}
			}
		}

		for (int i = 0; i < _scroll.ChildCount; i++)
		{
			WorldSendUnitItem item = _scroll.GetChild(i) as WorldSendUnitItem;
			if (item == null) continue;

			if (result.ContainsKey(item.Unit.Id))
			{
				item.SelectUnits(result[item.Unit.Id]);
			}
		}
	}

	/// <summary>
	/// Keeps the just-changed item's count, takes it off the cap, and shares the rest among the
	/// other items' current selections with the same drop-and-share loop. Example: with cap 100,
	/// setting A to 70 while B=40 and C=20 leaves 30 and a share of 15, so B=15 and C=15.
	/// </summary>
	void AdjustSelectedUnitsToMaxMarchCapacity(UnitId ignoreId)
	{
		if (AdjustSelectedUnitsInProgress) return;

		AdjustSelectedUnitsInProgress = true;

		CityData city = Core.Game.User.GetCity(Data.CityId);
		int maxCapacity = GetMaxMarchUnit(Data.CityId);
		int sum = 0;
		Dictionary<UnitId, int> byType = new Dictionary<UnitId, int>();
		for (int i = 0; i < _scroll.ChildCount; i++)
		{
			WorldSendUnitItem item = _scroll.GetChild(i) as WorldSendUnitItem;
			if (item == null) continue;

			if (item.Unit.Id == ignoreId)
			{
				maxCapacity -= item.SelectedCount;
				continue;
			}

			byType[item.Unit.Id] = item.SelectedCount;
			sum += item.SelectedCount;
		}

		// If the changed item alone uses the whole cap or more, the other items are left
		// unchanged.
		if (maxCapacity < 1)
		{
			AdjustSelectedUnitsInProgress = false;
			return;
		}

		if (maxCapacity >= sum)
		{
			AdjustSelectedUnitsInProgress = false;
			return;
		}

		Boolean dropped;
		do
		{
			dropped = false;
			int share = maxCapacity / byType.Count;
			List<UnitId> keys = new List<UnitId>(byType.Keys);
			foreach (var key in keys)
			{
				if (byType[key] < share)
				{
					maxCapacity -= byType[key];
					byType.Remove(key);
					dropped = true;
				}
			}

			if (!dropped)
			{
				foreach (var key in keys)
				{
					byType[key] = share;
					maxCapacity -= share;
				}
			}
		}
		while (dropped);

		// The leftover is given against the city's held count rather than against the previous
		// selection.
		if (maxCapacity > 0)
		{
			List<UnitId> keys = new List<UnitId>(byType.Keys);
			foreach (var key in keys)
			{
				if (maxCapacity > 0 && city.Units[key].Count > byType[key])
				{
					byType[key]++;
					maxCapacity--;
				}
			}
		}

		for (int i = 0; i < _scroll.ChildCount; i++)
		{
			WorldSendUnitItem item = _scroll.GetChild(i) as WorldSendUnitItem;
			if (item == null) continue;

			if (byType.ContainsKey(item.Unit.Id))
			{
				item.SelectUnits(byType[item.Unit.Id]);
			}
		}

		AdjustSelectedUnitsInProgress = false;
	}

	private void SendHandler()
	{
		SendMarch();
	}

	/// <summary>
	/// The checks run in this order: hero prompt, count and cap, peace, then per-type rules.
	/// Prompts call back in with noHeroAlertFlag set, so the hero question is not asked twice.
	/// Force skips the peace check and closes all panels instead of waiting for the reply.
	/// </summary>
	protected virtual void SendMarch(Boolean force = false, Boolean noHeroAlertFlag = false)
	{
		if (!_hero.HeroBusy && !_sendHero && !noHeroAlertFlag)
		{
			NoHeroSelectedAlert();
			return;
		}

		if (!DoBasicCheck())
		{
			return;
		}

		if (!force && !CheckMyNoAgression())
		{
			return;
		}

		Boolean attacker = false;
		Boolean attack = false;

		// Only items with a nonzero selection are sent; attack records any non-spy unit and
		// attacker records any spy.
		Dictionary<UnitId, Int32> data = new Dictionary<UnitId, Int32>();
		for (int i = 0; i < _scroll.ChildCount; i++)
		{
			WorldSendUnitItem child = _scroll.GetChild(i) as WorldSendUnitItem;
			if (child == null) continue;
			if (child.SelectedCount == 0) continue;

			data[child.Unit.Id] = child.SelectedCount;
			attack |= child.Unit.Unit.Type != UnitType.Spy;
			attacker |= child.Unit.Unit.Type == UnitType.Spy;
		}

		// Espionage needs at least one spy, Attack at least one non-spy, and Support any unit;
		// other march types pass this check.
		switch (_marchType)
		{
			case MarchType.Espionage:
			if (!attacker)
			{
				PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ToConductEspionageYouHaveToChooseAtLeastOneSpy, PanelManager.Back, Language.Common.Close);
				return;
			}
			break;

			case MarchType.Attack:
			if (!attack)
			{
				PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToIncludeInTroopAtLeastOneWarrior, PanelManager.Back, Language.Common.Close);
				return;
			}
			break;

			case MarchType.Support:
			if (!attacker && !attack)
			{
				PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToIncludeInTroopAtLeastOneWarrior, PanelManager.Back, Language.Common.Close);
				return;
			}
			break;
		}

		Core.Server.March.Send(Data.CityId, _marchType, Data.WorldLocationPoint, data, _sendHero, force);
		if (!force)
		{
			Server.BasePlugin.Waiting += WaitSendHandler;
		}

		SoundManager.Instance.PlaySoundByName("click_base");

		if (force)
			PanelManager.CloseAll();
	}

	protected void NoHeroSelectedAlert()
	{
		// Either answer stores the hero choice on the panel and on the hero block, closes the
		// prompt and retries the send.
		PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.TroopLedByHeroGetsAdditionalBonusesToCharacteristicsYouWantToSendHeroOnThisMarch, () => // yes
		{
			_sendHero = true;
			_hero.SendHero = _sendHero;
			PanelManager.Back();
			SendMarch(false, true);
		}, Language.Common.Yes, () => // no
		{
			_sendHero = false;
			_hero.SendHero = _sendHero;
			PanelManager.Back();
			SendMarch(false, true);
		}, Language.Common.Noo);
	}

	/// <summary>
	/// Fails with an alert when the send block reports zero units or more than the march cap.
	/// </summary>
	protected Boolean DoBasicCheck()
	{
		if (_info.LastCount == 0)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, String.Format(Language.Message.YouHaveToChooseAtLeast1Warrior), PanelManager.Back, Language.Common.Close);
			return false;
		}

		int maxCapacity = GetMaxMarchUnit(Data.CityId);
		if (_info.LastCount > maxCapacity)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, String.Format(Language.Message.Warnings[(int)UserWarning.MaxMarchUnit], Helper.FormatNumberWithSeparator(maxCapacity, 0, ",")), PanelManager.Back, Language.Common.Close);
			return false;
		}

		return true;
	}

	/// <summary>
	/// Passes when the target has no user, when the march is not Attack, Espionage or
	/// AssaultAttack, or when the player lacks the PeaceSoldiers boost.
	/// </summary>
	protected Boolean CheckMyNoAgression()
	{
		if(_location.Data.User == null) //Is monter
			return true;

		if (_marchType != MarchType.Attack && _marchType != MarchType.Espionage
			&& _marchType != MarchType.AssaultAttack)
			return true;

		if (!Core.Game.User.Boosts.ContainsKey(BoostType.PeaceSoldiers))
			return true;

		LocationWithEnemyAlertDialog();
		return false;
	}

	protected void LocationWithEnemyAlertDialog()
	{
		PanelData data = new PanelData();
		data.Set("caption", Language.Message.Attention);
		data.Set("text", Language.Locations_Dialog.InCityRunsPeaceTreatyAttackOrEspionageIsImpossible);
		Action yesAction = () =>
		{
			PanelManager.Back();
			SendMarch(true, true);
		};
		Action noAction = () =>
		{
			PanelManager.Back();
		};

		data.Set("yesAction", yesAction);
		data.Set("yesText", Language.Common.Yes);
		data.Set("noAction", noAction);
		data.Set("noText", Language.Common.Noo);
		PanelManager.Instance.OpenPanel(typeof(DeactivateDefenceDialog), data);
	}

	/// <summary>
	/// Begin is ignored, and any later notice unsubscribes, so each non-forced send handles one
	/// reply. A CantAttackWithPeaceSoldiers error reopens the peace warning so the player can force
	/// the send, and End closes all panels.
	/// </summary>
	protected virtual void WaitSendHandler(String cmd, CommandWaitingType type, Int32 error)
	{
		if (type == CommandWaitingType.Begin)
		{
			return;
		}

		Server.BasePlugin.Waiting -= WaitSendHandler;

		if (type == CommandWaitingType.Error)
		{
			if (!Enum.IsDefined(typeof(UserWarning), error))
			{
				return;
			}
			if ((UserWarning)error == UserWarning.CantAttackWithPeaceSoldiers)
			{
				LocationWithEnemyAlertDialog();
				return;
			}

		}
		else if (type == CommandWaitingType.End)
		{
			PanelManager.CloseAll();
		}
	}

	private void SendHeroChanged(Boolean sendHero)
	{
		_sendHero = sendHero;

		SoundManager.Instance.PlaySoundByName("click_base");
	}

	/// <summary>
	/// March time uses the slowest selected unit and includes the city's hero only when the hero is
	/// being sent; the cap trim runs afterwards.
	/// </summary>
	protected virtual void UnitChangedHandler(UnitId unitId, Int32 count, Int32 capacity)
	{
		if (_info == null)
		{
			return;
		}
		_info.UpdateCounters(GetSelectedUnitsCount(), GetSelectedUnitsCapacity(), GetTotalUnitsCount());

		float tMin = float.MaxValue;

		for (int i = 0; i < _scroll.ChildCount; i++)
		{
			WorldSendUnitItem child = _scroll.GetChild(i) as WorldSendUnitItem;
			if (child == null) continue;
			if (child.SelectedCount == 0) continue;

			if (child.UnitInfo.Speed < tMin)
			{
				tMin = child.UnitInfo.Speed;
			}
		}

		// With nothing selected, the time shows zero seconds and the cap check is skipped.
		if (tMin == float.MaxValue)
		{
			_info.Time = "0" + Language.Common.Timer_Second;
			return;
		}
		else
		{
			if (_sendHero)
			{
				_info.Time = Helper.SecondsToString(DataHelper.CalculateMarchTime(Data.CityId, Data.WorldLocationPoint, tMin, _marchType, Core.Game.User.GetCity(Data.CityId).Hero, _location.Data.Type, false, Core.Game.Dictionary.Units[unitId].Type == UnitType.Spy));
			}
			else
			{
				_info.Time = Helper.SecondsToString(DataHelper.CalculateMarchTime(Data.CityId, Data.WorldLocationPoint, tMin, _marchType, null, _location.Data.Type, false, Core.Game.Dictionary.Units[unitId].Type == UnitType.Spy));
			}
		}

		int maxCapacity = GetMaxMarchUnit(Data.CityId);
		if(GetSelectedUnitsCount() > maxCapacity)
		{
			AdjustSelectedUnitsToMaxMarchCapacity(unitId);
		}
	}


	/// <summary>
	/// Virtual, so a subclass can supply its own cap; every cap check in this panel goes through
	/// this method.
	/// </summary>
	protected virtual Int32 GetMaxMarchUnit(Int32 CityId)
	{
		return DataHelper.GetMaxMarchUnit(CityId);
	}
}
