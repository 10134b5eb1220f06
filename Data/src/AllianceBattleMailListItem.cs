/*
 * Fills one alliance battle-report row from a ReportMailData. UpdateData works out a victory flag,
 * an attack/defense flag, an icon index, a colored headline, the two side names and a local date
 * string, and writes them into its Property-backed fields. The outer choice is the alliance
 * message type. For plain alliance attack and defense reports, an inner choice on the battle type
 * picks the headline and sometimes the icon. GetUserName supplies each side's display name,
 * falling back from the player name to a wonder's location name to the alliance name.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using static Language;

/// <summary>
/// Class AllianceBattleMailListItem.
/// Implements the <see cref="MailListItem" />
/// </summary>
public class AllianceBattleMailListItem : MailListItem
{
	/// <summary>
	/// The _private victory property
	/// </summary>
	private readonly Property<bool> _privateVictoryProperty = new Property<bool>();
    /// <summary>
    /// Gets the victory property.
    /// </summary>
    /// <value>The victory property.</value>
    public Property<bool> VictoryProperty { get { return _privateVictoryProperty; } }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="AllianceBattleMailListItem"/> is victory.
    /// </summary>
    /// <value><c>true</c> if victory; otherwise, <c>false</c>.</value>
    public bool Victory { get { return VictoryProperty.GetValue(); } set { VictoryProperty.SetValue(value); } }


    /// <summary>
    /// The _private report icon property
    /// </summary>
    private readonly Property<int> _privateReportIconProperty = new Property<int>();
    /// <summary>
    /// Gets the report icon property.
    /// </summary>
    /// <value>The report icon property.</value>
    public Property<int> ReportIconProperty { get { return _privateReportIconProperty; } }

    /// <summary>
    /// Gets or sets the report icon.
    /// </summary>
    /// <value>The report icon.</value>
    public int ReportIcon { get { return ReportIconProperty.GetValue(); } set { ReportIconProperty.SetValue(value); } }


    /// <summary>
    /// The _private last message other property
    /// </summary>
    private readonly Property<string> _privateLastMessageOtherProperty = new Property<string>();
    /// <summary>
    /// Gets the last message other property.
    /// </summary>
    /// <value>The last message other property.</value>
    public Property<string> LastMessageOtherProperty { get { return _privateLastMessageOtherProperty; } }

    /// <summary>
    /// Gets or sets the last message other.
    /// </summary>
    /// <value>The last message other.</value>
    public string LastMessageOther { get { return LastMessageOtherProperty.GetValue(); } set { LastMessageOtherProperty.SetValue(value); } }


    /// <summary>
    /// The _private is attack property
    /// </summary>
    private readonly Property<bool> _privateIsAttackProperty = new Property<bool>();
    /// <summary>
    /// Gets the is attack property.
    /// </summary>
    /// <value>The is attack property.</value>
    public Property<bool> IsAttackProperty { get { return _privateIsAttackProperty; } }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="AllianceBattleMailListItem"/> is attack.
    /// </summary>
    /// <value><c>true</c> if attack; otherwise, <c>false</c>.</value>
    public bool IsAttack { get { return IsAttackProperty.GetValue(); } set { IsAttackProperty.SetValue(value); } }


    /// <summary>
    /// Gets or sets the report mail.
    /// </summary>
    /// <value>The report mail.</value>
    public Data.ReportMailData ReportMail
    {
        get
        {
            // Returns null when Mail holds some other MailData type.
            return Mail as Data.ReportMailData;
        }
        set
        {
            // Stores into the base Mail, so ReportMail and Mail always refer to the same object.
            Mail = value;
        }
    }

    /// <summary>
	/// Initializes a new instance of the <see cref="AllianceBattleMailListItem" /> class.
	/// </summary>
	/// <param name="mail">The mail.</param>
	public AllianceBattleMailListItem(Data.ReportMailData mail) : base(mail, "AlliancePanel/ClanWars/ListItem")
    {
    }

    /// <summary>
	/// Updates the data.
	/// </summary>
	protected override void UpdateData()
    {
        Data.UserData userData;
        Data.BattleMailData battleData;

        var reportMail = ReportMail;

        userData = reportMail.User;
        // Without a user or battle record nothing is written, so the row keeps whatever values its
        // properties already held.
        if(userData == null)
        {
            return;
        }

        battleData = reportMail.Battle;
        if(battleData == null)
        {
            return;
        }

        // Victory is set before the type switch because every branch uses it for the icon and the
        // headline color.
        Victory = reportMail.Battle.ResultType == BattleResultType.Victory;

        switch(reportMail.AllianceType)
        {
            case MessageType.AllianceAttack:
            {
                // Attack reports default to icon 0 on victory and 1 on defeat; spy and counter-spy
                // battles below replace these with 6 and 7.
                IsAttack = true;
                ReportIcon = Victory ? 0 : 1;

                switch(battleData.Type)
                {
                    case BattleMailType.Attack:
                    {
                        // Each headline is a localized text wrapped in one color tag on victory
                        // and a different one on defeat, each closed by [-].
                        Nickname = Victory ? "[81c422]" + Mail_Dialog.SuccessfulAttack + "[-]" : "[ff1c04]" + Mail_Dialog.UnsuccessfulAttack + "[-]";
                    }
                        break;

                    case BattleMailType.Defense:
                    {
                        Nickname = Victory ? "[81c422]" + Mail_Dialog.SuccessfulDefense + "[-]" : "[ff1c04]" + Mail_Dialog.UnsuccessfulDefense + "[-]";
                    }
                        break;

                    case BattleMailType.Spy:
                    {
                        Nickname = Victory ? "[81c422]" + Mail_Dialog.SuccessfulEspionage + "[-]" : "[ff1c04]" + Mail_Dialog.UnsuccessfulEspionage + "[-]";
                        ReportIcon = Victory ? 6 : 7;
                    }
                        break;

                    case BattleMailType.CounterSpy:
                    {
                        Nickname = Victory ? "[81c422]" + Mail_Dialog.YouExposedEspionage + "[-]" : "[ff1c04]" + Mail_Dialog.EnemySuccessfullyConductedEspionage + "[-]";
                        ReportIcon = Victory ? 6 : 7;
                    }
                        break;

                    case BattleMailType.Onslaught:
                    {
                        Nickname = Victory ? "[81c422]" + Mail_Dialog.SuccessfulOnslaught + "[-]" : "[ff1c04]" + Mail_Dialog.UnsuccessfulOnslaught + "[-]";
                    }
                        break;

                    case BattleMailType.Campaign:
                    {
                        // Campaign battles reuse the onslaught texts.
                        Nickname = Victory ? "[81c422]" + Mail_Dialog.SuccessfulOnslaught + "[-]" : "[ff1c04]" + Mail_Dialog.UnsuccessfulOnslaught + "[-]";
                    }
                        break;
                }

                // Battle types missing from the switch above leave Nickname unchanged. Here the
                // defender goes to LastMessageOther and the attacker to LastMessage; the defense
                // branches swap the two.
                LastMessageOther = GetUserName(battleData.Defender.User);
                LastMessage = GetUserName(battleData.Attacker.User);
            }
                break;

            case MessageType.AllianceDefense:
            {
                IsAttack = false;
                // Defense reports use icons 4 and 5; spy and counter-spy battles below switch to 2
                // and 3.
                ReportIcon = Victory ? 4 : 5;

                switch(battleData.Type)
                {
                    case BattleMailType.Attack:
                    {
                        Nickname = Victory ? "[81c422]" + Mail_Dialog.SuccessfulAttack + "[-]" : "[ff1c04]" + Mail_Dialog.UnsuccessfulAttack + "[-]";
                    }
                        break;

                    case BattleMailType.Defense:
                    {
                        Nickname = Victory ? "[81c422]" + Mail_Dialog.SuccessfulDefense + "[-]" : "[ff1c04]" + Mail_Dialog.UnsuccessfulDefense + "[-]";
                    }
                        break;

                    case BattleMailType.Spy:
                    {
                        Nickname = Victory ? "[81c422]" + Mail_Dialog.SuccessfulEspionage + "[-]" : "[ff1c04]" + Mail_Dialog.UnsuccessfulEspionage + "[-]";
                        ReportIcon = Victory ? 2 : 3;
                    }
                        break;

                    case BattleMailType.CounterSpy:
                    {
                        Nickname = Victory ? "[81c422]" + Mail_Dialog.YouExposedEspionage + "[-]" : "[ff1c04]" + Mail_Dialog.EnemySuccessfullyConductedEspionage + "[-]";
                        ReportIcon = Victory ? 2 : 3;
                    }
                        break;

                    case BattleMailType.Onslaught:
                    {
                        Nickname = Victory ? "[81c422]" + Mail_Dialog.SuccessfulOnslaught + "[-]" : "[ff1c04]" + Mail_Dialog.UnsuccessfulOnslaught + "[-]";
                    }
                        break;

                    case BattleMailType.Campaign:
                    {
                        Nickname = Victory ? "[81c422]" + Mail_Dialog.SuccessfulOnslaught + "[-]" : "[ff1c04]" + Mail_Dialog.UnsuccessfulOnslaught + "[-]";
                    }
                        break;
                }

                LastMessageOther = GetUserName(battleData.Attacker.User);
                LastMessage = GetUserName(battleData.Defender.User);
            }
                break;

            case MessageType.AllianceOnslaughtAttack:
            {
                IsAttack = true;
                // Onslaught reports skip the battle-type switch. The attacking side shows the
                // onslaught headline with icons 0 and 1.
                Nickname = Victory ? "[81c422]" + Mail_Dialog.SuccessfulOnslaught + "[-]" : "[ff1c04]" + Mail_Dialog.UnsuccessfulOnslaught + "[-]";
                LastMessageOther = GetUserName(battleData.Defender.User);
                LastMessage = GetUserName(battleData.Attacker.User);
                ReportIcon = Victory ? 0 : 1;
            }
                break;

            case MessageType.AllianceOnslaughtDefense:
            {
                IsAttack = false;
                // The defending side of an onslaught shows the defense headline with icons 4 and
                // 5.
                Nickname = Victory ? "[81c422]" + Mail_Dialog.SuccessfulDefense + "[-]" : "[ff1c04]" + Mail_Dialog.UnsuccessfulDefense + "[-]";
                LastMessageOther = GetUserName(battleData.Attacker.User);
                LastMessage = GetUserName(battleData.Defender.User);
                ReportIcon = Victory ? 4 : 5;
            }
                break;
        }

        // Runs for every message type that passed the null checks. Types that no case handles keep
        // their earlier IsAttack, icon, headline and names, and only Victory and the date change.
        // Hours and minutes go in one color tag and day/month/year in another, taken from
        // Mail.Date after conversion to local time.
        DateTimeText = string.Format(
                "[FF0000]{0:HH}:{0:mm}[-] [ffcf0f]{0:dd}/{0:MM}/{0:yyyy}[-]",
                Mail.Date.ToLocalTime());
    }

    /// <summary>
	/// Gets the name of the user.
	/// </summary>
	/// <param name="user">The user.</param>
	/// <returns>System.String.</returns>
	private string GetUserName(Data.UserData user)
    {
        if(user == null)
        {
            // A missing user yields the enum name of LocationType.None, the string "None".
            return LocationType.None.ToString();
        }

        // A non-empty player name wins over every fallback.
        if(user.Name.Length > 0)
        {
            return user.Name;
        }

        // A nameless user on a wonder location is named from the Locations.Name table, indexed by
        // the integer value of the location type.
        if(user.Location != null && user.Location.IsWonder)
        {
            return Locations.Name[(int)user.Location.Type];
        }

        // Otherwise the alliance name is used, or "None" again when the user has no alliance.
        if(user.Alliance == null)
        {
            return LocationType.None.ToString();
        }

        return user.Alliance.Name;
    }
}
