/// <summary>
/// The mail tab for writing to another player, showing a background with the message list above an
/// input field. From construction on, it listens for the mail manager's bookmark selection and adds
/// the selected position as a mark in the input. The add-mark button opens the bookmarks panel.
/// Non-empty text is sent to the statistic's user id with string.Empty as the middle argument.
/// Clean detaches the manager handler and the input handlers.
/// </summary>
class EnemyPlayerMailControl : DynamicControl
{
    public Data.UserStatistic UserStatistic;
    private MailInputFieldControl _input;

    public EnemyPlayerMailControl(Data.UserStatistic userStatistic)
        : base("EmptyControlWithBackground")
    {
        UserStatistic = userStatistic;
        Core.Game.MailManager.BookmarkSelected += BookmarkSelectedHandler;
    }

    public override void Clean()
    {
        if (_input != null)
        {
            _input.AddMarkClicked -= AddMarkKlickedHandler;
            _input.Clicked -= SendMessageHandler;
        }
        Core.Game.MailManager.BookmarkSelected -= BookmarkSelectedHandler;
        base.Clean();
    }

    private void BookmarkSelectedHandler(Point bookmarkPosition)
    {
        _input.AddMark(bookmarkPosition);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleWidth = IsFlexibleHeight = true;
        AddChild<MailBackgroundControl>().AddChild<EnemyMailMessageList>();
        _input = AddChild<MailInputFieldControl>();
        _input.AddMarkClicked += AddMarkKlickedHandler;
        _input.Clicked += SendMessageHandler;
    }

    private void SendMessageHandler(string v)
    {
        if (string.IsNullOrEmpty(v))
            return;
        Core.Server.Mail.SendMessage(UserStatistic.User.Id, string.Empty, v);
    }

    private void AddMarkKlickedHandler()
    {
        PanelManager.OpenBookmarksPanel(true);
    }
}
