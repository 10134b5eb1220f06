/*
 * Provides the confirmation content for handing alliance leadership to one member. CreateControls
 * reads the member from Data under "userData", fills the bound texts and avatar, and checks that
 * the member is still in the current user's alliance list. If the member is missing, or a later
 * removal notice names them, ShowWarning disables confirmation and opens an alert that steps back
 * twice. Confirming sends the leader change and closes panels according to the "leaveAlliance"
 * flag. It then shows a notice; when that flag is set, closing the notice also sends
 * LeaveAlliance. The info button requests the member's statistics, and the city button navigates
 * to the member's location.
 */
using Data;

using EZData;

/// <summary>
/// Содержимое диалогового окна о передаче лидерства
/// </summary>
public class AllianceSetMemberAsLeaderDialogContent : ControlWithAvatar
{
    /// <summary>
    /// Holds the member captured when controls are created; the click methods read Data again
    /// instead of using it.
    /// </summary>
    private AllianceMemberData _memberInfo;
    /// <summary>
    /// Gates the Yes button: it is set true once a member is found in Data and is cleared by
    /// ShowWarning.
    /// </summary>
    private bool _canMakeAsLead;

    #region Constructors
    public AllianceSetMemberAsLeaderDialogContent()
        : base("AlliancePanel/AllianceSetMemberAsLeaderDialogContent") { }
    #endregion Constructors

    #region Properties & Variables
    public Property<string> ShortMessageProperty
    {
        get { return _privateShortMessageProperty; }
    }
    readonly Property<string> _privateShortMessageProperty = new Property<string>();

    /// <summary>
    /// Слово, которое мы отдаем лидерство
    /// </summary>
    public string ShortMessage
    {
        get { return ShortMessageProperty.GetValue(); }
        set { ShortMessageProperty.SetValue(value); }
    }

    public Property<string> MemberNameProperty
    {
        get { return _privateMemberNameProperty; }
    }
    readonly Property<string> _privateMemberNameProperty = new Property<string>();

    /// <summary>
    /// Имя участника
    /// </summary>
    public string MemberName
    {
        get { return MemberNameProperty.GetValue(); }
        set { MemberNameProperty.SetValue(value); }
    }

    public Property<string> MemberPowerProperty
    {
        get { return _privateMemberPowerProperty; }
    }
    readonly Property<string> _privateMemberPowerProperty = new Property<string>();

    /// <summary>
    /// Сила участника
    /// </summary>
    public string MemberPower
    {
        get { return MemberPowerProperty.GetValue(); }
        set { MemberPowerProperty.SetValue(value); }
    }

    public Property<string> MemberCityProperty
    {
        get { return _privateMemberCityProperty; }
    }
    readonly Property<string> _privateMemberCityProperty = new Property<string>();

    /// <summary>
    /// Столица участника
    /// </summary>
    public string MemberCity
    {
        get { return MemberCityProperty.GetValue(); }
        set { MemberCityProperty.SetValue(value); }
    }

    public Property<string> SetAsLeaderButtonTextProperty
    {
        get { return _privateSetAsLeaderButtonTextProperty; }
    }
    readonly Property<string> _privateSetAsLeaderButtonTextProperty = new Property<string>();

    /// <summary>
    /// Текст кнопки передачи лидерства
    /// </summary>
    public string SetAsLeaderButtonText
    {
        get { return SetAsLeaderButtonTextProperty.GetValue(); }
        set { SetAsLeaderButtonTextProperty.SetValue(value); }
    }

    public Property<string> CancelButtonTextProperty
    {
        get { return _privateCancelButtonTextProperty; }
    }
    readonly Property<string> _privateCancelButtonTextProperty = new Property<string>();

    /// <summary>
    /// Текст кнопки отмены
    /// </summary>
    public string CancelButtonText
    {
        get { return CancelButtonTextProperty.GetValue(); }
        set { CancelButtonTextProperty.SetValue(value); }
    }
    #endregion Properties & Variables

    #region Methods
    /// <summary>
    /// Обработчик клика по кнопке передачи лидерства
    /// </summary>
    public void SetAsLeaderButtonClick()
    {
        if (!_canMakeAsLead) { return; }
        ChangeLeadership();
    }

    /// <summary>
    /// Обработчик клика по кнопке отмены
    /// </summary>
    public void CancelButtonClick()
    {
        PanelManager.Back();
    }

    public void InfoButtonClick()
    {
        AllianceMemberData member = Data.Get<AllianceMemberData>("userData");
        if (member == null) { return; }

        // The handler stays subscribed until the reply arrives or until Clean, whichever comes
        // first.
        Core.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
        // Removing the handler first keeps repeated clicks to one subscription, so one reply opens
        // one panel.
        Core.Game.EnemyManager.StatisticReceived += UserStatisticReceivedHandler;
        Core.Game.EnemyManager.RequestStatistic(member.User.Id);
    }

    public void GoToCity()
    {
        AllianceMemberData member = Data.Get<AllianceMemberData>("userData");
        if (member == null) { return; }

        // Uses the same location point that MemberCity shows.
        Core.Game.KingdomManager.NavigateToLocation(member.User.Location.Point);
    }
    #endregion Methods

    #region MonoBehaviour Methods
    public override void Clean()
    {
        base.Clean();
        Core.Game.AllianceManager.AllianceMemberRemoved -= AllianceMemberRemovedHandler;
        // Both handlers may still be attached here: the statistic handler when no reply came, and
        // the removal handler when no removal notice arrived.
        Core.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
    }


    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;
        _memberInfo = Data.Get<AllianceMemberData>("userData");

        // Without a member, nothing is filled or subscribed and _canMakeAsLead stays false, so Yes
        // does nothing.
        if (_memberInfo == null) { return; }
        _canMakeAsLead = true;

        // The localized sentence gets the name as its {0} argument. The name is wrapped in tags
        // that close the outer color, show the name in the lighter color, and then reopen the
        // outer color.
        ShortMessage = "[dca563]" + string.Format(Language.Message.YouSureYouWantToAppointPlayerAsNewClanLeader, "[-] [fff5bb]" + DataHelper.GetUserName(_memberInfo.User) + "[-] [dca563]") + "[-]";

        MemberName       = DataHelper.GetUserName(_memberInfo.User);
        MemberPower      = "[dca563]" + Language.Message.Power + ":[-] [fff5bb]" + (Helper.FormatNumberWithSeparator(_memberInfo.User.PowerTotal)) + "[-]";
        // Power goes through Helper.FormatNumberWithSeparator. The [u] and [/u] tags underline the
        // coordinates that GoToCity navigates to.
        MemberCity       = "[dca563]" + Language.Message.City + ":[-] [fff5bb][u]x: " + _memberInfo.User.Location.Point.X + ", y: " + _memberInfo.User.Location.Point.Y + "[/u][-]";
        SetAsLeaderButtonText = Language.Common.Yes;
        CancelButtonText      = Language.Common.Noo;
        InitAvatar(_memberInfo.User.Photo);
        
        // Looks the chosen member up by user id in the current user's alliance list. A member who
        // is no longer there gets the warning at once, and the removal handler is still attached
        // below.
        bool isMem = false;
        for (int i = 0; i < Core.Game.User.AllianceMembers.List.Count; i++)
        {
            if (Core.Game.User.AllianceMembers.List[i].User.Id != _memberInfo.User.Id) { continue; }
            isMem = true;
            break;
        }
        if (!isMem) { ShowWarning(); }
        Core.Game.AllianceManager.AllianceMemberRemoved += AllianceMemberRemovedHandler;
    }
    #endregion MonoBehaviour Methods

    #region Private
    private void ChangeLeadership()
    {
        AllianceMemberData memberInfo = Data.Get<AllianceMemberData>("userData");
        if (memberInfo == null) { return; }

        string memberName = DataHelper.GetUserName(memberInfo.User);
        // The leader change request is sent before any panel closes. LeaveAlliance is sent only
        // from the alert's close callback, after that request.
        Core.Server.Alliance.ChangeLeader(memberInfo.User.Id);
        SoundManager.Instance.PlaySoundByName("make_alliance_leader");
        var leave = Data.Get<bool>("leaveAlliance");
        // Without the leave flag, every panel is closed; with it, the panel manager steps back
        // twice instead.
        if (!leave) { PanelManager.CloseAll(); } 
        else
        {
            PanelManager.Back(); PanelManager.Back();
        }
        // The member name fills both the {0} and the {1} slots of the notice.
        PanelManager.OpenAlertDialog(Language.Message.Attention, string.Format(Language.MailMoreDetailed_Dialogs.PlayerBeenChosenNewLeaderOfYourClan, memberName, memberName), () =>                                 
        {
            PanelManager.Back();
            if (!leave) { return; }
            Core.Server.Alliance.LeaveAlliance();
        }, Language.Common.Close, null, null, false);
    }
    private void ShowWarning()
    {
        _canMakeAsLead = false;
        // The message is entry 20 of Notifications, formatted with the member's name. Closing the
        // alert steps back twice.
        PanelManager.OpenAlertDialog(
            Language.Message.Attention, string.Format((string)Language.Message.Notifications[20], _memberInfo.User.Name), () =>
            {
                PanelManager.Back(); PanelManager.Back();
            }, Language.Common.Close, null, null, false);
    }
    #endregion Private

    #region EventHandlers
    private void UserStatisticReceivedHandler(UserStatistic v)
    {
        // Detaching first makes the subscription one-shot, so later statistic replies open no more
        // panels.
        Core.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
        PanelData data = new PanelData();
        data.Set("user", v);
        PanelManager.Instance.OpenPanel(typeof (EnemyPlayerPanel), data);
    }
    private void AllianceMemberRemovedHandler(UserData user)
    {
        // Detaches on the first removal notice, whichever member it names, so only that notice can
        // raise the warning.
        Core.Game.AllianceManager.AllianceMemberRemoved -= AllianceMemberRemovedHandler;
        if (user.Id != _memberInfo.User.Id) { return; }
        ShowWarning();
    }
    #endregion EventHandlers

    #region Nested Types
    #endregion Nested Types
}
