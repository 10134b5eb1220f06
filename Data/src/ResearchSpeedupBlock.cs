/*
 * Speedup panel for a research in progress. Research updates look up the entry, close the panel if
 * it is gone, and show the research name with queue.Level. The free boost completes the research
 * by its timer key.
 */
using Data;

public class ResearchSpeedupBlock : SpeedupBlock
{
    public override void FreeBoostClick()
    {
        Core.Server.Research.Complete(_queueData.TimerKey);
    }

    protected override void ResearchUpdated()
    {
        base.ResearchUpdated();

        _checkFreeSpeedup = true;

        var queue = DataHelper.GetResearchQueueData(Data.QueueKey);

        if (queue == null)
        {
            PanelManager.Back();
            return;
        }
        string stringResearch = Language.Researches.Name[(int)queue.Research.Type];
        Description = string.Format(Language.SpeedUpProcess_Dialog.ResearchIsImprovedUpToLevel, stringResearch, queue.Level);
        _queueData = queue;
    }
}
