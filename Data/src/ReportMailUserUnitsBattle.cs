/*
 * Shows one side's units in a battle report as rows of item cells, with a red and green
 * "lost/total" losses line and a loss-ratio bar. It fits into the base builder: the base
 * CreateControls gathers the units and fills the rows, then calls AddEmptyUnits with the last row,
 * then calls UpdateTexts with the sums it accumulated. PreferableSize repeats the unit selection
 * on a copy of the list, so the layout height is known without building controls. ScrollValue and
 * ProgressIsVisible are bindable properties that drive the bar.
 */
using System.Linq;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ReportMailUserUnitsBattle : ReportMailUserUnitsBase
{
    /// <summary>
    /// Holds the loss ratio lost/total, from 0 to 1, or 0 when the total is hidden as "?".
    /// </summary>
    private readonly Property<float> _privateScrollValueProperty = new Property<float>();
    /// <summary>
    /// Set from the unit count in UpdateTexts, so it is true only when at least one unit was
    /// placed.
    /// </summary>
    private readonly Property<bool> _privateProgressIsVisibleProperty = new Property<bool>();

    /// <summary>
    /// The prefab name is fixed here, and attacker picks which side of the battle is listed.
    /// </summary>
    public ReportMailUserUnitsBattle(bool attacker, int lineCount = 3, bool unitViewIsSimple = true)
        : base(attacker, "UserUnitsBattle", lineCount, unitViewIsSimple)
    {
    }

    public Property<float> ScrollValueProperty
    {
        get
        {
            return _privateScrollValueProperty;
        }
    }

    public float ScrollValue
    {
        get
        {
            return ScrollValueProperty.GetValue();
        }
        set
        {
            ScrollValueProperty.SetValue(value);
        }
    }

    public Property<bool> ProgressIsVisibleProperty
    {
        get
        {
            return _privateProgressIsVisibleProperty;
        }
    }

    public bool ProgressIsVisible
    {
        get
        {
            return ProgressIsVisibleProperty.GetValue();
        }
        set
        {
            ProgressIsVisibleProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Height is computed from the visible unit count, rounded up to whole rows of _lineCount, at
    /// 166 per row plus 145. For example, 7 units at 3 per row gives 3 rows, so 3*166+145 = 643. A
    /// null list gives zero height.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            // GetUnits returns the party's own list, so it is copied before the reinforcement
            // additions below.
            var list = GetUnits();
            if (list == null)
            {
                return new Point(368, 0);
            }

            list = list.ToList();
            if (ShowReinforces)
            {
                // Only the growth of the copied list matters here. The Id-to-party map that these
                // helpers return is needed for the totals in AddUnits, so it is dropped in this
                // getter.
                AddReinforceUnits(list);
            }
            else if (ShowAttackers)
            {
                AddAttackerReinforcesUnits(list);
            }

            int count = 0;
            var isPlunderLost = false;

            // With no battle, count stays 0, so the height is only the 145 base.
            if (Battle != null)
            {
                // Overtake and ArmyOvertake battles count every non-airship unit, for either side.
                if (Battle.Type == BattleMailType.Overtake || Battle.Type == BattleMailType.ArmyOvertake)
                {
                    foreach (var unitData in list)
                    {
                        if (unitData.Unit.Type == UnitType.Airship)
                        {
                            continue;
                        }
                        count++;
                    }
                }
                else if (_attacker)
                {
                    // Any other battle type on the attacker side counts the whole list, through
                    // isPlunderLost below.
                    isPlunderLost = true;
                }
                else if (Battle.Type == BattleMailType.DefenseWin || Battle.Type == BattleMailType.DefenseLost)
                {
                    // Defense battles count only airships on the defender side, the same filter
                    // AddUnits applies to defenders.
                    foreach (var unitData in list)
                    {
                        if (unitData.Unit.Type != UnitType.Airship)
                        {
                            continue;
                        }
                        count++;
                    }
                }
                else if (Battle != null && !_attacker)
                {
                    // In the remaining defender battles, airships are dropped for Attack and
                    // AttackSucceeded, and every other unit is counted.
                    foreach (var unitData in list)
                    {
                        if ((Battle.Type == BattleMailType.DefenseWin || Battle.Type == BattleMailType.DefenseLost) && unitData.Unit.Type != UnitType.Airship)
                        {
                            continue;
                        }
                        if ((Battle.Type == BattleMailType.Attack || Battle.Type == BattleMailType.AttackSucceeded) && unitData.Unit.Type == UnitType.Airship)
                        {
                            continue;
                        }

                        if ((Battle.Type == BattleMailType.Overtake) && unitData.Unit.Type == UnitType.Airship)
                        {
                            continue;
                        }

                        if ((Battle.Type == BattleMailType.ArmyOvertake) && unitData.Unit.Type == UnitType.Airship)
                        {
                            continue;
                        }

                        count++;
                    }
                }
                else
                {
                    isPlunderLost = true;
                }
            }

            if (isPlunderLost)
            {
                count = list.Count;
            }

            // This integer division with a round-up needs _lineCount to be non-zero.
            var lines = count / _lineCount;
            if ((count % _lineCount) != 0)
            {
                lines++;
            }

            return new Point(368, lines * ReportMailUserUnitsItem.HEIGHT + 145);
        }
    }



    /// <summary>
    /// Rounds unitsCount up to a multiple of _lineCount and adds that many empty cells. For
    /// example, 4 units at 3 per row gives n = 6, so 2 blanks are added. The -1 values mark a cell
    /// with no unit.
    /// </summary>
    protected override void AddEmptyUnits(int unitsCount, int added, HorizontalLayout layout)
    {
        // With 0 units, n stays 0 and nothing is added, so the empty first row created in AddUnits
        // stays in place.
        var n = unitsCount;
        while (n % _lineCount != 0)
        {
            n++;
        }

        for (var i = 0; i < n - unitsCount; i++)
        {
            if (added >= _lineCount)
            {
                layout = CreateLine();
                added = 0;
            }

            // The null unit makes the item load its empty prefab, and -1 total and lost mean the
            // cell has no numbers.
            layout.AddChild(new ReportMailUserUnitsItem(null, _attacker, true, -1, -1, true));
            added++;
        }
    }

    protected override void UpdateTexts(int unitsCount, int lost, int total)
    {
        base.UpdateTexts(unitsCount, lost, total);

        // ActionText heads the block with the losses label.
        ActionText = Language.ReportsMoreDetailed_Dialogs.Losses;

        // With no units, the text shows "no losses", ScrollValue is left unchanged, and the
        // progress bar is hidden below.
        if (unitsCount == 0)
        {
            LostText = Language.ReportsMoreDetailed_Dialogs.NoLosses;
        }
        else if (Mail.IsAlliance)
        {
            // When the viewer's side lost, the total is replaced with "?" and the bar is shown
            // empty, so enemy strength is not revealed.
            if (Battle.Type == BattleMailType.Overtake && Battle.ResultType != BattleResultType.Victory && !_attacker)
            {
                // The text uses NGUI color tags: the lost count in red [FF0000] and the total in
                // green [81c422], each closed by [-].
                LostText = string.Format("[FF0000]{0}/[-][81c422]{1}[-]", Helper.FormatNumberWithSeparator(lost, 0, ","), "?");
                ScrollValue = 0;
            }
            else if (Battle.Type == BattleMailType.ArmyOvertake && Battle.ResultType != BattleResultType.Victory && _attacker)
            {
                LostText = string.Format("[FF0000]{0}/[-][81c422]{1}[-]", Helper.FormatNumberWithSeparator(lost, 0, ","), "?");
                ScrollValue = 0;
            }
            else if (((Battle.Type == BattleMailType.Attack || Battle.Type == BattleMailType.DefenseWin) && Battle.ResultType != BattleResultType.Victory && !_attacker) ||
                ((Battle.Type == BattleMailType.AttackSucceeded || Battle.Type == BattleMailType.DefenseLost) && Battle.ResultType != BattleResultType.Victory && _attacker))
            {
                LostText = string.Format("[FF0000]{0}/[-][81c422]{1}[-]", Helper.FormatNumberWithSeparator(lost, 0, ","), "?");
                ScrollValue = 0;
            }
            else
            {
                LostText = string.Format("[FF0000]{0}/[-][81c422]{1}[-]", Helper.FormatNumberWithSeparator(lost, 0, ","), Helper.FormatNumberWithSeparator(total, 0, ","));
                // The ratio is set only when total is positive, to avoid dividing by zero; if
                // total is zero, ScrollValue keeps its previous value.
                if(total > 0) ScrollValue = lost / (float)total;
            }
        }
        else
        {
            // Both mail kinds hide the total in the same cases when the result is not Victory: for
            // the defender in Attack, DefenseWin or Overtake, and for the attacker in
            // ArmyOvertake, AttackSucceeded or DefenseLost. Battle is read here without a null
            // check, so it must be set whenever any unit was shown.
            if ((Battle.Type == BattleMailType.Attack || Battle.Type == BattleMailType.DefenseWin) && Battle.ResultType != BattleResultType.Victory && !_attacker)
            {
                LostText = string.Format("[FF0000]{0}/[-][81c422]{1}[-]", Helper.FormatNumberWithSeparator(lost, 0, ","), "?");
                ScrollValue = 0;
            }
            else if (Battle.Type == BattleMailType.Overtake && Battle.ResultType != BattleResultType.Victory && !_attacker)
            {
                LostText = string.Format("[FF0000]{0}/[-][81c422]{1}[-]", Helper.FormatNumberWithSeparator(lost, 0, ","), "?");
                ScrollValue = 0;
            }
            else if (Battle.Type == BattleMailType.ArmyOvertake && Battle.ResultType != BattleResultType.Victory && _attacker)
            {
                LostText = string.Format("[FF0000]{0}/[-][81c422]{1}[-]", Helper.FormatNumberWithSeparator(lost, 0, ","), "?");
                ScrollValue = 0;
            }
            else if ((Battle.Type == BattleMailType.AttackSucceeded || Battle.Type == BattleMailType.DefenseLost) && Battle.ResultType != BattleResultType.Victory && _attacker)
            {
                LostText = string.Format("[FF0000]{0}/[-][81c422]{1}[-]", Helper.FormatNumberWithSeparator(lost, 0, ","), "?");
                ScrollValue = 0;
            }
            else
            {
                // For example, 1500 lost out of 4000 gives ScrollValue 1500/4000 = 0.375, and both
                // numbers are shown with comma separators.
                LostText = string.Format("[FF0000]{0}/[-][81c422]{1}[-]", Helper.FormatNumberWithSeparator(lost, 0, ","), Helper.FormatNumberWithSeparator(total, 0, ","));
                if(total > 0) ScrollValue = lost/(float)total;
            }
        }

        // Visibility depends only on unitsCount, so a report with units and a hidden total still
        // shows the bar, at 0.
        ProgressIsVisible = unitsCount > 0 ? true : false;
        // Victory takes the inherited IsWon value after the texts are set.
        Victory = IsWon;
    }
}
