/*
 * Builds a compact dialog 570 wide with the WhatsThis caption. It holds the explanation block for
 * the substate from panel data, followed by an 11-unit spacer.
 */
using UnityEngine;

internal class AllianceMarketWhatThisPanel : CompactDialog
{
  public AllianceMarketWhatThisPanel() : base("EmptyDialogWithShading")
  {
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this._compactSize.X = 570;
    this.AddCompactControl(this.AddChild(new DialogCaptionControl(Language.ClanStore_Dialog.WhatsThis, null, 570)));
    DynamicControl child = this.AddChild(new ModalBackground());
    this.AddCompactControl(child.AddChild(new AllianceMarketWhatThisBlock(this.Data.Get<int>("substate"))));
    this.AddCompactControl(child.AddChild(new VBorderSpacingControl(11)));
  }
}
