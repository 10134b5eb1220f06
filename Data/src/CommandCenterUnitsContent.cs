/*
 * Fills the command center units tab with two unit blocks in a scroll. One block holds the city's
 * own units and the other the reinforcements it has received. Both lists are sorted by unit id
 * before being handed to SetUnits. The UnitsManager.Changed and DefenceChanged events rebuild the
 * matching list for as long as the content lives. Both subscriptions are undone in Clean.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CommandCenterUnitsContent : DynamicControl
{
	private CommandCenterUnitsBlock _myArmy;
	private CommandCenterUnitsBlock _defenceArmy;

	public CommandCenterUnitsContent() : base("EmptyControlWithBackground")
	{
		IsFlexibleWidth = IsFlexibleHeight = true;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddChild(new VBorderSpacingControl(15));

		AddChild(new CommandCenterTabDescriptionControl(Language.CommandCenter_Dialog.HereIsCompleteInformationOnNumberOfForcesInYourCityTakingIntoAccountReceivedReinforcements));
		AddChild(new SpacingControl(0, 7));
		Scroll scroll = AddChild<Scroll>();
		AddChild(new VBottomBorderSpacingControl(12));

		List<ArmyBaseBlock.UnitData> units = GetMyUnits();
		units.Sort((u1, u2) => u1.Id - u2.Id);
		// Own units are shown with details and with the "my unit" and dismissal options enabled.
		// Received reinforcements get details only.
		_myArmy = new CommandCenterUnitsBlock(Language.CommandCenter_Dialog.YourForces, true, true, true);
		_myArmy.SetUnits(units);
		scroll.AddChild(_myArmy);

		scroll.AddChild(new SpacingControl(1, 7));
		units = GetDefendUnits();
		units.Sort((u1, u2) => u1.Id - u2.Id);
		_defenceArmy = new CommandCenterUnitsBlock(Language.CommandCenter_Dialog.ReceivedReinforcements, true);
		_defenceArmy.SetUnits(units);
		scroll.AddChild(_defenceArmy);
		Core.Game.UnitsManager.Changed += UnitsChangedHandler;
		Core.Game.MarchManager.DefenceChanged += DefenceChangedHandler;
	}

	public override void Clean()
	{
		base.Clean();
		Core.Game.UnitsManager.Changed -= UnitsChangedHandler;
		Core.Game.MarchManager.DefenceChanged -= DefenceChangedHandler;
	}

	private void UnitsChangedHandler(UpdateTypes type, int cityId, List<UnitId> list)
	{
		// Any units change rebuilds the whole list. The event's type, city and ids are not used.
		List<ArmyBaseBlock.UnitData> myUnits = GetMyUnits();
		myUnits.Sort((u1, u2) => u1.Id - u2.Id);
		_myArmy.SetUnits(myUnits);
	}

	private void DefenceChangedHandler(UpdateTypes type, int cityId, List<int> list)
	{
		List<ArmyBaseBlock.UnitData> defendUnits = GetDefendUnits();
		defendUnits.Sort((u1, u2) => u1.Id - u2.Id);
		_defenceArmy.SetUnits(defendUnits);
	}

	private List<ArmyBaseBlock.UnitData> GetMyUnits()
	{
		List<ArmyBaseBlock.UnitData> list = new List<ArmyBaseBlock.UnitData>();
		foreach(var i in Data.City.Units) {
			list.Add(new ArmyBaseBlock.UnitData {
				Id = i.Value.Id,
				Count = i.Value.Count
			});
		}
		return list;
	}

	private List<ArmyBaseBlock.UnitData> GetDefendUnits()
	{
		// Sums the surviving count for each unit id across all defence marches in the city.
		// Example: two marches each with 10 and 5 survivors of the same unit id give one entry of
		// 15.
		Dictionary<UnitId, int> survivedById = new Dictionary<UnitId, int>();
		foreach(var i in Data.City.DefenceMarch) {
			foreach(UnitData j in i.Value.Units.List) {
				if(!survivedById.ContainsKey(j.Id)) {
					survivedById[j.Id] = 0;
				}
				survivedById[j.Id] += j.Survived;
			}
		}
		List<ArmyBaseBlock.UnitData> list = new List<ArmyBaseBlock.UnitData>();
		foreach(var k in survivedById) {
			list.Add(new ArmyBaseBlock.UnitData {
				Id = k.Key,
				Count = k.Value
			});
		}
		return list;
	}
}
