using System.Collections.Generic;

/// <summary>
/// Guide for a research quest: the arrow points at the academy until its panel opens; the guide
/// ends when a research is queued, the panel closes or the view switches.
/// </summary>
public class ResearchAdvisor : Advisor
{
    public DictionaryInfo.Research Research { get; set; }

    public override void Start()
    {
        base.Start();

        BuildingView academy = CityView_v2.Instance.GetBuildingViewByType(DictionaryInfo.BuildingType.Academy);
        if (academy == null)
        {
            Stop();
            return;
        }
        CityView_v2.Instance.TutorialShowPlacement(academy.Building.PlacementId, () =>
        {
            if (!PanelManager.Instance.IsAnyPanelVisible)
                TargetView = academy;
        });

        ViewChanged += ViewSwitchedHandler;
        PanelOpened += AcademyPanelOpenedHandler;
    }

    /// <summary>
    /// The view event is not cleared by the base, so it is dropped here.
    /// </summary>
    public override void Stop()
    {
        ViewChanged -= ViewSwitchedHandler;
        base.Stop();
    }

    private void AcademyPanelOpenedHandler(DynamicControl panel)
    {
        PanelOpened -= AcademyPanelOpenedHandler;
        BuildingPanel buildingPanel = panel as BuildingPanel;
        if (buildingPanel == null || buildingPanel.GetBuildingType() != DictionaryInfo.BuildingType.Academy)
        {
            Stop();
            return;
        }

        TargetView = null;
        ResearchQueueChanged += ResearchQueueChangedHandler;
        PanelClosed += AcademyPanelClosedHandler;
    }

    private void AcademyPanelClosedHandler(DynamicControl panel)
    {
        PanelClosed -= AcademyPanelClosedHandler;
        Stop();
    }

    private void ResearchQueueChangedHandler(UpdateTypes type, List<int> list)
    {
        ResearchQueueChanged -= ResearchQueueChangedHandler;
        Stop();
    }

    private void ViewSwitchedHandler()
    {
        Stop();
    }
}
