/*
 * Speedup panel for an item being crafted. On craft updates it finds the entry in the user's craft
 * queue by QueueKey, names the armor item in Description and keeps the entry as _queueData; the
 * free boost asks the server to complete it.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class CraftSpeedupBlock : SpeedupBlock
{
    protected override void CraftUpdated()
    {
        base.CraftUpdated();

        _checkFreeSpeedup = true;

        if (!Core.Game.User.CraftQueue.ContainsKey(Data.QueueKey))
        {
            return;
        }

        var queue = Core.Game.User.CraftQueue[Data.QueueKey];

        Description = string.Format(Language.SpeedUpProcess_Dialog.CreatingItemInProgress, Core.Game.Dictionary.Armors[queue.Id].Name);
        _queueData = queue;
    }

    public override void FreeBoostClick()
    {
        base.FreeBoostClick();

        Core.Server.Craft.CompleteCraft(Core.Game.User.CurrentCityId, Data.QueueKey);
    }
}
