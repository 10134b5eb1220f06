using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Туториал по строительству портового города карьера.
/// </summary>
public class BuildQuarryTutorialStage : TutorialStage {
  #region Переменные
  /// <summary>
  /// Данные по выбранному владением
  /// </summary>
  private PanelData _data;
  #endregion
  #region Конструктор
  public BuildQuarryTutorialStage() {
  }
  #endregion
  #region Свойства
  /// <summary>
  /// Id выполняемого задания
  /// </summary>
  public override int QuestId {
    get { return 3; }
  }

  /// <summary>
  /// Статус прогресса выполняемого задания
  /// </summary>
  public override bool IsTaskInProgress {
    get {
      // Any non-empty build queue counts as progress, not only a queued quarry.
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
      FocusOnBuildQuarryQuest(PanelManager.Instance.ActivePanel);
    }
    else {
      TutorialHelper.FocusOnQuestButton();
      TutorialManager.Instance.PanelOpened += FocusOnBuildQuarryQuest;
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
    TutorialHelper.FocusOnBuildingFreeBoostInProgressWidget(DictionaryInfo.BuildingType.Stone);
    TutorialManager.Instance.BuildQueueChanged += FocusOnQuestButton;
  }

  /// <summary>
  /// Ставит фокус на задание постройки карьера
  /// </summary>
  private void FocusOnBuildQuarryQuest(DynamicControl panel) {
    TutorialManager.Instance.PanelOpened -= FocusOnBuildQuarryQuest;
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
    TutorialManager.Instance.PanelOpened += FocusOnQuarryInBuildingsPanel;
  }

  /// <summary>
  /// Ставит фокус на карьере в панели постройки зданий
  /// </summary>
  private void FocusOnQuarryInBuildingsPanel(DynamicControl panel) {
    TutorialManager.Instance.PanelOpened -= FocusOnQuarryInBuildingsPanel;
    TutorialHelper.FocusOnBuildingInBuildingStoreOfType(panel, DictionaryInfo.BuildingType.Stone);
    TutorialManager.Instance.PanelOpened += FocusOnBuildForResourcesBtn;
  }

  /// <summary>
  /// Ставит фокус на кнопке построить за ресурсы
  /// </summary>
  private void FocusOnBuildForResourcesBtn(DynamicControl panel) {
    TutorialManager.Instance.PanelOpened -= FocusOnBuildForResourcesBtn;
    // Kept for the build request and for finding the new building by placement id after the queue
    // changes.
    _data = panel.Data;
    TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.UpdateFakeAction(BuildQuarry);
    TutorialHelper.FocusOnBuildForResourcesButton(panel);
  }

  /// <summary>
  /// Тута строим карьер
  /// </summary>
  private void BuildQuarry() {
    // Cleared first so a repeated tap on the spot cannot send the build request again.
    TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.UpdateFakeAction(null);
    TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
    if (_data != null) {
      Core.Server.Building.Build(_data.CityId, _data.Get<DictionaryInfo.Building>("building").Id, _data.PlacementId, 1,
                            ObtainType.Default);
      // The next queue change after the request is taken as the server confirming the new quarry.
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
    // The action clears itself before Finish so a repeated tap does not finish the stage twice.
    TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(
      delegate {
        TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);
        Finish();
      });
    TutorialHelper.FocusOnTakeRewardButton(panel, QuestId);
  }
  #endregion
}
