/// <summary>
/// Captioned panel, titled with the marches tab name, that shows march details for the entry stored
/// under "march" in its data, framed by border spacers inside a background.
/// </summary>
public class CommandCenterMarchDetailPanel : CaptionPanel
{
	public CommandCenterMarchDetailPanel() : base()
	{

	}

	protected override void CreateControls()
	{
		base.CreateControls();

		Caption = Language.CommandCenter_Dialog.Tab_Marches;

		DynamicControl container = AddChild(new BackgroundControl(10));

		container.AddChild(new VBorderSpacingControl(11));
		container.AddChild(new CommandCenterMarchDetails(Data.Get<Data.MarchBaseData>("march")));
		container.AddChild(new VBottomBorderSpacingControl(12));
	}
}
