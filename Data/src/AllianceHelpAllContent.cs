/*
 * Shows today's alliance help points and a Help All button for the current user. UpdateData fills
 * the loyalty and valor texts as current/max from user data and dictionary constants, and switches
 * layout when loyalty has reached its maximum (hasCooldown). In that state the control grows,
 * shows a countdown and refreshes every frame. Otherwise it refreshes only when AllianceManager
 * raises HelpPointsChanged, subscribed in CreateControls and dropped in Clean. HelpClick sends the
 * id of every pending help request to the server in one call.
 */
using System.Linq;

public class AllianceHelpAllContent : DynamicControl
{
    public AllianceHelpAllContent() : base("AlliancePanel/AllianceHelpAllControl") { }

    #region Properties
    /// <summary>
    /// Each property pair below follows one pattern: a private readonly EZData.Property exposed
    /// as-is, plus a plain property that reads and writes it through GetValue and SetValue.
    /// </summary>
    private readonly EZData.Property<string> _privateTitleTextProperty = new EZData.Property<string>();
    public EZData.Property<string> TitleTextProperty { get { return _privateTitleTextProperty; } }
    public string TitleText
    {
        get { return TitleTextProperty.GetValue(); }
        set { TitleTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateLCaptionProperty = new EZData.Property<string>();
    public EZData.Property<string> LCaptionProperty { get { return _privateLCaptionProperty; } }
    public string LCaption
    {
        get { return LCaptionProperty.GetValue(); }
        set { LCaptionProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateVCaptionProperty = new EZData.Property<string>();
    public EZData.Property<string> VCaptionProperty { get { return _privateVCaptionProperty; } }
    public string VCaption
    {
        get { return VCaptionProperty.GetValue(); }
        set { VCaptionProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateLPointsProperty = new EZData.Property<string>();
    public EZData.Property<string> LPointsProperty { get { return _privateLPointsProperty; } }
    public string LPoints
    {
        get { return LPointsProperty.GetValue(); }
        set { LPointsProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateVPointsProperty = new EZData.Property<string>();
    public EZData.Property<string> VPointsProperty { get { return _privateVPointsProperty; } }
    public string VPoints
    {
        get { return VPointsProperty.GetValue(); }
        set { VPointsProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateTimeoutInfoProperty = new EZData.Property<string>();
    public EZData.Property<string> TimeoutInfoProperty { get { return _privateTimeoutInfoProperty; } }
    public string TimeoutInfo
    {
        get { return TimeoutInfoProperty.GetValue(); }
        set { TimeoutInfoProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateTimeTextProperty = new EZData.Property<string>();
    public EZData.Property<string> TimeTextProperty { get { return _privateTimeTextProperty; } }
    public string TimeText
    {
        get { return TimeTextProperty.GetValue(); }
        set { TimeTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateTimeoutVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> TimeoutVisibleProperty { get { return _privateTimeoutVisibleProperty; } }
    public bool TimeoutVisible
    {
        get { return TimeoutVisibleProperty.GetValue(); }
        set { TimeoutVisibleProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateInfoProperty = new EZData.Property<string>();
    public EZData.Property<string> InfoProperty { get { return _privateInfoProperty; } }
    public string Info
    {
        get { return InfoProperty.GetValue(); }
        set { InfoProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateHelpBtnLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> HelpBtnLabelProperty { get { return _privateHelpBtnLabelProperty; } }
    public string HelpBtnLabel
    {
        get { return HelpBtnLabelProperty.GetValue(); }
        set { HelpBtnLabelProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateHelpAllEnabledProperty = new EZData.Property<bool>();
    public EZData.Property<bool> HelpAllEnabledProperty { get { return _privateHelpAllEnabledProperty; } }
    public bool HelpAllEnabled
    {
        get { return HelpAllEnabledProperty.GetValue(); }
        set { HelpAllEnabledProperty.SetValue(value); }
    }

    private readonly EZData.Property<int> _privatePointsBlockHeightProperty = new EZData.Property<int>();
    public EZData.Property<int> PointsBlockHeightProperty { get { return _privatePointsBlockHeightProperty; } }
    public int PointsBlockHeight
    {
        get { return PointsBlockHeightProperty.GetValue(); }
        set { PointsBlockHeightProperty.SetValue(value); }
    }

    private readonly EZData.Property<UnityEngine.Vector3> _privateHelpAllPositionProperty = new EZData.Property<UnityEngine.Vector3>();
    public EZData.Property<UnityEngine.Vector3> HelpAllPositionProperty { get { return _privateHelpAllPositionProperty; } }
    public UnityEngine.Vector3 HelpAllPosition
    {
        get { return HelpAllPositionProperty.GetValue(); }
        set { HelpAllPositionProperty.SetValue(value); }
    }
    #endregion
    public override Point PreferableSize
    {
        // Height is 324 while loyalty is capped and 244 otherwise; the 80-pixel difference matches
        // the PointsBlockHeight and HelpAllPosition shifts in UpdateData.
        get { return new Point(base.PreferableSize.X, hasCooldown ? 324 : 244, base.PreferableSize.Z); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        TitleText = Language.Alliance_PlayerIn_HelpClan_Screen.PointsTodayEarned;
        LCaption = Language.Alliance_PlayerIn_HelpClan_Screen.Loyalty;
        VCaption = Language.Alliance_PlayerIn_HelpClan_Screen.Prowess;
        Info = Language.Alliance_PlayerIn_HelpClan_Screen.HelpParticipantsInYourClanTheHigherLevelOfPalaceTheMoreHelpYouCanGet;
        HelpBtnLabel = Language.Common.HelpAll;
        TimeoutInfo = Language.Alliance_PlayerIn_HelpClan_Screen.TodayYouEarnedMaximumPointsAbilityGetPointsWillBeAvailableThrough;
        // Data is filled once before subscribing, so current values show even if no points event
        // arrives.
        UpdateData();
        Core.Game.AllianceManager.HelpPointsChanged += PointsHandler;
    }

    public override void Clean()
    {
        Core.Game.AllianceManager.HelpPointsChanged -= PointsHandler;
        base.Clean();
    }

    void PointsHandler()
    {
        UpdateData();
    }

    void UpdateData()
    {
        // Each side of the current/max text goes through FormatNumberWithSeparator before the
        // slash joins them.
        LPoints = Helper.FormatNumberWithSeparator(Core.Game.User.HelpPointsData.Loyalty) + "/"
                  + Helper.FormatNumberWithSeparator(Core.Game.Dictionary.GetConstant(Braredex.Vikings.Server.API.Dictionary.CommonConstants.AllianceHelpPointsMaxLoyalty));
        VPoints = Helper.FormatNumberWithSeparator(Core.Game.User.HelpPointsData.Valor) + "/"
                  + Helper.FormatNumberWithSeparator(Core.Game.Dictionary.GetConstant(Braredex.Vikings.Server.API.Dictionary.CommonConstants.AllianceHelpPointsMaxValor));
        // Capped layout puts an 80-pixel-taller points block (160 against 80) and moves the button
        // from y -176 to y -256, the same 80 pixels.
        TimeoutVisible = hasCooldown;
        PointsBlockHeight = hasCooldown ? 160 : 80;
        HelpAllPosition = new UnityEngine.Vector3(368, hasCooldown ? -256 : -176, 0);
        if (hasCooldown)
        {
            // Remaining time is formatted only while capped; otherwise TimeText keeps its last
            // value behind the hidden timeout block.
            TimeText = Helper.SecondsToString(Core.Game.User.HelpPointsData.RemainingTime);
        }
        // The parent is asked to update because the preferred height may have switched between 244
        // and 324.
        Parent.Update();
    }

    public void HelpClick()
    {
        // Collects RequestId from every entry of the user's AllianceHelpRequests and completes
        // them all in one server call.
        Core.Server.Alliance.HelpRequestComplete(Core.Game.User.AllianceHelpRequests.Select(itm => itm.RequestId).ToList());
    }

    bool hasCooldown
    {
        // Capped means loyalty, cast to int, equals the max-loyalty constant exactly; valor plays
        // no part, and loyalty above the constant does not count.
        get { return (int)Core.Game.User.HelpPointsData.Loyalty ==
                    Core.Game.Dictionary.GetConstant(Braredex.Vikings.Server.API.Dictionary.CommonConstants.AllianceHelpPointsMaxLoyalty); }
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        // While capped, the whole refresh runs every frame so the countdown text stays current.
        if (hasCooldown)
        {
            UpdateData();
        }
    }
}
