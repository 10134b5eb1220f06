using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Туториал по строительству в шахты.
/// </summary>
public class BuildMineTutorialStage : TutorialStage {
  #region Переменные
  /// <summary>
  /// Данные по выбранному владением
  /// </summary>
  private PanelData _data;
  #endregion
  #region Конструктор
  public BuildMineTutorialStage() {
  }
  #endregion
  #region Свойства
  /// <summary>
  /// Id выполняемого задания
  /// </summary>
  public override int QuestId {
    get { return 4; }
  }

  /// <summary>
  /// Статус прогресса выполняемого задания
  /// </summary>
  public override bool IsTaskInProgress {
    get {
      // As in the other build stages, any non-empty build queue counts as progress, not only a
      // queued mine.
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
    // An already open quest list raises no PanelOpened event, so its focus step is called
    // directly.
    if (PanelManager.Instance.ActivePanel is QuestListPanel) {
      FocusOnBuildMineQuest(PanelManager.Instance.ActivePanel);
    }
    else {
      TutorialHelper.FocusOnQuestButton();
      TutorialManager.Instance.PanelOpened += FocusOnBuildMineQuest;
    }
  }

  /// <summary>
  /// Инициализирует получение награды за задачу
  /// </summary>
  public override void StartRewardSteps() {
    // Unlike the lumber mill and quarry stages, this does not call the base StartRewardSteps.
    TutorialHelper.FocusOnQuestButton();
    TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
  }

  /// <summary>
  /// Инициализирует выполнение задачи когда задача в процессе выполнения
  /// </summary>
  public override void StartTaskInProgressSteps() {
    // Unlike the other build stages, this does not call the base StartTaskInProgressSteps.
    TutorialHelper.FocusOnBuildingFreeBoostInProgressWidget(DictionaryInfo.BuildingType.Metal);
    TutorialManager.Instance.BuildQueueChanged += FocusOnQuestButton;
  }

  /// <summary>
  /// Ставит фокус на задание постройки шахты
  /// </summary>
  private void FocusOnBuildMineQuest(DynamicControl panel) {
    TutorialManager.Instance.PanelOpened -= FocusOnBuildMineQuest;
    TutorialManager.Instance.PanelOpened += FocusOnStartQuestButton;
    TutorialHelper.FocusOnQuestListItem(panel, QuestId);
  }

  /// <summary>
  /// Ставит фокус на кнопку "Выполнить"
  /// </summary>
  private void FocusOnStartQuestButton(DynamicControl panel) {
    TutorialManager.Instance.PanelOpened -= FocusOnStartQuestButton;
    TutorialHelper.FocusOnStartQuestButton(panel);
    // The start button closes the quest panel, so the next step waits for PanelClosed.
    TutorialManager.Instance.PanelClosed += FocusOnEmptyBuildingSlot;
  }

  /// <summary>
  /// Стравит фокус на пустом слоте для добываающего здания
  /// </summary>
  private void FocusOnEmptyBuildingSlot(DynamicControl panel) {
    TutorialManager.Instance.PanelClosed -= FocusOnEmptyBuildingSlot;
    TutorialHelper.FocusOnEmptyBuildingSlotOfType(DictionaryInfo.PlacementType.Resource);
    TutorialManager.Instance.PanelOpened += FocusOnMineInBuildingsPanel;
  }

  /// <summary>
  /// Ставит фокус на шахте в панели постройки зданий
  /// </summary>
  private void FocusOnMineInBuildingsPanel(DynamicControl panel) {
    TutorialManager.Instance.PanelOpened -= FocusOnMineInBuildingsPanel;
    TutorialHelper.FocusOnBuildingInBuildingStoreOfType(panel, DictionaryInfo.BuildingType.Metal);
    TutorialManager.Instance.PanelOpened += FocusOnBuildForResourcesBtn;
  }

  /// <summary>
  /// Ставит фокус на кнопке построить за ресурсы
  /// </summary>
  private void FocusOnBuildForResourcesBtn(DynamicControl panel) {
    TutorialManager.Instance.PanelOpened -= FocusOnBuildForResourcesBtn;
    // The panel data supplies the city, building and placement ids used by the build request and
    // by the later building lookup.
    _data = panel.Data;
    TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.UpdateFakeAction(BuildMine);
    TutorialHelper.FocusOnBuildForResourcesButton(panel);
  }

  /// <summary>
  /// Тута строим шахту
  /// </summary>
  private void BuildMine() {
    TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.UpdateFakeAction(null);
    // The shaded screen is shown even when there is no panel data, so in that case the chain stops
    // on a shaded screen with no further handler.
    TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
    if (_data != null) {
      Core.Server.Building.Build(_data.CityId, _data.Get<DictionaryInfo.Building>("building").Id, _data.PlacementId, 1,
                            ObtainType.Default);
      // The next queue change after the request is taken as the server confirming the new mine.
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
  /// Ставит фокус на кнопку быстрого завершения строительства
  /// </summary>
  private void ShowFreeBuildingBoostDialog(DynamicControl panel) {
    TutorialManager.Instance.PanelOpened -= ShowFreeBuildingBoostDialog;
    // Subscribed before focusing so the queue change from the free boost reaches the reward steps.
    TutorialManager.Instance.BuildQueueChanged += FocusOnQuestButton;
    TutorialHelper.FocusOnFreeBoostButtonInBuildingProgressBlock(panel);
  }

  /// <summary>
  /// Ставит фокус на кнопку с заданиями
  /// </summary>
  private void FocusOnQuestButton(UpdateTypes type, int cityId, System.Collections.Generic.List<int> list) {
    TutorialManager.Instance.BuildQueueChanged -= FocusOnQuestButton;
    TutorialHelper.FocusOnQuestButton();
    TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
  }

  /// <summary>
  /// Ставит фокус на кнопку получения награды
  /// </summary>
  private void FocusOnTakeRewardButton(DynamicControl panel) {
    TutorialManager.Instance.PanelOpened -= FocusOnTakeRewardButton;
    // Tapping the reward button finishes the stage; the action clears itself first so Finish runs
    // once.
    TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(
      delegate {
        TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);
        Finish();
      });
    TutorialHelper.FocusOnTakeRewardButton(panel, QuestId);
  }
  #endregion
}
