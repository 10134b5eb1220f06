/*
 * Fills one participant panel of a battle report. It picks the user either from the block's party
 * or, given a support index, from the battle's attacker or reinforce list, then sets avatar,
 * victory flag, action text, name, power and map position. The action text depends on the battle
 * type, on whether the mail is alliance mail and on which side this panel shows.
 */
using Data;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class ReportMailUser : ReportMailBattlePartyBlock
{
	/// <summary>
	/// Index into Battle.Attackers or Battle.Reinforces; the default -1 means the party's own user
	/// is shown.
	/// </summary>
	private readonly int _supportIndex;

	private readonly EZData.Property<int> _privateReinforceCountProperty = new EZData.Property<int>();

	private readonly EZData.Property<bool> _privateInfoExistsProperty = new EZData.Property<bool>();

	private readonly EZData.Property<string> _privateInfoTextProperty = new EZData.Property<string>();

	public EZData.Property<int> ReinforceCountProperty
	{
		get
		{
			return this._privateReinforceCountProperty;
		}
	}

	public int ReinforceCount
	{
		get
		{
			return this.ReinforceCountProperty.GetValue();
		}
		set
		{
			this.ReinforceCountProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> InfoExistsProperty
	{
		get
		{
			return this._privateInfoExistsProperty;
		}
	}

	public bool InfoExists
	{
		get
		{
			return this.InfoExistsProperty.GetValue();
		}
		set
		{
			this.InfoExistsProperty.SetValue(value);
		}
	}

	public EZData.Property<string> InfoTextProperty
	{
		get
		{
			return this._privateInfoTextProperty;
		}
	}

	public string InfoText
	{
		get
		{
			return this.InfoTextProperty.GetValue();
		}
		set
		{
			this.InfoTextProperty.SetValue(value);
		}
	}

	public ReportMailUser(bool attacker, string prefabName = "User", int supportIndex = -1) : base(attacker, prefabName)
	{
		this._supportIndex = supportIndex;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this._user = this.Party.User;
		if (this._supportIndex >= 0)
		{
			// A non-negative index replaces the party user: attacker panels read Battle.Attackers,
			// defender panels read Battle.Reinforces.
			this._user = (this._attacker ? this.Battle.Attackers[this._supportIndex].User : this.Battle.Reinforces[this._supportIndex].User);
		}
		// Without a user nothing else is filled, not even the avatar.
		if (this._user == null)
		{
			return;
		}
		this.AddAvatar();
		BattleMailType type = this.Battle.Type;
		this.Victory = this.IsWon;
		// Defender panels read Defended in every listed case. Attacker panels read Spied for
		// IncomingRaid and PlunderAttacker and Attacked otherwise; PlunderDefender gets text only
		// outside alliance mail, and unlisted types leave the text unchanged.
		if (this.Mail.IsAlliance)
		{
			switch (type)
			{
			case BattleMailType.InvadeAttacker:
			case BattleMailType.InvadeDefender:
				this.ActionText = ((!this._attacker) ? Language.ReportsMoreDetailed_Dialogs.Defended : Language.ReportsMoreDetailed_Dialogs.Attacked);
				break;
			case BattleMailType.IncomingRaid:
				this.ActionText = ((!this._attacker) ? Language.ReportsMoreDetailed_Dialogs.Defended : Language.ReportsMoreDetailed_Dialogs.Spied);
				break;
			case BattleMailType.PlunderAttacker:
				this.ActionText = ((!this._attacker) ? Language.ReportsMoreDetailed_Dialogs.Defended : Language.ReportsMoreDetailed_Dialogs.Spied);
				break;
			case BattleMailType.SupportAttacker:
			case BattleMailType.SupportDefender:
				this.ActionText = ((!this._attacker) ? Language.ReportsMoreDetailed_Dialogs.Defended : Language.ReportsMoreDetailed_Dialogs.Attacked);
				break;
			}
		}
		else
		{
			switch (type)
			{
			case BattleMailType.InvadeAttacker:
			case BattleMailType.InvadeDefender:
			case BattleMailType.PlunderDefender:
			case BattleMailType.SupportAttacker:
			case BattleMailType.SupportDefender:
				this.ActionText = ((!this._attacker) ? Language.ReportsMoreDetailed_Dialogs.Defended : Language.ReportsMoreDetailed_Dialogs.Attacked);
				break;
			case BattleMailType.IncomingRaid:
				this.ActionText = ((!this._attacker) ? Language.ReportsMoreDetailed_Dialogs.Defended : Language.ReportsMoreDetailed_Dialogs.Spied);
				break;
			case BattleMailType.PlunderAttacker:
				this.ActionText = ((!this._attacker) ? Language.ReportsMoreDetailed_Dialogs.Defended : Language.ReportsMoreDetailed_Dialogs.Spied);
				break;
			}
		}
		// A user Id of 0 is shown as an empty defender slot: the name and power fields are blanked
		// and the NoDefenders info text is shown instead.
		if (this._user.Id == 0)
		{
			this.Nickname = string.Empty;
			this.Power = string.Empty;
			this.PowerDelta = string.Empty;
			this.PowerLabel = string.Empty;
			this.InfoExists = true;
			this.InfoText = Language.ReportsMoreDetailed_Dialogs.NoDefenders;
		}
		else
		{
			this.Nickname = DataHelper.GetUserName(this._user);
			this.Power = Helper.FormatNumberWithSeparator(this._user.PowerTotal, 0, ",");
			// The delta appears only for a positive ReceivePower, e.g. 1500 becomes "(-1,500)"
			// with the "," separator.
			this.PowerDelta = ((this.Party.ReceivePower <= 0) ? string.Empty : ("(-" + Helper.FormatNumberWithSeparator(this.Party.ReceivePower, 0, ",") + ")"));
			this.PowerLabel = Language.Stronghold_Dialog.Power;
		}
		// Position is set in both branches, including the Id 0 case.
		this.PositionX = this._user.Location.Point.X;
		this.PositionY = this._user.Location.Point.Y;
	}
}
