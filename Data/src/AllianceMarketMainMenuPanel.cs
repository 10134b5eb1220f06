/// <summary>
/// Captioned clan store panel that hosts the main menu content with its background enabled.
/// </summary>
public class AllianceMarketMainMenuPanel : CaptionPanel
{
  protected override void CreateControls()
  {
    base.CreateControls();
    this.Caption = Language.ClanStore_Dialog.ClanStore;
    this.AddChild(new AllianceMarketMainMenuPanelContent(true), -1);
  }
}
