/// <summary>
/// Captioned panel for hero bonuses; CreateControls sets the localized title after base setup and
/// adds a single HeroCharacteristicsContent.
/// </summary>
public class HeroCharacteristicsPanel : CaptionPanel
{
  #region --- fields ---
  #endregion

  #region --- methods ---
  #region constructor

  public HeroCharacteristicsPanel()
  {
  }
  #endregion // constructor

  protected override void CreateControls()
  {
    base.CreateControls();
    Caption = Language.PalaceWarrior_HeroBonuses_Screen.Win_Name;
    AddChild(new HeroCharacteristicsContent());
  }
  #endregion
}
