/*
 * Lists the members of the current user's alliance as candidates for leadership, with a name
 * filter. CreateControls only subscribes to the alliance info reply and requests it. The reply
 * handler builds the search box, the spacers and the scroll, keeps the member list and draws it.
 * Search input and member-removal notices each change state and then redraw the whole list through
 * AddMembers. Clean detaches both the server handler and the manager handler.
 */
using System.Collections.Generic;

using Data;

using Braredex.Vikings.Server.API;

/// <summary>
/// Юай передачи лидера
/// </summary>
public class AllianceGiveLeadershipPanelContent : DynamicControl
{
    private Scroll _scroll;
    AllianceSearchMemberControl _allianceSearchlMemberControl;

    /// <summary>
    /// Holds the lowercased filter text; an empty string means no filter.
    /// </summary>
    private string _memberName;
    private List<AllianceMemberData> _members;

    #region Constructors
    public AllianceGiveLeadershipPanelContent()
        : base("EmptyControlWithBackground") { }
    #endregion Constructors

    #region Methods
    #endregion Methods

    #region MonoBehaviour Methods
    public override void Clean()
    {
        base.Clean();
        Core.Game.AllianceManager.AllianceMemberRemoved -= AllianceMemberRemovedHandler;
        Core.Server.Alliance.AllianceInfo -= AllianceInfoHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleWidth = IsFlexibleHeight = true;
        _memberName = string.Empty;
        Core.Server.Alliance.AllianceInfo += AllianceInfoHandler;
        Core.Game.AllianceManager.GetAllianceInfo(Core.Game.User.Alliance.Id);
    }
    /// <summary>
    /// Clears and rewinds the scroll, then adds one row per member. It skips the current user and,
    /// when a filter is set, any name whose lowercase form lacks the filter text; for example, the
    /// filter "ing" keeps a member named "Viking".
    /// </summary>
    private void AddMembers()
    {
        LockUpdate(true);
        _scroll.CleanChilds();
        _scroll.ResetPosition();

        var leave = Data.Get<bool>("leaveAlliance");

        var length = string.IsNullOrEmpty(_memberName);
        for (var i = 0; i < _members.Count; i++)
        {
            var member = _members[i];
            if (member.User.Id == Core.Game.User.Id) { continue; }
            if (!length && !member.User.Name.ToLower().Contains(_memberName)) { continue; }

            _scroll.AddChild(new AllianceGiveLeadershipMemberControl(member));
        }
        LockUpdate(false);
    }
    #endregion MonoBehaviour Methods

    #region EventHandlers
    private void AllianceInfoHandler(AllianceData ally)
    {
        // Replies about any other alliance are ignored, as are replies that arrive while the user
        // has no alliance.
        if (Core.Game.User.Alliance == null || ally.Id != Core.Game.User.Alliance.Id)
        {
            return;
        }
        AddChild(new VBorderSpacingControl(14));
        _allianceSearchlMemberControl = new AllianceSearchMemberControl();
        _allianceSearchlMemberControl.OnClickEvent += AllianceSearchHandler;
        AddChild(_allianceSearchlMemberControl);
        AddChild(new VBorderSpacingControl(8));
        _scroll = (Scroll)AddChild(new Scroll());
        AddChild(new VBorderSpacingControl(14));
        _members = ally.Members.List;
        
        AddMembers();
        // This is subscribed only after _members is set, because the removal handler walks that
        // list.
        Core.Game.AllianceManager.AllianceMemberRemoved += AllianceMemberRemovedHandler;
    }
    private void AllianceSearchHandler(string allianceName)
    {
        // An input of three or more characters becomes the lowercase filter, and an unchanged
        // filter skips the redraw. Shorter inputs, including an empty one, clear the filter, so
        // entering "Ab" shows every member.
        if (allianceName.Length > 2)
        {
            if (_memberName.Equals(allianceName.ToLower())) { return; }
            _memberName = allianceName.ToLower();
        }
        else
        {
            _memberName = string.Empty;
        }
        AddMembers();
    }
    private void AllianceMemberRemovedHandler(UserData user)
    {
        var id = user.Id;
        // Removes the first entry with the removed user's id, then redraws even when no entry
        // matched.
        for (int i = 0; i < _members.Count; i++)
        {
            var member = _members[i];
            if (member.User.Id != id)
            {
                continue;
            }
            _members.RemoveAt(i);
            break;
        }
        AddMembers();
    }
    #endregion EventHandlers

    #region Nested Types
    #endregion Nested Types
}
