/*
 * Captioned panel for writing to another clan's leader. It is titled with the leader's name from
 * the "leader" data key and holds the mail control inside a background.
 */
using Data;

public class EnemyAllianceLeaderWriteMailPanel : CaptionPanel
    {
        private BackgroundControl _background;
        
        public EnemyAllianceLeaderWriteMailPanel()
        {
        }

        protected override void CreateControls()
        {
            base.CreateControls();

            // Set on creation, alongside the other panels in this group.
            DontCleanPanel = true;

            _background = AddChild<BackgroundControl>();

            UserData user = Data.Get<UserData>("leader");
            
            Caption = DataHelper.GetUserName(user);

            // The mail control is added to the background, not to the panel itself.
            _background.AddChild(new EnemyAllianceLeaderWriteMailControl(), -1);
        }
    }
