/*
 * Lists what the selected unit still needs before one can be trained in the current city,
 * rebuilding the rows under the "Table" child on every units refresh. UpdateControls goes through
 * the same method.
 */
using System.Collections.Generic;
using Data;
using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class BarrackRequirementsBlock : RequirementBlock
{
    protected override Transform ContentTransform
    {
        get { return Instance.transform.Find("Table"); }
    }

    /// <summary>
    /// Without a unit it returns after clearing, leaving Visible unchanged. The block is hidden
    /// when the unit's first queue entry has a key above 0, or when training one unit has no unmet
    /// requirements.
    /// </summary>
    protected override void UnitsUpdated()
    {
        base.UnitsUpdated();
        
        CleanChilds();
        RequirementsText = Language.Units_Dialog.RequirementsForTrainingWarrior;

        CityData city = Core.Game.User.CurrentCity;

        UnitId unitId = Data.Get<UnitId>("unitId");
        if (unitId == UnitId.None)
        {
            return;
        }

        DictionaryInfo.Unit unit = Core.Game.Dictionary.Units[unitId];

        if (unit != null)
        {
            var queueIndex = -1;
            foreach (KeyValuePair<int, Data.UnitData> queueItem in city.UnitsQueue)
            {
                if (queueItem.Value.Id == unit.Id)
                {
                    queueIndex = queueItem.Key;
                    break;
                }
            }

            if (queueIndex > 0)
            {
                Visible = false;
                return;
            }
        }

        Condition condition = DataHelper.GetUpgradeProblems(
            city.Id, unit, 1);

        if (condition.Requirements.Count == 0)
        {
            Visible = false;
            return;
        }

        FillRequirements(condition);

        Visible = true;
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();
        UnitsUpdated();
    }
}
