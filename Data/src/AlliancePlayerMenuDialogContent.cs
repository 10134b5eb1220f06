/*
 * Shows the popup for one alliance member: name, avatar, a row of action buttons, and buttons to
 * change the member's position, expel them or close the popup. CreateControls reads the member
 * from Data, builds the view and subscribes to alliance and server events. Clean unsubscribes from
 * each of them, so any subscription added in CreateControls needs a matching removal there. A role
 * change refreshes the stored member and the visibility of the position button. Removal of the
 * member or of the alliance closes the popup. Viewing the profile sends a request, and its handler
 * unsubscribes itself when the reply arrives.
 */
using System.Collections.Generic;
using Data;
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API;

public class AlliancePlayerMenuDialogContent : ControlWithAvatar
{
    /// <summary>
    /// Member shown in the popup. When Data lacks it, it is null, CreateControls stops early and no
    /// handlers are attached.
    /// </summary>
    private AllianceMemberData _allianceMemberData;

    /// <summary>
    /// Last known role of the member, so that only an actual role change triggers the alert.
    /// </summary>
    private AllianceMemberRoleType _oldRole;

    private readonly Property<string> _privateUserNameProperty = new Property<string>();
    public Property<string> UserNameProperty
    {
        get
        {
            return _privateUserNameProperty;
        }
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

    private readonly Property<string> _privateRangControlTextProperty = new Property<string>();
    public Property<string> RangControlTextProperty
    {
        get
        {
            return _privateRangControlTextProperty;
        }
    }
    public string RangControlText
    {
        get
        {
            return RangControlTextProperty.GetValue();
        }
        set
        {
            RangControlTextProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Whether the change-position button is shown. UpdateButtons sets it.
    /// </summary>
    private readonly Property<bool> _privateRangControlVisibleProperty = new Property<bool>();
    public Property<bool> RangControlVisibleProperty
    {
        get
        {
            return _privateRangControlVisibleProperty;
        }
    }
    public bool RangControlVisible
    {
        get
        {
            return RangControlVisibleProperty.GetValue();
        }
        set
        {
            RangControlVisibleProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateCloseButtonTextProperty = new Property<string>();
    public Property<string> CloseButtonTextProperty
    {
        get
        {
            return _privateCloseButtonTextProperty;
        }
    }
    public string CloseButtonText
    {
        get
        {
            return CloseButtonTextProperty.GetValue();
        }
        set
        {
            CloseButtonTextProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateRemoveButtonTextProperty = new Property<string>();
    public Property<string> RemoveButtonTextProperty
    {
        get
        {
            return _privateRemoveButtonTextProperty;
        }
    }
    public string RemoveButtonText
    {
        get
        {
            return RemoveButtonTextProperty.GetValue();
        }
        set
        {
            RemoveButtonTextProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
    public Property<bool> ClickEffectEnableProperty
    {
        get
        {
            return _privateClickEffectEnableProperty;
        }
    }
    public bool ClickEffectEnable
    {
        get
        {
            return ClickEffectEnableProperty.GetValue();
        }
        set
        {
            ClickEffectEnableProperty.SetValue(value);
        }
    }


    public AlliancePlayerMenuDialogContent()
        : base("AlliancePanel/AlliancePlayerMenuDialogContent")
    {
    }

    /// <summary>
    /// Opens the role-change dialog with the member under the key "allianceMemberData".
    /// </summary>
    public void RangControlClick()
    {
        var panelData = new PanelData();
        panelData.Set("caption", Language.Alliance_PlayerIn_PlayerMenu_Screen.Win_Name);
        panelData.Set("allianceMemberData", _allianceMemberData);
        PanelManager.Instance.OpenPanel(typeof(AllianceRoleChangeDialog), panelData);
    }

    /// <summary>
    /// Asks for confirmation first. On yes, it sends the removal request with a system message
    /// built from entry 9 of the system message types and the alliance name, then goes back twice.
    /// On no, it goes back once.
    /// </summary>
    public void RemoveButtonClick()
    {
        PanelManager.OpenAlertDialog(Language.Message.Attention, string.Format(Language.Message.YouSureYouWantToExpelPlayerNFromClan, DataHelper.GetUserName(_allianceMemberData.User)),
            () =>
            {
                Core.Server.Alliance.RemoveUserFromAlliance(string.Format(Language.Types_Of_System_Messages.Message[9].ToString(), _allianceMemberData.User.Alliance.Name), _allianceMemberData.User.Id);
                PanelManager.Back();
                PanelManager.Back();
            },
            Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
    }

    public void CloseButtonClick()
    {
        PanelManager.Back();
    }

    /// <summary>
    /// Returns quietly when no member or user is set. The handler is subscribed before the request
    /// is sent, and it removes itself on the first reply.
    /// </summary>
    public void ViewUserInfo()
    {
        if (_allianceMemberData == null || _allianceMemberData.User == null)
        {
            return;
        }
        Core.Game.EnemyManager.StatisticReceived += UserStatisticReceivedHandler;
        Core.Game.EnemyManager.RequestStatistic(_allianceMemberData.User.Id);
    }

    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    /// <summary>
    /// Child named "ButtonsPanel" of the instance; PreferableSize measures it.
    /// </summary>
    protected override Transform ContentTransform
    {
        get
        {
            return Instance.transform.Find("ButtonsPanel");
        }
    }

    /// <summary>
    /// Width is fixed at 568. Height is the measured widget height of the buttons panel plus 434,
    /// so a panel 204 units tall gives 638.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
            return new Point(Mathf.RoundToInt(568f), Mathf.RoundToInt(bounds.size.y + 434));
        }
    }

    /// <summary>
    /// Removes the handlers that CreateControls and ViewUserInfo add.
    /// </summary>
    public override void Clean()
    {
        base.Clean();

        Core.Game.AllianceManager.AllianceMemberChanged -= AllianceMemberChangedHandler;
        Core.Game.AllianceManager.AllianceMemberRemoved -= AllianceMemberRemovedHandler;
        Core.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
        Core.Server.Alliance.AllianceRemoved -= AllianceRemovedHandler;
        Core.Game.AllianceManager.AllianceChanged -= AllianceChanged;
    }

    /// <summary>
    /// The order is: read the member, fill name and avatar, set position-button visibility, build
    /// the action buttons, set labels, record the role, and only then subscribe to events.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        _allianceMemberData = Data.Get<AllianceMemberData>("allianceMemberData");

        if (_allianceMemberData == null)
        {
            return;
        }

        UserName = DataHelper.GetUserName(_allianceMemberData.User);
        InitAvatar(_allianceMemberData.User.Photo);
        UpdateButtons();

        AddButtons();

        RangControlText = Language.Common.ChangePosition;
        RemoveButtonText = Language.Common.ExpelFromClan;
        CloseButtonText = Language.Common.Close;
        _oldRole = _allianceMemberData.Role;

        Core.Game.AllianceManager.AllianceMemberChanged += AllianceMemberChangedHandler;
        Core.Game.AllianceManager.AllianceMemberRemoved += AllianceMemberRemovedHandler;
        Core.Server.Alliance.AllianceRemoved += AllianceRemovedHandler;
        Core.Game.AllianceManager.AllianceChanged += AllianceChanged;
    }

    /// <summary>
    /// The buttons depend on Data "fromChat". From chat they are CopyName, SendMessage,
    /// SendResources and SendReinforcement. Otherwise they are SendMessage, SendResources,
    /// SendReinforcement and SendGift. Either way four buttons are added to a centered horizontal
    /// layout.
    /// </summary>
    private void AddButtons()
    {
        var hLayout = new HorizontalLayout(HorizontalAnchor.Center);
        AddChild(hLayout);
        bool fromChat = Data.Get<bool>("fromChat");
        var ids = new List<AlliancePlayerMenuButton.ButtonsIds>();
        if (fromChat)
        {
            ids.Add(AlliancePlayerMenuButton.ButtonsIds.CopyName);
        }
        ids.Add(AlliancePlayerMenuButton.ButtonsIds.SendMessage);
        ids.Add(AlliancePlayerMenuButton.ButtonsIds.SendResources);
        ids.Add(AlliancePlayerMenuButton.ButtonsIds.SendReinforcement);
        if (!fromChat)
        {
            ids.Add(AlliancePlayerMenuButton.ButtonsIds.SendGift);
        }

        foreach (var id in ids)
        {
            var button = new AlliancePlayerMenuButton((int)id, _allianceMemberData);
            hLayout.AddChild(button);
        }
    }

    /// <summary>
    /// The position button is visible when the viewer is the leader, or when the viewer is a
    /// recruiter and the member is neither leader nor recruiter. So a recruiter viewing another
    /// recruiter sees no button.
    /// </summary>
    private void UpdateButtons()
    {
        RangControlVisible = Core.Game.User.AllianceRole == AllianceMemberRoleType.Leader ||
                (Core.Game.User.AllianceRole == AllianceMemberRoleType.Recruiter &&
                _allianceMemberData.Role != AllianceMemberRoleType.Leader &&
                _allianceMemberData.Role != AllianceMemberRoleType.Recruiter);
    }

    /// <summary>
    /// Reacts only to a single-entry update for this member that carries a new role. It then stores
    /// the new data and role, refreshes visibility, and shows an alert naming the new position from
    /// Positions indexed by the role.
    /// </summary>
    private void AllianceMemberChangedHandler(AllianceMemberEventData data)
    {
        if (data.List.Count != 1 || data.List[0].User.Id != _allianceMemberData.User.Id)
        {
            return;
        }
        if (_oldRole == data.List[0].Role)
        {
            return;
        }
        _allianceMemberData = data.List[0];
        _oldRole = _allianceMemberData.Role;
        UpdateButtons();
        PanelManager.OpenAlertDialog(Language.Message.Attention, string.Format(Language.Message.PlayerNIsAppointedToPositionN, DataHelper.GetUserName(_allianceMemberData.User), Language.Alliance_PlayerIn_Dialog.Positions[(int)_allianceMemberData.Role]),
            PanelManager.Back,
            Language.Common.Close);
    }

    /// <summary>
    /// Closes the whole parent panel when this member is removed from the alliance.
    /// </summary>
    private void AllianceMemberRemovedHandler(UserData userData)
    {
        if (_allianceMemberData.User.Id == userData.Id)
        {
            PanelManager.Close(ParentPanel);
        }
    }

    private void UserStatisticReceivedHandler(UserStatistic user)
    {
        Core.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
        var panelData = new PanelData();
        panelData.Set("user", user);
        PanelManager.Instance.OpenPanel(typeof(EnemyPlayerPanel), panelData);
    }

    /// <summary>
    /// Unsubscribes itself, then goes back one panel.
    /// </summary>
    private void AllianceRemovedHandler()
    {
        Core.Server.Alliance.AllianceRemoved -= AllianceRemovedHandler;
        PanelManager.Back();
    }

    /// <summary>
    /// Any alliance update recomputes the position button, since that depends on the viewer's own
    /// alliance role.
    /// </summary>
    private void AllianceChanged(UpdateTypes v)
    {
        UpdateButtons();
    }
}
