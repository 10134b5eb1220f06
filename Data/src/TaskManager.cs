/*
 * Keeps the user's task list in step with server task events and tracks up to three active
 * in-progress tasks, one each for the simple, alliance and VIP classes, plus one shared task
 * timer. The constructor subscribes the handlers. ChangedHandler writes each incoming task into
 * Core.Game.User.Tasks and fills or frees the active slots, registering timers with AddTimer and
 * dropping them with RemoveTimer. The handlers and Clear share the slot properties and the task
 * dictionary, and the count properties read that dictionary. Alliance events only raise Refresh so
 * listeners can recount which tasks are available.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Tracks the user's tasks, at most one active in-progress task per class (simple, alliance, VIP)
/// with its timer, and a shared task timer.
/// </summary>
public class TaskManager : BaseManager
{
    #region Events
    /// <summary>
    /// Raised once per server batch with the update type and the id of every task in the batch,
    /// including ids whose update was skipped as unknown.
    /// </summary>
    public event Parameter2Handler<UpdateTypes, List<int>> Changed;
    /// <summary>
    /// Carries tasksTime after the shared timer has been stored or updated.
    /// </summary>
    public event ParameterHandler<float> TasksTimeChanged;
    /// <summary>
    /// Raised by both Clear and the server remove-all handler, so listeners cannot tell from the
    /// event whether User.Tasks was emptied.
    /// </summary>
    public event EmptyHandler TasksRemoveAll;
    /// <summary>
    /// Raised without data on alliance add, update and removal; listeners are expected to read the
    /// counts again.
    /// </summary>
    public event EmptyHandler Refresh;
    #endregion

    #region Properties
    /// <summary>
    /// Only this class assigns the slots. Each non-null slot has a timer registered, and the slot
    /// is cleared on a Completed update, a Remove, Clear or remove-all.
    /// </summary>
    public TaskData activeTaskSimple { get; private set; }
    public TaskData activeTaskAlliance { get; private set; }
    public TaskData activeTaskVip { get; private set; }

    /// <summary>
    /// Unlike Time, this ignores the active tasks and reports the shared timer alone.
    /// </summary>
    public float tasksTime
    {
        // 0 until the first TasksTime update arrives.
        get { return _taskTime != null ? _taskTime.RemainingTime : 0f; }
    }

    public float Time
    {
        get
        {
            // Returns the shortest remaining time among active tasks, otherwise the shared task
            // timer. Example: simple 30s, VIP 12s gives 12s.
            if (Core.Game.User == null)
                return 0f;
            // With no stored tasks the slots are not consulted, even if Clear has not yet emptied
            // them.
            if (Core.Game.User.Tasks.Count == 0)
                return _taskTime != null ? _taskTime.RemainingTime : 0f;

            // A reused list avoids allocating on each read; this getter is not safe to call
            // reentrantly.
            _activeTasks.Clear();
            if (activeTaskSimple != null)
                _activeTasks.Add(activeTaskSimple);
            if (activeTaskAlliance != null)
                _activeTasks.Add(activeTaskAlliance);
            if (activeTaskVip != null)
                _activeTasks.Add(activeTaskVip);

            if (_activeTasks.Count > 0)
            {
                // Ascending order puts the task closest to finishing at index 0.
                _activeTasks.Sort((x, y) => x.RemainingTime.CompareTo(y.RemainingTime));
                return _activeTasks[0].RemainingTime;
            }
            // Reached when tasks exist but no slot is filled, for example when every stored task
            // is completed or not yet started.
            return _taskTime != null ? _taskTime.RemainingTime : 0f;
        }
    }

    /// <summary>
    /// Counts completed tasks of every class, without the alliance and VIP eligibility checks used
    /// by AvailableTasksCount.
    /// </summary>
    public int CompletedTasksCount
    {
        get
        {
            return Core.Game.User != null
                ? Core.Game.User.Tasks.Count(task => task.Value.Status == TaskStatus.Completed)
                : 0;
        }
    }

    public int AvailableTasksCount
    {
        get
        {
            // Counts tasks that can still be started, skipping alliance tasks without an alliance
            // and VIP tasks without active VIP.
            if (Core.Game.User == null)
                return 0;
            int count = 0;
            foreach (KeyValuePair<int, TaskData> task in Core.Game.User.Tasks)
            {
                if (task.Value.Class == TaskClass.Alliance && User.Alliance == null)
                    continue;
                if (task.Value.Class == TaskClass.Vip && User.VipStatus == VipStatusType.InActive)
                    continue;
                // Only statuses other than Completed and InProgress are counted. Example: five
                // tasks with one alliance task and no alliance, one completed and one in progress
                // gives 2.
                if (task.Value.Status == TaskStatus.Completed)
                    continue;
                if (task.Value.Status == TaskStatus.InProgress)
                    continue;
                count++;
            }
            return count;
        }
    }

    public int CompletedVipTasksCount
    {
        get
        {
            return Core.Game.User != null
                ? Core.Game.User.Tasks.Count(task => task.Value.Class == TaskClass.Vip && task.Value.Status == TaskStatus.Completed)
                : 0;
        }
    }

    /// <summary>
    /// Counts every in-progress VIP task in User.Tasks, not just the one held in activeTaskVip, so
    /// it can exceed 1 when a batch added several.
    /// </summary>
    public int ActiveVipTasksCount
    {
        get
        {
            return Core.Game.User != null
                ? Core.Game.User.Tasks.Count(task => task.Value.Class == TaskClass.Vip && task.Value.Status == TaskStatus.InProgress)
                : 0;
        }
    }

    public int CompletedAllianceTasksCount
    {
        get
        {
            return Core.Game.User != null
                ? Core.Game.User.Tasks.Count(task => task.Value.Class == TaskClass.Alliance && task.Value.Status == TaskStatus.Completed)
                : 0;
        }
    }

    /// <summary>
    /// Like the VIP count, this can exceed the single alliance slot.
    /// </summary>
    public int ActiveAllianceTasksCount
    {
        get
        {
            return Core.Game.User != null
                ? Core.Game.User.Tasks.Count(task => task.Value.Class == TaskClass.Alliance && task.Value.Status == TaskStatus.InProgress)
                : 0;
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Drops only the active-task timers and slots; User.Tasks is left as is, unlike
    /// TasksRemoveAllHandler.
    /// </summary>
    public void Clear()
    {
        if (activeTaskSimple != null)
        {
            RemoveTimer(activeTaskSimple);
            activeTaskSimple = null;
        }
        if (activeTaskAlliance != null)
        {
            RemoveTimer(activeTaskAlliance);
            activeTaskAlliance = null;
        }
        if (activeTaskVip != null)
        {
            RemoveTimer(activeTaskVip);
            activeTaskVip = null;
        }
        // Raised even when no slot was set, so listeners refresh after every Clear.
        if (TasksRemoveAll != null)
            TasksRemoveAll();
    }

    /// <summary>
    /// Generic form of the per-class completed counts; returns 0 while there is no user.
    /// </summary>
    public int GetCompletedTasksCountByClass(TaskClass taskClass)
    {
        return Core.Game.User != null
            ? Core.Game.User.Tasks.Count(task => task.Value.Class == taskClass && task.Value.Status == TaskStatus.Completed)
            : 0;
    }

    public int GetAvailableTasksCountByClass(TaskClass taskClass)
    {
        int count = 0;
        // Unlike the properties, this has no null check on Core.Game.User and ignores alliance and
        // VIP eligibility.
        foreach (KeyValuePair<int, TaskData> task in Core.Game.User.Tasks)
        {
            if (task.Value.Class != taskClass)
                continue;
            if (task.Value.Status == TaskStatus.Completed)
                continue;
            if (task.Value.Status == TaskStatus.InProgress)
                continue;
            count++;
        }
        return count;
    }
    #endregion

    #region Private methods and fields

    /// <summary>
    /// Holds the first TimerData received from the TasksTime event. Later events update this
    /// instance rather than replace it, and nothing here removes its timer.
    /// </summary>
    private Data.TimerData _taskTime;
    /// <summary>
    /// Scratch list used only by the Time getter.
    /// </summary>
    private readonly List<TaskData> _activeTasks = new List<TaskData>();

    /// <summary>
    /// Handlers are attached at construction, so server events raised before this manager exists
    /// are not applied.
    /// </summary>
    public TaskManager()
    {
        Core.Server.Task.Changed += ChangedHandler;
        Core.Server.Task.TasksTime += TasksTimeHandler;
        Core.Server.Task.TasksRemoveAll += TasksRemoveAllHandler;
        Core.Server.Alliance.AllianceAdded += AllianceAddUpdateHandler;
        Core.Server.Alliance.AllianceRemoved += AllianceRemovedHandler;
        Core.Server.Alliance.AllianceUpdate += AllianceAddUpdateHandler;
    }

    /// <summary>
    /// Applies every task in the batch according to type, then raises one Changed event, even for
    /// an empty batch.
    /// </summary>
    private void ChangedHandler(UpdateTypes type, Data.TaskEventData data)
    {
        List<int> ids = new List<int>();

        foreach (TaskData taskData in data.Tasks)
        {
            switch (type)
            {
                // Add stores the same TaskData instance that may have just filled a slot, so the
                // slot and User.Tasks share it.
                case UpdateTypes.Add:
                    switch (taskData.Class)
                    {
                        case TaskClass.Simple:
                            // The first in-progress task of a class becomes active; later ones in
                            // the same batch are stored but get no timer.
                            if (activeTaskSimple == null && taskData.Status == TaskStatus.InProgress)
                            {
                                activeTaskSimple = taskData;
                                AddTimer(activeTaskSimple);
                            }
                            break;
                        case TaskClass.Alliance:
                            if (activeTaskAlliance == null && taskData.Status == TaskStatus.InProgress)
                            {
                                activeTaskAlliance = taskData;
                                AddTimer(activeTaskAlliance);
                            }
                            break;
                        case TaskClass.Vip:
                            if (activeTaskVip == null && taskData.Status == TaskStatus.InProgress)
                            {
                                activeTaskVip = taskData;
                                AddTimer(activeTaskVip);
                            }
                            break;
                    }
                    // Stored for every class, including classes outside the three active slots.
                    Core.Game.User.Tasks[taskData.Id] = taskData;
                    break;
                // Activation and release are decided by the incoming status, not by the stored
                // task's status.
                case UpdateTypes.Update:
                    if (Core.Game.User.Tasks.ContainsKey(taskData.Id))
                    {
                        TaskData stored = Core.Game.User.Tasks[taskData.Id];
                        stored.Update(taskData);
                        // Activation is tested after stored.Update, so the stored instance becomes
                        // the active one and shares its timer.
                        switch (stored.Class)
                        {
                            case TaskClass.Simple:
                                if (activeTaskSimple == null && taskData.Status == TaskStatus.InProgress)
                                {
                                    activeTaskSimple = stored;
                                    AddTimer(activeTaskSimple);
                                }
                                else if (activeTaskSimple != null && activeTaskSimple.Id == taskData.Id)
                                {
                                    // Only Completed releases the slot; any other status keeps the
                                    // task active and refreshes it.
                                    if (taskData.Status == TaskStatus.Completed)
                                    {
                                        // The timer is removed while the slot still references the
                                        // task, since RemoveTimer needs the instance.
                                        RemoveTimer(activeTaskSimple);
                                        activeTaskSimple = null;
                                    }
                                    else
                                    {
                                        // When the slot holds the stored instance, as after an Add
                                        // or an earlier activation, this applies the same data to
                                        // it a second time.
                                        activeTaskSimple.Update(taskData);
                                    }
                                }
                                break;
                            case TaskClass.Alliance:
                                if (activeTaskAlliance == null && taskData.Status == TaskStatus.InProgress)
                                {
                                    activeTaskAlliance = stored;
                                    AddTimer(activeTaskAlliance);
                                }
                                else if (activeTaskAlliance != null && activeTaskAlliance.Id == taskData.Id)
                                {
                                    if (taskData.Status == TaskStatus.Completed)
                                    {
                                        RemoveTimer(activeTaskAlliance);
                                        activeTaskAlliance = null;
                                    }
                                    else
                                    {
                                        activeTaskAlliance.Update(taskData);
                                    }
                                }
                                break;
                            case TaskClass.Vip:
                                if (activeTaskVip == null && taskData.Status == TaskStatus.InProgress)
                                {
                                    activeTaskVip = stored;
                                    AddTimer(activeTaskVip);
                                }
                                else if (activeTaskVip != null && activeTaskVip.Id == taskData.Id)
                                {
                                    if (taskData.Status == TaskStatus.Completed)
                                    {
                                        RemoveTimer(activeTaskVip);
                                        activeTaskVip = null;
                                    }
                                    else
                                    {
                                        activeTaskVip.Update(taskData);
                                    }
                                }
                                break;
                        }
                    }
                    else
                    {
                        // The unknown id is logged and not stored, but it is still added to the
                        // ids reported by Changed.
                        Core.LogWarning("UNKNOWN UPDATE FOR TASK " + taskData.Id);
                    }
                    break;
                case UpdateTypes.Remove:
                    // A task fills at most one slot, so the checks stop at the first id match.
                    if (activeTaskSimple != null && activeTaskSimple.Id == taskData.Id)
                    {
                        RemoveTimer(activeTaskSimple);
                        activeTaskSimple = null;
                    }
                    else if (activeTaskAlliance != null && activeTaskAlliance.Id == taskData.Id)
                    {
                        RemoveTimer(activeTaskAlliance);
                        activeTaskAlliance = null;
                    }
                    else if (activeTaskVip != null && activeTaskVip.Id == taskData.Id)
                    {
                        RemoveTimer(activeTaskVip);
                        activeTaskVip = null;
                    }
                    // The task leaves User.Tasks whether or not it held a slot.
                    Core.Game.User.Tasks.Remove(taskData.Id);
                    break;
            }
            ids.Add(taskData.Id);
        }

        if (Changed != null)
            Changed(type, ids);
    }

    private void TasksTimeHandler(Data.TimerData timerData)
    {
        // The first timer instance is kept and updated in place, so only one timer is ever
        // registered for it.
        if (_taskTime != null)
        {
            _taskTime.Update(timerData);
        }
        else
        {
            _taskTime = timerData;
            AddTimer(_taskTime);
        }

        // Raised for both the first timer and later updates, always with the remaining time after
        // this call.
        if (TasksTimeChanged != null)
            TasksTimeChanged(tasksTime);
    }

    private void TasksRemoveAllHandler()
    {
        // Clears the dictionary before the slots, so when TasksRemoveAll fires every count
        // property reads 0.
        Core.Game.User.Tasks.Clear();
        if (activeTaskSimple != null)
        {
            RemoveTimer(activeTaskSimple);
            activeTaskSimple = null;
        }
        if (activeTaskAlliance != null)
        {
            RemoveTimer(activeTaskAlliance);
            activeTaskAlliance = null;
        }
        if (activeTaskVip != null)
        {
            RemoveTimer(activeTaskVip);
            activeTaskVip = null;
        }
        if (TasksRemoveAll != null)
            TasksRemoveAll();
    }

    /// <summary>
    /// The default lets one method serve both the add and update events; alliance changes affect
    /// which tasks are available, so the interface is told to recount.
    /// </summary>
    private void AllianceAddUpdateHandler(Data.AllianceData v = null)
    {
        // The alliance data is not used; only the signal that membership may have changed matters.
        if (Refresh != null)
            Refresh();
    }

    /// <summary>
    /// Losing the alliance makes alliance tasks stop counting in AvailableTasksCount, which checks
    /// User.Alliance, so listeners are told to refresh.
    /// </summary>
    private void AllianceRemovedHandler()
    {
        if (Refresh != null)
            Refresh();
    }
    #endregion
}
