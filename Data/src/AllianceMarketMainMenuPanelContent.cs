/*
 * Builds the clan store main menu: an info block followed by a scroll of three menu blocks, each
 * of which opens another panel when selected. The numeric ids 16, 17 and 18 are both handed to
 * each AllianceMarketMenuBlockControl and matched in BlockSelectedHandler, so the two lists must
 * stay in step. Clean removes the alliance change subscription that CreateControls adds.
 */
using System.Collections.Generic;

public class AllianceMarketMainMenuPanelContent : DynamicControl
{
  private Scroll _scroll;

  /// <summary>
  /// With useBackground false, the base receives a null layout name instead of the background
  /// control.
  /// </summary>
  public AllianceMarketMainMenuPanelContent(bool useBackground)
    : base(useBackground ? "EmptyControlWithBackground" : null)
  {
  }

  public override void Clean()
  {
    Core.Game.AllianceManager.AllianceChanged -= new ParameterHandler<UpdateTypes>(this.AllianceChangedHandler);
    base.Clean();
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this.IsFlexibleWidth = true;
    this.IsFlexibleHeight = true;
    this.AddChild(new VBorderSpacingControl(16), -1);
    this.AddChild(new AllianceMarketMainMenuInfoBlock(), -1);
    this._scroll = this.AddChild<Scroll>();
    List<int> intList = new List<int>()
    {
      16,
      17,
      18
    };
    for (int index = 0; index < intList.Count; ++index)
    {
      AllianceMarketMenuBlockControl control = new AllianceMarketMenuBlockControl(intList[index], 0, "AlliancePanel/AllianceMenuBlockControl");
      this._scroll.AddChild(new VBorderSpacingControl(5), -1);
      control.Selected += new ParameterHandler<int>(this.BlockSelectedHandler);
      this._scroll.AddChild(control, -1);
    }
    Core.Game.AllianceManager.AllianceChanged += new ParameterHandler<UpdateTypes>(this.AllianceChangedHandler);
    this.Update();
  }

  private void AllianceChangedHandler(UpdateTypes v)
  {
    if (v != UpdateTypes.Remove)
      return;
    // A Remove alliance update closes all panels; other update types are ignored.
    PanelManager.CloseAll();
  }

  private void BlockSelectedHandler(int type)
  {
    switch (type)
    {
      case 16:
        PanelManager.Instance.OpenPanel(typeof (AllianceMarketPanel), new PanelData(), -1f);
        break;
      case 17:
        PanelManager.Instance.OpenPanel(typeof (AllianceCatalogPanel), new PanelData(), -1f);
        break;
      case 18:
        PanelManager.Instance.OpenPanel(typeof (AllianceMarketHistoryPanel), new PanelData(), -1f);
        break;
    }
  }
}
