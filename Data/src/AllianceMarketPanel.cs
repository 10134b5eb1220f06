/*
 * Captioned panel titled as the store that hosts the market content control.
 */
using UnityEngine;

public class AllianceMarketPanel : CaptionPanel
{
  public AllianceMarketPanel()
  {
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this.Caption = Language.ClanStore_Dialog.Store;
    this.AddChild(new AllianceMarketContent());
  }
}
