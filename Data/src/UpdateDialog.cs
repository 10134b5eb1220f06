/*
 * Update prompt dialog with the same layout as the maintenance dialog, holding UpdateContent. It
 * sets the static IsOpened flag when its controls are created.
 */
using EZData;

public class UpdateDialog : CompactDialog {
	/// <summary>
	/// Set to true by UpdateContent.NoClick when the user declines the update.
	/// </summary>
	public static bool IsNotUpdateClicked;

	#region Constructors

	public UpdateDialog()
		: base("EmptyDialogWithShading") {
	}

	#endregion

	/// <summary>
	/// True from CreateControls until UpdateContent's update or decline button clears it.
	/// </summary>
	public static bool IsOpened = false;

	protected override void CreateControls() {
		base.CreateControls();
		IsOpened = true;
		_compactSize.X = 566;

		var head = new DialogCaptionControl(LanguageDefaults.Update.Caption, null, 570);
		AddCompactControl(AddChild(head));
		head.CloseButtonVisible = false;

		var background = AddChild(new AlertBackgroundControl(19));
		AddCompactControl(background.AddChild(new UpdateContent()));
		AddCompactControl(background.AddChild(new VBorderSpacingControl(13)));
		
		AddCompactControl(background.AddChild(new VBottomBorderSpacingControl(12)));
	}
}
