/*
 * Tutorial advisor that guides the player to upgrade a building toward a quest level. Start looks
 * up the building type, finds a matching view in the city, shows its placement and then points at
 * the building, stopping if no view is found. When the building's panel opens, the arrow moves to
 * its improve button. If that block is hidden, a dialog appears instead, and after it the arrow
 * points at the first requirement item's button. Afterwards, a building change, a queue change, a
 * tab change, a closed panel or a view switch calls Stop.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BuildingMultiUpgradeAdvisor : Advisor
{
    DictionaryInfo.BuildingType _buildingType;

    public DictionaryInfo.MultiUpgrade BuildingMultiUpgradeQuest { get; set; }

    public override void Start()
    {
        base.Start();

        // The type comes from the dictionary entry for the quest's building id;
        // GetBuildingViewByType also receives the quest level.
        _buildingType = Core.Game.Dictionary.Buildings[BuildingMultiUpgradeQuest.BuildingId].Type;
        Debug.Log(_buildingType);
        BuildingView building = CityView_v2.Instance.GetBuildingViewByType(_buildingType, BuildingMultiUpgradeQuest.BuildingLevel);
        if (building == null)
        {
            Stop();
            return;
        }
        // In the callback, a visible panel ends the advisor unless it is a BuildingPanel for this
        // type still below the quest level; with no panel open, the arrow targets the building
        // view.
        CityView_v2.Instance.TutorialShowPlacement(building.Building.PlacementId, () => {
            if (PanelManager.Instance.IsAnyPanelVisible)
            {
                BuildingPanel buildingPanel = PanelManager.Instance.ActivePanel as BuildingPanel;
                if (buildingPanel == null || buildingPanel.GetBuildingType() != _buildingType || buildingPanel.BuildingData.Level >= BuildingMultiUpgradeQuest.BuildingLevel)
                    Stop();
            }
            else
                TargetView = building;
        });

        ViewChanged += ViewSwitchedHandler;
        PanelOpened += BuildingPanelOpenedHandler;
    }

    private void BuildingPanelOpenedHandler(DynamicControl panel)
    {
        BuildingPanel buildingPanel = panel as BuildingPanel;
        PanelOpened -= BuildingPanelOpenedHandler;

        if (buildingPanel == null || buildingPanel.GetBuildingType() != _buildingType || buildingPanel.BuildingData.Level >= BuildingMultiUpgradeQuest.BuildingLevel)
        {
            Stop();
            return;
        }

        // Clearing TargetView returns the arrow to its own panel before a widget target is chosen.
        TargetView = null;

        BuildingContent content = buildingPanel.FindChild<BuildingContent>();
        CommonBuildingContent commonContent = content.FindChild<CommonBuildingContent>();
        // When the content is tabbed, CommonBuildingContent is found inside the TabControl, and
        // that control's tab changes are watched.
        if (commonContent == null)
        {
            TabControl tab = content.FindChild<TabControl>();
            tab.Changed += BuildingsTabControlChangedHandler;
            commonContent = tab.FindChild<CommonBuildingContent>();
        }
        Scroll scroll = commonContent.FindChild<Scroll>();
        BuildingImproveBlock improveBlock = scroll.FindChild<BuildingImproveBlock>();

        if (improveBlock == null || !improveBlock.Visible)
        {
            // Freezes UpdateAdvisor so the dialog stays shown. The continue callback unfreezes it
            // and points at the first requirement item's improve button, stopping if there is no
            // such item.
            this.forceStopUpdate = true;
            TutorialScreenManager.DialogTutorialScreen.Update(Language.Helper.MyJarlToProduceThisActionYouMustFirstFulfillAllAboveRequirements, Language.Common.GoOn, delegate
            {
                this.forceStopUpdate = false;
                BuildingRequirementsBlock requirementBlock = scroll.FindChild<BuildingRequirementsBlock>();
                RequirementBlockItem requirementBlockItem = requirementBlock.FindChild<RequirementBlockItem>();

                if (requirementBlockItem == null)
                {
                    this.Stop();
                    return;
                }

                UIWidget improveButtonWidget = requirementBlockItem.ImproveButtonGameObject.GetComponent<UIWidget>();
                UIButton improveButton = improveButtonWidget.GetComponentInChildren<UIButton>();
                UIWidget improveButtonButtonWidget = improveButton.GetComponent<UIWidget>();
                TargetWidget = improveButtonButtonWidget;

                if (TargetWidget == null)
                {
                    Stop();
                    return;
                }

                //arrow
                Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(false);
                Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(true);
            });
            TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
        }
        else
        {
            UIWidget improveButtonWidget = improveBlock.ImproveButtonGameObject.GetComponent<UIWidget>();
            UIButton improveButton = improveButtonWidget.GetComponentInChildren<UIButton>();
            UIWidget improveButtonButtonWidget = improveButton.GetComponent<UIWidget>();
            TargetWidget = improveButtonButtonWidget;

            if (TargetWidget == null)
            {
                Stop();
                return;
            }

            // Set after TargetWidget, whose setter resets ArrowDirection to the marker; the flag
            // then keeps UpdateArrowDirection from changing the forced 180 degrees.
            isForceArrowDirection = true;
            ArrowDirection = new Vector3(0, 0, 180f);
        }

        //arrow
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(false);
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(true);

        // From here on, any building or build-queue change, or closing a panel other than the
        // store, calls Stop.
        BuildingManagerChanged += BuildingManagerChangedHandler;
        BuildQueueChanged += BuildQueueChangedHandler;
        PanelClosed += BuildingPanelClosedHandler;
    }

    /// <summary>
    /// Any tab change on the right building still ends the advisor; the handler only detaches
    /// itself from the tab first.
    /// </summary>
    void BuildingsTabControlChangedHandler()
    {
        BuildingPanel buildingPanel = PanelManager.Instance.ActivePanel as BuildingPanel;

        if (buildingPanel == null || buildingPanel.GetBuildingType() != _buildingType)
        {
            Stop();
            return;
        }

        BuildingContent content = buildingPanel.FindChild<BuildingContent>();
        TabControl tab = content.FindChild<TabControl>();
        tab.Changed -= BuildingsTabControlChangedHandler;
        Stop();
    }

    void BuildingPanelClosedHandler(DynamicControl panel)
    {
        if (panel is BuildingsStorePanel)
            return;
        PanelClosed -= BuildingPanelClosedHandler;
        Stop();
    }

    void BuildQueueChangedHandler(UpdateTypes type, int cityId, List<int> list)
    {
        BuildQueueChanged -= BuildQueueChangedHandler;
        Stop();
    }

    void BuildingManagerChangedHandler(UpdateTypes type, int cityId, List<int> list)
    {
        BuildingManagerChanged -= BuildingManagerChangedHandler;
        Stop();
    }

    void ViewSwitchedHandler()
    {
        Stop();
    }
}
