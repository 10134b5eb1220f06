using Braredex.Vikings;

public class MainMenuPanel : CaptionPanel
{
	private Scroll _scroll;

	public MainMenuPanel()
	{
	}

	/// <summary>
	/// Main menu: the menu block sits in a scroll with 14 units of top spacing and a 12-unit bottom
	/// border.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		this.Caption = Language.BottomPanel.Menu;
		DynamicControl dynamicControl = base.AddChild(new BackgroundControl(), -1);
		dynamicControl.AddChild(new SpacingControl(0, 14), -1);
		DynamicControl dynamicControl2 = dynamicControl.AddChild(new Scroll(), -1);
		dynamicControl2.AddChild(new MainMenuBlock(), -1);
		dynamicControl.AddChild(new VBottomBorderSpacingControl(12), -1);
	}
}
