/// <summary>
/// Captioned panel for the skin change screen; CreateControls sets the localized title and adds one
/// ChangeSkinContent.
/// </summary>
public class ChangeSkinPanel : CaptionPanel
{
  #region methods
  public ChangeSkinPanel()
  { }

  protected override void CreateControls()
  {
    base.CreateControls();
    Caption = Language.PalaceWarrior_ChangeHeroAppearance_Screen.Win_Name;
    AddChild(new ChangeSkinContent());
  }
  #endregion
}
