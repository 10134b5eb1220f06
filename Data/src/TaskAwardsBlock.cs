/*
 * Builds the reward list for one task from the present list it is given, with one
 * TaskAwardBonusBlock row per present, and sizes itself from the rows it has rendered. The task id
 * and present list are fixed in the constructor. CreateControls builds the rows and then
 * subscribes to the server task events, and Clean removes those subscriptions. Both handlers lead
 * back to Clean: a Remove event that names this task, or a remove-all event. This lets the block
 * tear itself down without its owner acting.
 */
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// Fold-out list of a task's rewards. Rows are grouped by kind in a fixed order, and resources are
/// ordered food, wood, metal, stone, silver.
/// </summary>
public class TaskAwardsBlock : DynamicControl
{
    /// <summary>
    /// Compared with each removed task's Id in TaskChangedHandler to decide whether this block
    /// should clean itself.
    /// </summary>
    private readonly int _taskId;
    /// <summary>
    /// The caller's list is stored by reference, not copied, so changes made to it before
    /// CreateControls runs show up in the rows.
    /// </summary>
    private readonly List<PresentData> _presents;
    private readonly Property<string> _privateTitleProperty = new Property<string>();

    public TaskAwardsBlock(int taskId, List<PresentData> presents)
        : base("Blocks/Task/TaskAwardsBlock")
    {
      this._taskId = taskId;
      this._presents = presents;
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

    protected override Transform ContentTransform
    {
      get
      {
        // Rows are parented under the prefab's "childs" child, and the height below is measured
        // from it.
        return this.Instance.transform.Find("childs");
      }
    }

    /// <summary>
    /// Measured again on every read rather than cached, so the size follows the rows actually
    /// present under ContentTransform.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
        // The bounds are relative to the "childs" transform, so only the rows' extent counts, not
        // where the block sits in its parent.
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.ContentTransform);
        // Height is the measured content height plus 40 for the title. An empty list gives 40.
        return new Point(768, Mathf.RoundToInt(bounds.size.y) + 40, 0);
        }
    }

    /// <summary>
    /// Unsubscribes before base cleanup so no handler keeps this block alive or runs after
    /// teardown.
    /// </summary>
    public override void Clean()
    {
      // A new delegate for the same method and target removes the earlier subscription, because
      // delegates compare by target and method.
      Core.Server.Task.Changed -= new UpdateHandler<TaskEventData>(this.TaskChangedHandler);
      Core.Server.Task.TasksRemoveAll -= new EmptyHandler(this.TaskRemoveAllHandler);
      base.Clean();
    }

    protected override void CreateControls()
    {
      // The base creates the prefab instance, which ContentTransform and the rows need.
      base.CreateControls();
      this.Title = Language.Tasks_Dialog.Reward;
      // Each pass filters the whole list again. Kinds not listed here, such as default or unknown
      // ones, are never shown.
      List<PresentData> presentsByType1 = this.GetPresentsByType(PresentType.Experience);

      // An empty group adds nothing. A row's position comes first from its kind's pass and then
      // from its order within _presents.
      for (int index = 0; index < presentsByType1.Count; ++index)
      {
        this.AddChild(new TaskAwardBonusBlock(presentsByType1[index]), -1);
      }

      List<PresentData> presentsByType2 = this.GetPresentsByType(PresentType.Gold);

      for (int index = 0; index < presentsByType2.Count;  ++index)
      {
        this.AddChild(new TaskAwardBonusBlock(presentsByType2[index]), -1);
      }

      List<PresentData> presentsByType3 = this.GetPresentsByType(PresentType.Material);

      for (int index = 0; index < presentsByType3.Count; index =  index + 1)
      {
        this.AddChild(new TaskAwardBonusBlock(presentsByType3[index]), -1);
      }

      List<PresentData> presentsByType4 = this.GetPresentsByType(PresentType.Item);

      for (int index = 0; index < presentsByType4.Count; index =  index + 1)
      {
        this.AddChild(new TaskAwardBonusBlock(presentsByType4[index]), -1);
      }

      List<PresentData> presentsByType5 = this.GetPresentsByType(PresentType.Unit);

      for (int index = 0; index < presentsByType5.Count;  ++index)
      {
        this.AddChild(new TaskAwardBonusBlock(presentsByType5[index]), -1);
      }

      List<PresentData> presentsByType6 = this.GetPresentsByType(PresentType.Vip);

      for (int index = 0; index < presentsByType6.Count;  ++index)
      {
        this.AddChild(new TaskAwardBonusBlock(presentsByType6[index]), -1);
      }

      List<PresentData> presentsByType7 = this.GetPresentsByType(PresentType.HonnourRating);

      for (int index = 0; index < presentsByType7.Count;  ++index)
      {
        this.AddChild(new TaskAwardBonusBlock(presentsByType7[index]), -1);
      }

      List<PresentData> presentsByType8 = this.GetPresentsByType(PresentType.VirtueRating);
      for (int index = 0; index < presentsByType8.Count;  ++index)
      {
        this.AddChild(new TaskAwardBonusBlock(presentsByType8[index]), -1);
      }

      // Resources are filtered once and then split by ResourceType. A resource whose type is none
      // of the five listed is dropped.
      List<PresentData> presentsByType9 = this.GetPresentsByType(PresentType.Resource);
      List<PresentData> resourceByType1 = this.GetResourceByType(presentsByType9, ResourceType.Food);

      for (int index = 0; index < resourceByType1.Count; index =  index + 1)
      {
        this.AddChild(new TaskAwardBonusBlock(resourceByType1[index]), -1);
      }

      List<PresentData> resourceByType2 = this.GetResourceByType(presentsByType9, ResourceType.Wood);

      for (int index = 0; index < resourceByType2.Count; index =  index + 1)
      {
        this.AddChild(new TaskAwardBonusBlock(resourceByType2[index]), -1);
      }

      List<PresentData> resourceByType3 = this.GetResourceByType(presentsByType9, ResourceType.Metal);

      for (int index = 0; index < resourceByType3.Count; index =  index + 1)
      {
        this.AddChild(new TaskAwardBonusBlock(resourceByType3[index]), -1);
      }

      List<PresentData> resourceByType4 = this.GetResourceByType(presentsByType9, ResourceType.Stone);

      for (int index = 0; index < resourceByType4.Count; index =  index + 1)
      {
        this.AddChild(new TaskAwardBonusBlock(resourceByType4[index]), -1);
      }

      List<PresentData> resourceByType5 = this.GetResourceByType(presentsByType9, ResourceType.Silver);

      for (int index = 0; index < resourceByType5.Count; index =  index + 1)
      {
        this.AddChild(new TaskAwardBonusBlock(resourceByType5[index]), -1);
      }

      // Update runs before subscribing, so a change event cannot arrive while the block is half
      // built.
      this.Update();
      Core.Server.Task.Changed += new UpdateHandler<TaskEventData>(this.TaskChangedHandler);
      Core.Server.Task.TasksRemoveAll += new EmptyHandler(this.TaskRemoveAllHandler);
    }

    /// <summary>
    /// Linear scan that keeps the original order and returns an empty list, never null, when
    /// nothing matches. For example, presents [Gold, Item, Gold] filtered by Gold give both Gold
    /// entries in their original order.
    /// </summary>
    private List<PresentData> GetPresentsByType(PresentType type)
    {
      List<PresentData> presentDataList = new List<PresentData>();

      for (int index = 0; index < this._presents.Count; ++index)
      {
        if (this._presents[index].Type == type)
          presentDataList.Add(this._presents[index]);
      }

      return presentDataList;
    }

    /// <summary>
    /// Compares only the Resource field, so the caller must pass a list already filtered to
    /// PresentType.Resource. Otherwise non-resource presents with a matching Resource value would
    /// be included.
    /// </summary>
    private List<PresentData> GetResourceByType(List<PresentData> resList, ResourceType type)
    {
      List<PresentData> presentDataList = new List<PresentData>();

      for (int index = 0; index < resList.Count; ++index)
      {
        if (resList[index].Resource == type)
          presentDataList.Add(resList[index]);
      }

      return presentDataList;
    }

    /// <summary>
    /// Only removals matter. The block removes itself when its own task is among the removed tasks.
    /// </summary>
    private void TaskChangedHandler(UpdateTypes type, TaskEventData v)
    {
      // Additions and updates are ignored. Only a removal can end this block.
      if (type != UpdateTypes.Remove)
        return;
      // The break stops at the first match, so Clean runs at most once per event.
      for (int index = 0; index < v.Tasks.Count; ++index)
      {
        if (v.Tasks[index].Id == this._taskId)
        {
          this.Clean();
          break;
        }
      }
    }

    private void TaskRemoveAllHandler()
    {
      // Runs without checking ids, since removing every task includes this block's task.
      this.Clean();
    }
}
