/*
 * A list row for one alliance member in the market panel. It binds the member's name and a help
 * label and shows the member's avatar. On click it opens the resource-sending panel for that
 * member, unless the current city has already used every march it is allowed.
 */
using Braredex.Vikings.Server.API;

public class AllianceMemberBlock : ControlWithAvatar
{
    private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateControlTextProperty = new EZData.Property<string>();

    private Data.AllianceMemberData _allianceMemberData;

    /// <summary>
    /// The member data is stored as given. If it is null, the row's texts and avatar stay unset,
    /// because CreateControls returns early.
    /// </summary>
    public AllianceMemberBlock(Data.AllianceMemberData allianceMemberData)
        : base("BuildingsPanel/Market/AllianceMemberBlock")
    {
        _allianceMemberData = allianceMemberData;
    }

    public EZData.Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }

    public string Name
    {
        get
        {
            return NameProperty.GetValue();
        }
        set
        {
            NameProperty.SetValue(value);
        }
    }

    public EZData.Property<string> ControlTextProperty
    {
        get { return _privateControlTextProperty; }
    }

    public string ControlText
    {
        get
        {
            return ControlTextProperty.GetValue();
        }
        set
        {
            ControlTextProperty.SetValue(value);
        }
    }


    public void ControlClick()
    {
        // The check compares the city's current march count with its maximum. With 3 of 3 used,
        // the alert opens and the method returns before the send panel is reached.
        if (Data.City.March.Count >= DataHelper.GetMaxMarch(Data.CityId))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, string.Format(Language.Market_Dialog.ReachedMaxNumberOfTradingCaravansSentAtTheSameTime), PanelManager.Back, Language.Common.Back);
            return;
        }

        PanelManager.OpenSendResourcePanel(_allianceMemberData, Data.CityId);
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 104); }
    }

    public Data.AllianceMemberData MemberData
    {
        get { return _allianceMemberData; }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        if (_allianceMemberData == null) { return; }

        Name = DataHelper.GetUserName(_allianceMemberData.User);
        ControlText = Language.Common.Help;
        InitAvatar(_allianceMemberData.User.Photo);
    }
}
