using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// First tutorial stage: greets the player, then leads them to build a farm on a free resource
/// placement, finish it for free and take the quest reward.
/// </summary>
public class BuildFarmTutorialStage : TutorialStage
{
    /// <summary>
    /// Panel data of the chosen placement, kept for the build request.
    /// </summary>
    private PanelData _data;

    public override int QuestId
    {
        get { return 1; }
    }

    /// <summary>
    /// Any queued building counts as the farm in progress.
    /// </summary>
    public override bool IsTaskInProgress
    {
        get { return Core.Game.User.CurrentCity.BuildingsQueue.Count > 0; }
    }

    public override void StartTaskSteps()
    {
        base.StartTaskSteps();
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N1_1Greeting, Language.Common.GoOn, ShowBuildFarmDialog);
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    public override void StartTaskInProgressSteps()
    {
        base.StartTaskInProgressSteps();
        TutorialHelper.FocusOnBuildingFreeBoostInProgressWidget(DictionaryInfo.BuildingType.Food);
        TutorialManager.Instance.BuildQueueChanged += ShowTakeRewardDialog;
    }

    public override void StartRewardSteps()
    {
        base.StartRewardSteps();
        TutorialHelper.FocusOnQuestButton();
        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }

    private void ShowBuildFarmDialog()
    {
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N2_1BuildFarm, Language.Common.GoOn, FocusOnQuestButton);
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    /// <summary>
    /// An already open quest list raises no PanelOpened event, so its step is called directly.
    /// </summary>
    private void FocusOnQuestButton()
    {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        if (PanelManager.Instance.ActivePanel is QuestListPanel)
        {
            FocusOnBuildFarmQuest(PanelManager.Instance.ActivePanel);
        }
        else
        {
            TutorialHelper.FocusOnQuestButton();
            TutorialManager.Instance.PanelOpened += FocusOnBuildFarmQuest;
        }
    }

    private void FocusOnBuildFarmQuest(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnBuildFarmQuest;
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
        TutorialHelper.FocusOnEmptyBuildingSlotOfType(DictionaryInfo.PlacementType.Resource);
        TutorialManager.Instance.PanelOpened += FocusOnFarmInBuildingsPanel;
    }

    private void FocusOnFarmInBuildingsPanel(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnFarmInBuildingsPanel;
        TutorialHelper.FocusOnBuildingInBuildingStoreOfType(panel, DictionaryInfo.BuildingType.Food);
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
        TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.UpdateFakeAction(BuildFarm);
        TutorialHelper.FocusOnBuildForResourcesButton(panel);
    }

    private void BuildFarm()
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
        TutorialManager.Instance.PanelOpened += ShowFreeBuildingBoostDialog;
    }

    /// <summary>
    /// Subscribed before the dialog so the queue change from the free boost is caught even while
    /// the dialog is open.
    /// </summary>
    private void ShowFreeBuildingBoostDialog(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= ShowFreeBuildingBoostDialog;
        TutorialManager.Instance.BuildQueueChanged += ShowTakeRewardDialog;
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N2_12SpeedUpFarmConstructionForFree,
                                                          Language.Common.GoOn,
                                                          delegate
                                                          {
                                                              TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
                                                              TutorialHelper.FocusOnFreeBoostButtonInBuildingProgressBlock(panel);
                                                          });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    /// <summary>
    /// Reached from both the fresh and the resumed path once the farm is done.
    /// </summary>
    private void ShowTakeRewardDialog(UpdateTypes type, int cityId, List<int> list)
    {
        TutorialManager.Instance.BuildQueueChanged -= ShowTakeRewardDialog;
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N2_16TakeYourReward,
                                                          Language.Common.GoOn,
                                                          delegate
                                                          {
                                                              TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
                                                              TutorialHelper.FocusOnQuestButton();
                                                              TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
                                                          });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    /// <summary>
    /// The tap on the reward button runs the additional action once: it points the player to the
    /// recommended quests and finishes the stage.
    /// </summary>
    private void FocusOnTakeRewardButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnTakeRewardButton;
        TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(
            delegate
            {
                TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);
                TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N2_23CompleteRecommendedQuests,
                                                                  Language.Common.GoOn,
                                                                  delegate
                                                                  {
                                                                      TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
                                                                      Finish();
                                                                  });
                TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
            });
        TutorialHelper.FocusOnTakeRewardButton(panel, QuestId);
    }
}
