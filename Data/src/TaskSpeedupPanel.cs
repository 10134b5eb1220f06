/*
 * Speedup panel for a task queue. Remaining time comes from the task data by queue key, and using
 * an item sends a task speedup. A successful speedup refreshes the suitable-item marks.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class TaskSpeedupPanel : SpeedupPanel
{
    protected override float RemainingTime
    {
        get
        {
            // Missing panel data counts as no remaining time, which lets the base class close the
            // panel.
            if (this.Data==null)
            {
                return 0f;
            }
            var taskData = DataHelper.GetTaskData(this.Data.QueueKey);
            return taskData != null ? taskData.RemainingTime : 0f;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Core.Server.Task.SuccessSpeedUp += TaskSuccessSpeedUp;
    }

    public override void Clean()
    {
        base.Clean();
        Core.Server.Task.SuccessSpeedUp -= TaskSuccessSpeedUp;
    }

    private void TaskSuccessSpeedUp(UpdateTypes type, TaskEventData data)
    {
        UpdateScroll();
    }

    protected override void AddSpeedupBlock()
    {
        var speedupBlock = new TaskSpeedupBlock();
        _background.AddChild(speedupBlock);
    }

    protected override void UseClickHandler(BaseItem.UseItemData data)
    {
        Core.Server.Task.SpeedupTask(Data.QueueKey, data.Item.Id, data.Money);
        data.Result = true;
    }
}
