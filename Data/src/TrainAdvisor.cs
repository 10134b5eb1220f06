using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Guide for a train quest: the arrow points at the barracks until its panel opens; the guide ends
/// when a training is queued, the panel closes or the view switches.
/// </summary>
public class TrainAdvisor : Advisor
{
    public UnitId Unit { get; set; }

    public override void Start()
    {
        base.Start();

        BuildingView barracks = CityView_v2.Instance.GetBuildingViewByType(DictionaryInfo.BuildingType.Barracks);
        if (barracks == null)
        {
            Stop();
            return;
        }
        CityView_v2.Instance.TutorialShowPlacement(barracks.Building.PlacementId, () =>
        {
            if (!PanelManager.Instance.IsAnyPanelVisible)
                TargetView = barracks;
        });

        ViewChanged += ViewSwitchedHandler;
        PanelOpened += BarracksPanelOpenedHandler;
    }

    /// <summary>
    /// The units and view events are not cleared by the base, so they are dropped here.
    /// </summary>
    public override void Stop()
    {
        UnitsQueueChanged -= UnitsQueueChangedHandler;
        ViewChanged -= ViewSwitchedHandler;
        base.Stop();
    }

    private void BarracksPanelOpenedHandler(DynamicControl panel)
    {
        PanelOpened -= BarracksPanelOpenedHandler;
        BuildingPanel buildingPanel = panel as BuildingPanel;
        if (buildingPanel == null || buildingPanel.GetBuildingType() != DictionaryInfo.BuildingType.Barracks)
        {
            Stop();
            return;
        }

        TargetView = null;
        UnitsQueueChanged += UnitsQueueChangedHandler;
        PanelClosed += BarracksPanelClosedHandler;
    }

    private void BarracksPanelClosedHandler(DynamicControl panel)
    {
        PanelClosed -= BarracksPanelClosedHandler;
        Stop();
    }

    private void UnitsQueueChangedHandler(UpdateTypes type, int cityId, List<int> list)
    {
        Stop();
    }

    private void ViewSwitchedHandler()
    {
        Stop();
    }
}
