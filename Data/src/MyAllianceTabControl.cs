/*
 * Main alliance tab for a member: a scroll holding the info card, the description, a menu title
 * and the menu rows. CreateControls adds rows in a fixed display order and skips some by role or
 * building; each added row is stored in _blocks under its row number. BlockSelectedHandler maps a
 * row number to a panel or an action. Two manager events keep counters on the help row (3) and the
 * assault row (5) current, and both handlers also run once at build time.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class MyAllianceTabControl : DynamicControl
{
    private Scroll _scroll;
    /// <summary>
    /// Maps row number to row control. It holds only the rows actually added, so rows 5 and 6 may
    /// be missing.
    /// </summary>
    private Dictionary<int, AllianceMenuBlockControl> _blocks;
    public MyAllianceTabControl() : base("EmptyControlWithBackground") { }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleWidth = IsFlexibleHeight = true;
        AddChild(new VBorderSpacingControl(14));

        _scroll = (Scroll)AddChild(new Scroll());
        _scroll.AddChild(new SpacingControl(0, 16));
        _scroll.AddChild<MyAllianceInfoBlockControl>();
        _scroll.AddChild(new SpacingControl(0, 10));
        _scroll.AddChild<AllianceDescriptionBlock>();
        _scroll.AddChild<AllianceMenuTitleControl>();
        _scroll.AddChild(new SpacingControl(0, 10));

        // Display order, not numeric order: row 6 comes between 2 and 3, and row 7 comes last.
        List<int> rows = new List<int> { 0, 1, 2, 6, 3, 4, 5, 7 };
        _blocks = new Dictionary<int, AllianceMenuBlockControl>();
        for (int i = 0; i < rows.Count; i++)
        {
            // Row 6 appears only for a Vice or Leader.
            if (rows[i] == 6 && Core.Game.User.AllianceRole != AllianceMemberRoleType.Vice && Core.Game.User.AllianceRole != AllianceMemberRoleType.Leader)
                continue;

            // Row 5 appears only when the current city has a MilitaryBlock building.
            if (rows[i] == 5 && DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.MilitaryBlock, Core.Game.User.CurrentCityId) == null)
                continue;

            AllianceMenuBlockControl block = (AllianceMenuBlockControl)_scroll.AddChild(new AllianceMenuBlockControl(rows[i], 0));
            _blocks.Add(rows[i], block);
            block.Selected += BlockSelectedHandler;
        }

        AddChild(new VBorderSpacingControl(14));
        // Asks the parent to lay out again once all rows exist.
        Parent.Update();

        Core.Game.AllianceManager.AllianceHelpRequestsChanged += HelpRequestsChangedHandler;
        Core.Game.AssaultManager.AssaultCountUpdate += AssaultCountUpdateHandler;
        // Both handlers run now so the counters are shown before any event arrives.
        HelpRequestsChangedHandler();
        AssaultCountUpdateHandler();
    }

    public override void Clean()
    {
        Core.Game.AllianceManager.AllianceHelpRequestsChanged -= HelpRequestsChangedHandler;
        Core.Game.AssaultManager.AssaultCountUpdate -= AssaultCountUpdateHandler;
        base.Clean();
    }

    private void BlockSelectedHandler(int type)
    {
        switch (type)
        {
            // Row 0 opens the wall with the whole alliance object. Rows 1, 3 and 4 pass only the
            // alliance id.
            case 0:
                PanelData data = new PanelData();
                data.Set("alliance", Core.Game.User.Alliance);
                PanelManager.Instance.OpenPanel(typeof(AllianceWallPanel), data);
                break;
            case 1:
                data = new PanelData();
                data.Set("allianceId", Core.Game.User.Alliance.Id);
                PanelManager.Instance.OpenPanel(typeof(AllianceStatisticsPanel), data);
                break;
            case 2:
                PanelManager.Instance.OpenPanel(typeof(AllianceBattleMailPanel), new PanelData());
                break;
            case 3:
                data = new PanelData();
                data.Set("allianceId", Core.Game.User.Alliance.Id);
                PanelManager.Instance.OpenPanel(typeof(AllianceHelpPanel), data);
                break;
            case 4:
                data = new PanelData();
                data.Set("allianceId", Core.Game.User.Alliance.Id);
                PanelManager.Instance.OpenPanel(typeof(AllianceMarketMainMenuPanel), data);
                break;
            case 5:
                PanelManager.OpenAssaultInfo();
                break;
            case 6:
                PanelManager.Instance.OpenPanel(typeof(AllianceMessageToAllPanel), null);
                break;
            case 7:
                // Row 7 leaves the alliance directly, with no confirmation step in this handler.
                Core.Game.AllianceManager.LeaveAlliance(true);
                break;
            default:
                break;
        }
    }

    private void HelpRequestsChangedHandler()
    {
        // No ContainsKey check is needed, because only rows 5 and 6 can be skipped and row 3 is
        // always added.
        _blocks[3].UpdateCount(Core.Game.User.AllianceHelpRequests.Count);
    }

    private void AssaultCountUpdateHandler()
    {
        // Row 5 may be missing when there is no MilitaryBlock, and AssaultCount may be null, so
        // both are checked first.
        if(_blocks.ContainsKey(5) && Core.Game.User.AssaultCount != null)
            _blocks[5].UpdateCount(Core.Game.User.AssaultCount.JoinCount);
    }
}
