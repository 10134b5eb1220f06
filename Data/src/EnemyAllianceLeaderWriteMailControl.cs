/*
 * Hosts the dialog with a clan leader: a message list above a text input. The leader's UserData is
 * read from the panel data under "leader", and their statistic is requested from the enemy
 * manager. The list and input are built only when that statistic arrives, after it is stored under
 * "user", because both the list and sending read it. Bookmark events let the user insert a map
 * position into the message.
 */
using Data;
using UnityEngine;

 public class EnemyAllianceLeaderWriteMailControl : DynamicControl
    {
        private MailBackgroundControl _back;
        private MailInputFieldControl _input;
        
        public EnemyAllianceLeaderWriteMailControl() : base(null)
        {
        }
        
        public override void Clean()
        {
            Core.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;

            // The input exists only after the statistic arrives, so it can still be null here.
            if (_input != null) { _input.AddMarkClicked -= AddMarkClickedHandler; }
            Core.Game.MailManager.BookmarkSelected -= BookmarkSelectedHandler;

            base.Clean();
        }

        protected override void CreateControls()
        {
            base.CreateControls();

            IsFlexibleWidth = IsFlexibleHeight = true;

            _back = AddChild<MailBackgroundControl>();

            UserData user = Data.Get<UserData>("leader");

            Core.Game.EnemyManager.StatisticReceived += UserStatisticReceivedHandler;
            Core.Game.EnemyManager.RequestStatistic(user.Id);
        }

        private void UserStatisticReceivedHandler(UserStatistic userStatistic)
        {
            // The subscription is used once: the first statistic received builds the controls.
            Core.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
            // This must come before the list is added. The list's CreateControls reads "user"
            // immediately.
            Data.Set("user", userStatistic);

            Core.Game.MailManager.BookmarkSelected += BookmarkSelectedHandler;

            _back.AddChild<EnemyAllianceLeaderMailMessageList>();

            _input = AddChild<MailInputFieldControl>();
            _input.AddMarkClicked += AddMarkClickedHandler;
            _input.Clicked += SendMailHandler;
        }

        private void SendMailHandler(string v)
        {
            // Empty input is ignored, so no blank message is sent.
            if (string.IsNullOrEmpty(v))
            {
                return;
            }
            // The message goes to the leader with an empty subject.
            Core.Server.Mail.SendMessage(GetData<UserStatistic>("user").User.Id, string.Empty, v);
        }

        private void AddMarkClickedHandler()
        {
            PanelManager.OpenBookmarksPanel(true, false);
        }

        /// <summary>
        /// A chosen bookmark's position is inserted into the text being typed.
        /// </summary>
        private void BookmarkSelectedHandler(Point bookmarkPosition)
        {
            _input.AddMark(bookmarkPosition);
        }
    }
