/*
 * Shows the alliance window as tabs, with one tab set for a player in an alliance and another for
 * a player in none. CreateControls subscribes to AllianceChanged and builds the set that matches
 * Core.Game.User.Alliance, and Clean removes that subscription. Every tab switch writes the
 * selected index into Data under "tabIndex", and that value is read back to restore the selection
 * after the initial build and after each alliance change.
 */
using Braredex.Vikings.Server.API;

public class AlliancePanel : CaptionPanel
{
    private TabControl _tabs;
    private AllianceMembersTabControl _allyMembers;

    public override void Clean()
    {
        base.Clean();
        Core.Game.AllianceManager.AllianceChanged -= AllianceChanged;
    }

    /// <summary>
    /// Members get information, members, management and list tabs; management is left out unless
    /// the role is Master or Deputy, so this set has three or four tabs.
    /// </summary>
    private void CreateAlliancePanel()
    {
        Caption = Core.Game.User.Alliance.Name;

	    _tabs.RemoveTabs();

        AddAllianceInfoTab();
        AddAllianceMembersTab();
        AddAllianceManagementTab();
        AddAlliancesListTab();
    }

    private void AddAllianceInfoTab()
    {
        var tab = new MyAllianceTabControl();
	    _tabs.AddTab(tab, TabButtonIcons.MyAlliances, null).Text = Language.Alliance_PlayerIn_Dialog.Tab_MyClan;
    }

    private void AddAllianceMembersTab()
    {
        _allyMembers = new AllianceMembersTabControl();
	    _tabs.AddTab(_allyMembers, TabButtonIcons.StructureAlliances, null).Text = Language.Alliance_PlayerIn_Dialog.Tab_ClanMembers;
    }

    private void AddAllianceManagementTab()
    {
        if (Core.Game.User.AllianceRole != AllianceMemberRoleType.Master && 
			Core.Game.User.AllianceRole != AllianceMemberRoleType.Deputy)
        {
            return;
        }

        var tabManage = new AllianceManagementTabControl();
	    _tabs.AddTab(tabManage, TabButtonIcons.ManageAlliance, null).Text = Language.Alliance_PlayerIn_Dialog.Tab_Management;
    }

    private void AddAlliancesListTab()
    {
        var tabAlliance = new AlliancesListControl(false);
	    _tabs.AddTab(tabAlliance, TabButtonIcons.ListAlliances, null).Text = Language.Alliance_PlayerIn_Dialog.Tab_ListOfClans;
    }

    private void CreateEmptyAlliancePanel()
    {
        Caption = Language.Alliance_PlayerNotIn_Dialog.Win_Name;
	    _tabs.RemoveTabs();
		
        var tabCreate = new CreateAllianceTabControl();
	    _tabs.AddTab(tabCreate, TabButtonIcons.Create, null).Text = Language.Alliance_PlayerNotIn_Dialog.Tab_CreateClan;
		
        var tabAllianceList = new AlliancesListControl(true);

	    _tabs.AddTab(tabAllianceList, TabButtonIcons.ListAlliances, null).Text = Language.Alliance_PlayerNotIn_Dialog.Tab_SearchClans;
		
        var tabRequests = new RequestsTabControl();
	    _tabs.AddTab(tabRequests, TabButtonIcons.Request, null).Text = Language.Alliance_PlayerNotIn_Dialog.Tab_Requests;
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();
		// The AllianceChanged subscription must exist before the first build so later changes can
		// rebuild the tabs.
		DontCleanPanel = true;

        Core.Game.AllianceManager.AllianceChanged += AllianceChanged;

        _tabs = AddChild(new TabControl()) as TabControl;
        _tabs.Changed += TabChangedHandler;
		
		if (Core.Game.User.Alliance == null)
        {
            CreateEmptyAlliancePanel();
        }
        else
        {
            CreateAlliancePanel();
        }

	    var tabIndex = Data.Get<int>("tabIndex");
	    _tabs.SetSelectedIndex(tabIndex, true);
    }

	private void TabChangedHandler()
    {
        Data.Set("tabIndex", _tabs.SelectedIndex);
    }
	
	/// <summary>
	/// Runs on every alliance change; the IsCreated check stops it from touching _tabs before
	/// CreateControls has assigned it.
	/// </summary>
	private void AllianceChanged(UpdateTypes type)
    {
        if (!IsCreated)
        {
            return;
        }

        // Leaving an alliance always rebuilds the empty set; any change type other than Update
        // rebuilds the full set from scratch.
        if (Core.Game.User.Alliance == null)
        {
            CreateEmptyAlliancePanel();
        }
        else if(type != UpdateTypes.Update)
        {
            CreateAlliancePanel();
        }

        var index = Data.Get<int>("tabIndex");

	    if (type != UpdateTypes.Update)
	    {
		    _tabs.SetSelectedIndex(index, true);
	    }
	    else
	    {
            // An Update keeps the existing tabs and patches only the caption and the management
            // tab, so the current tab controls are not recreated.
            Caption = Core.Game.User.Alliance != null ? Core.Game.User.Alliance.Name : Language.Alliance_PlayerNotIn_Dialog.Win_Name;

            if (Core.Game.User.AllianceRole != AllianceMemberRoleType.Unknown)
            {
                if (Core.Game.User.AllianceRole == AllianceMemberRoleType.Master ||
                    Core.Game.User.AllianceRole == AllianceMemberRoleType.Deputy)
                {
                    // A promoted player has three tabs; the management tab is appended at index 3,
                    // and InsertTab(3, 2) is then called with that index and index 2, the position
                    // management has in CreateAlliancePanel's order.
                    if (_tabs.TabsCount == 3)
                    {
                        AddAllianceManagementTab();

                        _tabs.InsertTab(3, 2);
                    }
                }
                else if (_tabs.TabsCount == 4)
                {
                    // A demoted player with four tabs loses index 2, which is where management
                    // sits in the built order.
                    _tabs.RemoveTab(2);
                }
            }
	    }

        _tabs.SetSelectedIndex(index, true);
        Update();
    }
}
