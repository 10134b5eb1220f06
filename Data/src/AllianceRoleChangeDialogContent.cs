/*
 * Shows a member's name and avatar with a selectable list of alliance roles, and sends a role
 * change to the server. CreateControls reads "allianceMemberData" from Data, makes one item per
 * role, and marks the member's current role active. Clicking an item records it as the pending
 * role and re-marks the list. The change button then sends the change only when the pending role
 * differs from the current one, and goes back in every other case. _changeIsClicked lets only one
 * change go out per CreateControls.
 */
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class AllianceRoleChangeDialogContent : ControlWithAvatar
{
    /// <summary>
    /// Null when "allianceMemberData" is missing. Both CreateControls and ChangeRoleButtonClick
    /// then stop early.
    /// </summary>
    private AllianceMemberData _allianceMemberData;
    /// <summary>
    /// Holds one item per selectable role, in the order of the roles array, so ItemOnClickEvent can
    /// update every item's active state.
    /// </summary>
    private List<AllianceRangChangeDialogItemControl> _items;

    #region Properties
    private readonly Property<string> _privateUserNameProperty = new Property<string>();
    public Property<string> UserNameProperty
    {
        get { return _privateUserNameProperty; }
    }
    public string UserName
    {
        get
        {
            return UserNameProperty.GetValue();
        }
        set
        {
            UserNameProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateChangeRoleButtonTextProperty = new Property<string>();
    public Property<string> ChangeRoleButtonTextProperty
    {
        get { return _privateChangeRoleButtonTextProperty; }
    }
    public string ChangeRoleButtonText
    {
        get
        {
            return ChangeRoleButtonTextProperty.GetValue();
        }
        set
        {
            ChangeRoleButtonTextProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateCancelButtonTextProperty = new Property<string>();
    public Property<string> CancelButtonTextProperty
    {
        get { return _privateCancelButtonTextProperty; }
    }
    public string CancelButtonText
    {
        get
        {
            return CancelButtonTextProperty.GetValue();
        }
        set
        {
            CancelButtonTextProperty.SetValue(value);
        }
    }
    #endregion

    public AllianceRoleChangeDialogContent()
        : base("AlliancePanel/AllianceRoleChangeDialogContent")
    {
    }

    #region Actions

    /// <summary>
    /// Starts as the member's current role in CreateControls and is replaced by whichever item was
    /// clicked last.
    /// </summary>
    private AllianceMemberRoleType _selectedRole;
    private bool _changeIsClicked;

    public void ChangeRoleButtonClick()
    {
        // Stops a second click from sending a second change before the panel closes. The flag is
        // cleared again only by CreateControls.
        if (_changeIsClicked) return;
        if (_allianceMemberData == null) return;
        // Choosing the role the member already has is treated as a cancel: the panel goes back and
        // nothing is sent.
        if (_selectedRole == _allianceMemberData.Role)
        {
            PanelManager.Back();
            return;
        }
        
        _changeIsClicked = true;
        // Sends the member's user id with the pending role, then returns to the previous panel
        // without waiting for a reply.
        Core.Server.Alliance.ChangeUserRole(_allianceMemberData.User.Id, _selectedRole);
        PanelManager.Back();
    }

    public void CancelButtonClick()
    {
        PanelManager.Back();
    }

    #endregion
    protected override Transform ContentTransform
    {
        get
        {
            // With no instance yet, there is no transform to search, so null is returned.
            if (!Instance) return null;

            return Instance.transform.Find("content");
        }
    }
    protected override void CreateControls()
    {
        base.CreateControls();
        
        IsFlexibleHeight = IsFlexibleWidth = true;

        _allianceMemberData = Data.Get<AllianceMemberData>("allianceMemberData");
        if (_allianceMemberData == null) return;

        _changeIsClicked = false;
        _selectedRole = _allianceMemberData.Role;

        UserName = DataHelper.GetUserName(_allianceMemberData.User);
        InitAvatar(_allianceMemberData.User.Photo);

        // Only these four roles are offered, in this order. A member whose current role is not
        // among them has no item marked active at the start.
        var roles = new[]
        {
            AllianceMemberRoleType.Vice, 
            AllianceMemberRoleType.Elder,
            AllianceMemberRoleType.Treatier,
            AllianceMemberRoleType.Member
        };

        _items = new List<AllianceRangChangeDialogItemControl>();

        foreach (var role in roles)
        {
            var item = new AllianceRangChangeDialogItemControl(role, _allianceMemberData.Role == role);
            _items.Add(item);
            // Every item reports clicks through ItemOnClickEvent, so the selection is kept in this
            // control rather than in the items.
            item.OnClickEvent += ItemOnClickEvent;

            AddChild(item);
        }

        ChangeRoleButtonText = Language.Common.ChangePosition;
        CancelButtonText = Language.Common.Cancel;
    }

    private void ItemOnClickEvent(AllianceMemberRoleType role)
    {
        _selectedRole = role;

        // Sets each item's IsActive to whether its Rang equals the selection, so at most one item
        // stays active at a time.
        _items.ForEach(item =>
        {
            item.IsActive = item.Rang == _selectedRole;
        });
    }
}
