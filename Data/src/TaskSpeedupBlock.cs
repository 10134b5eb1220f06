/*
 * Speedup panel for a task. Task updates close the panel once the task is missing or completed;
 * otherwise they show its title and keep it as _queueData.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class TaskSpeedupBlock : SpeedupBlock
{
    protected override void TaskUpdated()
    {
        base.TaskUpdated();

        var task = DataHelper.GetTaskData(Data.QueueKey);
        if (task == null || task.Status == TaskStatus.Completed)
        {
            PanelManager.Back();
            return;
        }

        Description = string.Format(Language.SpeedUpProcess_Dialog.CompletingTaskInProgress, Language.Tasks.Title[task.TextId]);
        _queueData = task;
    }
}
