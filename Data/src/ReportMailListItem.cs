/*
 * Fills one row of the report list from a report mail. UpdateData first sets Victory and a
 * colour-tagged title in Nickname from the mail type. It then resolves a related user through
 * GetUser and, when one is found, sets the second line, the icon index, the date text and the
 * unread state. A MailOpen subscription swaps in the full server copy when its key matches this
 * row, without redrawing the row.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API;

public class ReportMailListItem : MailListItem
{
    private Data.UserData _user;
    /// <summary>
    /// Bound properties behind Victory and ReportIcon; the plain accessors below read and write
    /// them.
    /// </summary>
    private readonly Property<bool> _privateVictoryProperty = new Property<bool>();

    private readonly Property<int> _privateReportIconProperty = new Property<int>();

    public ReportMailListItem( Data.ReportMailData mail ) : base( mail, "Mail/Report/ListItem" ){}

    public Property<bool> VictoryProperty { get { return _privateVictoryProperty; } }
    public bool Victory { get { return VictoryProperty.GetValue(); } set { VictoryProperty.SetValue( value ); } }
    
    public Property<int> ReportIconProperty { get { return _privateReportIconProperty; } }
    public int ReportIcon { get { return ReportIconProperty.GetValue(); } set { ReportIconProperty.SetValue( value ); } }

    public Data.ReportMailData ReportMail
    {
        get { return Mail as Data.ReportMailData; }
        set { Mail = value; }
    }
    
    public override void Clean()
    {
        base.Clean();
        
        Core.Server.Mail.MailOpen -= MailOpenHandler;
    }
    
    /// <summary>
    /// Titles start with one colour tag on success and another on failure, and end with [-]. For
    /// example, a DefenseUser battle that is not a Victory yields the failure tag,
    /// UnsuccessfulDefense, then [-].
    /// </summary>
    protected override void UpdateData()
    {
        switch ( ReportMail.Type )
        {
            case MailType.CombatReport:

                var mail = ReportMail.Battle;
                // A combat report without battle data leaves the whole row unset, including user,
                // icon, date and unread state.
                if ( mail == null )
                {
                    return;
                }

                Victory = mail.ResultType == BattleResultType.Victory;
                switch ( mail.Type )
                {
                    case BattleMailType.AttackUser:
                        Nickname = ( Victory ? ( "[81c422]" + Language.Mail_Dialog.SuccessfulAttack ) : ( "[ff1c04]" + Language.Mail_Dialog.UnsuccessfulAttack ) ) + "[-]";
                        break;
                    case BattleMailType.DefenseUser:
                        Nickname = ( Victory ? "[81c422]" + Language.Mail_Dialog.SuccessfulDefense : "[ff1c04]" + Language.Mail_Dialog.UnsuccessfulDefense ) + "[-]";
                        break;
                    case BattleMailType.SpyEvent:
                        Nickname = ( Victory ? "[81c422]" + Language.Mail_Dialog.SuccessfulEspionage : "[ff1c04]" + Language.Mail_Dialog.UnsuccessfulEspionage ) + "[-]";
                        break;
                    case BattleMailType.DefenseEspionage:
                        Nickname = ( Victory ? "[81c422]" + Language.Mail_Dialog.YouExposedEspionage : "[ff1c04]" + Language.Mail_Dialog.EnemySuccessfullyConductedEspionage ) + "[-]";
                        break;
                    case BattleMailType.PillageCapital:
                        Nickname = ( Victory ? "[81c422]" + Language.Mail_Dialog.SuccessfulOnslaught : "[ff1c04]" + Language.Mail_Dialog.UnsuccessfulOnslaught ) + "[-]";
                        break;
                    // AttackResource uses the same defense texts as DefenseUser; SponsorshipAttack
                    // has no case, so its title is left as it was.
                    case BattleMailType.AttackResource:
                        Nickname = ( Victory ? "[81c422]" + Language.Mail_Dialog.SuccessfulDefense : "[ff1c04]" + Language.Mail_Dialog.UnsuccessfulDefense ) + "[-]";
                        break;
                    default:
                        break;
                }
                break;
                
            case MailType.ReinforceReport:
                
                // Reinforcement rows always count as Victory; only the title follows the
                // direction.
                Victory = true;
                if ( ReportMail.Reinforce != null )
                {
                    Nickname = ( ReportMail.Reinforce.Direction == ReinforceDirection.In ? "[81c422]" + Language.Mail_Dialog.ArrivedReinforcements : "[ff1c04]" + Language.Mail_Dialog.YouHaveBeenLeftByReinforcements ) + "[-]";
                }
                break;

            case MailType.SelfCombatSponsorship:
                
                Victory = true;
                Nickname = "[81c422]" + Language.Mail_Dialog.SuccessfulCollectionOfResources + "[-]";
                break;

            case MailType.ResourceIncome:
                
                Victory = true;
                Nickname = "[81c422]" + Language.Mail_Dialog.ResourcesReceived + "[-]";
                break;

            case MailType.AttackFail:
            case MailType.SpyFail:
            case MailType.ReinforceOutFail:
                
                Victory = false;
                Nickname = "[ff1c04]" + Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted + "[-]";
                break;
                
            case MailType.AssaultFail:
                
                Victory = false;
                Nickname = "[ff1c04]" + Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted + "[-]";
                break;
                
            default:
                
                // Unlisted types still get a row, with the raw enum value appended to the title.
                Victory = true;
                Nickname = "UNKNOWN MAILTYPE: " + ReportMail.Type;
                break;
        }

        _user = GetUser();
        // Without a user the row stops here, except ResourceIncome, whose second line comes from
        // the resources sender instead of _user.
        if ( _user == null && Mail.Type != MailType.ResourceIncome )
        {
            return;
        }
        
        switch ( Mail.Type )
        {
	        case MailType.CombatReport:
                
		        // Each pair gives the Victory icon first and the other result second; for example,
		        // SpyEvent gives 6 or 7. SponsorshipAttack keeps whatever icon was set earlier.
		        switch ( ReportMail.Battle.Type )
		        {
                    case BattleMailType.AttackUser:
                        ReportIcon = ReportMail.Battle.ResultType == BattleResultType.Victory ? 0 : 1;
                        break;
                    case BattleMailType.DefenseUser:
                        ReportIcon = ReportMail.Battle.ResultType == BattleResultType.Victory ? 4 : 5;
                        break;
                    case BattleMailType.SpyEvent:
                        ReportIcon = ReportMail.Battle.ResultType == BattleResultType.Victory ? 6 : 7;
                        break;
                    case BattleMailType.DefenseEspionage:
                        ReportIcon = ReportMail.Battle.ResultType == BattleResultType.Victory ? 2 : 3;
                        break;
                    case BattleMailType.SponsorshipAttack:
                        break;
                    case BattleMailType.PillageCapital:
                        ReportIcon = ReportMail.Battle.ResultType == BattleResultType.Victory ? 0 : 1;
                        break;
                    case BattleMailType.AttackResource:
                        ReportIcon = ReportMail.Battle.ResultType == BattleResultType.Victory ? 4 : 5;
                        break;
		        }
                // The Target text is a format string whose placeholder receives the location name.
                // GetLocationName uses a city's own name and the localized location type name for
                // anything else.
                LastMessage = string.Format( "[DCA563]" + Language.CommandCenter_MarchMoreDetailed_Screen.Target, "[fff5bb]" + GetLocationName( _user ) );
                break;
                
	        case MailType.ReinforceReport:
                
		        // The second line is the player label, then the alliance tag when the user has an
		        // alliance, then the user name. The icon is 8 for inbound and 9 for outbound. With
		        // no Reinforce data, the line keeps only the label.
		        LastMessage = "[dca563]" + Language.Information_AboutOtherPlayers_Dialog.Tab_Player + "[-] [fff5bb]";
		        if ( ReportMail.Reinforce != null )
		        {
		            if ( _user != null && _user.Alliance != null )
		            {
		                LastMessage += "[" + _user.Alliance.Tag + "]";
		            }
                    LastMessage += DataHelper.GetUserName( _user ) + "[-]";

		            ReportIcon = ReportMail.Reinforce.Direction == ReinforceDirection.In ? 8 : 9;
		        }
                break;
                
	        case MailType.SelfCombatSponsorship:
                
                // Names the user's location type straight from the localized list, without the
                // city case that GetLocationName handles.
                LastMessage = string.Format( "[DCA563]" + Language.CommandCenter_MarchMoreDetailed_Screen.Target, "[fff5bb]" + ( string )Language.Locations.Name[ ( int )_user.Location.Type ] );
                ReportIcon = 10;
                break;
                
	        case MailType.ResourceIncome:
                
                LastMessage = "[dca563]" + Language.Information_AboutOtherPlayers_Dialog.Tab_Player + "[-] [fff5bb]";
		        // The sender's alliance tag is added only when the alliance exists and its Id is
		        // above zero.
		        if ( ReportMail.Resources.Sender.Alliance != null && ReportMail.Resources.Sender.Alliance.Id > 0 )
		        {
                    LastMessage += "[" + ReportMail.Resources.Sender.Alliance.Tag + "]";
		        }
                LastMessage += DataHelper.GetUserName( ReportMail.Resources.Sender ) + "[-]";
                ReportIcon = 10;
                break;
                
	        case MailType.ReinforceOutFail:

                // Failure types use the Target text closed by [-]. Their icons are 1 for
                // ReinforceOutFail and AssaultFail, 7 for AttackFail and 9 for SpyFail.
                LastMessage = string.Format( "[DCA563]" + Language.CommandCenter_MarchMoreDetailed_Screen.Target + "[-]", "[fff5bb]" + GetLocationName( _user ) );
                ReportIcon = 1;
		        break;
		        
	        case MailType.AttackFail:

                LastMessage = string.Format("[DCA563]" + Language.CommandCenter_MarchMoreDetailed_Screen.Target + "[-]", "[fff5bb]" + GetLocationName(_user));
                ReportIcon = 7;
                break;
                
	        case MailType.SpyFail:

                LastMessage = string.Format("[DCA563]" + Language.CommandCenter_MarchMoreDetailed_Screen.Target + "[-]", "[fff5bb]" + GetLocationName(_user));
                ReportIcon = 9;
		        break;
		        
	        case MailType.AssaultFail:

                LastMessage = string.Format("[DCA563]" + Language.CommandCenter_MarchMoreDetailed_Screen.Target + "[-]", "[fff5bb]" + GetLocationName(_user));
                ReportIcon = 1;
		        break;
		        
	        default:
                
                LastMessage = "Default";
                break;
        }

        // Local time is shown as hour:minute, then day/month/year, each part in its own colour
        // tag.
        DateTimeText = string.Format( "[ff1301]{0:HH}:{0:mm}[-] [FFBD30]{0:dd}/{0:MM}/{0:yyyy}[-]", Mail.Date.ToLocalTime() ); 
        Unread = Mail.Unread;

        // Alliance mail overrides any icon chosen above: 0 on Victory, otherwise 1.
        if ( Mail.IsAlliance )
        {
            ReportIcon = ReportMail.Battle.ResultType == BattleResultType.Victory ? 0 : 1;
        }
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();
        Core.Server.Mail.MailOpen += MailOpenHandler;
    }
    
    /// <summary>
    /// Uses the mail's own User when set. Otherwise it takes the first present record in this
    /// order: the reinforcement sender, the defender of an attack, spy or reinforce failure, or the
    /// attacker of an assault failure. Returns null when none applies.
    /// </summary>
    private Data.UserData GetUser()
    {
        if ( ReportMail == null )
        {
            return null;
        }
        
        var user = ReportMail.User;

        if ( user == null )
        {
            if ( ReportMail.Reinforce != null )
            {
                user = ReportMail.Reinforce.Sender.User;
            }
            else if ( ReportMail.AttackFail != null )
            {
                user = ReportMail.AttackFail.Defender.User;
            }
            else if ( ReportMail.SpyFail != null )
            {
                user = ReportMail.SpyFail.Defender.User;
            }
            else if ( ReportMail.ReinforceFail != null )
            {
                user = ReportMail.ReinforceFail.Defender.User;
            }
            else if ( ReportMail.AssaultFail != null )
            {
                user = ReportMail.AssaultFail.Attacker.User;
            }
        }
        
        return user;
    }
    
    private string GetLocationName( Data.UserData user )
    {
        return user.Location.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.City ? user.Location.Name : Language.Locations.Name[ ( int ) user.Location.Type ].Value;
    }
    
    /// <summary>
    /// Only the held mail is replaced and flagged full; the row's texts are not rebuilt here.
    /// </summary>
    private void MailOpenHandler( Data.MailReportEventData data )
    {
        for ( int i = 0; i < data.List.Count; i++ )
        {
            var mail = data.List[ i ];
            if ( mail.Key != ReportMail.Key )
            {
                continue;
            }
            
            ReportMail = mail;
            ReportMail.IsFull = true;
        }
    }
}
