/*
 * Fills one mail list row from report mail data. UpdateData sets the title, message preview, local
 * date text, unread state and an icon chosen by system subtype. SystemMessageText looks up the
 * localized template for the subtype and fills its placeholders. Depending on the subtype, these
 * are a user name, "[tag] name" of an alliance, competition points and place, a location state or
 * a title name. Some subtypes replace the template entirely, with the mail's title or raw message.
 */
using EZData;
using SimpleJson;
using UnityEngine;
using Braredex.Vikings.Server.API;

public class SystemMailListItem : MailListItem {
	private readonly Property<string> _privateIconProperty = new Property<string>();

	#region Constructors

	public SystemMailListItem(Data.ReportMailData mail)
		: base(mail, "Mail/System/ListItem")	{
		// Keeps the typed report mail. The base class also receives it and supplies Mail for the
		// date and the unread flag.
		ReportMail = mail;
	}

	#endregion

	#region Properties

	public Property<string> IconProperty {
		get { return _privateIconProperty; }
	}

	public string Icon {
		get { return IconProperty.GetValue(); }
		set { IconProperty.SetValue(value); }
	}

	public Data.ReportMailData ReportMail { get; set; }

	#endregion

	protected override void UpdateData() {
		// content is used only for System mails. The icon switch below reads ReportMail.System for
		// every mail type.
		var content = ReportMail.System;
		switch (ReportMail.Type) {
			case MailType.System:
				// The title template is indexed by the subtype's integer value. For invite and
				// accepted subtypes, the title has a placeholder that is filled with the user's
				// name.
				Nickname = Language.Types_Of_System_Messages.Title[(int) content.SubType];
				if (content.SubType == SystemMailType.InvitesUser || content.SubType == SystemMailType.UserAccepted)
					Nickname = string.Format(Nickname, DataHelper.GetUserName(content.User));
				LastMessage = SystemMessageText(content);
				break;
			default:
				// Mails of other types show the type's enum name as the title, and LastMessage is
				// not changed here.
				Nickname = ReportMail.Type.ToString();
				break;
		}
		// Formats the mail date in local time as hours:minutes followed by day/month/year.
		DateTimeText = string.Format("{0:HH}:{0:mm} {0:dd}/{0:MM}/{0:yyyy}", Mail.Date.ToLocalTime());
		Unread = Mail.Unread;
		// Several subtypes share an icon, and any subtype not listed falls back to the generic
		// mail icon.
		switch (ReportMail.System.SubType) {
			case SystemMailType.AllianceDestroyed: Icon = "icon_44_rasformirovat_alliance"; break;
			case SystemMailType.AllianceLeaved: Icon = "icon_36_getout_klan"; break;
			case SystemMailType.AllianceInvites: Icon = "icon_42_priziv_v_alliance"; break;
			case SystemMailType.UserExpelled: Icon = "icon_36_getout_klan"; break;
			case SystemMailType.AlliancePrincipalChanged: Icon = "icon_43_peredacha_liderstva"; break;
			case SystemMailType.AllAlliancesMailText: Icon = "icon_35_sms_all"; break;
			case SystemMailType.AllianceKickedUser: Icon = "icon_36_getout_klan"; break;
			case SystemMailType.UserAccepted: Icon = "icon_36_getout_klan"; break;
			case SystemMailType.InvitesUser: Icon = "icon_37_zajavki_na_vstuplenie"; break;
			case SystemMailType.LeaderForceSet: Icon = "icon_43_peredacha_liderstva"; break;
			case SystemMailType.LeaderForceRemove: Icon = "icon_32_stena_klana";break;
			case SystemMailType.AllianceAccepted:
			case SystemMailType.AllianceInvitesWithInterest: Icon = "icon_37_zajavki_na_vstuplenie"; break;
			default: Icon = "icon_64_mail"; break;
		}
	}

	private string SystemMessageText(Data.SystemMailData msg) {
		// The template is indexed by the subtype's integer value. A null or empty template is
		// returned as is, without formatting.
		var text = Language.Types_Of_System_Messages.Message[(int)msg.SubType];
		if (string.IsNullOrEmpty(text)) {
			return text;
		}

		var _data = ReportMail.System;

		switch (msg.SubType) {
			case SystemMailType.UserAccepted:
			case SystemMailType.InvitesUser: {
					// Uses the mail's own alliance when it has a positive Id; otherwise it uses
					// the user's alliance. When the user is also null, alliance is null.
					var alliance = _data.Alliance != null && _data.Alliance.Id > 0 ? _data.Alliance : (_data.User != null ? _data.User.Alliance : null);
					text = string.Format(text, DataHelper.GetUserName(_data.User), "[" + alliance.Tag + "] " + alliance.Name);
					break;
				}

			case SystemMailType.LeaderForceRemove:
			case SystemMailType.LeaderForceSet: {
					text = string.Format(text, DataHelper.GetUserName(_data.User));
					break;
				}

			case SystemMailType.AllianceDestroyed:
			case SystemMailType.AllianceLeaved:
			case SystemMailType.AllianceInvites:
			case SystemMailType.AllianceKickedUser: {
					var alliance = _data.Alliance != null && _data.Alliance.Id > 0 ? _data.Alliance : (_data.User != null ? _data.User.Alliance : null);
					text = string.Format(text, "[" + alliance.Tag + "] " + alliance.Name);
					break;
				}

			// Ignores the subtype template and uses the join-rejection text with the user's
			// current alliance.
			case SystemMailType.UserExpelled: {
					var alliance = _data.User.Alliance;
					var allianceName = "[" + alliance.Tag + "] " + alliance.Name;
					text = string.Format(Language.MailMoreDetailed_Dialogs.YourRequestForJoiningClanBeenRejected, allianceName);
					break;
				}
			// The template is returned without formatting.
			case SystemMailType.AlliancePrincipalChanged: {
					break;
				}
			// Uses the mail's title instead of the template.
			case SystemMailType.AllAlliancesMailText: {
					text = msg.Title;
					break;
				}
			case SystemMailType.AllianceAccepted: {
					var alliance = _data.Alliance != null && _data.Alliance.Id > 0 ? _data.Alliance : (_data.User != null ? _data.User.Alliance : null);
					text = string.Format(text, "[" + alliance.Tag + "] " + alliance.Name);
					break;
				}

			case SystemMailType.AllianceInvitesWithInterest: {
					var alliance = _data.Alliance;
					text = string.Format(text, "[" + alliance.Tag + "] " + alliance.Name);
					break;
				}

			case SystemMailType.CompetitionPassBonusLost: {
					text = string.Format(text,
																	 _data.CompetitionMessage.Points,
																	 _data.CompetitionMessage.Place,
																	 _data.CompetitionMessage.GetCaption());
					break;
				}
			// Only this competition case passes points through Helper.FormatNumberWithSeparator
			// with a comma. The others pass the raw number.
			case SystemMailType.CompetitionPassBonusGetLowPoints: {
					text = string.Format(text,
																	 Helper.FormatNumberWithSeparator(_data.CompetitionMessage.Points, 0, ","),
																	 _data.CompetitionMessage.GetCaption());
					break;
				}

			case SystemMailType.CompetitionPassBonusDone: {
					text = string.Format(text,
																	 _data.CompetitionMessage.Points,
																	 _data.CompetitionMessage.Place,
																	 _data.CompetitionMessage.GetCaption());
					break;
				}

			case SystemMailType.CompetitionWinner: {
					text = string.Format(text,
																	 _data.CompetitionMessage.Points,
																	 _data.CompetitionMessage.GetCaption());
					break;
				}
			case SystemMailType.CompetitionRatingRaised:
			case SystemMailType.CompetitionTournamentRewardDiamondLeague:
			case SystemMailType.CompetitionTournamentRewardRubyLeague:
			case SystemMailType.NatarMercenaryCamp: {
					break;
				}
			//инфо об окончании действия WonderLocation (вымпел открытый / на осаде)
			case SystemMailType.WonderLocationExpired: {
					// Starts from Open; Siege and UnderProtection override it, and any other state
					// stays Open.
					var status = Language.Locations_Dialog.Open;

					if (_data.WonderState == Braredex.Vikings.Server.API.Dictionary.WonderLocationState.Siege) {
						status = Language.Locations_Dialog.Siege;
					} else if (_data.WonderState == Braredex.Vikings.Server.API.Dictionary.WonderLocationState.UnderProtection) {
						status = Language.Locations_Dialog.UnderProtection;
					}

					text = string.Format(text, status);
					break;
				}

			//инфо об окончании действия DignityTitle
			case SystemMailType.DignityTitleExpired: {
					// The title name is looked up by the mail's DignityId.
					text = string.Format(text, Language.PlaceOfPower_Title_Dialog.Titles_Name[_data.DignityId].Value);
					break;
				}

			// Any unlisted subtype replaces the template with the raw message carried by the mail.
			default:
				text = _data.Message;
				break;
		}

		return text;
	}

}
