/*
 * Reuses the bonuses block frame to show a party's unit losses as a grid of three items per row,
 * captioned Losses. AddUnits filters units by battle type and fills the rows, then AddEmptyUnits
 * pads the last row with empty items.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;
using Braredex.Vikings.Server.API;

public class ReportMailUserUnitsBlock : ReportMailUserBonusesBlock
{
	private const int UnitsPerLine = 3;

	public ReportMailUserUnitsBlock(bool attacker)
        : base(attacker)
    {
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		ActionText = Language.ReportsMoreDetailed_Dialogs.Losses;

		AddUnits();
	}

	private void AddUnits()
	{
        // Lists this block's side's units and sorts that list in place, most units lost first.
        var units = _attacker ? Mail.Battle.Attacker.Units.List : Mail.Battle.Defender.Units.List;

        units.Sort((it1, it2) => it2.Lost - it1.Lost);

		int count = 0;

		var layout = CreateLine();
        int unitCount = 0;
		foreach (var unit in units)
		{
		    if (Battle != null)
			{
			    // Spy mails show only spy units; attack, defence and assault mails show all but
			    // spies. With no Battle, every unit is shown.
			    if ((Battle.Type == BattleMailType.SpyAttack || Battle.Type == BattleMailType.SpyDefence) &&
			        unit.Unit.Type != Braredex.Vikings.Server.API.Dictionary.UnitType.Spy) continue;

                if ((Battle.Type == BattleMailType.Attack || Battle.Type == BattleMailType.Defence) &&
                    unit.Unit.Type == Braredex.Vikings.Server.API.Dictionary.UnitType.Spy) continue;

                if (Battle.Type == BattleMailType.AssaultAttack && unit.Unit.Type == Braredex.Vikings.Server.API.Dictionary.UnitType.Spy) continue;

                if (Battle.Type == BattleMailType.AssaultDefence && unit.Unit.Type == Braredex.Vikings.Server.API.Dictionary.UnitType.Spy) continue;
			}


			// count tracks items in the current row; unitCount is the total shown and drives the
			// padding.
			if (count >= UnitsPerLine)
			{
				layout = CreateLine();
				count = 0;
			}

			layout.AddChild(new ReportMailUserUnitsItem(unit, _attacker, true, -1, -1, false));
			++count;
		    ++unitCount;
		}
		AddEmptyUnits(unitCount, count, layout);
	}

	/// <summary>
	/// Rounds the shown count up to a multiple of three and adds empty items for the difference: 4
	/// units give 6, so 2 placeholders fill the last row; 0 units add none.
	/// </summary>
	private void AddEmptyUnits(int unitsCount, int added, HorizontalLayout layout)
	{
		int max = unitsCount;

		while (max % UnitsPerLine != 0)
		{
			++max;
		}

		for(int i = 0; i < max - unitsCount; ++i)
		{
			if (added >= UnitsPerLine)
			{
				layout = CreateLine();
				added = 0;
			}
			layout.AddChild(new ReportMailUserUnitsItem(null, _attacker, true, -1, -1, true));
		    ++added;
		}
	}

	private HorizontalLayout CreateLine()
	{
		var layout = new HorizontalLayout(HorizontalAnchor.Center);
		AddChild(layout);
		return layout;
	}


}
