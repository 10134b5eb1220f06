/// <summary>
/// Paged, bottom-to-top list of the mail dialog with the "user" statistic's player. The first
/// request loads the dialog by user id. Its DialogLoad reply supplies the dialog key and the total
/// count, from which the number of older messages still unloaded is kept. A MailLoadMore button
/// then fetches up to 10 older messages at a time by key. DialogUpdate events append new messages
/// and mark them read.
/// </summary>
public class EnemyMailMessageList : DynamicControl
{
	private int _currentStartIndex;
    /// <summary>
    /// Stays -1 until the first DialogLoad reply arrives. While it is negative, RequestMore loads
    /// by user id instead of by key.
    /// </summary>
    private int _dialogKey = -1;
	private DynamicControl _lastMessage;
	private MailLoadMore _loadMore;
	private ListBox _listBox;

	public EnemyMailMessageList() : base(null)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;

		AddChild(new VBottomBorderSpacingControl(3));
		
		_listBox = AddChild<ListBox>();
		_listBox.Anchor = HorizontalAnchor.Center;
		_listBox.ListDirection = UIListBox.ListDirection.BottomToTop;

		Core.Server.Mail.DialogLoad += DialogLoadHandler;
		Core.Server.Mail.DialogUpdate += DialogUpdateHandler;

		_currentStartIndex = 0;
		RequestMore();
	}

	public override void Clean()
	{
		base.Clean();
		Core.Server.Mail.DialogLoad -= DialogLoadHandler;
		Core.Server.Mail.DialogUpdate -= DialogUpdateHandler;
	}

	private void RequestMore()
	{
        if (this._dialogKey < 0)
        {
            Core.Server.Mail.LoadUserDialog(GetData<Data.UserStatistic>("user").User.Id, 10);
        }
        else
        {
            // Pages backwards. With 25 older messages left, it asks for 10 starting at index 16
            // (covering 16 to 25) and leaves 15. A final remainder of 5 is asked for from index 1,
            // and at zero nothing is sent.
            int count = UnityEngine.Mathf.Min(10, this._currentStartIndex);
            if (count <= 0)
                return;

            Core.Server.Mail.LoadDialog(Braredex.Vikings.Server.API.MailGroup.IceGameCheaters, this._dialogKey, this._currentStartIndex - count + 1, count);
            this._currentStartIndex -= count;
        }

		UpdateLoadMore(true);
		_loadMore.IsWaiting = true;
	}
	private void UpdateLoadMore(bool forceCreate = false)
	{
		// The button stays while older messages remain or a request is being forced, and it is
		// removed once the start index reaches zero.
		if (_currentStartIndex > 0 || forceCreate)
		{
			if (_loadMore != null)
				return;

			_loadMore = _listBox.AddChild<MailLoadMore>();
			_loadMore.Clicked += LoadMoreHandler;
		}
		else
		{
			if (_loadMore == null)
				return;
			
			_loadMore.Clean();
			_loadMore = null;
		}
	}

	private void LoadMoreHandler()
	{
		RequestMore();
	}

	private void DialogLoadHandler(Data.MailDialogLoadData data)
	{
		if (!IsCreated)
			return;

        LockUpdate(true);
        if (this._dialogKey < 0)
        {
            // Only the first reply sets the remaining count: a total of 35 with 10 delivered
            // leaves 25 older messages.
            this._currentStartIndex = data.Count - data.List.Count;
        }

        this._dialogKey = data.Key;
        foreach (var item in data.List)
        {
            MailMessageBlock msg = new MailMessageBlock(item, GetData<Data.UserStatistic>("user").User);
            msg.Type = MailMessageBlock.MessageType.IsEnemyDialog;
            _listBox.AddChild(msg, _lastMessage);
            _lastMessage = msg;
		}
		
		UpdateLoadMore(false);
		if (_loadMore != null)
			_loadMore.IsWaiting = false;
        
		LockUpdate(false);
	}
	private void DialogUpdateHandler(Data.MailDialogEventData data)
	{
		if (!IsCreated)
			return;

		LockUpdate(true);
		foreach (var item in data.List)
		{
			MailMessageBlock msg = new MailMessageBlock(item.Message, GetData<Data.UserStatistic>("user").User);
			msg.Type = MailMessageBlock.MessageType.IsEnemyDialog;
			_listBox.AddChild(msg);
			// Only the first entry of an update is shown and marked read, because the loop ends
			// after one pass.
			Core.Server.Mail.MarkRead(Braredex.Vikings.Server.API.MailGroup.IceGameCheaters, item.Key);
			break;
		}
		UpdateLoadMore();
		LockUpdate(false);
	}
}
