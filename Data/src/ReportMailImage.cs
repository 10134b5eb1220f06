/*
 * Picks a localized header line and a header image name for a report mail, then requests that
 * image. Alliance mails branch on the alliance type and then the battle type. Plain mails branch
 * on the mail type and, for battle mails, on the battle type. Most combinations give a text and an
 * icon name that differ only by the success flag. The icon name becomes a path under
 * resources/mail_headers with a .unity3d extension and is handed to SetImage.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

/// <summary>
/// Result banner: chooses the header text and header image for the mail type, battle type and
/// outcome.
/// </summary>
public class ReportMailImage : ReportMailBattleBlock
{
	private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();

	private readonly Property<string> _privateTextProperty = new Property<string>();

	public Property<Texture2D> IconProperty
	{
		get
		{
			return _privateIconProperty;
		}
	}

	public Texture2D Icon
	{
		get
		{
			return IconProperty.GetValue();
		}
		set
		{
			IconProperty.SetValue(value);
		}
	}

	public Property<string> TextProperty
	{
		get
		{
			return _privateTextProperty;
		}
	}

	public string Text
	{
		get
		{
			return TextProperty.GetValue();
		}
		set
		{
			TextProperty.SetValue(value);
		}
	}

	public ReportMailImage()
		: base("Image")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		string iconName = string.Empty;
		// A mail with no battle counts as a success. Otherwise success means AttackerVictory, even
		// for defence mails, where the same outcome shows the defence_ variants.
		bool success = Mail.Battle == null || Mail.Battle.ResultType == BattleResultType.AttackerVictory;
		if (Mail.IsAlliance)
		{
			MessageType allianceType = Mail.AllianceType;
			if (allianceType == MessageType.Incoming || allianceType == MessageType.IncomingFist)
			{
				switch (Battle.Type)
				{
				// Attack and Loot share the attack icons. For example, a DefenderVictory result
				// gives success false, the Fail text and the attack_failed icon.
				case BattleMailType.Attack:
					Text = ((!success) ? Language.ReportsMoreDetailed_Dialogs.Fail : Language.ReportsMoreDetailed_Dialogs.Success);
					iconName = ((!success) ? "attack_failed" : "attack_success");
					break;
				case BattleMailType.Espionage:
					Text = ((!success) ? Language.Mail_Dialog.UnsuccessfulEspionage : Language.Mail_Dialog.SuccessfulEspionage);
					iconName = ((!success) ? "spy_failed" : "spy_success");
					break;
				case BattleMailType.Loot:
					Text = ((!success) ? Language.ReportsMoreDetailed_Dialogs.Fail : Language.ReportsMoreDetailed_Dialogs.Success);
					iconName = ((!success) ? "attack_failed" : "attack_success");
					break;
				// Reinforce keeps the generic success and fail texts but uses the defence icons.
				case BattleMailType.Reinforce:
					Text = ((!success) ? Language.ReportsMoreDetailed_Dialogs.Fail : Language.ReportsMoreDetailed_Dialogs.Success);
					iconName = ((!success) ? "defence_failed" : "defence_success");
					break;
				}
			}
			else
			{
				// Outside Incoming and IncomingFist, only InfoDefence and Dispatch set anything.
				// Any other alliance type leaves Text unset and the icon name empty.
				allianceType = Mail.AllianceType;
				if (allianceType == MessageType.InfoDefence || allianceType == MessageType.Dispatch)
				{
					switch (Battle.Type)
					{
					// Defense shows the dedicated SuccessfulDefense text on success and the
					// generic Fail text otherwise.
					case BattleMailType.Defense:
						Text = ((!success) ? Language.ReportsMoreDetailed_Dialogs.Fail : Language.Mail_Dialog.SuccessfulDefense);
						iconName = ((!success) ? "defence_failed" : "defence_success");
						break;
					// Counter-espionage pairs its own texts with the spy icons and uses the same
					// success flag as the other cases.
					case BattleMailType.CounterEspionage:
						Text = ((!success) ? Language.Mail_Dialog.EnemySuccessfullyConductedEspionage : Language.Mail_Dialog.YouExposedEspionage);
						iconName = ((!success) ? "spy_failed" : "spy_success");
						break;
					case BattleMailType.Loot:
					case BattleMailType.Reinforce:
						Text = ((!success) ? Language.ReportsMoreDetailed_Dialogs.Fail : Language.ReportsMoreDetailed_Dialogs.Success);
						iconName = ((!success) ? "defence_failed" : "defence_success");
						break;
					}
				}
			}
		}
		else
		{
			switch (Mail.Type)
			{
			// Battle mails repeat the alliance mapping for each battle type. A battle type with no
			// case here leaves Text unset and no icon.
			case MailType.Battle:
				switch (Battle.Type)
				{
				case BattleMailType.Attack:
					Text = ((!success) ? Language.ReportsMoreDetailed_Dialogs.Fail : Language.ReportsMoreDetailed_Dialogs.Success);
					iconName = ((!success) ? "attack_failed" : "attack_success");
					break;
				case BattleMailType.Defense:
					Text = ((!success) ? Language.ReportsMoreDetailed_Dialogs.Fail : Language.Mail_Dialog.SuccessfulDefense);
					iconName = ((!success) ? "defence_failed" : "defence_success");
					break;
				case BattleMailType.Espionage:
					Text = ((!success) ? Language.Mail_Dialog.UnsuccessfulEspionage : Language.Mail_Dialog.SuccessfulEspionage);
					iconName = ((!success) ? "spy_failed" : "spy_success");
					break;
				case BattleMailType.CounterEspionage:
					Text = ((!success) ? Language.Mail_Dialog.EnemySuccessfullyConductedEspionage : Language.Mail_Dialog.YouExposedEspionage);
					iconName = ((!success) ? "spy_failed" : "spy_success");
					break;
				// Aggressor mails always show successful collection, whatever the result.
				case BattleMailType.Aggressor:
					Text = Language.Mail_Dialog.SuccessfulCollectionOfResources;
					iconName = "loot_success";
					break;
				case BattleMailType.Loot:
					Text = ((!success) ? Language.ReportsMoreDetailed_Dialogs.Fail : Language.ReportsMoreDetailed_Dialogs.Success);
					iconName = ((!success) ? "attack_failed" : "attack_success");
					break;
				case BattleMailType.Reinforce:
					Text = ((!success) ? Language.ReportsMoreDetailed_Dialogs.Fail : Language.ReportsMoreDetailed_Dialogs.Success);
					iconName = ((!success) ? "defence_failed" : "defence_success");
					break;
				}
				break;
			case MailType.Reinforce:
				// A Reinforce mail without reinforce data leaves the banner empty and loads no
				// icon.
				if (Mail.Reinforce == null)
				{
					return;
				}
				// Any direction other than Arrival is shown as a withdrawal.
				Text = ((Mail.Reinforce.Direction == ReinforceDirection.Arrival) ? Language.Mail_Dialog.ArrivedReinforcements : Language.Mail_Dialog.YouHaveBeenLeftByReinforcements);
				iconName = ((Mail.Reinforce.Direction == ReinforceDirection.Arrival) ? "reinforcement_come" : "reinforcement_withdraw");
				break;
			// These mail types have a fixed header that ignores the battle result. The two
			// alliance-outgoing types and BattleSpy always show failure, and the two resource
			// types always show success.
			case MailType.AllianceOutgoing:
				Text = Language.Mail_Dialog.UnsuccessfulAttack;
				iconName = "attack_failed";
				break;
			case MailType.AllianceOutgoingFist:
				Text = Language.Mail_Dialog.UnsuccessfulOnslaught;
				iconName = "attack_failed";
				break;
			case MailType.BattleSpy:
				Text = Language.Mail_Dialog.UnsuccessfulEspionage;
				iconName = "spy_failed";
				break;
			case MailType.BattleResource:
				Text = Language.Mail_Dialog.SuccessfulCollectionOfResources;
				iconName = "loot_success";
				break;
			case MailType.ResourcesArrival:
				Text = Language.Mail_Dialog.ResourcesReceived;
				iconName = "resources_come";
				break;
			// Unknown mail types show their raw type as text and get no icon, because of the empty
			// path check below.
			default:
				Text = "UNKNOWN: " + Mail.Type;
				iconName = string.Empty;
				break;
			}
		}
		// Logged before the empty check, so it also runs when no icon will be requested, with an
		// empty name inside the path.
		Debug.Log("ICON_PATH: resources/mail_headers/" + iconName + ".unity3d");
		// Combinations that match no case above also leave the path empty, so no image is
		// requested.
		if (!string.IsNullOrEmpty(iconName))
		{
			// For example, the icon name spy_success becomes
			// resources/mail_headers/spy_success.unity3d.
			SetImage(IconProperty, "resources/mail_headers/" + iconName + ".unity3d");
		}
	}
}
