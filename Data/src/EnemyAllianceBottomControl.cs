/*
 * Builds the bottom strip of another clan's info tab: a join/request button, a "write to leader"
 * button, their captions and whether each is enabled. Captions and flags are held in bindable
 * Property objects behind plain get/set wrappers, so setting a wrapper updates the bound view.
 * CreateControls sets the initial state and subscribes to the requests-info and requests-changed
 * events, and Clean unsubscribes them. When the user has no clan, the request button stays
 * disabled until the server's list of the user's pending requests arrives and
 * UserRequestsInfoHandler decides.
 */
using Data;
using EZData;
using static Language;
using Braredex.Vikings.Server.API;

public class EnemyAllianceBottomControl : DynamicControl
{
        /// <summary>
        /// The clan being viewed. Its Id, member counts, status and leader drive every decision
        /// here.
        /// </summary>
        private readonly AllianceData _allianceData;
        private readonly Property<string> _privateEnterAllianceBtnTextProperty = new Property<string>();
        private readonly Property<string> _privateWriteLeaderBtnTextProperty = new Property<string>();
        /// <summary>
        /// Bound enabled state of the write-to-leader button. WriteLeaderBtnClick also reads it, so
        /// the click does nothing while it is false.
        /// </summary>
        private readonly Property<bool> _privateCanWriteProperty = new Property<bool>();
        /// <summary>
        /// Bound enabled state of the join/request button. It is set on creation, cleared after a
        /// request is sent, and recomputed whenever request info arrives.
        /// </summary>
        private readonly Property<bool> _privateCanSendRequestProperty = new Property<bool>();
        
        public EnemyAllianceBottomControl(AllianceData allianceData) : base("AlliancePanel/EnemyAllianceBottomControl") {
            _allianceData = allianceData;
        }
        
        public Property<string> EnterAllianceBtnTextProperty {
            get { return _privateEnterAllianceBtnTextProperty; }
        }
        
        public string EnterAllianceBtnText {
            get { return EnterAllianceBtnTextProperty.GetValue(); }
            set { EnterAllianceBtnTextProperty.SetValue(value); }
        }
        
        public Property<string> WriteLeaderBtnTextProperty {
            get { return _privateWriteLeaderBtnTextProperty; }
        }
        
        public string WriteLeaderBtnText {
            get { return WriteLeaderBtnTextProperty.GetValue(); }
            set { WriteLeaderBtnTextProperty.SetValue(value); }
        }
        
        public Property<bool> CanWriteProperty {
            get { return _privateCanWriteProperty; }
        }
        
        public bool CanWrite {
            get { return CanWriteProperty.GetValue(); }
            set { CanWriteProperty.SetValue(value); }
        }
        
        public Property<bool> CanSendRequestProperty {
            get { return _privateCanSendRequestProperty; }
        }
        
        public bool CanSendRequest {
            get { return CanSendRequestProperty.GetValue(); }
            set { CanSendRequestProperty.SetValue(value); }
        }
        
        public void EnterAllianceBtnClick()
        {
            // A user already in any clan never sends a request. They get a warning naming their
            // own clan as "[Tag] Name", or a note that they are already in this one.
            if (Core.Game.User.Alliance != null)
            {
                if (Core.Game.User.Alliance.Id != _allianceData.Id)
                {
                    PanelManager.OpenAlertDialog(Message.Warnings, string.Format(Message.YouCantBeInSeveralClansAtTheSameTimeToJoinThisClanYouHaveToLeave, "[" + Core.Game.User.Alliance.Tag + "] " + Core.Game.User.Alliance.Name), PanelManager.Back, Common.Close, null, null);
                }
                else
                {
                    PanelManager.OpenAlertDialog(Message.Warnings, Message.YouAreAlreadyInThisClan, PanelManager.Back, Common.Close, null, null);
                }
                return;
            }

            // The check uses equality, so it fires only when the member count exactly matches the
            // maximum.
            if (_allianceData.MembersCount == _allianceData.MaxMembers)
            {
                PanelManager.OpenAlertDialog(Alliance_PlayerNotIn_Dialog.ClanIsFull, Message.Warnings[38], PanelManager.Back, Common.Close, null, null);
                return;
            }

            // Disabling the button before the server call keeps repeated clicks from sending the
            // same request again.
            CanSendRequest = false;

            Core.Server.Alliance.SendRequestToAlliance(_allianceData.Id, Types_Of_System_Messages.Message[13]);
        }

        public void WriteLeaderBtnClick()
        {
			// The button may still be clickable in the view, so the handler checks the flag
			// itself.
			if (!CanWrite) { return; }

            PanelData data = new PanelData();
            // The leader is passed under the key "leader". EnemyAllianceLeaderWriteMailPanel and
            // its mail control read that key.
            data.Set("leader", _allianceData.Leader);

            PanelManager.Instance.OpenPanel(typeof(EnemyAllianceLeaderWriteMailPanel), data);
        }

        public override void Clean()
        {
            base.Clean();

            // These unsubscribe the same two handlers that CreateControls subscribed. If they were
            // missing, a cleaned control would keep reacting to server events.
            Core.Server.Alliance.RequestsInfo -= UserRequestsInfoHandler;
            Core.Game.AllianceManager.RequestsChanged -= RequestsChangedHandler;
        }
        
        protected override void CreateControls()
        {
            base.CreateControls();

            // Open clans show a join caption. Any other status shows a send-request caption.
            EnterAllianceBtnText = _allianceData.AllianceStatus == AllianceStatusType.Open ? Common.JoinClan : Common.SendRequest;

            WriteLeaderBtnText = Common.WriteToLeader;

            // Writing is disabled only when the user is in a clan and is this clan's leader. A
            // user with no clan can always write.
            CanWrite = Core.Game.User.Alliance == null || !(_allianceData.Leader.Id == Core.Game.User.Id);

            // Subscribing before GetUserRequests is called below ensures the reply is handled.
            Core.Server.Alliance.RequestsInfo += UserRequestsInfoHandler;
            Core.Game.AllianceManager.RequestsChanged += RequestsChangedHandler;

            // A leader in a different kingdom than the user's current city keeps requests
            // disabled. UserRequestsInfoHandler repeats this check, so a later reply cannot
            // re-enable the button.
            if (_allianceData.Leader.Location.KingdomId != Core.Game.User.CurrentCity.KingdomId)
            {
                CanSendRequest = false;
            }
            else
            {
                // With no clan, the button stays off until the pending-requests reply arrives.
                // With a clan, it is enabled, and the click then shows the already-in-a-clan
                // warnings.
                if (Core.Game.User.Alliance == null)
                {
                    CanSendRequest = false;
                    Core.Server.Alliance.GetUserRequests();
                }
                else
                {
                    CanSendRequest = true;
                }
            }
        }

        /// <summary>
        /// Enables the request button unless the leader is in another kingdom or some pending
        /// request already refers to this clan.
        /// </summary>
        private void UserRequestsInfoHandler(AllianceRequestEventData data)
        {
            if (data == null || data.List == null || _allianceData == null)
            {
                return;
            }

            // Starts from the kingdom rule. Any request in the list can only turn the result to
            // false.
            bool canSendRequest = _allianceData.Leader.Location.KingdomId == Core.Game.User.CurrentCity.KingdomId;
            for (int i = 0; i < data.List.Count; i++)
            {
                AllianceRequestData temp = data.List[i];
                // A request is skipped when it names another clan, or when its user is in another
                // clan. A request with both values null, or one pointing at this clan, disables
                // the button.
                if (temp.Alliance != null && temp.Alliance.Id != _allianceData.Id) { continue; }
                if (temp.User.Alliance != null && temp.User.Alliance.Id != _allianceData.Id) { continue; }

                canSendRequest = false;
                break;
            }

            CanSendRequest = canSendRequest;
        }

        private void RequestsChangedHandler()
        {
            // Re-fetching makes the server answer through RequestsInfo, so UserRequestsInfoHandler
            // recomputes the flag.
            Core.Server.Alliance.GetUserRequests();
        }
    }
