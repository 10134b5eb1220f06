/// <summary>
/// Lays out alliance help as top spacing, a request list, the Help All block and bottom spacing,
/// and rebuilds the list on every AllianceHelpRequestsChanged until Clean unsubscribes. FillData
/// switches between two states, each inserted before the Help All block. With no requests the
/// scroll is cleaned and dropped, a NoBlock message is added once and Help All is disabled. With
/// requests the NoBlock is removed, a scroll is created if missing, emptied and refilled with one
/// AllianceHelpListItem per request, and Help All is enabled. Either way the parent is then updated
/// to relayout.
/// </summary>
public class AllianceHelpPanelContent : DynamicControl
{
    Scroll _scroll;
    AllianceHelpAllContent _helpAllControl;
    NoBlock _noBlock;

    public AllianceHelpPanelContent(bool useBackground) : base(useBackground ? "EmptyControlWithBackground" : null)
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleWidth = IsFlexibleHeight = true;
        AddChild(new VBorderSpacingControl(16));
        _scroll = AddChild<Scroll>();
        AddChild(_helpAllControl = new AllianceHelpAllContent());
        AddChild(new VBorderSpacingControl(12));

        FillData();
        Core.Game.AllianceManager.AllianceHelpRequestsChanged += RequestHandler;
    }

    void FillData()
    {
        var itemList = Core.Game.User.AllianceHelpRequests;
        if (itemList.Count == 0)
        {
            if (_scroll != null)
            {
                _scroll.Clean();
            }
            _scroll = null;
            if (_noBlock == null)
            {
                AddChild(_noBlock = new NoBlock(Language.Alliance_PlayerIn_HelpClan_Screen.RequestsForAssistanceNo), _helpAllControl);
            }
            _noBlock.IsFlexibleHeight = true;
            _helpAllControl.HelpAllEnabled = false;
        }
        else
        {
            if (_noBlock != null)
            {
                _noBlock.Clean();
                _noBlock = null;
            }
            if (_scroll == null)
            {
                AddChild(_scroll = new Scroll(), _helpAllControl);
            }
            _scroll.CleanChilds();
            for (int i = 0; i < itemList.Count; i++)
            {
                _scroll.AddChild(new AllianceHelpListItem(itemList[i]));
            }
            _helpAllControl.HelpAllEnabled = true;
        }
        Parent.Update();
    }

    public override void Clean()
    {
        Core.Game.AllianceManager.AllianceHelpRequestsChanged -= RequestHandler;
        base.Clean();
    }

    void RequestHandler()
    {
        FillData();
    }
}
