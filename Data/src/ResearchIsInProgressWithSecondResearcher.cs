using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Body of the dialog shown while a research is running: the notice that a process is already
/// running, the offer to hire a second researcher and a close button. It goes back once the second
/// researcher boost is active or no research is queued any more.
/// </summary>
public class ResearchIsInProgressWithSecondResearcher : DynamicControl
{
    public ResearchIsInProgressWithSecondResearcher() : base("EnemyPlayerPanel/Modal/DialogBack")
    {
    }

    public override Point PreferableSize
    {
        get { return new Point(566, 615); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _layoutType = LayoutType.Vertical;

        AddChild(new VBorderSpacingControl(6));
        AddChild<BuildingInProgressDescription>();
        AddChild<BuildingInProgressOrBlock>();
        AddChild(new HireSecondResearcherBlock());
        AddChild(new VBorderSpacingControl(16));
        AddChild(new BuildingInProgressCloseButton());

        Core.Game.UserManager.BoostChanged += UserManagerOnBoostChanged;
        Core.Game.ResearchManager.QueueChanged += ResearchQueueChangedHandler;
    }

    public override void Clean()
    {
        Core.Game.UserManager.BoostChanged -= UserManagerOnBoostChanged;
        Core.Game.ResearchManager.QueueChanged -= ResearchQueueChangedHandler;
        base.Clean();
    }

    private void UserManagerOnBoostChanged(UpdateTypes type, List<BoostType> data)
    {
        if (Core.Game.User.Boosts.ContainsKey(BoostType.ResearchFasterAndMoreProgress))
            PanelManager.Back();
    }

    private void ResearchQueueChangedHandler(UpdateTypes type, List<int> list)
    {
        if (Core.Game.User.ResearchQueue.Count == 0)
            PanelManager.Back();
    }
}
