using System;
using UnityEngine;

/// <summary>
/// Экран туториала с подсвеченным объектом под выделенной областью
/// </summary>
public class ObjectSelectionTutorialScreen : ITutorialScreen {
  #region Переменные
  /// <summary>
  /// Позиция закрытой области
  /// </summary>
  private Vector4 _position;
  /// <summary>
  /// Угол поворота оранжевой стрелочки
  /// </summary>
  private Vector3 _arrowDirection;
  /// <summary>
  /// Фейковое действие при касании на подсвеченном объекте 
  /// </summary>
  private Action _fakeAction;
  /// <summary>
  /// Дополнительное действие при касании под подсвеченным объектом
  /// </summary>
  private Action _additionalAction;
  /// <summary>
  /// Подсвечиваемый объект
  /// </summary>
  private GameObject _targetObject;
  /// <summary>
  /// Свойство отображения оранжевой стрелочки
  /// </summary>
  private bool _arrowVisible;
  /// <summary>
  /// Свойство отображения рамки с анимацией
  /// </summary>
  private bool _rectAnimVisible;
  /// <summary>
  /// Свойство отображения круга с анимацией
  /// </summary>
  private bool _roundAnimVisible;
  /// <summary>
  /// Свойство отображения подсвечиваемой рамки 
  /// </summary>
  private bool _spotVisible;
  /// <summary>
  /// Свойство отображения закрывающей области
  /// </summary>
  private bool _blockerVisible;
  #endregion
  #region Конструктор
  /// <summary>
  /// Конструктор
  /// </summary>
  public ObjectSelectionTutorialScreen(bool isArrow, bool isRect, bool isRound, bool isSpot, bool isBlocked) {
    _arrowVisible = isArrow;
    _rectAnimVisible = isRect;
    _roundAnimVisible = isRound;
    _spotVisible = isSpot;
    _blockerVisible = isBlocked;
    _fakeAction = null;
    _additionalAction = null;
    _targetObject = null;
    _position = Vector4.zero;
    // Infinity marks "no forced direction"; its squared magnitude stays infinite, which Show tests
    // to fall back to automatic arrow placement.
    _arrowDirection = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
  }
  #endregion
  #region Методы
  /// <summary>
  /// Обновляет позицию для подсвечиваемого объекта
  /// </summary>
  public void UpdatePosition(Vector4 pos) {
    _position = pos;
  }

  /// <summary>
  /// Задает принудительный поворот стрелочки
  /// </summary>
  public void ForceArrowRotation(Vector3 angles) {
    _arrowDirection = angles;
  }

  /// <summary>
  /// Обновляет фейковое действие при касании на подсвеченном объекте
  /// </summary>
  public void UpdateFakeAction(Action action) {
    _fakeAction = action;
  }

  /// <summary>
  /// Обновляет дополнительное действие при касании под подсвеченным объектом
  /// </summary>
  public void UpdateAdditionalAction(Action action) {
    _additionalAction = action;
  }

  /// <summary>
  /// Обновляет игровой объект для подсвечиваемой области
  /// </summary>
  public void UpdateTargetGameObject(GameObject target) {
    _targetObject = target;
  }

  /// <summary>
  /// Показывает экран
  /// </summary>
  public void Show() {
    Ngui.gui.InputBlockerPanel.IsActive = true;
    // The position is set before the spot, arrow and effect updates, which place themselves from
    // it.
    Ngui.gui.InputBlockerPanel.SetPosition(_position);
    if (_spotVisible) {
      Ngui.gui.InputBlockerPanel.UpdateSpotPosition();
    }
    // A forced rotation such as (0, 0, 180) is used as given; only the infinity marker selects
    // automatic placement.
    if (float.IsPositiveInfinity(_arrowDirection.sqrMagnitude)) {
      Ngui.gui.InputBlockerPanel.UpdateArrowPosition();
    }
    else {
      Ngui.gui.InputBlockerPanel.UpdateArrowPosition(_arrowDirection);
    }
    Ngui.gui.InputBlockerPanel.UpdateAnimationEffectPosition();
    Ngui.gui.InputBlockerPanel.TargetObject = _targetObject;
    Ngui.gui.InputBlockerPanel.AdditionalAction = _additionalAction;
    Ngui.gui.InputBlockerPanel.FakeAction = _fakeAction;
    Ngui.gui.InputBlockerPanel.SpotVisible = _spotVisible;
    Ngui.gui.InputBlockerPanel.ArrowVisible = _arrowVisible;
    Ngui.gui.InputBlockerPanel.RectEffectVisible = _rectAnimVisible;
    Ngui.gui.InputBlockerPanel.BlockerVisible = _blockerVisible;
    Ngui.gui.InputBlockerPanel.RoundEffectVisible = _roundAnimVisible;
    // An object selection screen always hides the dialog and its shading.
    Ngui.gui.InputBlockerPanel.DialogShadingVisible = false;
    Ngui.gui.InputBlockerPanel.TutorialDialogVisible = false;
  }
  #endregion
}
