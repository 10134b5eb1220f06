/*
 * Shows one private conversation: the message history plus an input field for sending text and
 * inserting map bookmarks.
 */
using Data;
using Braredex.Vikings.Server.API;

public class PrivateMailDialog : MailDialog
{
    private MailInputFieldControl _input;

    public PrivateMailDialog()
        : base("EmptyControl")
    {
    }

    private DialogMailData Mail { get { return MailData as DialogMailData; } }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Records in the mail manager which private dialog is open, so list items can mark updates
        // to it as read. Clean resets the key to -1 after base.Clean.
        var manager = Core.Game.MailManager;
        manager.OpenedDialogGroup = MailGroup.Private;
        manager.OpenedDialogKey = Mail.Key;

        AddChild(new PrivateMailMessageList());
        _input = AddChild<MailInputFieldControl>();
        _input.AddMarkClicked += AddMarkClickedHandler;
        _input.Clicked += SendMessageHandler;

        Core.Game.MailManager.BookmarkSelected += BookmarkSelectedHandler;
    }

    public override void Clean()
    {
        if (_input != null)
        {
            _input.AddMarkClicked -= AddMarkClickedHandler;
            _input.Clicked -= SendMessageHandler;
        }

        Core.Game.MailManager.BookmarkSelected -= BookmarkSelectedHandler;

        base.Clean();

        var manager = Core.Game.MailManager;
        manager.OpenedDialogGroup = MailGroup.Private;
        manager.OpenedDialogKey = -1;
    }

    public override void UpdateMail()
    {
        PanelCaption = DataHelper.GetUserName(MailData.User);
    }

    private void SendMessageHandler(string msg)
    {
        // Empty or null text is never sent. Otherwise the message goes to the other user with an
        // empty second argument.
        if (string.IsNullOrEmpty(msg))
        {
            return;
        }
        
        var user = Mail.User.Id;
        var message = msg;
        Core.Server.Mail.SendMessage(user, string.Empty, message);
    }

    /// <summary>
    /// The keyboard is hidden before the bookmarks panel opens. The chosen bookmark comes back
    /// through BookmarkSelected and is inserted into the input.
    /// </summary>
    private void AddMarkClickedHandler()
    {
        KeyboardWrapper.Instance.Hide();
        PanelManager.OpenBookmarksPanel(true, false);
    }

    private void BookmarkSelectedHandler(Point bookmarkPosition)
    {
        _input.AddMark(bookmarkPosition);
    }
}
