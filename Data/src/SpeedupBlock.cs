/*
 * Drives a countdown progress block from a shared timer record. On each time update it writes the
 * remaining time, the fraction elapsed and whether the free speedup is on. It then lays out the
 * time label and progress bar, giving the bar a narrower width and a smaller x when the free
 * speedup is on. Subclasses must set _queueData, and may set _checkFreeSpeedup, before updates
 * show anything.
 */
using EZData;
using UnityEngine;

public class SpeedupBlock : ProgressBlock
{
    /// <summary>
    /// When false, FreeBoostEnabled is never turned on, whatever the remaining time.
    /// </summary>
    protected bool _checkFreeSpeedup;
    protected Data.TimerData _queueData;
    /// <summary>
    /// These properties back the bindable position and width values, which UpdateProgressTime
    /// rewrites on every tick.
    /// </summary>
    private readonly Property<Vector3> _privateTimePositionProperty = new Property<Vector3>();
    private readonly Property<Vector3> _privateProgressPositionProperty = new Property<Vector3>();
    private readonly Property<int> _privateProgressWidthProperty = new Property<int>();

    public SpeedupBlock()
        : base("Blocks/Speedup")
    {
    }

    public Property<Vector3> TimePositionProperty
    {
      get
      {
        return this._privateTimePositionProperty;
      }
    }

    public Vector3 TimePosition
    {
      get
      {
        return this.TimePositionProperty.GetValue();
      }
      set
      {
        this.TimePositionProperty.SetValue((object) value);
      }
    }

    public Property<Vector3> ProgressPositionProperty
    {
      get
      {
        return this._privateProgressPositionProperty;
      }
    }

    public Vector3 ProgressPosition
    {
      get
      {
        return this.ProgressPositionProperty.GetValue();
      }
      set
      {
        this.ProgressPositionProperty.SetValue((object) value);
      }
    }

    public Property<int> ProgressWidthProperty
    {
      get
      {
        return this._privateProgressWidthProperty;
      }
    }

    public int ProgressWidth
    {
      get
      {
        return this.ProgressWidthProperty.GetValue();
      }
      set
      {
        this.ProgressWidthProperty.SetValue((object) value);
      }
    }

    protected override void UpdateProgressTime()
    {
      // With no timer or during panel cleanup the method returns, so every bound value keeps what
      // it last held.
      if (this._queueData == null || this.IsPanelCleaning)
        return;
      this.FreeBoostEnabled = this._checkFreeSpeedup && this._queueData.RemainingTime < DataHelper.GetFreeSpeedupSeconds();
      this.TimeLeft = Helper.SecondsToString(this._queueData.RemainingTime, " ");
      // Elapsed time over total time, computed from the same snapshot of RemainingTime used for
      // the label.
      this.ScrollValue = (this._queueData.TotalTime - this._queueData.RemainingTime) / this._queueData.TotalTime;
      // Vector3 is a struct, so the getter returns a copy: x is changed on the local and the whole
      // vector is assigned back, otherwise the view would not change.
      Vector3 timePosition = this.TimePosition;
      int timeX = -245;
      timePosition.x = timeX;
      this.TimePosition = timePosition;
      // The bar shrinks from 700 to 450 and moves from x 251 to x 130 while the free speedup is
      // on.
      this.ProgressWidth = this.FreeBoostEnabled ? 450 : 700;
      Vector3 progressPosition = this.ProgressPosition;
      float progressX = this.FreeBoostEnabled ? 130f : 251f;
      progressPosition.x = progressX;
      this.ProgressPosition = progressPosition;
    }
}
