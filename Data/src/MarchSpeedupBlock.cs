/*
 * Speedup panel for a march. It refreshes on every march queue change and closes when the march is
 * gone. It reports the march direction through DirectionEvent and marks the progress as reversed
 * while the march is returning. CreateControls subscribes to the queue event and Clean
 * unsubscribes, so the two must stay paired.
 */
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API;

public class MarchSpeedupBlock : SpeedupBlock
{
    public event ParameterHandler<MarchDirection> DirectionEvent;

    private readonly Property<bool> _privateProgressIsReverseProperty = new Property<bool>();

    public Property<bool> ProgressIsReverseProperty
    {
        get { return _privateProgressIsReverseProperty; }
    }

    public bool ProgressIsReverse
    {
        get { return ProgressIsReverseProperty.GetValue(); }
        set { ProgressIsReverseProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Core.Game.MarchManager.QueueChanged += QueueChangedHandler;
        UpdateData();
    }

    public override void Clean()
    {
        base.Clean();

        Core.Game.MarchManager.QueueChanged -= QueueChangedHandler;
    }

    /// <summary>
    /// The update type, city and id list are ignored; any change re-reads this march by Data.CityId
    /// and QueueKey.
    /// </summary>
    private void QueueChangedHandler(UpdateTypes type, int cityId, List<int> list)
    {
        UpdateData();
    }

    private void UpdateData()
    {
        if (Data == null)
        {
            return;
        }

        var queue = DataHelper.GetMarchData(Data.CityId, Data.QueueKey);
        _queueData = queue;

        if (_queueData == null)
        {
            PanelManager.Back();
            return;
        }

        Description = Language.City_Dialog.MarchIsPerformed;

        if (DirectionEvent != null)
        {
            DirectionEvent(queue.Direction);
        }
    }

    protected override void UpdateProgressTime()
    {
        if (_queueData == null)
        {
            return;
        }

        // This is set before the base call, so ProgressIsReverse already matches the direction
        // when the base progress update runs.
        ProgressIsReverse = (_queueData as MarchData).Direction == MarchDirection.Back;

        base.UpdateProgressTime();
    }
}
