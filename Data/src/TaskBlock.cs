/*
 * Shows one task's status, timer and action buttons, all read from a single TaskData. The row
 * refreshes fully through UpdateView on creation and on every server task event, and FrameUpdate
 * recomputes the progress bar and time text each frame while the task is enqueued. The buttons
 * send activate or take-award commands, or open the speed-up panel, and each skips while a server
 * command is pending. Expanding toggles IsExpanded and then lazily creates, shows or hides a
 * TaskAwardsBlock sibling, after which the shared scroll is refreshed so the list lays out again.
 */
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// One task row in the quest list. It owns the fold-out awards block, which it inserts into its
/// parent right after itself.
/// </summary>
public class TaskBlock : DynamicControl
{
    /// <summary>
    /// Read on every UpdateView and FrameUpdate, so the row shows the object's current state. The
    /// reference itself is never replaced.
    /// </summary>
    private readonly TaskData _task;
    private readonly Scroll _scroll;
    /// <summary>
    /// Null until the first expansion made while the row has a parent. It is reused after that, and
    /// dropped once it is found detached.
    /// </summary>
    private TaskAwardsBlock _awardsBlock;
    private readonly Property<string> _privateTaskTypeTitleProperty = new Property<string>();
    private readonly Property<string> _privateTaskTypeValueProperty = new Property<string>();
    private readonly Property<int> _privateTimeViewTypeProperty = new Property<int>();
    private readonly Property<string> _privateTaskTimeTitleProperty = new Property<string>();
    private readonly Property<string> _privateTaskTimeValueProperty = new Property<string>();
    private readonly Property<string> _privateTaskTimeValueSmallProperty = new Property<string>();
    private readonly Property<string> _privateSpeedUpBtnTextProperty = new Property<string>();
    private readonly Property<float> _privateScrollValueProperty = new Property<float>();
    private readonly Property<string> _privateProgressValueProperty = new Property<string>();
    private readonly Property<int> _privateTaskStatusViewProperty = new Property<int>();
    private readonly Property<bool> _privateIsExpandedProperty = new Property<bool>();
    private readonly Property<int> _privateTaskTypeViewProperty = new Property<int>();
    private readonly Property<bool> _privateActivateBtnIsEnabledProperty = new Property<bool>();
    private readonly Property<string> _privateActivateTaskBtnTextProperty = new Property<string>();
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly Property<string> _privateTakeAwardBtnTextProperty = new Property<string>();
    private readonly Property<bool> _privateUberEffectEnableProperty = new Property<bool>();

    /// <summary>
    /// _scroll is refreshed whenever the awards block appears or hides, so the list lays out again.
    /// </summary>
    public TaskBlock(TaskData task, Scroll scroll)
        : base("Blocks/Task/TaskBlock")
    {
      this._task = task;
      this._scroll = scroll;
    }

    public Property<string> TaskTypeTitleProperty
    {
      get
      {
        return this._privateTaskTypeTitleProperty;
      }
    }

    public string TaskTypeTitle
    {
      get
      {
        return this.TaskTypeTitleProperty.GetValue();
      }
      set
      {
        this.TaskTypeTitleProperty.SetValue((object) value);
      }
    }

    public Property<string> TaskTypeValueProperty
    {
      get
      {
        return this._privateTaskTypeValueProperty;
      }
    }

    public string TaskTypeValue
    {
      get
      {
        return this.TaskTypeValueProperty.GetValue();
      }
      set
      {
        this.TaskTypeValueProperty.SetValue((object) value);
      }
    }

    public Property<int> TimeViewTypeProperty
    {
      get
      {
        return this._privateTimeViewTypeProperty;
      }
    }

    public int TimeViewType
    {
      get
      {
        return this.TimeViewTypeProperty.GetValue();
      }
      set
      {
        this.TimeViewTypeProperty.SetValue((object) value);
      }
    }

    public Property<string> TaskTimeTitleProperty
    {
      get
      {
        return this._privateTaskTimeTitleProperty;
      }
    }

    public string TaskTimeTitle
    {
      get
      {
        return this.TaskTimeTitleProperty.GetValue();
      }
      set
      {
        this.TaskTimeTitleProperty.SetValue((object) value);
      }
    }

    public Property<string> TaskTimeValueProperty
    {
      get
      {
        return this._privateTaskTimeValueProperty;
      }
    }

    public string TaskTimeValue
    {
      get
      {
        return this.TaskTimeValueProperty.GetValue();
      }
      set
      {
        this.TaskTimeValueProperty.SetValue((object) value);
      }
    }

    public Property<string> TaskTimeValueSmallProperty
    {
      get
      {
        return this._privateTaskTimeValueSmallProperty;
      }
    }

    public string TaskTimeValueSmall
    {
      get
      {
        return this.TaskTimeValueSmallProperty.GetValue();
      }
      set
      {
        this.TaskTimeValueSmallProperty.SetValue((object) value);
      }
    }

    public Property<string> SpeedUpBtnTextProperty
    {
      get
      {
        return this._privateSpeedUpBtnTextProperty;
      }
    }

    public string SpeedUpBtnText
    {
      get
      {
        return this.SpeedUpBtnTextProperty.GetValue();
      }
      set
      {
        this.SpeedUpBtnTextProperty.SetValue((object) value);
      }
    }

    public Property<float> ScrollValueProperty
    {
      get
      {
        return this._privateScrollValueProperty;
      }
    }

    public float ScrollValue
    {
      get
      {
        return this.ScrollValueProperty.GetValue();
      }
      set
      {
        this.ScrollValueProperty.SetValue((object) value);
      }
    }

    public Property<string> ProgressValueProperty
    {
      get
      {
        return this._privateProgressValueProperty;
      }
    }

    public string ProgressValue
    {
      get
      {
        return this.ProgressValueProperty.GetValue();
      }
      set
      {
        this.ProgressValueProperty.SetValue((object) value);
      }
    }

    public Property<int> TaskStatusViewProperty
    {
      get
      {
        return this._privateTaskStatusViewProperty;
      }
    }

    public int TaskStatusView
    {
      get
      {
        return this.TaskStatusViewProperty.GetValue();
      }
      set
      {
        this.TaskStatusViewProperty.SetValue((object) value);
      }
    }

    public Property<bool> IsExpandedProperty
    {
      get
      {
        return this._privateIsExpandedProperty;
      }
    }

    public bool IsExpanded
    {
      get
      {
        return this.IsExpandedProperty.GetValue();
      }
      set
      {
        this.IsExpandedProperty.SetValue((object) value);
      }
    }

    public Property<int> TaskTypeViewProperty
    {
      get
      {
        return this._privateTaskTypeViewProperty;
      }
    }

    public int TaskTypeView
    {
      get
      {
        return this.TaskTypeViewProperty.GetValue();
      }
      set
      {
        this.TaskTypeViewProperty.SetValue((object) value);
      }
    }

    public Property<bool> ActivateBtnIsEnabledProperty
    {
      get
      {
        return this._privateActivateBtnIsEnabledProperty;
      }
    }

    public bool ActivateBtnIsEnabled
    {
      get
      {
        return this.ActivateBtnIsEnabledProperty.GetValue();
      }
      set
      {
        this.ActivateBtnIsEnabledProperty.SetValue((object) value);
      }
    }

    public Property<string> ActivateTaskBtnTextProperty
    {
      get
      {
        return this._privateActivateTaskBtnTextProperty;
      }
    }

    public string ActivateTaskBtnText
    {
      get
      {
        return this.ActivateTaskBtnTextProperty.GetValue();
      }
      set
      {
        this.ActivateTaskBtnTextProperty.SetValue((object) value);
      }
    }

    public Property<string> TitleProperty
    {
      get
      {
        return this._privateTitleProperty;
      }
    }

    public string Title
    {
      get
      {
        return this.TitleProperty.GetValue();
      }
      set
      {
        this.TitleProperty.SetValue((object) value);
      }
    }

    public Property<string> TakeAwardBtnTextProperty
    {
      get
      {
        return this._privateTakeAwardBtnTextProperty;
      }
    }

    public string TakeAwardBtnText
    {
      get
      {
        return this.TakeAwardBtnTextProperty.GetValue();
      }
      set
      {
        this.TakeAwardBtnTextProperty.SetValue((object) value);
      }
    }

    public Property<bool> UberEffectEnableProperty
    {
      get
      {
        return this._privateUberEffectEnableProperty;
      }
    }

    public bool UberEffectEnable
    {
      get
      {
        return this.UberEffectEnableProperty.GetValue();
      }
      set
      {
        this.UberEffectEnableProperty.SetValue((object) value);
      }
    }

    /// <summary>
    /// Toggles the state first, then shows or creates the awards block to match it.
    /// </summary>
    public void ExpandClick()
    {
      this.IsExpanded = !this.IsExpanded;
      this.UpdateAwardsBlock();
      // Plays even when the row has no parent and no awards block was shown.
      SoundManager.Instance.PlaySoundByName("click_base", false);
    }

    public void PressStart()
    {
      // Set true only here and false in PressEnd and CreateControls, so the effect lasts exactly
      // as long as the press.
      this.UberEffectEnable = true;
    }

    public void PressEnd()
    {
      this.UberEffectEnable = false;
    }

    public void ActivateTaskBtnClick()
    {
      // Skips the click while a server command is pending, so double taps do not send it twice.
      if (Server.BasePlugin.IsWaitCommand)
        return;
      // The button's enabled state is not checked here; it is only what UpdateView binds to the
      // view.
      Core.Server.Task.Activate(this._task.Id, this._task.Class);
      SoundManager.Instance.PlaySoundByName("task_start", "\0");
    }

    public void TakeAwardBtnClick()
    {
      // Uses the same pending-command guard as ActivateTaskBtnClick.
      if (Server.BasePlugin.IsWaitCommand)
        return;
      Core.Server.Task.TakeAward(this._task.Id);
      SoundManager.Instance.PlaySoundByName("pick_up_award", "\0");
    }

    public void SpeedUpBtnClick()
    {
      if (this._task == null || Server.BasePlugin.IsWaitCommand)
        return;
      // Only the task id is passed. The panel works out the rest from it.
      PanelManager.ShowTaskSpeedup(this._task.Id);
    }

    public override Point PreferableSize
    {
        // The row's size is fixed. The awards block is a separate sibling that sizes itself, so
        // expanding does not change this row's size.
        get { return new Point(768, 131, 0); }
    }

    /// <summary>
    /// Each status case writes only its own fields. Values set for an earlier status, such as
    /// SpeedUpBtnText, ProgressValue or ScrollValue, are left as they were when the status changes.
    /// </summary>
    public void UpdateView()
    {
      this.TaskStatusView = (int) this._task.Status;
      this.TaskTypeView = (int) this._task.Type;
      this.Title = (string) Language.Tasks.Title[this._task.TextId];
      this.TaskTypeTitle = Language.Tasks_Dialog.Type;
      // TaskTypeView is the integer value of the task Type, so the Task_Types language entries
      // must be in enum-value order.
      this.TaskTypeValue = (string) Language.Tasks_Dialog.Task_Types[this.TaskTypeView];
      // 1 selects the running-timer layout; every other status uses 0.
      this.TimeViewType = this._task.Status == Braredex.Vikings.Server.API.Dictionary.TaskStatus.Enqueued ? 1 : 0;
      this.TaskTimeTitle = Language.Tasks_Dialog.Time;
      // A performed task shows the done text in the main field and clears the small one. Other
      // statuses leave the main field empty and show the total duration in the small field.
      this.TaskTimeValue = this._task.Status == Braredex.Vikings.Server.API.Dictionary.TaskStatus.Performed ? Language.Tasks_Dialog.TaskIsDone : string.Empty;
      this.TaskTimeValueSmall = this._task.Status == Braredex.Vikings.Server.API.Dictionary.TaskStatus.Performed ? string.Empty : Helper.SecondsToString(this._task.TotalTime, " ");
      bool canStart;
      // Statuses not listed here leave all button fields unchanged.
      switch (this._task.Status)
      {
        case Braredex.Vikings.Server.API.Dictionary.TaskStatus.Available:
          // Starting is disabled while another task of the same class is already enqueued, so one
          // task per class can run at a time.
          Dictionary<int, TaskData> tasks = Core.Game.User.Tasks;
          canStart = true;
          // The enumeration includes this task too, but it is Available here and so never matches
          // the Enqueued test.
          Dictionary<int, TaskData>.Enumerator enumerator = tasks.GetEnumerator();

          while (enumerator.MoveNext())
          {
            KeyValuePair<int, TaskData> keyValuePair = enumerator.Current;
            if (keyValuePair.Value.Status == Braredex.Vikings.Server.API.Dictionary.TaskStatus.Enqueued && keyValuePair.Value.Class == this._task.Class)
            {
              canStart = false;
              break;
            }
          }

          this.ActivateBtnIsEnabled = canStart;
          this.ActivateTaskBtnText = Language.Common.Begin;
          break;
        case Braredex.Vikings.Server.API.Dictionary.TaskStatus.Enqueued:
          // Only the text is set. ActivateBtnIsEnabled keeps whatever value an earlier Available
          // pass gave it.
          this.ActivateTaskBtnText = Language.Common.Begin;
          this.SpeedUpBtnText = Language.Common.SpeedUp;
          // Dividing by TotalTime gives the same 0 to 1 fraction as in FrameUpdate, for example
          // (600 - 150) / 600 = 0.75.
          this.ScrollValue = (this._task.TotalTime - this._task.RemainingTime) / this._task.TotalTime;
          this.ProgressValue = Helper.SecondsToString(this._task.RemainingTime, " ");
          break;
        case Braredex.Vikings.Server.API.Dictionary.TaskStatus.Performed:
          this.TakeAwardBtnText = Language.Common.Take;
          break;
      }
    }

    protected override void CreateControls()
    {
      base.CreateControls();
      // The row starts collapsed with the effect off before the first UpdateView, so a freshly
      // built row never shows the awards block.
      this.IsExpanded = false;
      this.UberEffectEnable = false;
      this.UpdateView();
      // This is subscribed here and removed in Clean, so the subscription ends with the row.
      Core.Server.Task.Changed += new UpdateHandler<TaskEventData>(this.TaskChangedHandler);
    }

    public override void Clean()
    {
      // Only this row's subscription is removed. The awards block is a separate child of the
      // parent and is not touched here.
      Core.Server.Task.Changed -= new UpdateHandler<TaskEventData>(this.TaskChangedHandler);
      base.Clean();
    }

    /// <summary>
    /// There are three outcomes. Collapsing hides an existing block, expanding for the first time
    /// creates and inserts one, and expanding again shows the kept instance.
    /// </summary>
    private void UpdateAwardsBlock()
    {
      // If the awards block was cleaned on its own, for example when its task was removed, it has
      // no parent. The stale reference is dropped so a new one can be created.
      if (this._awardsBlock != null && this._awardsBlock.Parent == null && this.Parent != null)
        this._awardsBlock = null;
      if (!this.IsExpanded)
      {
        if (this._awardsBlock == null)
          return;
        // The hidden block keeps its rows and subscriptions. Showing it again does not rebuild the
        // rows, so they reflect the presents as they were at creation.
        this._awardsBlock.Visible = false;
      }
      else if (this._awardsBlock == null)
      {
        // Without a parent there is nowhere to insert the block, so expanding does nothing yet.
        if (this.Parent == null)
          return;
        // Inserted at NextSibling so the rewards appear directly below this row.
        this._awardsBlock = this.Parent.AddChild(new TaskAwardsBlock(this._task.Id, this._task.Presents.List), this.NextSibling) as TaskAwardsBlock;
      }
      else
        this._awardsBlock.Visible = true;
      // Runs after a hide, show or create, but not on the early returns where nothing changed.
      this._scroll.Update();
    }

    /// <summary>
    /// Any task change can alter this row's status or enable the Begin button (another task of the
    /// class may have finished), so every event triggers a full refresh.
    /// </summary>
    private void TaskChangedHandler(UpdateTypes type, TaskEventData data)
    {
      // The event type and data are ignored, so additions, updates and removals of any task all
      // trigger a refresh.
      this.UpdateView();
    }

    /// <summary>
    /// Only enqueued tasks tick. Other statuses keep the values set by UpdateView.
    /// </summary>
    protected override void FrameUpdate()
    {
      base.FrameUpdate();
      // Checked every frame. Once the status leaves Enqueued, ticking stops and the last
      // ScrollValue and ProgressValue stay, because UpdateView does not reset them for other
      // statuses.
      if (this._task.Status != Braredex.Vikings.Server.API.Dictionary.TaskStatus.Enqueued)
        return;
      // Same formula as the Enqueued case in UpdateView, so the bar does not jump between an event
      // refresh and the next frame.
      this.ScrollValue = (this._task.TotalTime - this._task.RemainingTime) / this._task.TotalTime;
      this.ProgressValue = Helper.SecondsToString(this._task.RemainingTime, " ");
    }
}
