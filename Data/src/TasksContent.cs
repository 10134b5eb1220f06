/*
 * Shows tasks in three tabs, one per task class: regular, alliance and VIP. Each tab holds a
 * TasksByClassContent. CreateControls builds the tabs, fills their counters and subscribes to the
 * task manager's Changed and Refresh events. Both handlers rerun UpdateTabs, and Clean removes the
 * same two subscriptions. Each tab change writes the selected index to Data, and UpdateTabs reads
 * it back, so a rebuilt control reopens the last tab.
 */
using System.Collections.Generic;

public class TasksContent : DynamicControl
{
    private TabControl _tab;

    public TasksContent() : base("EmptyControl")
    {
        _layoutType = LayoutType.Vertical;
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 0, 0); }
    }

    private CaptionPanel CaptionPanel
    {
        get { return ParentPanel as CaptionPanel; }
    }

    /// <summary>
    /// Detaches the two task manager handlers attached in CreateControls; without this, a discarded
    /// control would keep running UpdateTabs on every task event.
    /// </summary>
    public override void Clean()
    {
        base.Clean();

        Core.Game.TaskManager.Changed -= TaskManagerOnChangedHandler;
        Core.Game.TaskManager.Refresh -= TaskManagerRefreshHandler;

    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleWidth = true;
        IsFlexibleHeight = true;
        FillContent();
        Update();

        Core.Game.TaskManager.Changed += TaskManagerOnChangedHandler;
        Core.Game.TaskManager.Refresh += TaskManagerRefreshHandler;

    }

    private void FillContent()
    {
        _tab = new TabControl("TabButton", "TabControl");
        AddChild(_tab);

        // The order of these calls fixes the indices UpdateTabs reads: 0 is regular, 1 is alliance
        // and 2 is VIP, so reordering the tabs must be matched there.
        CreateTab(new TasksByClassContent(Braredex.Vikings.Server.API.Dictionary.TaskClass.Regular), Language.Tasks_Dialog.Tab_Regular, TabButtonIcons.Task);
        CreateTab(new TasksByClassContent(Braredex.Vikings.Server.API.Dictionary.TaskClass.Alliance), Language.Tasks_Dialog.Tab_Alliance, TabButtonIcons.TaskAlliance);
        CreateTab(new TasksByClassContent(Braredex.Vikings.Server.API.Dictionary.TaskClass.Vip), Language.Tasks_Dialog.Tab_VIP, TabButtonIcons.Vip);

        _tab.Changed += TabOnChanged;

        UpdateTabs();
    }

    private void TabOnChanged()
    {
        // Uses the same key that UpdateTabs reads, so the choice outlives this control.
        Data.Set("taskTabIndex", _tab.SelectedIndex);
    }

    private void UpdateTabs()
    {
        // Counter gets the available task count and AdditionalCounter the completed count of the
        // class, and UpdateCounter is called only after both are set.
        var regular = _tab.GetTabButton(0);
        regular.Counter = Core.Game.TaskManager.GetAvailableTasksCountByClass(Braredex.Vikings.Server.API.Dictionary.TaskClass.Regular);
        regular.AdditionalCounter = Core.Game.TaskManager.GetCompletedTasksCountByClass(Braredex.Vikings.Server.API.Dictionary.TaskClass.Regular);
        regular.UpdateCounter();

        var alliance = _tab.GetTabButton(1);
        // Without an alliance the available count is forced to 0, but completed alliance tasks are
        // still counted; the VIP tab below does the same when VIP status is InActive.
        if (Core.Game.User.Alliance == null)
        {
            alliance.Counter = 0;
            alliance.AdditionalCounter = Core.Game.TaskManager.GetCompletedTasksCountByClass(Braredex.Vikings.Server.API.Dictionary.TaskClass.Alliance);
            alliance.UpdateCounter();
        }
        else
        {
            alliance.Counter = Core.Game.TaskManager.GetAvailableTasksCountByClass(Braredex.Vikings.Server.API.Dictionary.TaskClass.Alliance);
            alliance.AdditionalCounter = Core.Game.TaskManager.GetCompletedTasksCountByClass(Braredex.Vikings.Server.API.Dictionary.TaskClass.Alliance);
            alliance.UpdateCounter();
        }

        var vip = _tab.GetTabButton(2);
        if (Core.Game.User.VipStatus == VipStatusType.InActive)
        {
            vip.Counter = 0;
            vip.AdditionalCounter = Core.Game.TaskManager.GetCompletedTasksCountByClass(Braredex.Vikings.Server.API.Dictionary.TaskClass.Vip);
            vip.UpdateCounter();
        }
        else
        {
            vip.Counter = Core.Game.TaskManager.GetAvailableTasksCountByClass(Braredex.Vikings.Server.API.Dictionary.TaskClass.Vip);
            vip.AdditionalCounter = Core.Game.TaskManager.GetCompletedTasksCountByClass(Braredex.Vikings.Server.API.Dictionary.TaskClass.Vip);
            vip.UpdateCounter();
        }

        // A stored 0 is not applied and the current selection stays; a stored 2 selects the VIP
        // tab again on every counter refresh.
        var tabIndex = Data.Get<int>("taskTabIndex");
        if (tabIndex > 0)
        {
            _tab.SetSelectedIndex(tabIndex, false);
        }
    }

    private void CreateTab(DynamicControl tabContent, string tabName, string spriteIcon)
    {
        var tab = _tab.AddTab(tabContent, spriteIcon);
        tab.Text = tabName;
    }

    private void TaskManagerOnChangedHandler(UpdateTypes type, List<int> keys)
    {
        UpdateTabs();
    }

    private void TaskManagerRefreshHandler()
    {
        UpdateTabs();
    }
}
