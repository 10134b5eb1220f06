/*
 * Shows the mail dialog with a clan leader as a list that grows upward, loading older messages in
 * pages of ten. The first call asks for the user's dialog. Its reply gives the dialog key and
 * total count, and later calls page backward by index from that point. A "load more" control sits
 * in the list while older messages remain. DialogUpdate events add a new incoming message and mark
 * the dialog read. The user statistic under the "user" data key must be set before this control is
 * created.
 */
using Data;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class EnemyAllianceLeaderMailMessageList : DynamicControl
    {
        /// <summary>
        /// The largest page size, used both for the first load and for later ones.
        /// </summary>
        private const int MessagesByRequest = 10;
        
        private ListBox _listBox;
        
        /// <summary>
        /// Index of the oldest loaded message. Only smaller indices remain to load, so 0 means
        /// nothing older is left.
        /// </summary>
        private int _currentStartIndex;
        
        /// <summary>
        /// Anchor for inserting each newly loaded older message next to the previous one in the
        /// list.
        /// </summary>
        private DynamicControl _lastMessage;
        
        private MailLoadMore _loadMore;
        
        /// <summary>
        /// -1 until the first DialogLoad reply supplies the server's dialog key.
        /// </summary>
        private int _dialogKey = -1;
        
        public EnemyAllianceLeaderMailMessageList() : base(null)
        {
        }

        protected override void CreateControls()
        {
            base.CreateControls();

            IsFlexibleWidth = IsFlexibleHeight = true;

            AddChild(new VBottomBorderSpacingControl(3));

            _listBox = AddChild<ListBox>();
            // Bottom-to-top order keeps the newest messages at the bottom, with older pages above
            // them.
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
            // No key yet, so the dialog is opened by the leader's user id instead of by key.
            if (_dialogKey < 0)
            {
                Core.Server.Mail.LoadUserDialog(GetData<UserStatistic>("user").User.Id, MessagesByRequest);
            }
            else
            {
                // Example: 25 messages with 10 loaded gives index 15. This call loads 10 starting
                // at 6 and sets the index to 5. The next call loads 5 starting at 1 and sets it to
                // 0.
                int messagesByRequest = Mathf.Min(MessagesByRequest, _currentStartIndex);
                if (messagesByRequest <= 0)
                {
                    return;
                }
                Core.Server.Mail.LoadDialog(MailGroup.DialogUser, _dialogKey, _currentStartIndex - messagesByRequest + 1, messagesByRequest);
                _currentStartIndex -= messagesByRequest;
            }

            // The control is forced into existence so it can show a waiting state during the first
            // load, before any index is known.
            UpdateLoadMore(true);
            _loadMore.IsWaiting = true;
        }

        private void UpdateLoadMore(bool forceCreate = false)
        {
            // The control exists only while older messages remain, or when forced. Otherwise it is
            // cleaned and dropped.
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
            // Replies that arrive before creation are ignored.
            if (!IsCreated) { return; }

            LockUpdate(true);

            if (_dialogKey < 0)
            {
                // Only the first reply sets the index. It is the total count minus the number of
                // messages just received.
                _currentStartIndex = data.Count - data.List.Count;
            }
            _dialogKey = data.Key;

            foreach (MailMessageData item in data.List)
            {
                MailMessageBlock block = new MailMessageBlock(item, GetData<UserStatistic>("user").User);
                block.Type = MailMessageBlock.MessageType.IsNotEnemyDialog;

                // Each block goes beside the previous one, so a page keeps its order within the
                // bottom-to-top list.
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
            if (!IsCreated) { return; }

            LockUpdate(true);

            // Only the first entry is handled. It is appended at the end and the dialog is marked
            // read, and then the loop stops.
            foreach (DialogMailData item in data.List)
            {
                Core.LogVerbose2("Key: " + item.Key);

                MailMessageBlock block = new MailMessageBlock(item.Message, GetData<UserStatistic>("user").User);
                block.Type = MailMessageBlock.MessageType.IsNotEnemyDialog;

                _listBox.AddChild(block, -1);

                Core.Server.Mail.MarkRead(MailGroup.DialogUser, _dialogKey);
                break;
            }

            UpdateLoadMore();

            LockUpdate(false);
        }
    }
