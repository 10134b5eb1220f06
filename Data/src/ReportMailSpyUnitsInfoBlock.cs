/*
 * Builds a report block that lists the defender's units in rows of a fixed width, each item
 * showing how many of that unit took part and how many were lost. CreateControls zeroes the
 * running totals, then AddUnits copies the defender's unit list and, after a victory, merges in
 * reinforcement units. It then sorts the list and adds one item per unit that still has survivors,
 * opening rows through CreateLine and padding the last row through AddEmptyUnits. The sums
 * gathered in _total and _lost become the survivors caption in UpdateTexts.
 */
using UnityEngine;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using System.Collections.Generic;
using System;

public class ReportMailSpyUnitsInfoBlock : ReportMailBattlePartyBlock {
    /// <summary>
    /// Number of unit items per row; a new row starts once this many have been added.
    /// </summary>
    private readonly int _lineCount;
    private int _total;
    private int _lost;
    /// <summary>
    /// Working copy of the defender's units plus any appended reinforcement units, so appending
    /// never extends the mail's own list.
    /// </summary>
    private List<UnitData> _units;

    /// <summary>
    /// Caption holding either the survivor total or the no-forces text, set by UpdateTexts.
    /// </summary>
    private readonly Property<string> _privateMessageLostProperty = new Property<string>();

    /// <summary>
    /// The first flag and "UserUnits" go to the base block; that flag later decides which side's
    /// user id is compared with Core.Game.User.
    /// </summary>
    public ReportMailSpyUnitsInfoBlock(bool attacker, int lineCount) : base(attacker, "UserUnits") {
        _lineCount = lineCount;
    }

    public Property<string> MessageLostProperty {
        get {
            return _privateMessageLostProperty;
        }
    }

    public string MessageLost {
        get {
            return MessageLostProperty.GetValue();
        }
        set {
            MessageLostProperty.SetValue(value);
        }
    }

	protected override Transform ContentTransform {
		get {
			return Instance.transform.Find("childs");
		}
	}

	public override Point PreferableSize {
		get {
			var bounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
			// Width is left at 0 and the height follows the rendered rows: content 310 tall gives
			// 310 + 124 = 434.
			return new Point(Mathf.RoundToInt(0), Mathf.RoundToInt(bounds.size.y) + 124);
		}
	}

	protected override void CreateControls () {
        base.CreateControls();
        _layoutType = LayoutType.Vertical;
        // Totals are zeroed before AddUnits adds to them, so running CreateControls again does not
        // carry over earlier sums.
        _total = 0;
        _lost = 0;
        int unitsCount = AddUnits();
        UpdateTexts(unitsCount, _lost, _total);
        Update();
	}

    private int AddUnits() {
        List<UnitData> units = Mail.Battle.Defender.Units.List;
        _units = new List<UnitData>();
        foreach (var item in units)
        {
            _units.Add(item);
        }

        Dictionary<UnitId, int> reinforceUnitsDictionary = new Dictionary<UnitId, int>();
        // Reinforcements are merged only for a victory with at least one reinforcement; otherwise
        // the dictionary stays empty and the per-unit merge below is skipped as well.
        if(Battle.ResultType == BattleResultType.VICTORY && Battle.Reinforces.Count > 0) {
            reinforceUnitsDictionary = AddReinforceUnits(_units);
        }

		_units.Sort((it1, it2) => it2.Lost - it1.Lost);
		// The second sort reorders the whole list by Id, so the rows end up in Id order rather
		// than by losses.
		_units.Sort((it1, it2) => it1.Id.CompareTo(it2.Id));

        int added = 0;
        HorizontalLayout layout = CreateLine();
        int unitsCount = 0;

        foreach(var unit in _units) {
            // A unit with no survivors (Total equal to Lost, including 0 of 0) gets no item and
            // adds nothing to the totals; it also lowers unitsCount by one when that is above
            // zero.
            if(unit.Total == unit.Lost) {
                if (unitsCount > 0) {
                    unitsCount--;
                }
                continue;
            }

            int unitTotal = 0;
            int unitLost = 0;

            if(unit != null) {
                _total += unit.Total;
                _lost += unit.Lost;

                unitTotal += unit.Total;
                unitLost += unit.Lost;

                if(Battle.ResultType == BattleResultType.VICTORY && Battle.Reinforces.Count > 0) {
                    // Each reinforcement adds at most its first entry with this unit's Id. The
                    // dictionary stops an appended unit from being counted twice: if it came from
                    // reinforcement 0, that reinforcement is skipped here, while a match in
                    // reinforcement 1 is still added. Example: defender 10 total, 2 lost, plus a
                    // reinforcement entry of 5 and 1 gives unitTotal 15 and unitLost 3.
                    for (int reinforce = 0; reinforce < Battle.Reinforces.Count; reinforce++) {
                        foreach(var reinforceUnit in Battle.Reinforces[reinforce].Units.List) {
                            if(unit.Id == reinforceUnit.Id) {
                                if (!reinforceUnitsDictionary.ContainsKey(reinforceUnit.Id) || reinforceUnitsDictionary[reinforceUnit.Id] != reinforce) {
                                    _total += reinforceUnit.Total;
                                    _lost += reinforceUnit.Lost;

                                    unitTotal += reinforceUnit.Total;
                                    unitLost += reinforceUnit.Lost;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // With _lineCount 4, the fifth item opens the second row.
            if(added >= _lineCount) {
                layout = CreateLine();
                added = 0;
            }

            // Later checks override earlier ones: with a Battle, the flag from the constructor
            // picks which side's user is compared; a Loot context replaces that result, and a
            // Reinforce context always sets true.
            bool currentUser = false;
            if (Battle != null) {
                currentUser = _attacker ? Battle.Attacker.User.Id == Core.Game.User.Id : Battle.Defender.User.Id == Core.Game.User.Id;
            }

            if(Loot != null) {
                currentUser = _attacker && Loot.Attacker.User.Id == Core.Game.User.Id;
            }

            if(Reinforce != null) {
                currentUser = true;
            }

            layout.AddChild(new ReportMailUserUnitsItem(unit, _attacker, true, unitTotal, unitLost, currentUser));
            added++;
            unitsCount++;
        }

        // Padding continues from the last row and its fill count, so placeholders complete that
        // row.
        AddEmptyUnits(unitsCount, added, layout);

        return unitsCount;
    }

    /// <summary>
    /// Appends to units each reinforcement entry whose unit type is not yet in the list and maps
    /// its Id to the index of the reinforcement it came from; once appended, the same type in a
    /// later reinforcement is found and not recorded. Returns an empty dictionary when there is no
    /// Battle.
    /// </summary>
    private Dictionary<UnitId, int> AddReinforceUnits(List<UnitData> units) {
        Dictionary<UnitId, int> reinforceUnits = new Dictionary<UnitId, int>();

        if(Battle == null) {
            return reinforceUnits;
        }

        int count = 0;
        foreach(var reinforce in Battle.Reinforces) {
            foreach(var unit in reinforce.Units.List) {
                bool found = false;
                foreach(var reinforceUnit in units) {
                    if(unit.Unit.Id == reinforceUnit.Unit.Id) {
                        found = true;
                        break;
                    }
                }

                if(!found) {
                    reinforceUnits[unit.Id] = count;
                    units.Add(unit);
                }
            }
            // count is the reinforcement's index in Battle.Reinforces, matching the loop index
            // AddUnits compares against.
            count++;
        }

        return reinforceUnits;
    }

    private void AddEmptyUnits(int unitsCount, int added, HorizontalLayout layout) {
        // No padding when everything fits in one row; otherwise the count is rounded up to a
        // multiple of _lineCount, e.g. 6 units with 4 per row become 8, adding 2 placeholders.
        if(unitsCount <= _lineCount) {
            return;
        }

        int newCount = unitsCount;
        while ((newCount) % _lineCount != 0) {
            newCount++;
        }
        for (int i = 0; i < newCount - unitsCount; i++) {
            if(added >= _lineCount) {
                layout = CreateLine();
                added = 0;
            }

            bool currentUser = false;
            if (Battle != null) {
                currentUser = _attacker ? Battle.Attacker.User.Id == Core.Game.User.Id : Battle.Defender.User.Id == Core.Game.User.Id;
            }

            if(Loot != null) {
                currentUser = _attacker && Loot.Attacker.User.Id == Core.Game.User.Id;
            }

            if(Reinforce != null) {
                currentUser = true;
            }

            // Placeholders carry no unit and -1 for both counts.
            layout.AddChild(new ReportMailUserUnitsItem(null, _attacker, true, -1, -1, currentUser));
            added++;
        }
    }

    private void UpdateTexts(int unitsCount, int lost, int total) {
        // ActionText is assigned twice and the Forces text is what remains.
        ActionText = Language.ReportsMoreDetailed_Dialogs.Losses;
        Message = string.Empty;
        ActionText = Language.ReportsMoreDetailed_Dialogs.Forces;
        // Shows survivors, total minus lost: 120 taken part with 20 lost reads 100. A total of 0
        // shows the no-forces text instead. Bracketed hex codes set the label colour and [-] ends
        // it.
        MessageLost = total > 0 ? 
            string.Format("[E4BB5A]{0}:[-] [ffcf0f]{1}[-]", Language.ReportsMoreDetailed_Dialogs.Total, Helper.FormatNumberWithSeparator(total - lost)) : 
            "[E4BB5A]" + Language.ReportsMoreDetailed_Dialogs.NoForces + "[-]";
    }

    private HorizontalLayout CreateLine() {
        // Each row is a centred horizontal layout added to this block as a child.
        HorizontalLayout layout = new HorizontalLayout(HorizontalAnchor.Center);
        AddChild(layout);
        return layout;
    }
}
