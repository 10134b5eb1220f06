/*
 * Shows a conversation's messages from the newest backwards, loading them from the server in pages
 * of up to ten. A load-more control appears at the older end while more pages remain. Live updates
 * for the same dialog are appended and marked read.
 */
using Data;

using Braredex.Vikings.Server.API;

public class PrivateMailMessageList : DynamicControl
{
    private int _currentStartIndex;
    private DynamicControl _lastMessage;
    private MailLoadMore _loadMore;
    private ListBox _listBox;

    public PrivateMailMessageList()
        : base(null)
    {
    }

    private DialogMailData Mail { get { return Data != null ? Data.Get<DialogMailData>("mail") : null; } }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleWidth = IsFlexibleHeight = true;

        var bg = AddChild<MailBackgroundControl>();
        _listBox = bg.AddChild<ListBox>();
        _listBox.ListDirection = UIListBox.ListDirection.BottomToTop;
        bg.AddChild(new VBottomBorderSpacingControl(12));

        Core.Server.Mail.DialogLoad += DialogLoadHandler;
        Core.Server.Mail.DialogUpdate += DialogUpdateHandler;
        Core.Game.EnemyManager.StatisticReceived += EnemyManager_StatisticReceived;

        // Paging starts at the dialog's message count and moves towards index 0.
        _currentStartIndex = Mail.MessageCount;
        RequestMore();
    }

    public override void Clean()
    {
        base.Clean();

        Core.Server.Mail.DialogLoad -= DialogLoadHandler;
        Core.Server.Mail.DialogUpdate -= DialogUpdateHandler;
        Core.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
    }

    /// <summary>
    /// This answers the statistics request made when an incoming avatar is clicked in a normal
    /// dialog.
    /// </summary>
    void EnemyManager_StatisticReceived(UserStatistic v)
    {
        var data = new PanelData();
        data.Set("user", v);
        PanelManager.Instance.OpenPanel(typeof(EnemyPlayerPanel), data);
    }

    private void RequestMore()
    {
        // With 23 messages this loads 13 to 22, then 3 to 12, then 0 to 2. At 0 nothing more is
        // requested.
        var take = UnityEngine.Mathf.Min(10, _currentStartIndex);
        if (take <= 0)
        {
            return;
        }

        Core.Server.Mail.LoadDialog(MailGroup.Private, Mail.Key, _currentStartIndex - take, take);

        _currentStartIndex -= take;
        // Forces the load-more control to exist, even when this was the last page, so it can show
        // the waiting state until the load arrives.
        UpdateLoadMore(true);
        _loadMore.IsWaiting = true;
    }

    private void UpdateLoadMore(bool forceCreate = false)
    {
        // The control stays while older messages remain and is cleaned up once index 0 is reached.
        if (_currentStartIndex > 0 || forceCreate)
        {
            if (_loadMore != null)
            {
                return;
            }

            _loadMore = _listBox.AddChild<MailLoadMore>();
            _loadMore.Clicked += LoadMoreHandler;
        }
        else
        {
            if (_loadMore == null)
            {
                return;
            }

            _loadMore.Clean();
            _loadMore = null;
        }
    }

    private void LoadMoreHandler()
    {
        RequestMore();
    }

    private void DialogLoadHandler(MailDialogLoadData data)
    {
        if (!IsCreated)
        {
            return;
        }

        // Updates are locked while the batch is added. Each block is placed relative to the
        // previous one, so the page keeps its server order.
        LockUpdate();
        foreach (var message in data.List)
        {
            var block = new MailMessageBlock(message, Mail.User);
            _listBox.AddChild(block, _lastMessage);
            _lastMessage = block;
        }

        UpdateLoadMore();

        if (_loadMore != null)
        {
            _loadMore.IsWaiting = false;
        }
        LockUpdate(false);
    }

    private void DialogUpdateHandler(MailDialogEventData data)
    {
        if (!IsCreated)
        {
            return;
        }

        LockUpdate();
        // Only the first entry for this conversation is appended, and the server is told it has
        // been read.
        foreach (var mail in data.List)
        {
            if (mail.Key != Mail.Key)
            {
                continue;
            }

            var block = new MailMessageBlock(mail.Message, Mail.User);
            _listBox.AddChild(block);
            Core.Server.Mail.MarkRead(MailGroup.Private, Mail.Key);
            break;
        }
        UpdateLoadMore();
        LockUpdate(false);
    }
}
