/*
 * Shows the tasks of one TaskClass in a scroll list, or a warning or countdown message in their
 * place. FillPanel builds either a locked-class message or the refresh timer, the scroll and the
 * task blocks. AddTasks fills the blocks, and CheckTasksCount swaps an empty list for a message
 * whose countdown TasksTimeChanged and FrameUpdate refresh. VIP, alliance and remove-all events
 * rebuild through ClearData, FillPanel and CheckTasksCount. Task change events add, update or
 * remove single blocks kept in _taskBlocks by task id.
 */
using System.Linq;
using System.Collections.Generic;

using Braredex.Vikings.Server.API.Dictionary;
using TaskClass = Braredex.Vikings.Server.API.Dictionary.TaskClass;


public class TasksByClassContent : DynamicControl
{
    private readonly TaskClass _taskClass;
    private Scroll _scroll;
    private TaskRefreshComponent _refreshComponent;
    private TaskMessageBlock _messageBlock;
    /// <summary>
    /// Maps a task id to its block; it stops duplicate blocks and lets change events find the block
    /// to update or remove.
    /// </summary>
    private Dictionary<int, TaskBlock> _taskBlocks = new Dictionary<int, TaskBlock>();

    public TasksByClassContent(TaskClass taskClass) : base("EmptyControlWithBackground")
    {
        _taskClass = taskClass;
    }


    public override void Clean()
    {
        // Detaches everything attached in CreateControls and by CheckTasksCount. Removing a
        // handler that was never added, such as the alliance ones for other classes, does nothing.
        Core.Game.TaskManager.TasksTimeChanged -= TasksTimeChanged;
        Core.Server.VipStatus.Changed -= VipStatusChangedHandler;
        Core.Game.TaskManager.TasksRemoveAll -= TaskRemoveAllHandler;
        Core.Server.Task.Changed -= TaskChangedHandler;
        Core.Server.Alliance.AllianceAdded -= AllianceAddedHandler;
        Core.Server.Alliance.AllianceRemoved -= AllianceRemovedHandler;
        base.Clean();
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleWidth = IsFlexibleHeight = true;

        FillPanel();

        Core.Server.Task.Changed += TaskChangedHandler;
        Core.Game.TaskManager.TasksRemoveAll += TaskRemoveAllHandler;
        Core.Server.VipStatus.Changed += VipStatusChangedHandler;
        // Only the alliance class rebuilds when the user joins or leaves an alliance.
        if (_taskClass == TaskClass.Alliance)
        {
            Core.Server.Alliance.AllianceAdded += AllianceAddedHandler;
            Core.Server.Alliance.AllianceRemoved += AllianceRemovedHandler;
        }
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        // _messageBlock is set only when CheckTasksCount finds no tasks; its countdown text is
        // then refreshed every frame.
        if (_messageBlock != null)
        {
            _messageBlock.UpdateView(Helper.SecondsToString(Core.Game.TaskManager.tasksTime, " "));
        }
    }

    private void FillPanel()
    {
        // The message alone is shown when the class is locked (no alliance, or VIP inactive) and
        // it has no active or completed task. If such tasks exist, they are still listed.
        if (_taskClass == TaskClass.Alliance && Core.Game.User.Alliance == null && Core.Game.TaskManager.CompletedAllianceTasksCount == 0 && Core.Game.TaskManager.ActiveAllianceTasksCount == 0)
        {
            AddChild(new TaskMessageBlock(Language.Tasks_Dialog.ToPerformThisTaskYouNeedAllianceJoinOneOrCreate,
                "Blocks/Task/TaskWarningMessage", false, Language.Common.Alliances, false));
        }
        else if (_taskClass == TaskClass.VIP && Core.Game.User.VipStatus == VipStatusType.InActive && Core.Game.TaskManager.CompletedVipTasksCount == 0 && Core.Game.TaskManager.ActiveVipTasksCount == 0)
        {
            AddChild(new TaskMessageBlock(Language.Tasks_Dialog.ToPerformThisTaskYouHaveToBuyVIP,
                "Blocks/Task/TaskWarningMessage", false, Language.Common.VipStatuses, true));
        }
        else
        {
            AddChild(new VBorderSpacingControl(16));
            _refreshComponent = AddChild<TaskRefreshComponent>();
            _refreshComponent.Title = Language.Tasks_Dialog.TimeLeftTillUpdateTaskList;
            AddChild(new VBorderSpacingControl(5));
            _scroll = AddChild<Scroll>();
            AddChild(new VBorderSpacingControl(11));
            // Starting from an empty dictionary makes AddTasks create every block anew after a
            // rebuild.
            if (_taskBlocks == null)
            {
                _taskBlocks = new Dictionary<int, TaskBlock>();
            }
            else
            {
                _taskBlocks.Clear();
            }
            AddTasks();
            Update();
        }
    }

    private void AddTasks()
    {
        var tasks = Core.Game.User.Tasks;
        var tasksList = tasks.ToList();
        var activeTasksData = new List<TaskData>();
        var completedTasksData = new List<TaskData>();
        var inActiveTasksData = new List<TaskData>();
        // Tasks of other classes are skipped; for a locked class only active and completed tasks
        // are kept.
        foreach (var element in tasksList)
        {
            if (element.Value.Class != _taskClass) continue;
            if (element.Value.Class == TaskClass.VIP && Core.Game.User.VipStatus == VipStatusType.InActive)
            {
                if (element.Value.Status != TaskStatus.Completed && element.Value.Status != TaskStatus.Active)
                {
                    continue;
                }
            }
            else if (element.Value.Class == TaskClass.Alliance && Core.Game.User.Alliance == null)
            {
                if (element.Value.Status != TaskStatus.Completed && element.Value.Status != TaskStatus.Active)
                {
                    continue;
                }
            }

            if (element.Value.Status == TaskStatus.Active)
            {
                activeTasksData.Add(element.Value);
            }
            if (element.Value.Status == TaskStatus.Completed)
            {
                completedTasksData.Add(element.Value);
            }
            if (element.Value.Status == TaskStatus.InActive)
            {
                inActiveTasksData.Add(element.Value);
            }
        }

        // Blocks are added active first, then completed, then inactive; each group keeps the order
        // in which the user's tasks were enumerated.
        var temporarityData = activeTasksData.ToList();
        foreach (var element in completedTasksData)
        {
            temporarityData.Add(element);
        }
        foreach (var element in inActiveTasksData)
        {
            temporarityData.Add(element);
        }

        foreach (var current in temporarityData)
        {
            if (current.Class != _taskClass)
                continue;

            if (_taskBlocks.ContainsKey(current.Id))
                continue;

            var block = new TaskBlock(current, _scroll);
            _taskBlocks.Add(current.Id, block);
            _scroll.AddChild(block);
        }
        CheckTasksCount();
        Update();
    }

    void CheckTasksCount()
    {
        // Removing the handler first means repeated calls never attach it twice; it is attached
        // again only once the empty-state message exists.
        Core.Game.TaskManager.TasksTimeChanged -= TasksTimeChanged;
        // With no blocks, everything is replaced by the timer and a message. The VIP or alliance
        // message appears when that class is locked and none of its tasks were completed.
        // Otherwise the all-done message counts down to the next update.
        if (_taskBlocks.Count == 0)
        {
            ClearData();
            AddChild(new VBorderSpacingControl(16));
            _refreshComponent = AddChild<TaskRefreshComponent>();
            _refreshComponent.Title = Language.Tasks_Dialog.TimeLeftTillUpdateTaskList;
            if (_taskClass == TaskClass.VIP && Core.Game.User.VipStatus == VipStatusType.InActive && Core.Game.TaskManager.CompletedVipTasksCount == 0)
            {
                _messageBlock = (TaskMessageBlock) AddChild(new TaskMessageBlock(Language.Tasks_Dialog.ToPerformThisTaskYouHaveToBuyVIP,
                    "Blocks/Task/TaskWarningMessage", false, Language.Common.VipStatuses, true));
            }
            else if (_taskClass == TaskClass.Alliance && Core.Game.User.Alliance == null && Core.Game.TaskManager.CompletedAllianceTasksCount == 0)
            {
                _messageBlock = (TaskMessageBlock) AddChild(new TaskMessageBlock(Language.Tasks_Dialog.ToPerformThisTaskYouNeedAllianceJoinOneOrCreate,
                "Blocks/Task/TaskWarningMessage", false, Language.Common.Alliances, false));
            }
            else
            {
                _messageBlock = (TaskMessageBlock) AddChild(new TaskMessageBlock(Language.Tasks_Dialog.AllTasksOfThisTypeAreDoneNewTasksWillBeAvailableIn, "Blocks/Task/TaskWarningMessageCompleted", true));
            }

            // Lets the message stretch vertically.
            _messageBlock.IsFlexibleHeight = true;
            AddChild(new VBorderSpacingControl(16));
            Update();
            Core.Game.TaskManager.TasksTimeChanged += TasksTimeChanged;
        }
    }

    /// <summary>
    /// Leaves the control with no children and _scroll null, so FillPanel has to run before blocks
    /// can be added again.
    /// </summary>
    private void ClearData()
    {
        if (_refreshComponent != null)
        {
            _refreshComponent.Clean();
            _refreshComponent = null;
        }
        if (_scroll != null)
        {
            _scroll.Clean();
            _scroll = null;
        }
        if (_messageBlock != null)
        {
            _messageBlock.Clean();
            _messageBlock = null;
        }
        if (_taskBlocks != null)
        {
            _taskBlocks.Clear();
        }

        CleanChilds();
        Update();
    }

    /// <summary>
    /// Tasks of a locked class are skipped here, so their blocks are not added, updated or removed
    /// by this handler.
    /// </summary>
    private void TaskChangedHandler(UpdateTypes type, Data.TaskEventData data)
    {
        foreach (var task in data.Tasks)
        {
            if (task.Class == TaskClass.Alliance && _taskClass == TaskClass.Alliance && Core.Game.User.Alliance == null)
                continue;
            if (task.Class == TaskClass.VIP && _taskClass == TaskClass.VIP && Core.Game.User.VipStatus == VipStatusType.InActive)
                continue;

            switch (type)
            {
                case UpdateTypes.Add:
                    if (task.Class == _taskClass && !_taskBlocks.ContainsKey(task.Id))
                    {
                        // A null scroll means the empty-state message is showing, so the whole
                        // panel is rebuilt from the user's task list instead of adding one block.
                        if (_scroll == null)
                        {
                            ClearData();
                            FillPanel();
                            CheckTasksCount();
                        }
                        else
                        {
                            var block = new TaskBlock(task, _scroll);
                            _taskBlocks.Add(task.Id, block);
                            _scroll.AddChild(block);
                        }
                        Update();
                        // The parent is updated too, since this content's size may have changed.
                        Parent.Update();
                    }
                    break;
                case UpdateTypes.Update:
                    if (_taskBlocks.ContainsKey(task.Id))
                    {
                        _taskBlocks[task.Id].UpdateView();
                    }
                    break;
                case UpdateTypes.Remove:
                    if (_taskBlocks.ContainsKey(task.Id))
                    {
                        _taskBlocks[task.Id].Clean();
                        _taskBlocks.Remove(task.Id);
                        if (_scroll != null)
                        {
                            // After a removal the scroll position is reset, and an emptied list is
                            // then swapped for the message.
                            _scroll.ResetPosition();
                        }
                        CheckTasksCount();
                    }
                    break;
                default:
                    break;
            }
        }
    }

    private void TaskRemoveAllHandler()
    {
        // For a locked class the current content stays. For other classes everything is removed,
        // leaving the panel empty until an Add event rebuilds it through the null-scroll path.
        Core.Game.TaskManager.TasksTimeChanged -= TasksTimeChanged;
        if ((_taskClass == TaskClass.Alliance && Core.Game.User.Alliance == null) || (_taskClass == TaskClass.VIP && Core.Game.User.VipStatus == VipStatusType.InActive))
            return;
        else
            ClearData();
    }

    /// <summary>
    /// Any VIP status change rebuilds the panel from scratch, whatever class it shows.
    /// </summary>
    private void VipStatusChangedHandler(UpdateTypes type, VipStatusEventData data)
    {
        Core.Game.TaskManager.TasksTimeChanged -= TasksTimeChanged;
        ClearData();
        FillPanel();
        CheckTasksCount();
    }

    private void TasksTimeChanged(float taskTime)
    {
        // Subscribed only by CheckTasksCount, after _messageBlock has been assigned.
        _messageBlock.UpdateView(Helper.SecondsToString(taskTime, " "));
    }

    private void AllianceAddedHandler(Data.AllianceData v)
    {
        Core.Game.TaskManager.TasksTimeChanged -= TasksTimeChanged;
        ClearData();
        FillPanel();
        CheckTasksCount();
    }

    private void AllianceRemovedHandler()
    {
        Core.Game.TaskManager.TasksTimeChanged -= TasksTimeChanged;
        ClearData();
        FillPanel();
        CheckTasksCount();
    }
}
