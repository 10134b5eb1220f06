/// <summary>
/// Displays one alliance help request with the requester's name, a message, a helpers counter and a
/// Help button. The request object is stored at construction and read once in CreateControls, so
/// later changes to it are not shown. Build requests above level 1 use the upgrade template with
/// the building name and level, level 1 or below uses the construct template, Research requests use
/// the upgrade template with the research name, and any other type leaves the message empty. With 3
/// of 5 helpers, TimeText reads 3/5 and ScrollValue is 0.6. HelpClick completes only this request
/// by sending a one-element id list.
/// </summary>
public class AllianceHelpListItem : DynamicControl
{
    readonly Data.AllianceHelpRequestData _request;

    #region Properties
    private readonly EZData.Property<string> _privateUserNameProperty = new EZData.Property<string>();
    public EZData.Property<string> UserNameProperty { get { return _privateUserNameProperty; } }
    public string UserName
    {
        get { return UserNameProperty.GetValue(); }
        set { UserNameProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateMessageProperty = new EZData.Property<string>();
    public EZData.Property<string> MessageProperty { get { return _privateMessageProperty; } }
    public string Message
    {
        get { return MessageProperty.GetValue(); }
        set { MessageProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateHelpBtnLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> HelpBtnLabelProperty { get { return _privateHelpBtnLabelProperty; } }
    public string HelpBtnLabel
    {
        get { return HelpBtnLabelProperty.GetValue(); }
        set { HelpBtnLabelProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateTimeTextProperty = new EZData.Property<string>();
    public EZData.Property<string> TimeTextProperty { get { return _privateTimeTextProperty; } }
    public string TimeText
    {
        get { return TimeTextProperty.GetValue(); }
        set { TimeTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<float> _privateScrollValueProperty = new EZData.Property<float>();
    public EZData.Property<float> ScrollValueProperty { get { return _privateScrollValueProperty; } }
    public float ScrollValue
    {
        get { return ScrollValueProperty.GetValue(); }
        set { ScrollValueProperty.SetValue(value); }
    }
    #endregion

    public AllianceHelpListItem(Data.AllianceHelpRequestData request) : base("AlliancePanel/AllianceHelpItemControl")
    {
        _request = request;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        UserName = DataHelper.GetUserName(_request.User);
        string message = string.Empty;
        switch (_request.Type)
        {
            case Braredex.Vikings.Server.API.Dictionary.HelpType.Build:
                if (_request.Level > 1)
                {
                    message = string.Format(Language.Alliance_PlayerIn_HelpClan_Screen.HelpMeFasterUpgradeNNToNLevel,
                        Language.Alliance_PlayerIn_HelpClan_Screen.Building, Language.Buildings.Name[_request.BuildingId].Value, _request.Level);
                }
                else
                {
                    message = string.Format(Language.Alliance_PlayerIn_HelpClan_Screen.HelpMeConstructBuildingOfLevel,
                        Language.Buildings.Name[_request.BuildingId].Value, _request.Level);
                }
                break;
            case Braredex.Vikings.Server.API.Dictionary.HelpType.Research:
                message = string.Format(Language.Alliance_PlayerIn_HelpClan_Screen.HelpMeFasterUpgradeNNToNLevel,
                    Language.Alliance_PlayerIn_HelpClan_Screen.Knowledge, Language.Researches.Name[(int)_request.ResearchType].Value, _request.Level);
                break;
        }
        Message = message;
        TimeText = _request.HelpersCount + "/" +_request.MaxHelpers;
        ScrollValue = _request.HelpersCount / (float)_request.MaxHelpers;
        HelpBtnLabel = Language.Common.Help;
    }

    public void HelpClick()
    {
        Core.Server.Alliance.HelpRequestComplete(new System.Collections.Generic.List<int>() {_request.RequestId});
    }
}
