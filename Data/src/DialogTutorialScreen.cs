using System;

/// <summary>
/// Экран туториала с диалоговым окном для продолжения
/// </summary>
public class DialogTutorialScreen : ITutorialScreen {
  #region Переменные
  /// <summary>
  /// Действие, которое вызывается при нажатии на кнопку продолжить
  /// </summary>
  private Action _dialogContinueAction;
  /// <summary>
  /// Диалоговое сообщение
  /// </summary>
  private string _description;
  /// <summary>
  /// Надпись на кнопке
  /// </summary>
  private string _btnCaption;
  #endregion
  #region Конструктор
  /// <summary>
  /// Конструктор
  /// </summary>
  public DialogTutorialScreen() {
    _dialogContinueAction = null;
    _description = string.Empty;
    _btnCaption = string.Empty;
  }
  #endregion
  #region Методы
  /// <summary>
  /// Обновляет тексты для окна
  /// </summary>
  public void UpdateCaptions(string description, string btnCaption) {
    _description = description;
    _btnCaption = btnCaption;
  }
  
  /// <summary>
  /// Обновляет действие, вызывающее при нажатии на кнопку продолжить
  /// </summary>
  public void UpdateContinueAction(Action action) {
    _dialogContinueAction = action;
  }

  /// <summary>
  /// Обновляет данные для окна
  /// </summary>
  public void Update(string description, string btnCaption, Action action) {
    UpdateCaptions(description, btnCaption);
    UpdateContinueAction(action);
  }

  /// <summary>
  /// Показывает окно на экране
  /// </summary>
  public void Show() {
    // The dialog hides every spot, arrow and effect and only shows shading and the text box.
    Ngui.gui.InputBlockerPanel.IsActive = true;
	Ngui.gui.InputBlockerPanel.SpotVisible = false;
	Ngui.gui.InputBlockerPanel.ArrowVisible = false;
    Ngui.gui.InputBlockerPanel.RectEffectVisible = false;
	Ngui.gui.InputBlockerPanel.BlockerVisible = false;
    Ngui.gui.InputBlockerPanel.RoundEffectVisible = false;
	Ngui.gui.InputBlockerPanel.DialogShadingVisible = true;
    Ngui.gui.InputBlockerPanel.DialogContinueAction = _dialogContinueAction;
    Ngui.gui.InputBlockerPanel.AnimateText(_description);
    Ngui.gui.InputBlockerPanel.ContinueCaption = _btnCaption;
    Ngui.gui.InputBlockerPanel.TutorialDialogVisible = true;
    // Any pending finalize from an earlier dialog is stopped first, so one delay of 1.2 seconds
    // always counts from the latest Show.
    Helper.StopWait("DialogTutorialScreen.FinalizeDialog");
    Helper.Wait(1.2f, FinalizeDialog, "DialogTutorialScreen.FinalizeDialog");
  }

  private void FinalizeDialog() {
    // The dialog may be hidden by another screen before the delay ends; the button is only made
    // fully opaque while the dialog is still shown.
    if (Ngui.gui.InputBlockerPanel.TutorialDialogVisible && Ngui.gui.InputBlockerPanel.NextButtonGameObject != null) {
      UIWidget nextButtonWidget = Ngui.gui.InputBlockerPanel.NextButtonGameObject.GetComponent<UIWidget>();
      if (nextButtonWidget != null) {
        nextButtonWidget.alpha = 1f;
      }
    }
  }
  #endregion
}
