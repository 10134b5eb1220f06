/// <summary>
/// Экран туториала с полностью закрытой или полностью открытой областью
/// </summary>
public class SolidTutorialScreen : ITutorialScreen {
  #region Переменные
  /// <summary>
  /// Есть ли затенение в экране
  /// </summary>
  private bool _shadingVisible;
  /// <summary>
  /// Есть ли экран с заблокированной областью экрана
  /// </summary>
  private bool _blockerVisible;
  #endregion
  #region Конструктор
  /// <summary>
  /// Конструктор
  /// </summary>
  public SolidTutorialScreen(bool isShaded, bool isBlocked) {
    _shadingVisible = isShaded;
    _blockerVisible = isBlocked;
  }
  #endregion
  #region Методы
  /// <summary>
  /// Показывает экран
  /// </summary>
  public void Show() {
    // With neither shading nor blocker the whole input blocker panel is turned off and all input
    // reaches the game.
    if (!_shadingVisible && !_blockerVisible) {
      Ngui.gui.InputBlockerPanel.IsActive = false;
    }
    else {
      Ngui.gui.InputBlockerPanel.IsActive = true;
    }
    Ngui.gui.InputBlockerPanel.ArrowVisible = false;
    Ngui.gui.InputBlockerPanel.RectEffectVisible = false;
    if (_blockerVisible) {
      // A blocked screen sets the position to (1, 1, 0, 0) before turning the blocker on.
      Ngui.gui.InputBlockerPanel.SetPosition(new UnityEngine.Vector4(1f, 1f, 0f, 0f));
    }
    Ngui.gui.InputBlockerPanel.BlockerVisible = _blockerVisible;
    Ngui.gui.InputBlockerPanel.RoundEffectVisible = false;
    Ngui.gui.InputBlockerPanel.DialogShadingVisible = _shadingVisible;
    Ngui.gui.InputBlockerPanel.SpotVisible = false;
    Ngui.gui.InputBlockerPanel.TutorialDialogVisible = false;
    // Target and all actions are cleared so handlers left by an earlier screen cannot fire under
    // this one.
    Ngui.gui.InputBlockerPanel.TargetObject = null;
    Ngui.gui.InputBlockerPanel.FakeAction = null;
    Ngui.gui.InputBlockerPanel.AdditionalAction = null;
    Ngui.gui.InputBlockerPanel.DialogContinueAction = null;
  }
  #endregion
}
