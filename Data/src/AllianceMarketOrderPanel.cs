/*
 * Sets the compact width to 570 and captions the dialog as procurement when the panel data subtype
 * is 1, otherwise as an item purchase. It then places the order block, given that subtype, on a
 * modal background between 20 and 30 spacers.
 */
using UnityEngine;

internal class AllianceMarketOrderPanel : CompactDialog
{
  public AllianceMarketOrderPanel() : base("EmptyDialogWithShading")
  {
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this._compactSize.X = 570;
    this.AddCompactControl(this.AddChild(new DialogCaptionControl(this.Data.Get<int>("subtype") == 1 ? Language.ClanStore_Dialog.Procurement : Language.ClanStore_Dialog.PurchaseItem, null, 570)));
    DynamicControl child = this.AddChild(new ModalBackground());
    this.AddCompactControl(child.AddChild(new VBorderSpacingControl(20)));
    this.AddCompactControl(child.AddChild(new AllianceMarketOrderBlock(this.Data.Get<int>("subtype"))));
    this.AddCompactControl(child.AddChild(new VBorderSpacingControl(30)));
  }
}
