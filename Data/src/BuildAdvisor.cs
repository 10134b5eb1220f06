/*
 * Tutorial advisor for a build quest that leads the player through a chain of panels. Start enters
 * building mode for the quest's building and waits for the buildings store to open. The arrow then
 * points at the store item matching the quest's building type, and opening that building's panel
 * moves the arrow to its improve button. Each handler detaches itself before attaching the next
 * step; a wrong panel, a hidden improve block or a closed panel calls Stop, which also leaves
 * building mode.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BuildAdvisor : Advisor
{
    public DictionaryInfo.BuildQuest BuildQuest { get; set; }

    public override void Start()
    {
        base.Start();

        Core.Game.BuildingManager.StartBuildingMode(BuildQuest.BuildingId, true);
        // Added after base.Start, because base.Start clears all protected events.
        PanelOpened += BuildingStoreOpenedHandler;
    }

    public override void Stop()
    {
        base.Stop();
        Core.Game.BuildingManager.StopBuildingMode();
    }

	void BuildingStoreOpenedHandler(DynamicControl panel)
	{
        BuildingsStorePanel storePanel = panel as BuildingsStorePanel;
        // One-shot: the handler detaches before checking, so a wrong first panel ends the advisor.
        PanelOpened -= BuildingStoreOpenedHandler;
		if(storePanel == null)
		{ 
            Stop();
			return;
		}
        TargetWidget = null;


        BuildingStoreContent buildinContent = storePanel.FindChild<BuildingStoreContent>();
        Scroll scroll = buildinContent.FindChild<Scroll>();
        List<BuildingsStoreItem> items = scroll.GetChilds<BuildingsStoreItem>();
        // If several items match, the last one wins; if none match, TargetWidget stays null and
        // UpdateAdvisor has no target to show.
        foreach (BuildingsStoreItem item in items)
        {
            if (item.Building.Type == BuildQuest.Building)
            {
                TargetWidget = item.UIWidget;
            }
        }

        PanelClosed += BuildingStorePanelClosedHandler;
        PanelOpened += TargetBuildingPanelOpenedHandler;
	}

    void BuildingStorePanelClosedHandler(DynamicControl panel)
    {
        PanelClosed -= BuildingStorePanelClosedHandler;

        // Closing the store keeps the advisor running only when the panel now active is a
        // BuildingPanel.
        if (!(PanelManager.Instance.ActivePanel is BuildingPanel))
            Stop();
    }

    void TargetBuildingPanelOpenedHandler(DynamicControl panel)
    {
        BuildingPanel buildingPanel = panel as BuildingPanel;
        PanelOpened -= TargetBuildingPanelOpenedHandler;

        // Stops unless the opened panel shows the quest's building type.
        if (buildingPanel == null || buildingPanel.Data.Get<DictionaryInfo.Building>("building") == null || buildingPanel.Data.Get<DictionaryInfo.Building>("building").Type != BuildQuest.Building)
        {
            Stop();
            return;
        }

        BuildingContent content = buildingPanel.FindChild<BuildingContent>();
        CommonBuildingContent commonContent = content.FindChild<CommonBuildingContent>();
        Scroll scroll = commonContent.FindChild<Scroll>();
        BuildingImproveBlock improveBlock = scroll.FindChild<BuildingImproveBlock>();

        if (improveBlock == null || !improveBlock.Visible)
        {
            Stop();
            return;
        }

        UIWidget improveButtonWidget = improveBlock.ImproveButtonGameObject.GetComponent<UIWidget>();
        UIButton improveButton = improveButtonWidget.GetComponentInChildren<UIButton>();
        UIWidget improveButtonButtonWidget = improveButton.GetComponent<UIWidget>();
        TargetWidget = improveButtonButtonWidget;

        PanelClosed += BuildingPanelClosedHandler;
    }

    void BuildingPanelClosedHandler(DynamicControl panel)
    {
        // Closing the store panel is ignored; closing any other panel ends the advisor.
        if (panel is BuildingsStorePanel)
            return;
        PanelClosed -= BuildingPanelClosedHandler;
        Stop();
    }
}
