/*
 * Captioned panel for another clan, with four tabs: info, statistics, members and wall. The clan
 * comes from the "alliance" data key when present. Otherwise the panel subscribes to AllianceInfo
 * and requests the clan by the "allianceId" key. In both cases EnemyAllianceInfoHandler builds the
 * tabs once, selects the tab stored under "tabIndex", and stores the selection again whenever it
 * changes.
 */
using Data;
using static Language;
using Braredex.Vikings.Server.API;

public class EnemyAlliancePanel : CaptionPanel
{
        private int _allianceId;
        private TabControl _tabs;
        
        public EnemyAlliancePanel()
        {
        }
        
        public override void Clean()
        {
            base.Clean();
            
            // This also covers a panel closed before the info reply came back.
            Core.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
        }

        protected override void CreateControls()
        {
            base.CreateControls();
            
            DontCleanPanel = true;

            AllianceData data = Data.Get<AllianceData>("alliance");
            // Data already present builds the tabs at once. Otherwise the panel waits for the
            // server's reply.
            if (data != null)
            {
                _allianceId = data.Id;
                EnemyAllianceInfoHandler(data);
            }
            else
            {
                // The handler is subscribed before the request is made, so the reply is not
                // missed.
                Core.Server.Alliance.AllianceInfo += EnemyAllianceInfoHandler;
                _allianceId = Data.Get<int>("allianceId");
                Core.Game.AllianceManager.GetAllianceInfo(_allianceId);
            }
        }
        
        private void AddInfoTab(AllianceData allianceData)
        {
            EnemyAllianceTabControl tab = new EnemyAllianceTabControl(allianceData);

            _tabs.AddTab(tab, TabButtonIcons.MyAlliances).Text = AnotherAlliance_Information_Dialog.Tab_Info;
        }
        
        private void AddMembersTab(AllianceData allianceData)
        {
            EnemyAllianceMembersTabControl tab = new EnemyAllianceMembersTabControl(allianceData);

            _tabs.AddTab(tab, TabButtonIcons.StructureAlliances).Text = AnotherAlliance_Information_Dialog.Tab_ClanMembers;
        }

        private void AddStatisticsTab(AllianceData allianceData)
        {
            AllianceStatisticsPanelContent tab = new AllianceStatisticsPanelContent(allianceData.Id, true);

            _tabs.AddTab(tab, TabButtonIcons.AllianceStatistics).Text = AnotherAlliance_Information_Dialog.Tab_Statistics;
        }
       
        private void AddWallTab(AllianceData allianceData)
        {
            EnemyAllianceWallTabControl tab = new EnemyAllianceWallTabControl(allianceData);

            _tabs.AddTab(tab, TabButtonIcons.AllianceWall).Text = AnotherAlliance_Information_Dialog.Tab_ClanWall;
        }
        
        private void EnemyAllianceInfoHandler(AllianceData allianceData)
        {
            // Unsubscribing at once makes the handler run only once, so a second reply cannot add
            // another set of tabs.
            Core.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;

            // The tab control is created only here. The Add*Tab helpers need it, so they run only
            // after this line.
            _tabs = (TabControl) AddChild(new TabControl(null, null, null));
            _tabs.Changed += TabChangedHandler;

            Caption = allianceData.Name;
            
            // The call order sets the tab indices: 0 info, 1 statistics, 2 members, 3 wall.
            // "tabIndex" refers to these positions.
            AddInfoTab(allianceData);
            AddStatisticsTab(allianceData);
            AddMembersTab(allianceData);
            AddWallTab(allianceData);

            int tabIndex = Data.Get<int>("tabIndex");

            _tabs.SetSelectedIndex(tabIndex, true);
        }

        private void TabChangedHandler()
        {
            // Storing the selection lets the panel reopen on the same tab.
            Data.Set("tabIndex", _tabs.SelectedIndex);
        }
    }
