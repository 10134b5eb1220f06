/// <summary>
/// Hosts RateUsContent in a 570-wide compact dialog whose caption hides its close button. The
/// content sits on a world background between spacers of 11 and 12, and _content keeps a reference
/// to it.
/// </summary>
public class RateUsDialog : CompactDialog
{
	private RateUsContent _content;

	public RateUsDialog() : base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this._compactSize.X = 570;
		// With the close button hidden, the content's rate buttons are the way out; both call
		// PanelManager.Back.
		this.AddCompactControl(this.AddChild(new DialogCaptionControl(Language.Message.Connected_Win_Name_RateGame, "DialogCaption", 570)
		{
			CloseButtonVisible = false
		}));
		WorldBackgroundControl worldBackgroundControl = this.AddChild<WorldBackgroundControl>();
		this.AddCompactControl(worldBackgroundControl.AddChild(new VBorderSpacingControl(11)));
		this.AddCompactControl(worldBackgroundControl.AddChild(this._content = new RateUsContent()));
		this.AddCompactControl(worldBackgroundControl.AddChild(new VBottomBorderSpacingControl(12)));
	}
}
