/*
 * Maintenance dialog with a compact width of 566. It has a caption with its close button hidden
 * and a background containing MaintenanceContent followed by two spacing controls. Controls are
 * added in top-to-bottom order.
 */
using EZData;

public class MaintenanceDialog : CompactDialog {
	#region Constructors

	public MaintenanceDialog()
		: base("EmptyDialogWithShading") {
	}

	#endregion

	protected override void CreateControls() {
		base.CreateControls();
		_compactSize.X = 566;

		var head = new DialogCaptionControl(LanguageDefaults.Maintenance.Caption, null, 570);
		AddCompactControl(AddChild(head));
		head.CloseButtonVisible = false;

		var background = AddChild(new AlertBackgroundControl(19));
		AddCompactControl(background.AddChild(new MaintenanceContent()));
		AddCompactControl(background.AddChild(new VBorderSpacingControl(13)));
		
		AddCompactControl(background.AddChild(new VBottomBorderSpacingControl(12)));
	}
}
