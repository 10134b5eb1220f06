using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Tutorial stage that leads the player to build barracks on a free placement, finish it for free
/// and take the quest reward.
/// </summary>
public class BuildBarracksTutorialStage : TutorialStage
{
    /// <summary>
    /// Panel data of the chosen placement, kept for the build request.
    /// </summary>
    private PanelData _data;

    /// <summary>
    /// No other file names an id for this quest; 5 follows the mine quest (4).
    /// </summary>
    public override int QuestId
    {
        get { return 5; }
    }

    /// <summary>
    /// Any queued building counts as the barracks in progress.
    /// </summary>
    public override bool IsTaskInProgress
    {
        get { return Core.Game.User.CurrentCity.BuildingsQueue.Count > 0; }
    }

    public override void StartTaskSteps()
    {
        base.StartTaskSteps();
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N7_7BuildBarrack, Language.Common.GoOn, FocusOnQuestButton);
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    public override void StartTaskInProgressSteps()
    {
        base.StartTaskInProgressSteps();
        TutorialHelper.FocusOnBuildingFreeBoostInProgressWidget(DictionaryInfo.BuildingType.Barracks);
        TutorialManager.Instance.BuildQueueChanged += FocusOnQuestButtonForReward;
    }

    public override void StartRewardSteps()
    {
        base.StartRewardSteps();
        TutorialHelper.FocusOnQuestButton();
        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }

    /// <summary>
    /// An already open quest list raises no PanelOpened event, so its step is called directly.
    /// </summary>
    private void FocusOnQuestButton()
    {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        if (PanelManager.Instance.ActivePanel is QuestListPanel)
        {
            FocusOnBuildBarracksQuest(PanelManager.Instance.ActivePanel);
        }
        else
        {
            TutorialHelper.FocusOnQuestButton();
            TutorialManager.Instance.PanelOpened += FocusOnBuildBarracksQuest;
        }
    }

    private void FocusOnBuildBarracksQuest(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnBuildBarracksQuest;
        TutorialManager.Instance.PanelOpened += FocusOnStartQuestButton;
        TutorialHelper.FocusOnQuestListItem(panel, QuestId);
    }

    /// <summary>
    /// The start button closes the quest panel, so the next step waits for PanelClosed.
    /// </summary>
    private void FocusOnStartQuestButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnStartQuestButton;
        TutorialHelper.FocusOnStartQuestButton(panel);
        TutorialManager.Instance.PanelClosed += FocusOnEmptyBuildingSlot;
    }

    private void FocusOnEmptyBuildingSlot(DynamicControl panel)
    {
        TutorialManager.Instance.PanelClosed -= FocusOnEmptyBuildingSlot;
        TutorialHelper.FocusOnEmptyBuildingSlotOfType(DictionaryInfo.PlacementType.Free);
        TutorialManager.Instance.PanelOpened += FocusOnBarracksInBuildingsPanel;
    }

    private void FocusOnBarracksInBuildingsPanel(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnBarracksInBuildingsPanel;
        TutorialHelper.FocusOnBuildingInBuildingStoreOfType(panel, DictionaryInfo.BuildingType.Barracks);
        TutorialManager.Instance.PanelOpened += FocusOnBuildForResourcesBtn;
    }

    /// <summary>
    /// The fake action replaces the real button press, so the stage sends the build request
    /// itself and can chain on its result.
    /// </summary>
    private void FocusOnBuildForResourcesBtn(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnBuildForResourcesBtn;
        _data = panel.Data;
        TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.UpdateFakeAction(BuildBarracks);
        TutorialHelper.FocusOnBuildForResourcesButton(panel);
    }

    private void BuildBarracks()
    {
        // Cleared first so a second tap cannot send a second build request.
        TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.UpdateFakeAction(null);
        if (_data != null)
        {
            TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
            Core.Server.Building.Build(_data.CityId, _data.Get<DictionaryInfo.Building>("building").Id, _data.PlacementId, 1,
                                       ObtainType.Default);
            TutorialManager.Instance.BuildQueueChanged += ShowProgressBlock;
        }
    }

    private void ShowProgressBlock(UpdateTypes type, int cityId, List<int> list)
    {
        TutorialManager.Instance.BuildQueueChanged -= ShowProgressBlock;
        Data.BuildingData building = DataHelper.GetBuildingByPlacementId(_data.PlacementId, _data.CityId);
        PanelManager.OpenBuildingPanel(building);
        TutorialManager.Instance.PanelOpened += FocusOnFreeBuildingBoost;
    }

    /// <summary>
    /// Subscribed before focusing so the queue change from the free boost reaches the reward
    /// steps.
    /// </summary>
    private void FocusOnFreeBuildingBoost(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnFreeBuildingBoost;
        TutorialManager.Instance.BuildQueueChanged += FocusOnQuestButtonForReward;
        TutorialHelper.FocusOnFreeBoostButtonInBuildingProgressBlock(panel);
    }

    private void FocusOnQuestButtonForReward(UpdateTypes type, int cityId, List<int> list)
    {
        TutorialManager.Instance.BuildQueueChanged -= FocusOnQuestButtonForReward;
        TutorialHelper.FocusOnQuestButton();
        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }

    /// <summary>
    /// The action clears itself before Finish so a repeated tap does not finish the stage twice.
    /// </summary>
    private void FocusOnTakeRewardButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnTakeRewardButton;
        TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(
            delegate
            {
                TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);
                Finish();
            });
        TutorialHelper.FocusOnTakeRewardButton(panel, QuestId);
    }
}
