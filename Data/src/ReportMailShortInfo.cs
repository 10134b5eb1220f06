/*
 * Fills the short summary header of a report mail. Bindable properties hold the location name,
 * coordinates, date, time and an icon index for the view, and CreateControls fills them either
 * from the battle's defender for alliance mail or through AddSimpleInfo by mail type. GoToPosition
 * resolves a map point from the same mail data, shows it on the kingdom map and closes all open
 * panels. GetReportLocation and IsResourceLocation are helpers for mail types without a dedicated
 * location source.
 */
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class ReportMailShortInfo : ReportMailBattleBlock
{
	/// <summary>
	/// Each private property backs a public Property accessor for binding and a plain get/set
	/// wrapper below.
	/// </summary>
	private readonly EZData.Property<string> _privateLocationNameProperty = new EZData.Property<string>();

	private readonly EZData.Property<int> _privateLocationXProperty = new EZData.Property<int>();

	private readonly EZData.Property<int> _privateLocationYProperty = new EZData.Property<int>();

	private readonly EZData.Property<string> _privateDateTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateTimeTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<int> _privateReportIconProperty = new EZData.Property<int>();

	public EZData.Property<string> LocationNameProperty
	{
		get
		{
			return this._privateLocationNameProperty;
		}
	}

	public string LocationName
	{
		get
		{
			return this.LocationNameProperty.GetValue();
		}
		set
		{
			this.LocationNameProperty.SetValue(value);
		}
	}

	public EZData.Property<int> LocationXProperty
	{
		get
		{
			return this._privateLocationXProperty;
		}
	}

	public int LocationX
	{
		get
		{
			return this.LocationXProperty.GetValue();
		}
		set
		{
			this.LocationXProperty.SetValue(value);
		}
	}

	public EZData.Property<int> LocationYProperty
	{
		get
		{
			return this._privateLocationYProperty;
		}
	}

	public int LocationY
	{
		get
		{
			return this.LocationYProperty.GetValue();
		}
		set
		{
			this.LocationYProperty.SetValue(value);
		}
	}

	public EZData.Property<string> DateTextProperty
	{
		get
		{
			return this._privateDateTextProperty;
		}
	}

	public string DateText
	{
		get
		{
			return this.DateTextProperty.GetValue();
		}
		set
		{
			this.DateTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TimeTextProperty
	{
		get
		{
			return this._privateTimeTextProperty;
		}
	}

	public string TimeText
	{
		get
		{
			return this.TimeTextProperty.GetValue();
		}
		set
		{
			this.TimeTextProperty.SetValue(value);
		}
	}

	public EZData.Property<int> ReportIconProperty
	{
		get
		{
			return this._privateReportIconProperty;
		}
	}

	public int ReportIcon
	{
		get
		{
			return this.ReportIconProperty.GetValue();
		}
		set
		{
			this.ReportIconProperty.SetValue(value);
		}
	}

	public ReportMailShortInfo() : base("ShortInfo")
	{
	}

	/// <summary>
	/// Cases are checked in order: alliance mail uses the defender's location, a troop return with
	/// reinforce data uses the receiver's, resource gain uses the player's current city, and
	/// anything else goes through GetReportLocation. If that yields null, the point stays at 0, 0
	/// in kingdom 0.
	/// </summary>
	public void GoToPosition()
	{
		int x = 0;
		int y = 0;
		int kingdomId = 0;
		if (this.Mail.IsAlliance)
		{
			LocationData alliance = this.Mail.Battle.Defender.User.Location;
			x = alliance.Point.X;
			y = alliance.Point.Y;
			kingdomId = alliance.KingdomId;
		}
		else if (this.Mail.Type == MailType.OurTroopReturn && this.Mail.Reinforce != null)
		{
			x = this.Mail.Reinforce.Receiver.User.Location.Point.X;
			y = this.Mail.Reinforce.Receiver.User.Location.Point.Y;
			kingdomId = this.Mail.Reinforce.Receiver.User.Location.KingdomId;
		}
		else if (this.Mail.Type == MailType.ResourceGain)
		{
			x = Core.Game.User.CurrentCity.Point.X;
			y = Core.Game.User.CurrentCity.Point.Y;
			kingdomId = Core.Game.User.CurrentCity.KingdomId;
		}
		else
		{
			LocationData reportLocation = this.GetReportLocation();
			if (reportLocation != null)
			{
				x = reportLocation.Point.X;
				y = reportLocation.Point.Y;
				kingdomId = reportLocation.KingdomId;
			}
		}
		Point point = new Point(x, y, kingdomId);
		KingdomView_v2.ShowLocation(point);
        PanelManager.CloseAll();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// For alliance mail the text names the attacker when AllianceType is IncomingAttack and
		// the defender otherwise; the icon is 0 for a successful battle and 1 for any other
		// result, and the coordinates come from the defender in both cases.
		if (this.Mail.IsAlliance)
		{
			this.ActionText = (this.Mail.AllianceType != MessageType.IncomingAttack ? string.Concat(new string[]
			{
				this.Mail.Battle.Defender.User.Name,
				" ",
				Language.ReportsMoreDetailed_Dialogs.Defended
			}) : string.Concat(new string[]
			{
				this.Mail.Battle.Attacker.User.Name,
				" ",
				Language.ReportsMoreDetailed_Dialogs.Attacked
			}));
			this.ReportIcon = ((this.Mail.Battle.ResultType != BattleResultType.Success) ? 1 : 0);
			LocationData location = this.Mail.Battle.Defender.User.Location;
			this.LocationX = location.Point.X;
			this.LocationY = location.Point.Y;
		}
		else
		{
			this.AddSimpleInfo();
		}
		// Day/month/four-digit year, then 24-hour hours:minutes, both from the same Date.
		this.DateText = string.Format("{0:dd}/{0:MM}/{0:yyyy}", this.Mail.Date);
		this.TimeText = string.Format("{0:HH}:{0:mm}", this.Mail.Date);
	}

	/// <summary>
	/// Chooses the icon index by mail type, and for battle mail by battle type and result: a
	/// successful result takes the lower index of each pair, e.g. a failed PlunderAttacker gives 3
	/// and a successful one 2. Types not matched leave the icon unchanged.
	/// </summary>
	private void AddSimpleInfo()
	{
		switch (this.Mail.Type)
		{
		case MailType.Battle:
			switch (this.Mail.Battle.Type)
			{
			case BattleMailType.InvadeAttacker:
				this.ReportIcon = ((this.Mail.Battle.ResultType != BattleResultType.Success) ? 1 : 0);
				break;
			case BattleMailType.InvadeDefender:
				this.ReportIcon = ((this.Mail.Battle.ResultType != BattleResultType.Success) ? 5 : 4);
				break;
			case BattleMailType.IncomingRaid:
				this.ReportIcon = ((this.Mail.Battle.ResultType != BattleResultType.Success) ? 7 : 6);
				break;
			case BattleMailType.PlunderAttacker:
				this.ReportIcon = ((this.Mail.Battle.ResultType != BattleResultType.Success) ? 3 : 2);
				break;
			case BattleMailType.PlunderDefender:
				this.ReportIcon = 10;
				break;
			case BattleMailType.SupportAttacker:
				this.ReportIcon = ((this.Mail.Battle.ResultType != BattleResultType.Success) ? 1 : 0);
				break;
			case BattleMailType.SupportDefender:
				this.ReportIcon = ((this.Mail.Battle.ResultType != BattleResultType.Success) ? 5 : 4);
				break;
			}
			break;
		case MailType.OurTroopReturn:
			// A troop return without reinforce data leaves the method here, so neither the action
			// text nor the location is set; this also keeps the Reinforce access further down from
			// running on null.
			if (this.Mail.Reinforce == null)
			{
				return;
			}
			// 8 when the reinforcement went to its endpoint, 9 for any other direction.
			this.ReportIcon = ((this.Mail.Reinforce.Direction != ReinforceDirection.Endpoint) ? 9 : 8);
			break;
		case MailType.TheirReinforcementAttackFail:
			this.ReportIcon = 9;
			break;
		case MailType.AttackFailed:
			this.ReportIcon = 1;
			break;
		case MailType.ScoutFailed:
			this.ReportIcon = 7;
			break;
		case MailType.CityPlundered:
			this.ReportIcon = 10;
			break;
		case MailType.ResourceGain:
			this.ReportIcon = 10;
			break;
		case MailType.CityRaid:
			this.ReportIcon = 1;
			break;
		}
		this.ActionText = Language.ReportsMoreDetailed_Dialogs.Target;
		if (this.Mail.Type == MailType.OurTroopReturn)
		{
			this.LocationName = this.Mail.Reinforce.Receiver.User.Location.Name;
			this.LocationX = this.Mail.Reinforce.Receiver.User.Location.Point.X;
			this.LocationY = this.Mail.Reinforce.Receiver.User.Location.Point.Y;
		}
		else if (this.Mail.Type == MailType.ResourceGain)
		{
			this.LocationName = Core.Game.User.CurrentCity.Name;
			this.LocationX = Core.Game.User.CurrentCity.Point.X;
			this.LocationY = Core.Game.User.CurrentCity.Point.Y;
		}
		else
		{
			// Undiscovered locations get an empty name; the resource location types show the
			// localized name indexed by the type's numeric value; other locations show their own
			// name. Coordinates are set whenever a location is found.
			LocationData reportLocation = this.GetReportLocation();
			if (reportLocation != null)
			{
				if (reportLocation.Type == LocationType.UndiscoveredLocation)
				{
					this.LocationName = string.Empty;
				}
				else
				{
					this.LocationName = (this.IsResourceLocation(reportLocation.Type) ? Language.Locations.Name[(int)reportLocation.Type].Value : reportLocation.Name);
				}
				this.LocationX = reportLocation.Point.X;
				this.LocationY = reportLocation.Point.Y;
			}
		}
	}

	/// <summary>
	/// Mail.User takes precedence over every mail type; otherwise each failure type reads its
	/// defender's location and plundered cities read the loot location. Battle mail and unmatched
	/// types return null.
	/// </summary>
	private LocationData GetReportLocation()
	{
		if (this.Mail.User != null)
		{
			return this.Mail.User.Location;
		}
		switch (this.Mail.Type)
		{
		case MailType.Battle:
			break;
		case MailType.OurTroopReturn:
			if (this.Mail.Reinforce == null)
			{
				return null;
			}
			return this.Mail.Reinforce.Receiver.User.Location;
		case MailType.TheirReinforcementAttackFail:
			return this.Mail.ReinforceFail.Defender.User.Location;
		case MailType.AttackFailed:
			return this.Mail.AttackFail.Defender.User.Location;
		case MailType.ScoutFailed:
			return this.Mail.SpyFail.Defender.User.Location;
		case MailType.CityRaid:
			return this.Mail.AssaultFail.Defender.User.Location;
		case MailType.CityPlundered:
			return this.Mail.Loot.Location;
		}
		return null;
	}

	/// <summary>
	/// True only for the seven listed location types, which AddSimpleInfo names through the
	/// localized type table.
	/// </summary>
	private bool IsResourceLocation(LocationType type)
	{
		switch (type)
		{
		case LocationType.Farm:
		case LocationType.WoodCamp:
		case LocationType.StoneQuarry:
		case LocationType.IronMine:
		case LocationType.Foundry:
		case LocationType.GoldDeposit:
		case LocationType.Monument:
			return true;
		}
		return false;
	}
}
