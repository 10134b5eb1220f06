using static Language;

/// <summary>
/// "Show more" row for mail lists: the clan lists' row with the mail's button text.
/// </summary>
public class MailLoadMore : AllianceLoadMoreControl
{
	protected override void CreateControls()
	{
		base.CreateControls();
		ShowMoreText = Mail_Dialog.ShowFullList;
	}
}
