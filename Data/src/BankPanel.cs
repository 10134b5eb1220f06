/// <summary>
/// Bank panel holding the localized bank caption and one content child.
/// </summary>
public class BankPanel : CaptionPanel {

	protected override void CreateControls() {
		base.CreateControls();
		Caption = Language.Common.Bank;
		AddChild<BankPanelContent>();
	}
}
