/*
 * Shows one row of the leadership transfer list for a single alliance member. CreateControls fills
 * the bound name, role and button texts and the avatar from the AllianceMemberData passed in. The
 * row's button opens the confirmation dialog. It hands the dialog the member under "userData", the
 * caption, and this row's own "leaveAlliance" flag. The dialog uses that flag to choose between
 * closing every panel and also leaving the alliance.
 */
using Data;

using EZData;

using Braredex.Vikings.Server.API;

/// <summary>
/// Инстанцируемый контрол обеспечивающий выдачу лидерства
/// </summary>
public class AllianceGiveLeadershipMemberControl : ControlWithAvatar
{
    private readonly AllianceMemberData _data;

    #region Constructors
    public AllianceGiveLeadershipMemberControl(AllianceMemberData data)
        : base("AlliancePanel/AllianceGiveLeadershipMemberControl")
    {
        _data = data;
    }
    #endregion Constructors

    #region Properties & Variables
    /// <summary>
    /// Each text is held in an EZData Property that the prefab's labels can bind to; the plain
    /// string properties only read and write its value.
    /// </summary>
    public Property<string> MemberNameProperty
    {
        get { return _privateMemberNameProperty; }
    }
    readonly Property<string> _privateMemberNameProperty = new Property<string>();

    public string MemberName
    {
        get { return MemberNameProperty.GetValue(); }
        set { MemberNameProperty.SetValue(value); }
    }

    public Property<string> MemberRoleProperty
    {
        get { return _privateMemberRoleProperty; }
    }
    readonly Property<string> _privateMemberRoleProperty = new Property<string>();

    public string MemberRole
    {
        get { return MemberRoleProperty.GetValue(); }
        set { MemberRoleProperty.SetValue(value); }
    }

    public Property<string> SetAsLeaderButtonTitleProperty
    {
        get { return _privateSetAsLeaderButtonTitleProperty; }
    }
    readonly Property<string> _privateSetAsLeaderButtonTitleProperty = new Property<string>();

    public string SetAsLeaderButtonTitle
    {
        get { return SetAsLeaderButtonTitleProperty.GetValue(); }
        set { SetAsLeaderButtonTitleProperty.SetValue(value); }
    }
    public override Point PreferableSize
    {
        get { return new Point(768, 102); }
    }
    #endregion Properties & Variables

    #region Methods
    public void SetAsLeaderButtonClick()
    {
        // These keys must match what the dialog side reads: "caption" for its title, "userData"
        // for the member, and "leaveAlliance" for what happens after confirmation.
        var panelData = new PanelData();
        panelData.Set("caption", Language.Alliance_PlayerIn_TransferPower_Screen.Win_Name);
        panelData.Set("userData", _data);
        panelData.Set("leaveAlliance", Data.Get<bool>("leaveAlliance"));
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.Instance.OpenPanel(typeof(AllianceSetMemberAsLeaderDialog), panelData);
    }
    #endregion Methods

    #region MonoBehaviour Methods
    protected override void CreateControls()
    {
        base.CreateControls();
        MemberName   = DataHelper.GetUserName(_data.User);
        InitAvatar(_data.User.Photo);
        // The role name is picked from the Positions list by the numeric value of the member's
        // role. The bracketed hex codes color each part, and [-] closes a color.
        MemberRole           = string.Format("[dca563]{0}[-] [ffe49c]{1}[-]", Language.Alliance_PlayerIn_TransferPower_Screen.Position, Language.Alliance_PlayerIn_Dialog.Positions[(int) _data.Role].Value);
        SetAsLeaderButtonTitle = Language.Common.AppointLeader;
    }
    #endregion MonoBehaviour Methods

    #region EventHandlers
    #endregion EventHandlers

    #region Nested Types
    #endregion Nested Types
}
