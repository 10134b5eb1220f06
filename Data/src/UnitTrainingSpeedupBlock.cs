/*
 * Speedup panel for warrior training. Units updates look up the training entry in Data.CityId,
 * close the panel if it is gone, and show the unit name and count.
 */
using Data;
using UnityEngine;

public class UnitTrainingSpeedupBlock : SpeedupBlock
{
    protected override void UnitsUpdated()
    {
        base.UnitsUpdated();

        // Set to false here, unlike the building, craft and research blocks, which set it to true.
        _checkFreeSpeedup = false;

        if (Data == null || IsPanelCleaning)
        {
            return;
        }

        var queue = DataHelper.GetUnitQueueData(Data.CityId, Data.QueueKey);

        if (queue == null)
        {
            PanelManager.Back();
            return;
        }

        Description = string.Format(Language.SpeedUpProcess_Dialog.TrainingWarriorInProgress, queue.Unit.Name, queue.Count);

        _queueData = queue;
    }

    public override void FreeBoostClick()
    {
        Debug.Log(" -- UnitTrainingSpeedupBlock.FreeBoostClick");
    }
}
