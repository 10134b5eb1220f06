using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Туториал по строительству портового города здания лесопилки.
/// </summary>
public class BuildLumberMillTutorialStage : TutorialStage {
  #region Переменные
  /// <summary>
  /// Данные по выбранному владением
  /// </summary>
  private PanelData _data;
  #endregion
  #region Конструктор
  public BuildLumberMillTutorialStage() {
  }
  #endregion
  #region Свойства
  /// <summary>
  /// Id выполняемого задания
  /// </summary>
  public override int QuestId {
    get { return 2; }
  }

  /// <summary>
  /// Статус прогресса выполняемого задания
  /// </summary>
  public override bool IsTaskInProgress {
    get {
      // The stage counts as in progress whenever the current city's build queue is non-empty, so
      // any queued building, not only the lumber mill, sends the player to the in-progress steps.
      return Core.Game.User.CurrentCity.BuildingsQueue.Count > 0;
    }
  }
  #endregion
  #region Методы
  /// <summary>
  /// Инициализирует выполнение задачи
  /// </summary>
  public override void StartTaskSteps() {
    base.StartTaskSteps();
    // If the quest list is already open no PanelOpened event will come for it, so the focus step
    // is called directly with that panel.
    if (PanelManager.Instance.ActivePanel is QuestListPanel) {
      FocusOnBuildLumberQuest(PanelManager.Instance.ActivePanel);
    }
    else {
      TutorialHelper.FocusOnQuestButton();
      TutorialManager.Instance.PanelOpened += FocusOnBuildLumberQuest;
    }
  }

  /// <summary>
  /// Инициализирует получение награды за задачу
  /// </summary>
  public override void StartRewardSteps() {
    base.StartRewardSteps();
    TutorialHelper.FocusOnQuestButton();
    TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
  }

  /// <summary>
  /// Инициализирует выполнение задачи когда задача в процессе выполнения
  /// </summary>
  public override void StartTaskInProgressSteps() {
    base.StartTaskInProgressSteps();
    TutorialHelper.FocusOnBuildingFreeBoostInProgressWidget(DictionaryInfo.BuildingType.Wood);
    TutorialManager.Instance.BuildQueueChanged += FocusOnQuestButton;
  }

  /// <summary>
  /// Ставит фокус на задание постройки лесопилки
  /// </summary>
  private void FocusOnBuildLumberQuest(DynamicControl panel) {
    // Each step unsubscribes itself before subscribing the next one, so every panel event advances
    // the chain by exactly one step and a handler never fires twice.
    TutorialManager.Instance.PanelOpened -= FocusOnBuildLumberQuest;
    TutorialManager.Instance.PanelOpened += FocusOnStartQuestButton;
    TutorialHelper.FocusOnQuestListItem(panel, QuestId);
  }

  /// <summary>
  /// Ставит фокус на кнопку "Выполнить"
  /// </summary>
  private void FocusOnStartQuestButton(DynamicControl panel) {
    TutorialManager.Instance.PanelOpened -= FocusOnStartQuestButton;
    TutorialHelper.FocusOnStartQuestButton(panel);
    // Pressing the start button closes the quest panel, so the next step waits for PanelClosed
    // rather than PanelOpened.
    TutorialManager.Instance.PanelClosed += FocusOnEmptyBuildingSlot;
  }

  /// <summary>
  /// Стравит фокус на пустом слоте для добываающего здания
  /// </summary>
  private void FocusOnEmptyBuildingSlot(DynamicControl panel) {
    TutorialManager.Instance.PanelClosed -= FocusOnEmptyBuildingSlot;
    TutorialHelper.FocusOnEmptyBuildingSlotOfType(DictionaryInfo.PlacementType.Resource);
    TutorialManager.Instance.PanelOpened += FocusOnLumberMillInBuildingsPanel;
  }

  /// <summary>
  /// Ставит фокус на лесопилке в панели постройки зданий
  /// </summary>
  private void FocusOnLumberMillInBuildingsPanel(DynamicControl panel) {
    TutorialManager.Instance.PanelOpened -= FocusOnLumberMillInBuildingsPanel;
    TutorialHelper.FocusOnBuildingInBuildingStoreOfType(panel, DictionaryInfo.BuildingType.Wood);
    TutorialManager.Instance.PanelOpened += FocusOnBuildForResourcesBtn;
  }

  /// <summary>
  /// Ставит фокус на кнопке построить за ресурсы
  /// </summary>
  private void FocusOnBuildForResourcesBtn(DynamicControl panel) {
    TutorialManager.Instance.PanelOpened -= FocusOnBuildForResourcesBtn;
    // The panel data is kept because the build request and the later lookup of the new building
    // need its city and placement ids.
    _data = panel.Data;
    // The fake action replaces the real button press, so the tutorial itself sends the build
    // request and can chain on its result.
    TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.UpdateFakeAction(BuildLumberMill);
    TutorialHelper.FocusOnBuildForResourcesButton(panel);
  }

  /// <summary>
  /// Тута строим лесопилку
  /// </summary>
  private void BuildLumberMill() {
    // The fake action is cleared first so a second tap on the spot cannot send a second build
    // request.
    TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.UpdateFakeAction(null);
    // With no panel data nothing is sent and no queue handler is attached, so the chain stops here
    // with the spot screen still shown.
    if (_data != null) {
      TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
      Core.Server.Building.Build(_data.CityId, _data.Get<DictionaryInfo.Building>("building").Id, _data.PlacementId, 1,
                            ObtainType.Default);
      // The next step runs on the first build queue change after the request, which is taken as
      // the server confirming the new building.
      TutorialManager.Instance.BuildQueueChanged += ShowProgressBlock;
    }
  }

  /// <summary>
  /// Открывает панель с информацией о строящемся здании
  /// </summary>
  private void ShowProgressBlock(UpdateTypes type, int cityId, System.Collections.Generic.List<int> list) {
    TutorialManager.Instance.BuildQueueChanged -= ShowProgressBlock;
    Data.BuildingData building = DataHelper.GetBuildingByPlacementId(_data.PlacementId, _data.CityId);
    PanelManager.OpenBuildingPanel(building);
    TutorialManager.Instance.PanelOpened += ShowFreeBuildingBoostDialog;
  }

  /// <summary>
  /// Выводит сообщения о быстром завершении строительства
  /// </summary>
  private void ShowFreeBuildingBoostDialog(DynamicControl panel) {
    TutorialManager.Instance.PanelOpened -= ShowFreeBuildingBoostDialog;
    // Subscribed before the dialog so the queue change from the free boost is caught even if it
    // arrives while the dialog is still open.
    TutorialManager.Instance.BuildQueueChanged += FocusOnQuestButton;
    TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N3_14SpeedUpLumberConstructionForFree,
                                                      Language.Common.GoOn,
                                                      delegate {
                                                        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
                                                        TutorialHelper.FocusOnFreeBoostButtonInBuildingProgressBlock(panel);
                                                      });
    TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
  }

  /// <summary>
  /// Ставит фокус на кнопку с заданиями
  /// </summary>
  private void FocusOnQuestButton(UpdateTypes type, int cityId, System.Collections.Generic.List<int> list) {
    // Also reached from StartTaskInProgressSteps, so both the fresh path and the resumed path join
    // here for the reward.
    TutorialManager.Instance.BuildQueueChanged -= FocusOnQuestButton;
    TutorialHelper.FocusOnQuestButton();
    TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
  }

  /// <summary>
  /// Ставит фокус на кнопку получения награды
  /// </summary>
  private void FocusOnTakeRewardButton(DynamicControl panel) {
    TutorialManager.Instance.PanelOpened -= FocusOnTakeRewardButton;
    // The additional action runs when the player taps the highlighted reward button; it clears
    // itself so the dialog and Finish run only once.
    TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(
      delegate {
        TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N3_23ComplimentNowThereIsLumber,
                                                          Language.Common.GoOn,
                                                          delegate {
                                                            TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
                                                            Finish();
                                                          });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
      });
    TutorialHelper.FocusOnTakeRewardButton(panel, QuestId);
  }
  #endregion
}
