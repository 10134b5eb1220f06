/// <summary>
/// Reuses the contact comment dialog, but labels the save button Block, passes the comment to
/// Core.Server.BlackList.AddBlackuser, then closes the dialog and resets its fields.
/// </summary>
public class AddBlacklistUserCommentControl : AddContactUserCommentControl
{
    public AddBlacklistUserCommentControl()
	{
	}

	public override void SaveClick()
	{
		Data.UserData userData = Data.Get<Data.UserData>("user");
		Core.Server.BlackList.AddBlackuser(userData.Id, DataHelper.GetUserName(userData), CommentText, userData.Photo);
		
		CancelClick();
		UpdateControls();
	}

	protected override string GetSaveButtonText()
	{
		return Language.Common.Block;
	}
}
