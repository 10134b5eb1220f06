/*
 * Builds the main menu panel: a captioned background with a 14-pixel top spacer, a scroll holding
 * the MainMenuBlock and a 12-pixel bottom spacer.
 */
using Braredex.Vikings;

public class MainMenuPanel : CaptionPanel
{
	private Scroll _scroll;

	public MainMenuPanel()
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this.Caption = Language.BottomPanel.Menu;
		DynamicControl background = base.AddChild(new BackgroundControl(), -1);
		background.AddChild(new SpacingControl(0, 14), -1);
		DynamicControl scroll = background.AddChild(new Scroll(), -1);
		scroll.AddChild(new MainMenuBlock(), -1);
		background.AddChild(new VBottomBorderSpacingControl(12), -1);
	}
}
