/*
 * Speedup panel for the warrior recovery queue. Each units update looks up the recovery entry and
 * closes the panel when it is gone; otherwise it shows how many units are recovering in
 * Data.CityId.
 */
using Data;

public class HospitalSpeedupBlock : SpeedupBlock
{
    protected override void UnitsUpdated()
    {
        base.UnitsUpdated();

        // An optional callback passed in through Data; it is called with false whether or not the
        // entry still exists.
        var closeFunc = Data.Get<ParameterHandler<bool>>("function");

        var queue = DataHelper.GetRecoveryQueueData(Data.QueueKey);

        if (queue == null)
        {
            PanelManager.Back();
            if (closeFunc != null)
            {
                closeFunc(false);
            }
            return;
        }

        if (closeFunc != null)
        {
            closeFunc(false);
        }

        Description = string.Format(Language.SpeedUpProcess_Dialog.RecoveringWarriorInProgress,Helper.FormatNumberWithSeparator(DataHelper.GetRecoveryQueueUnitsNumber(Data.CityId)));
        _queueData = queue;
    }
}
