using System.Collections.Generic;

/// <summary>
/// Tutorial stage that leads the player to the barracks to train warriors, lets them train and
/// watch the training, then takes the quest reward once the training is done.
/// </summary>
public class TrainUnitsTutorialStage : TutorialStage
{
    /// <summary>
    /// No other file names an id for this quest; 6 follows the barracks quest (5).
    /// </summary>
    public override int QuestId
    {
        get { return 6; }
    }

    /// <summary>
    /// Any training in the current city counts as this task in progress.
    /// </summary>
    public override bool IsTaskInProgress
    {
        get { return Core.Game.User.CurrentCity.UnitsQueue.Count > 0; }
    }

    public override void StartTaskSteps()
    {
        base.StartTaskSteps();
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N8_1TrainWarriors, Language.Common.GoOn, FocusOnQuestButton);
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    public override void StartTaskInProgressSteps()
    {
        base.StartTaskInProgressSteps();
        ShowWatchProgressDialog();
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
            FocusOnTrainQuest(PanelManager.Instance.ActivePanel);
        }
        else
        {
            TutorialHelper.FocusOnQuestButton();
            TutorialManager.Instance.PanelOpened += FocusOnTrainQuest;
        }
    }

    private void FocusOnTrainQuest(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnTrainQuest;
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
        TutorialManager.Instance.PanelClosed += FocusOnBarracks;
    }

    /// <summary>
    /// Tapping the highlighted barracks opens its panel through the fake action, which clears
    /// itself once used.
    /// </summary>
    private void FocusOnBarracks(DynamicControl panel)
    {
        TutorialManager.Instance.PanelClosed -= FocusOnBarracks;
        TutorialScreenManager.SpotUnborderedScreen.UpdateFakeAction(() =>
        {
            TutorialScreenManager.SpotUnborderedScreen.UpdateFakeAction(null);
            TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
            PanelManager.OpenBuildingPanel(DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Barracks, Core.Game.User.CurrentCityId));
        });
        TutorialHelper.FocusOnBuildingOfType(DictionaryInfo.BuildingType.Barracks);
        TutorialManager.Instance.PanelOpened += ShowBlockedUnitsDialog;
    }

    private void ShowBlockedUnitsDialog(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= ShowBlockedUnitsDialog;
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N8_12BlockedWillBeAvailableAfterResearchUpgrade,
                                                          Language.Common.GoOn,
                                                          ShowChooseNumberDialog);
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    /// <summary>
    /// After this dialog the screen is left free, so the player picks the warriors and their
    /// number; the first training queued moves the stage on.
    /// </summary>
    private void ShowChooseNumberDialog()
    {
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N8_17YouCanChooseNumberOfWarriorsToTrain,
                                                          Language.Common.GoOn,
                                                          delegate
                                                          {
                                                              TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
                                                              TutorialManager.Instance.UnitsQueueChanged += TrainingStarted;
                                                          });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    private void TrainingStarted(UpdateTypes type, int cityId, List<int> list)
    {
        if (type != UpdateTypes.Add)
            return;
        TutorialManager.Instance.UnitsQueueChanged -= TrainingStarted;
        ShowWatchProgressDialog();
    }

    /// <summary>
    /// Also the resumed path: the screen is left free while the training runs, and its end leads
    /// to the reward.
    /// </summary>
    private void ShowWatchProgressDialog()
    {
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N8_23WatchProgressOfProcessAndSpeedUpItIfYouWant,
                                                          Language.Common.GoOn,
                                                          delegate
                                                          {
                                                              TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
                                                              TutorialManager.Instance.UnitsQueueChanged += TrainingFinished;
                                                          });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    private void TrainingFinished(UpdateTypes type, int cityId, List<int> list)
    {
        if (type != UpdateTypes.Remove)
            return;
        TutorialManager.Instance.UnitsQueueChanged -= TrainingFinished;
        PanelManager.CloseAll();
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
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
