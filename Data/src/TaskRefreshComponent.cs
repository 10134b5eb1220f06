/*
 * Shows a title and the time left until the task list refreshes, formatted from seconds by
 * Helper.SecondsToString. The value is refreshed both when the task manager reports a new time and
 * on every frame update from PanelManager. Clean removes both handlers.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

#pragma warning disable 67, 1591

public class TaskRefreshComponent : DynamicControl
{
    public TaskRefreshComponent() : base("Blocks/Task/TaskRefreshComponent")
    {
    }

    public Property<string> TitleProperty { get { return _privateTitleProperty; } }
    private readonly Property<string> _privateTitleProperty = new Property<string>();

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    public Property<string> TimeValueProperty { get { return _privateTimeValueProperty; } }
    private readonly Property<string> _privateTimeValueProperty = new Property<string>();

    public string TimeValue
    {
        get { return TimeValueProperty.GetValue(); }
        set { TimeValueProperty.SetValue(value); }
    }

    public override void Clean()
    {
        base.Clean();

        // Both unsubscribes must match the subscriptions in CreateControls, or a cleaned control
        // keeps receiving frame and time updates.
        PanelManager.Instance.FrameUpdate -= FrameUpdateHandler;
        Core.Game.TaskManager.TasksTimeChanged -= TasksTimeChanged;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Title = Language.Tasks_Dialog.TimeLeftTillUpdateTaskList;
        TimeValue = Helper.SecondsToString(Core.Game.TaskManager.tasksTime, " ");

        Core.Game.TaskManager.TasksTimeChanged += TasksTimeChanged;
        PanelManager.Instance.FrameUpdate += FrameUpdateHandler;
    }

    private void TasksTimeChanged(float taskTime)
    {
        TimeValue = Helper.SecondsToString(taskTime, " ");
    }

    private void FrameUpdateHandler()
    {
        // Reads tasksTime each frame, so the countdown moves even between TasksTimeChanged events.
        TimeValue = Helper.SecondsToString(Core.Game.TaskManager.tasksTime, " ");
    }
}
