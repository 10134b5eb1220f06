/*
 * Builds the unit grid of one side of a battle report mail. It gathers that side's units, merges
 * in units from reinforcing or overtaking parties, drops the entries that the battle type hides,
 * and lays out the rest as rows of ReportMailUserUnitsItem. CreateControls zeroes the running
 * totals and then calls AddUnits, which fills the totals while it builds rows; only after that are
 * the count, lost and total passed to UpdateTexts. GetUnits picks the source list from the mail
 * type. AddEmptyUnits and UpdateTexts are hooks that the base class leaves empty.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using EZData;
using Data;

public class ReportMailUserUnitsBase : ReportMailBattlePartyBlock
{
    /// <summary>
    /// Backing store for LostText, exposed as a Property so a view can bind to it rather than read
    /// the string once.
    /// </summary>
    readonly Property<string> _privateLostTextProperty = new Property<string>();

    /// <summary>
    /// Items per row: AddUnits opens a new HorizontalLayout once this many items sit in the current
    /// one.
    /// </summary>
    protected readonly int _lineCount;
    /// <summary>
    /// Protected and writable so a derived block can clear it before CreateControls runs AddUnits,
    /// which is its only reader.
    /// </summary>
    protected bool _countDiedUnits = true;
    /// <summary>
    /// These sums cover every shown row, including the merged party counts, and AddUnits only ever
    /// adds to them; CreateControls must zero them before each AddUnits.
    /// </summary>
    private int _lost;
    private int _total;
    /// <summary>
    /// Handed to every item; when false, items show the remaining count instead of lost over total.
    /// </summary>
    private bool _unitViewIsSimple;
    /// <summary>
    /// Rebuilt as a copy on each AddUnits call, so appending party units never changes the list
    /// that GetUnits returned.
    /// </summary>
    private List<UnitData> _units;

    public ReportMailUserUnitsBase(bool attacker, string prefabName, int lineCount = 3, bool unitViewIsSimple = true)
        : base(attacker, prefabName)
    {
        _lineCount = lineCount;
        _unitViewIsSimple = unitViewIsSimple;
    }

    public Property<string> LostTextProperty
    {
        get
        {
            return _privateLostTextProperty;
        }
    }

    public string LostText
    {
        get
        {
            return LostTextProperty.GetValue();
        }
        set
        {
            LostTextProperty.SetValue(value);
        }
    }

    protected override Transform ContentTransform
    {
        get
        {
            // Looked up by name on every access; if the prefab has no child called "childs",
            // Transform.Find yields null.
            return Instance.transform.Find("childs");
        }
    }

    public bool ShowReinforces
    {
        get
        {
            // True only for the defending side of a battle that has at least one reinforcement.
            return Battle != null && Battle.Reinforces.Count > 0 && !_attacker;
        }
    }

    public bool ShowAttackers
    {
        get
        {
            // An Overtake battle qualifies for either side, while AttackSucceeded and ArmyOvertake
            // qualify only when _attacker is set; every case needs a non-empty party list.
            return Battle != null && ((Battle.Type == BattleMailType.Overtake && Battle.Attackers != null && Battle.Attackers.Count > 0) ||
                                      (Battle.Type == BattleMailType.AttackSucceeded && _attacker && Battle.Attackers != null && Battle.Attackers.Count > 0) ||
                                      (Battle.Type == BattleMailType.ArmyOvertake && _attacker && Battle.Attackers != null && Battle.Attackers.Count > 0));
        }
    }



    /// <summary>
    /// Returns how many items were placed. Party units are appended first, so they pass through the
    /// same filters, summing and row wrapping as the side's own units.
    /// </summary>
    private int AddUnits()
    {
        var list = GetUnits();
        _units = new List<UnitData>();
        foreach(var unitData in list)
        {
            _units.Add(unitData);
        }

        // Maps each unit appended from a party to that party's index, so the summing loop below
        // can skip the party the row itself came from.
        var HashIdToReinforceIndex = new Dictionary<UnitId, int>();
        // ShowReinforces is tested first, so a block with reinforcements never also gets the
        // overtake-party merge.
        if (ShowReinforces) {
            HashIdToReinforceIndex = AddReinforceUnits(_units);
        } else if (ShowAttackers) {
            HashIdToReinforceIndex = AddAttackerReinforcesUnits(_units);
        }

        
        _units.Sort(((UnitData it1, UnitData it2) => it2.Lost - it1.Lost));
        _units.Sort(((UnitData it1, UnitData it2) => it1.Id.CompareTo(it2.Id)));

        var added = 0;
        // One row exists before the loop, so even with zero units there is a row for AddEmptyUnits
        // to pad.
        var currentLine = CreateLine();
        var unitsCount = 0;
        foreach (var unitData in _units)
        {
            // When died units are not counted, a fully lost unit is skipped and not counted.
            if(!_countDiedUnits && unitData.Total == unitData.Lost)
            {
                continue;
            }

            // On the defending side, DefenseWin and DefenseLost keep only airships, while Attack,
            // AttackSucceeded, Overtake and ArmyOvertake drop airships.
            if (Battle != null && !_attacker) {
                //защитник
                if ((Battle.Type == BattleMailType.DefenseWin || Battle.Type == BattleMailType.DefenseLost) && unitData.Unit.Type != UnitType.Airship)
                {
                    continue;
                }
                if ((Battle.Type == BattleMailType.Attack || Battle.Type == BattleMailType.AttackSucceeded) && unitData.Unit.Type == UnitType.Airship)
                {
                    continue;
                }
                if (Battle.Type == BattleMailType.Overtake && unitData.Unit.Type == UnitType.Airship)
                {
                    continue;
                }
                if (Battle.Type == BattleMailType.ArmyOvertake && unitData.Unit.Type == UnitType.Airship)
                {
                    continue;
                }
            }

            var total = 0;
            var lost = 0;
            // Sums grow only after the filters above, so a skipped unit adds to neither its row
            // nor the block totals.
            if (unitData != null)
            {
                _total += unitData.Total;
                _lost += unitData.Lost;

                total += unitData.Total;
                lost += unitData.Lost;

                if(ShowReinforces)
                {
                    // A row adds the same unit from each reinforcement, taking at most the first
                    // match per reinforcement. It skips the reinforcement the row was appended
                    // from, whose numbers are already counted. Example: a unit appended from
                    // reinforcement 0 with Total 5, also present in reinforcement 1 with Total 3,
                    // shows a total of 8.
                    for(int i = 0; i < Battle.Reinforces.Count; i++)
                    {
                        foreach (var unit in Battle.Reinforces[i].Units.List)
                        {
                            if(unitData.Id == unit.Id)
                            {
                                if(!HashIdToReinforceIndex.ContainsKey(unit.Id) || HashIdToReinforceIndex[unit.Id] != i) 
                                {
                                    _total += unit.Total;
                                    _lost += unit.Lost;

                                    total += unit.Total;
                                    lost += unit.Lost;
                                    break; 
                                }
                            }
                        }
                    }
                }
                else if(ShowAttackers)
                {
                    // Same merge as above, but over the overtaking parties.
                    for(int i = 0; i < Battle.Attackers.Count; i++)
                    {
                        foreach (var unit in Battle.Attackers[i].Units.List) 
                        {
                            if(unitData.Id == unit.Id)
                            {
                                if(!HashIdToReinforceIndex.ContainsKey(unit.Id) || HashIdToReinforceIndex[unit.Id] != i) 
                                {
                                    _total += unit.Total;
                                    _lost += unit.Lost;

                                    total += unit.Total;
                                    lost += unit.Lost;
                                    break; 
                                }
                            }
                        }
                    }
                }

            }

            // Row wrapping: with _lineCount 3, seven items fill rows of 3, 3 and 1.
            if (added>=_lineCount)
            {
                currentLine = CreateLine();
                added = 0;
            }

            //is my unit
            var isMyUnit = false;
            // Later checks override earlier ones: a Loot mail decides by the loot's side and user,
            // and any Reinforce mail forces true.
            if (Battle != null) isMyUnit = _attacker ? Battle.Attacker.User.Id == Core.Game.User.Id : Battle.Defender.User.Id == Core.Game.User.Id;
            if (Loot != null) isMyUnit = _attacker && Loot.Attacker.User.Id == Core.Game.User.Id;
            if (Reinforce != null) isMyUnit = true;

            // The item gets the merged total and lost, not just the unit's own numbers.
            currentLine.AddChild(new ReportMailUserUnitsItem(unitData, _attacker, _unitViewIsSimple, total, lost, isMyUnit));
            added++;
            unitsCount++;
        }

        // added is now the item count of the last row, which a subclass can use to pad that row.
        AddEmptyUnits(unitsCount, added, currentLine);

        return unitsCount;
    }

    protected override void CreateControls()
    {
        // Base controls must exist first, because AddUnits and CreateLine attach children to this
        // block.
        base.CreateControls();

        _layoutType = LayoutType.Vertical;

        _total = 0;
        _lost = 0;
        var count = AddUnits();

        // Runs after AddUnits, because the totals are complete only once every row is summed.
        UpdateTexts(count, _lost, _total);
        Update();
    }

    /// <summary>
    /// Alliance mails always use the party's units. Otherwise the mail type picks the party, the
    /// reinforcement sender or the loot side. An unknown type logs a warning and returns null.
    /// </summary>
    protected virtual List<UnitData> GetUnits()
    {
        List<UnitData> list = null;

        if (Mail.IsAlliance)
        {
            list = Party.Units.List;
        }
        else
        {
            switch (Mail.Type)
            {
                case MailType.Attack:
                    list = Party.Units.List;
                    break;
                case MailType.Reinforce:
                    list = Mail.Reinforce.Sender.Units.List;
                    break;
                case MailType.Loot:
                    list = Mail.Loot.Attacker.Units.List;
                    break;
                default:
                    Core.LogWarning("Unknown mail type " + Mail.Type);
                    break;
            }
        }
        return list;
    }


    /// <summary>
    /// Appends reinforcement units whose Unit.Id is not yet in the list and records each one's
    /// reinforcement index. Because the list grows as it goes, a unit type met in two
    /// reinforcements is appended once, from the first. Returns an empty map when there is no
    /// battle. Its airship filter covers only DefenseWin/DefenseLost and Attack/AttackSucceeded.
    /// </summary>
    protected Dictionary<UnitId, int> AddReinforceUnits(List<UnitData> units)
    {
        Dictionary<UnitId, int> HashUnitIdToReinforceIndex = new Dictionary<UnitId, int>();
        if (Battle == null)
        {
            return HashUnitIdToReinforceIndex;
        }

        int reinforceIndex = 0;
        foreach (var reinforce in Battle.Reinforces)
        {
            foreach (var unitData in reinforce.Units.List)
            {
                if ((Battle.Type == BattleMailType.DefenseWin || Battle.Type == BattleMailType.DefenseLost) && unitData.Unit.Type != UnitType.Airship)
                {
                    continue;
                }
                if ((Battle.Type == BattleMailType.Attack || Battle.Type == BattleMailType.AttackSucceeded) && unitData.Unit.Type == UnitType.Airship)
                {
                    continue;
                }

                var match = false;
                foreach(var unit in units)
                {
                    if(unitData.Unit.Id == unit.Unit.Id)
                    {
                        match = true;
                        break;
                    }
                }

                if(!match)
                {
                    HashUnitIdToReinforceIndex[unitData.Id] = reinforceIndex;
                    units.Add(unitData);
                }
            }
            reinforceIndex++;
        }

        return HashUnitIdToReinforceIndex;
    }

    /// <summary>
    /// Same append-and-index scheme over the overtaking parties, skipping airships for every battle
    /// type. There is no Battle null check because its only caller runs it after ShowAttackers,
    /// which requires Battle.
    /// </summary>
    protected Dictionary<UnitId, int> AddAttackerReinforcesUnits(List<UnitData> units)
    {
        //вытаскивает юнитов атаки из нападавших в захватах
        Dictionary<UnitId, int> HashUnitIdToReinforceIndex = new Dictionary<UnitId, int>();
        
        int reinforceIndex = 0;
        for(int i = 0; i < Battle.Attackers.Count; i++)
        {
            var reinforce = Battle.Attackers[i];
            foreach (var unitData in reinforce.Units.List)
            {
                if (unitData.Unit.Type == UnitType.Airship)
                {
                    continue;
                }
                var match = false;
                foreach(var unit in units)
                {
                    if(unitData.Unit.Id == unit.Unit.Id)
                    {
                        match = true;
                        break;
                    }
                }

                if (!match)
                {
                    HashUnitIdToReinforceIndex[unitData.Id] = reinforceIndex;
                    units.Add(unitData);
                }
            }

            reinforceIndex++;
        }

        return HashUnitIdToReinforceIndex;
    }

    /// <summary>
    /// Hook for summary text, called once per build with the placed count and the summed lost and
    /// total.
    /// </summary>
    protected virtual void UpdateTexts(int unitsCount, int lost, int total)
    {
    }

    /// <summary>
    /// Hook for padding the last row; the base class adds nothing.
    /// </summary>
    protected virtual void AddEmptyUnits(int unitsCount, int added, HorizontalLayout layout)
    {

    }

    /// <summary>
    /// Creates a centred row and attaches it to this block in creation order, so rows stack in the
    /// vertical layout.
    /// </summary>
    protected HorizontalLayout CreateLine()
    {
        var layout = new HorizontalLayout(HorizontalAnchor.Center);
        AddChild(layout);
        return layout;
    }
}
