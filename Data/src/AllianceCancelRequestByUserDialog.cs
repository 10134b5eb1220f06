/// <summary>
/// A fixed 568x588 dialog on the shaded empty dialog prefab. It shows a caption from the panel
/// data's "caption" entry, with no close button, above the cancel-request content.
/// </summary>
public class AllianceCancelRequestByUserDialog : DynamicDialog
{
	public override Point PreferableSize
	{
		get
		{
			return new Point(568, 588, 0);
		}
	}

	public AllianceCancelRequestByUserDialog()
		: base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		DialogCaptionControl child = new DialogCaptionControl(null, null, 570)
		{
			Text = Data.Get<string>("caption"),
			CloseButtonVisible = false
		};
		AddChild(child);
		AddChild(new AllianceCancelRequestByUserDialogContent());
	}
}
