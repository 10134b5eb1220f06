/*
 * Shows one row for an alliance membership request or invitation: the player's avatar, name,
 * power, coordinates and the time it was sent. IsIncoming is true only for AllianceJoinRequest,
 * and it tells the row which buttons apply. The buttons send accept, decline or cancel calls to
 * the server using the request's Key. Info is one-shot: ShowInfoClick subscribes to
 * StatisticReceived and asks for the user's statistics, and the handler unsubscribes and opens
 * EnemyPlayerPanel. Clean also unsubscribes in case no reply arrived.
 */
using System;
using Data;
using EZData;
using Braredex.Vikings.Server.API;

public class AllianceRequestsControl : ControlWithAvatar
{
    /// <summary>
    /// The request this row displays; it is set once in the constructor and read by every button
    /// and by CreateControls.
    /// </summary>
    private AllianceRequestData _request;
    private readonly Property<string> _privateNameProperty = new Property<string>();
    private readonly Property<string> _privatePowerInfoTextProperty = new Property<string>();
    private readonly Property<string> _privatePowerInfoValueProperty = new Property<string>();
    private readonly Property<string> _privatePositionInfoTextProperty = new Property<string>();
    private readonly Property<string> _privatePositionInfoValueProperty = new Property<string>();
    private readonly Property<string> _privateDateInfoTextProperty = new Property<string>();
    private readonly Property<string> _privateDateInfoValueProperty = new Property<string>();
    /// <summary>
    /// True only for incoming join requests; any other request type shows the row as a sent
    /// invitation.
    /// </summary>
    private readonly Property<bool> _privateIsIncomingProperty = new Property<bool>();
    private readonly Property<string> _privateAcceptButtonTextProperty = new Property<string>();
    private readonly Property<string> _privateRejectRequestButtonTextProperty = new Property<string>();
    private readonly Property<string> _privateRejectInvitationButtonTextProperty = new Property<string>();
    /// <summary>
    /// Set while the row is being pressed so the bound visuals can show a press effect.
    /// </summary>
    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
    
    public AllianceRequestsControl(AllianceRequestData request)
        : base("AlliancePanel/AllianceRequestsControl")
    {
        _request = request;
    }

    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    public Property<string> PowerInfoTextProperty
    {
        get { return _privatePowerInfoTextProperty; }
    }

    public string PowerInfoText
    {
        get { return PowerInfoTextProperty.GetValue(); }
        set { PowerInfoTextProperty.SetValue(value); }
    }

    public Property<string> PowerInfoValueProperty
    {
        get { return _privatePowerInfoValueProperty; }
    }

    public string PowerInfoValue
    {
        get { return PowerInfoValueProperty.GetValue(); }
        set { PowerInfoValueProperty.SetValue(value); }
    }

    public Property<string> PositionInfoTextProperty
    {
        get { return _privatePositionInfoTextProperty; }
    }

    public string PositionInfoText
    {
        get { return PositionInfoTextProperty.GetValue(); }
        set { PositionInfoTextProperty.SetValue(value); }
    }

    public Property<string> PositionInfoValueProperty
    {
        get { return _privatePositionInfoValueProperty; }
    }

    public string PositionInfoValue
    {
        get { return PositionInfoValueProperty.GetValue(); }
        set { PositionInfoValueProperty.SetValue(value); }
    }

    public Property<string> DateInfoTextProperty
    {
        get { return _privateDateInfoTextProperty; }
    }

    public string DateInfoText
    {
        get { return DateInfoTextProperty.GetValue(); }
        set { DateInfoTextProperty.SetValue(value); }
    }

    public Property<string> DateInfoValueProperty
    {
        get { return _privateDateInfoValueProperty; }
    }

    public string DateInfoValue
    {
        get { return DateInfoValueProperty.GetValue(); }
        set { DateInfoValueProperty.SetValue(value); }
    }

    public Property<bool> IsIncomingProperty
    {
        get { return _privateIsIncomingProperty; }
    }

    public bool IsIncoming
    {
        get { return IsIncomingProperty.GetValue(); }
        set { IsIncomingProperty.SetValue(value); }
    }

    public Property<string> AcceptButtonTextProperty
    {
        get { return _privateAcceptButtonTextProperty; }
    }

    public string AcceptButtonText
    {
        get { return AcceptButtonTextProperty.GetValue(); }
        set { AcceptButtonTextProperty.SetValue(value); }
    }

    public Property<string> RejectRequestButtonTextProperty
    {
        get { return _privateRejectRequestButtonTextProperty; }
    }

    public string RejectRequestButtonText
    {
        get { return RejectRequestButtonTextProperty.GetValue(); }
        set { RejectRequestButtonTextProperty.SetValue(value); }
    }

    public Property<string> RejectInvitationButtonTextProperty
    {
        get { return _privateRejectInvitationButtonTextProperty; }
    }

    public string RejectInvitationButtonText
    {
        get { return RejectInvitationButtonTextProperty.GetValue(); }
        set { RejectInvitationButtonTextProperty.SetValue(value); }
    }

    public Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    public void AcceptButtonClick()
    {
        Core.Server.Alliance.AcceptMemberRequest(_request.Key);
    }

    /// <summary>
    /// Asks for confirmation first. Yes declines with an empty string as the second argument and
    /// then calls Back; No only calls Back.
    /// </summary>
    public void RejectRequestButtonClick()
    {
        PanelManager.OpenAlertDialog(
            Language.Message.Attention,
            string.Format(Language.Message.YouSureYouWantToRejectPlayerApplicationToJoinClan, DataHelper.GetUserName(_request.User)),
            () =>
            {
                Core.Server.Alliance.DeclineMemberRequest(_request.Key, string.Empty);
                PanelManager.Back();
            }, 
            Language.Common.Yes,
            PanelManager.Back,
            Language.Common.Noo);
    }

    public void RejectInvitationButtonClick()
    {
        Core.Server.Alliance.CancelRequestToUser(_request.Key);
    }

    public void GoToPosition()
    {
        Core.Game.KingdomManager.NavigateToLocation(_request.User.Location.Point, true);
    }

    /// <summary>
    /// Without a user there is nothing to look up, so no handler is attached.
    /// </summary>
    public void ShowInfoClick()
    {
        if (_request.User == null)
        {
            return;
        }

        // The handler is subscribed before the request is sent so that it is already in place for
        // the reply.
        Core.Game.EnemyManager.StatisticReceived += UserStatisticReceivedHandler;
        Core.Game.EnemyManager.RequestStatistic(_request.User.Id);
    }

    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    public override Point PreferableSize
    {
        get    {            return new Point(768, 180);        }
    }

    public override void Clean()
    {
        base.Clean();

        // Removes the handler even when no reply came, so a late reply cannot open a panel for a
        // row that is gone.
        Core.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Any other type, such as AllianceSendRequest, gives false here.
        IsIncoming = _request.Type == MessageType.AllianceJoinRequest;
        Name = DataHelper.GetUserName(_request.User);

        PowerInfoText = Language.Alliance_PlayerIn_ApplicationsForMembership_Screen.Power;
        PowerInfoValue = Helper.FormatNumberWithSeparator(_request.User.PowerTotal);

        PositionInfoText = Language.Alliance_PlayerIn_ApplicationsForMembership_Screen.Coordinates;
        // The coordinates are wrapped in the label markup tags shown here; for example, point
        // (120, 45) gives "[u]X: 120, Y: 45[-]".
        PositionInfoValue = "[u]X: " + _request.User.Location.Point.X + ", Y: " + _request.User.Location.Point.Y + "[-]";

        DateInfoText = Language.Alliance_PlayerIn_ApplicationsForMembership_Screen.Sent;
        // Gives hours and minutes first, then the date as day/month/year, in the form "HH:mm
        // dd/MM/yyyy".
        DateInfoValue = string.Format("{0:HH}:{0:mm}", _request.Date) + " " +
                        string.Format("{0:dd}/{0:MM}/{0:yyyy}", _request.Date);

        AcceptButtonText = Language.Common.AcceptToClan;
        RejectInvitationButtonText = Language.Common.CancelInvitation;
        RejectRequestButtonText = Language.Common.CancelRequest;

        InitAvatar(_request.User.Photo);
    }

    private void UserStatisticReceivedHandler(UserStatistic user)
    {
        // The handler unsubscribes first, so each ShowInfoClick opens at most one panel.
        Core.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
        
        PanelData data = new PanelData();
        data.Set("user", user);

        PanelManager.Instance.OpenPanel(typeof(EnemyPlayerPanel), data);
    }
}
