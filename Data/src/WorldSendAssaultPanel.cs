/*
 * Variant of the send-units panel for assaults that either creates a new assault or joins an
 * existing one, chosen by the inherited _marchType. SendMarch runs the hero, basic and
 * no-aggression checks, gathers the selected unit counts from the scroll list, and calls the
 * Assault server API. It then waits for AssaultAdd after a creation, or for the plugin's Waiting
 * result after a join, to close or redirect the panel. When Data holds an "assaultData" entry,
 * AssaultUpdate closes the panel once that assault completes. For joins, both the unit cap and the
 * colour of the shown march time derive from that assault's remaining slots and remaining time.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;
using System;

class WorldSendAssaultPanel : WorldSendUnitsPanel
{
	private AssaultData _assaultData;

	public override void Clean()
	{
		// Removing a handler that was never added is a no-op for C# events, so this runs even when
		// no assaultData was present.
		Core.Game.AssaultManager.AssaultUpdate -= AssaultUpdateHandler;
		base.Clean();
	}

	public WorldSendAssaultPanel() : base() { }

	protected override void CreateControls()
	{
		base.CreateControls();

		_assaultData = Data.Get<AssaultData>("assaultData");
		if (_assaultData != null)
		{
			// Updates are followed only when Data holds an "assaultData" entry.
			Core.Game.AssaultManager.AssaultUpdate += AssaultUpdateHandler;
		}
	}

	protected override void SendMarch(Boolean force = false, Boolean noHeroAlertFlag = false)
	{
		Boolean atckFlag = false;
		Boolean spyFlag = false;

		// The no-hero alert is skipped when the hero is busy, when the hero is being sent, or when
		// the caller passes noHeroAlertFlag.
		if (!_hero.HeroBusy && !_sendHero && !noHeroAlertFlag)
		{
			NoHeroSelectedAlert();
			return;
		}

		if (!DoBasicCheck())
		{
			return;
		}

		// force skips the no-aggression check here, and below it also skips waiting for the join
		// result.
		if (!force)
		{
			if (!CheckMyNoAgression())
			{
				return;
			}
		}

		// Maps unit id to the selected count; rows that are not WorldSendUnitItem, or that have
		// nothing selected, are left out.
		Dictionary<UnitId, int> DBlock = new Dictionary<UnitId, int>();
		for (int i = 0; i < _scroll.ChildCount; i++)
		{
			WorldSendUnitItem item = _scroll.GetChild(i) as WorldSendUnitItem;
			if (item == null)
			{
				continue;
			}

			if (item.SelectedCount == 0)
			{
				continue;
			}
			DBlock[item.Unit.Id] = item.SelectedCount;

			spyFlag |= item.Unit.Unit.Type != UnitType.Scout;
			atckFlag |= item.Unit.Unit.Type == UnitType.Scout;
		}

		if (_marchType == MarchType.AssaultCreate) //Creation
		{
			// Creation uses the target point and the "startTime" entry from Data; joining uses the
			// existing assault's id instead.
			Core.Server.Assault.CreateAssault(Data.CityId, Data.WorldLocationPoint, DBlock, _sendHero, Data.Get<Int32>("startTime"));
		}
		else if (_marchType == MarchType.AssaultJoin) //join
		{
			Core.Server.Assault.AssaultJoin(_assaultData.Id, Data.CityId, DBlock, _sendHero);
		}

		SoundManager.Instance.PlaySoundByName("click_base");
		// Subscribed after the server call. A creation waits for AssaultAdd to redirect, while an
		// unforced join waits on the plugin's Waiting result.
		if (_marchType == MarchType.AssaultCreate)
		{
			Core.Game.AssaultManager.AssaultAdd += AssaultAddHandler;
		}
		else if (!force)
		{
			Server.BasePlugin.Waiting += WaitSendHandler;
		}
	}

	protected override void WaitSendHandler(String cmd, CommandWaitingType type, Int32 error)
	{
		// A None result leaves the handler subscribed; the first other result unsubscribes it.
		if (type == CommandWaitingType.None)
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

			// Only IncorrectAssaultSummary produces a message; any other error code returns
			// silently.
			if (error != (Int32)UserWarning.IncorrectAssaultSummary)
			{
				return;
			}

			try
			{
				// Warnings are indexed by error minus 1000 and formatted with the assault's free
				// unit slots. Any exception during lookup or formatting falls back to a generic
				// message.
				PanelManager.OpenWarningDialog(String.Format(Language.Message.Warnings[error - 1000], _assaultData.MaxUnits - _assaultData.CurrentUnits));
			}
			catch (Exception)
			{
				PanelManager.OpenWarningDialog(Language.CommandCenter_MarchMoreDetailed_Screen.Unknown);
			}
		}
		else if (type == CommandWaitingType.End)
		{
			PanelManager.Back();
		}
	}

	private void AssaultAddHandler(List<AssaultData> v)
	{
		// One-shot: the handler unsubscribes on the first AssaultAdd, even when no assault in it
		// was created by the current user.
		Core.Game.AssaultManager.AssaultAdd -= AssaultAddHandler;
		for (Int32 i = 0; i < v.Count; i++)
		{
			if (v[i].UserCreator.Id == Core.Game.User.Id)
			{
				PanelManager.CloseAll();
				PanelManager.OpenAssaultInfo(v[i]);
				break;
			}
		}
	}

	/// <summary>
	/// The cap is the smaller of the city's march limit and the assault limit; a fractional result
	/// is truncated by the cast. Example for a join: march limit 500, assault max 1000 and current
	/// 800 gives min(500, 200) = 200.
	/// </summary>
	protected override Int32 GetMaxMarchUnit(Int32 CityId)
	{
		// The building bonus is read for the user's current city, not for the CityId argument.
		Single maxUnit = DataHelper.GetBuildingBonus(DictionaryInfo.BuildingType.MilitaryBlock, DictionaryInfo.BuildingBonusType.AssaultMaxUnits,
			Core.Game.User.CurrentCity.Id);
		Int32 marchMaxUnit = DataHelper.GetMaxMarchUnit(CityId);
		if (_marchType == MarchType.AssaultJoin)
		{
			maxUnit = Data.Get<AssaultData>("assaultData").MaxUnits - Data.Get<AssaultData>("assaultData").CurrentUnits;
		}

		return (Int32)Math.Min(marchMaxUnit, maxUnit);
	}

	private void AssaultUpdateHandler(AssaultData v)
	{
		_assaultData.Update(v);
		// Update merges the new data into the stored object, and a Complete status closes the
		// panel.
		if (_assaultData.Status == AssaultStatus.Complete)
		{
			PanelManager.Back();
		}
	}

	protected override void UnitChangedHandler(UnitId unitId, Int32 count, Int32 capacity)
	{
		base.UnitChangedHandler(unitId, count, capacity);

		if (_marchType != MarchType.AssaultJoin)
		{
			return;
		}

		// The slowest selected unit sets the march speed; Single.MaxValue left unchanged means no
		// unit is selected.
		Single speed = Single.MaxValue;
		for (Int32 i = 0; i < _scroll.ChildCount; i++)
		{
			WorldSendUnitItem item = _scroll.GetChild(i) as WorldSendUnitItem;
			if (item == null)
			{
				continue;
			}

			if (item.SelectedCount == 0)
			{
				continue;
			}
			if (item.UnitInfo.Speed < speed)
			{
				speed = item.UnitInfo.Speed;
			}
		}

		if (speed == Single.MaxValue)
		{
			// With no units selected, zero seconds is shown.
			if (_info != null) _info.Time = "[FFF5BB]" + 0 + Language.Common.Timer_Second + "[-]";
		}
		else
		{
			Int32 time = 0;
			if (_sendHero)
			{
				time = DataHelper.CalculateMarchTime(Data.CityId, Data.WorldLocationPoint, speed, _marchType, Core.Game.User.GetCity(Data.CityId).Hero, _location.Data.Type, false);
			}
			else
			{
				time = DataHelper.CalculateMarchTime(Data.CityId, Data.WorldLocationPoint, speed, _marchType, null, _location.Data.Type, false);
			}

			// Example: a march time of 600 with a remaining time of 300 is shown in [8D0802]; a
			// march time of 300 or less is shown in [FFF5BB].
			String opens2 = time > Data.Get<AssaultData>("assaultData").RemainingTime ? "[8D0802]" : "[FFF5BB]";
			_info.Time = opens2 + Helper.SecondsToString(time, " ") + "[-]";
		}
	}
}
