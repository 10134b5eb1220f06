/*
 * Summary card for the player's own alliance: tagged name, leader, power, member count and crest,
 * all read from Core.Game.User.Alliance. CreateControls sets the fixed captions, fills the values
 * once through UpdateView and then subscribes to AllianceManager.AllianceChanged. Afterwards only
 * changes of type Update refresh the card. Clean removes the subscription.
 */
using EZData;

public class MyAllianceInfoBlockControl : AllianceItemWithCrest
{
    private readonly Property<string> _privateAllianceNameProperty = new Property<string>();
    private readonly Property<string> _privateLeaderCaptionProperty = new Property<string>();
    private readonly Property<string> _privateLeaderValueProperty = new Property<string>();
    private readonly Property<string> _privatePowerCaptionProperty = new Property<string>();
    private readonly Property<string> _privatePowerValueProperty = new Property<string>();
    private readonly Property<string> _privateMembersValueProperty = new Property<string>();
    private readonly Property<string> _privateMembersCaptionProperty = new Property<string>();
    public MyAllianceInfoBlockControl() : base("AlliancePanel/MyAllianceInfoBlockControl")
    { }

    public Property<string> AllianceNameProperty
    {
        get { return _privateAllianceNameProperty; }
    }

    public string AllianceName
    {
        get { return AllianceNameProperty.GetValue(); }
        set { AllianceNameProperty.SetValue(value); }
    }

    public Property<string> LeaderCaptionProperty
    {
        get { return _privateLeaderCaptionProperty; }
    }

    public string LeaderCaption
    {
        get { return LeaderCaptionProperty.GetValue(); }
        set { LeaderCaptionProperty.SetValue(value); }
    }

    public Property<string> LeaderValueProperty
    {
        get { return _privateLeaderValueProperty; }
    }

    public string LeaderValue
    {
        get { return LeaderValueProperty.GetValue(); }
        set { LeaderValueProperty.SetValue(value); }
    }

    public Property<string> PowerCaptionProperty
    {
        get { return _privatePowerCaptionProperty; }
    }

    public string PowerCaption
    {
        get { return PowerCaptionProperty.GetValue(); }
        set { PowerCaptionProperty.SetValue(value); }
    }

    public Property<string> PowerValueProperty
    {
        get { return _privatePowerValueProperty; }
    }

    public string PowerValue
    {
        get { return PowerValueProperty.GetValue(); }
        set { PowerValueProperty.SetValue(value); }
    }

    public Property<string> MembersValueProperty
    {
        get { return _privateMembersValueProperty; }
    }

    public string MembersValue
    {
        get { return MembersValueProperty.GetValue(); }
        set { MembersValueProperty.SetValue(value); }
    }

    public Property<string> MembersCaptionProperty
    {
        get { return _privateMembersCaptionProperty; }
    }

    public string MembersCaption
    {
        get { return MembersCaptionProperty.GetValue(); }
        set { MembersCaptionProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        // Fixed size of 740 by 167 for this card.
        get { return new Point(740, 167); }
    }
    public override void Clean()
    {
        base.Clean();
        Core.Game.AllianceManager.AllianceChanged -= AllianceChanged;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        LeaderCaption = Language.Alliance_PlayerNotIn_Dialog.Leader;
        PowerCaption = Language.Alliance_PlayerNotIn_Dialog.Power;
        MembersCaption = Language.Alliance_PlayerNotIn_Dialog.Participants;
        
        // Fills the values before subscribing, so the card has data even if no change event
        // arrives.
        UpdateView();
        Core.Game.AllianceManager.AllianceChanged += AllianceChanged;
    }

    /// <summary>
    /// Rebuilds every value from the current alliance data and then calls Update to redraw.
    /// </summary>
    private void UpdateView()
    {
        // For example, tag "ABC" and name "North" give "[ABC] North".
        AllianceName = "[" + Core.Game.User.Alliance.Tag + "] " + Core.Game.User.Alliance.Name;
        LeaderValue = DataHelper.GetUserName(Core.Game.User.Alliance.Leader);
        // Power is formatted with "," as separator.
        PowerValue = Helper.FormatNumberWithSeparator(Core.Game.User.Alliance.Power, 0, ",");
        MembersValue = Core.Game.User.Alliance.MembersCount.ToString();

        // InitCrest, from the base class, draws the crest from the alliance's Gerb string.
        InitCrest(Core.Game.User.Alliance.Gerb);
        Update();
    }

    private void AllianceChanged(UpdateTypes type)
    {
        // Change types other than Update are ignored here.
        if (type == UpdateTypes.Update)
            UpdateView();
    }
}
