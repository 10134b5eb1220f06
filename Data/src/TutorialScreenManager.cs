/*
 * Holds one shared instance of each tutorial screen setup and decides which one is drawn on the
 * input blocker panel. Show records the requested screen as active but draws it only when no
 * forced screen is set. ForceShow draws a screen that stays up until UnlockForceScreen, which then
 * redraws the last active screen. ClearActiveScreens drops both references and rebuilds every
 * screen, discarding the actions, targets and texts set on them.
 */
using UnityEngine;

/// <summary>
/// Статический менеджер для контроля всеми экранами
/// </summary>
public static class TutorialScreenManager {
  #region Переменные
  /// <summary>
  /// Активный экран в данный момент
  /// </summary>
  private static ITutorialScreen ActiveScreen;
  /// <summary>
  /// Принудительно показанный экран, который не может быть переключен
  /// </summary>
  private static ITutorialScreen ForcedScreen;
  public static ObjectSelectionTutorialScreen SpotRectBorderScreen;
  public static ObjectSelectionTutorialScreen SpotRectBorderForceArrowDirectionScreen;
  public static ObjectSelectionTutorialScreen SpotRoundBorderScreen;
  public static ObjectSelectionTutorialScreen NewHeroLevelScreen;
  public static ObjectSelectionTutorialScreen SpotUnborderedScreen;
  public static SolidTutorialScreen ShadedTutorialScreen;
  public static SolidTutorialScreen TransparentSolidBlockedScreen;
  public static SolidTutorialScreen EmptyTutorialScreen;
  public static ObjectSelectionTutorialScreen TransparentObjectBlockedScreen;
  public static ObjectSelectionTutorialScreen TransparentObjectBlockedWithArrowScreen;
  public static ObjectSelectionTutorialScreen AdvisorUnborderedScreen;
  public static DialogTutorialScreen DialogTutorialScreen;
  #endregion
  #region Конструктор
  /// <summary>
  /// Конструктор
  /// </summary>
  static TutorialScreenManager() {
    CreateScreens();
  }
  #endregion
  #region Методы
  /// <summary>
  /// Создает все возможные экраны
  /// </summary>
  private static void CreateScreens() {
    // Constructor flags are, in order, arrow, rect animation, round animation, spot and blocker,
    // so this screen shows everything except the round effect.
    SpotRectBorderScreen = new ObjectSelectionTutorialScreen(true, true, false, true, true);
    SpotRectBorderForceArrowDirectionScreen = new ObjectSelectionTutorialScreen(true, true, false, true, true);
    // A 180 degree turn about Z replaces the default arrow placement, because Show uses forced
    // angles whenever they are not infinite.
    SpotRectBorderForceArrowDirectionScreen.ForceArrowRotation(new Vector3(0f, 0f, 180f));
    SpotRoundBorderScreen = new ObjectSelectionTutorialScreen(true, false, true, true, true);
    SpotUnborderedScreen = new ObjectSelectionTutorialScreen(true, false, false, true, true);
    NewHeroLevelScreen = new ObjectSelectionTutorialScreen(true, true, false, true, true);
    // Blocks input over the whole screen without shading it.
    TransparentSolidBlockedScreen = new SolidTutorialScreen(false, true);
    TransparentObjectBlockedScreen = new ObjectSelectionTutorialScreen(false, false, false, false, true);
    TransparentObjectBlockedWithArrowScreen = new ObjectSelectionTutorialScreen(true, true, false, false, true);
    AdvisorUnborderedScreen = new ObjectSelectionTutorialScreen(true, false, false, false, false);
    ShadedTutorialScreen = new SolidTutorialScreen(true, false);
    EmptyTutorialScreen = new SolidTutorialScreen(false, false);
    DialogTutorialScreen = new DialogTutorialScreen();
  }

  /// <summary>
  /// Устанавливает в качетсве активного экрана
  /// </summary>
  public static void Show(ITutorialScreen screen) {
    // Recorded even while a forced screen is up, so UnlockForceScreen can restore it later.
    ActiveScreen = screen;
    if (ForcedScreen == null) {
      screen.Show();
    }
  }

  /// <summary>
  /// Вызывает принудительно экран
  /// </summary>
  public static void ForceShow(ITutorialScreen screen) {
    ForcedScreen = screen;
    screen.Show();
  }

  /// <summary>
  /// Снимает принудительный экран и показывает активный
  /// </summary>
  public static void UnlockForceScreen() {
    // With no forced screen, nothing is redrawn.
    if (ForcedScreen == null) {
      return;
    }
    ForcedScreen = null;
    if (ActiveScreen != null) {
      ActiveScreen.Show();
    }
  }

  /// <summary>
  /// Очищает состояния экранов
  /// </summary>
  public static void ClearActiveScreens() {
    ActiveScreen = null;
    ForcedScreen = null;
    // New instances replace the public fields, so references held elsewhere keep the old objects.
    CreateScreens();
  }
  #endregion
}
