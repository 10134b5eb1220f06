/// <summary>
/// Captioned panel that titles itself with the clan purchase history text and hosts one
/// AllianceMarketHistoryContent.
/// </summary>
public class AllianceMarketHistoryPanel : CaptionPanel
{
  protected override void CreateControls()
  {
    base.CreateControls();
    this.Caption = Language.ClanStore_Dialog.ClanPurchaseHistory;
    this.AddChild(new AllianceMarketHistoryContent(), -1);
  }
}
