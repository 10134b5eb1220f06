/// <summary>
/// Holds the texts of the settings dialog, covering graphics, sound, language choice and
/// push-notification groups. Each property is a getter that reads its fixed key from
/// Language.listId on every call and casts the value to string. No text is cached, so a reloaded
/// table shows at the next read. The class keeps no fields, and property order has no effect on
/// behavior.
/// </summary>
public class XSettings_Dialog
{
	/// <summary>
	/// Notification texts use keys id7506 to id7527. Category labels often sit next to their detail
	/// text, for example Military at id7518 and ResultsOfBattlesOfYourTroops at id7519, or Boosts
	/// at id7514 and ActivationAndDeactivationOfBoosts at id7515.
	/// </summary>
	public string PushNotifications
	{
		get
		{
			return (string)Language.listId["id7506"];
		}
	}

	public string ClanNews
	{
		get
		{
			return (string)Language.listId["id7522"];
		}
	}

	public string Connected_Win_Name_PushNotifications
	{
		get
		{
			return (string)Language.listId["id7509"];
		}
	}

	public string NewsFromDevelopers
	{
		get
		{
			return (string)Language.listId["id7526"];
		}
	}

	public string Sounds
	{
		get
		{
			return (string)Language.listId["id1206"];
		}
	}

	public string GameNewsBankOffersNewGameFeatures
	{
		get
		{
			return (string)Language.listId["id7527"];
		}
	}

	public string Animation
	{
		get
		{
			return (string)Language.listId["id1209"];
		}
	}

	/// <summary>
	/// Only the notice text is returned here; this class applies no setting and triggers no
	/// restart.
	/// </summary>
	public string SettingsToTakeEffectRestartApplication
	{
		get
		{
			return (string)Language.listId["id1213"];
		}
	}

	/// <summary>
	/// The language names are plain lookups too, so what each one shows depends on the table
	/// currently loaded, not on a spelling fixed in code.
	/// </summary>
	public string French
	{
		get
		{
			return (string)Language.listId["id1216"];
		}
	}

	public string ChangesInClanMembership
	{
		get
		{
			return (string)Language.listId["id7523"];
		}
	}

	public string ChangeLanguage_WinName
	{
		get
		{
			return (string)Language.listId["id1211"];
		}
	}

	public string RequestsForAssistanceFromClanMembers
	{
		get
		{
			return (string)Language.listId["id7525"];
		}
	}

	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id1203"];
		}
	}

	/// <summary>
	/// Spanish and Italian read id6083 and id6084, apart from English, German and French at id1214
	/// to id1216 and Russian at id1210.
	/// </summary>
	public string Spanish
	{
		get
		{
			return (string)Language.listId["id6083"];
		}
	}

	public string ReceiptOfNewMessagesOnMail
	{
		get
		{
			return (string)Language.listId["id7517"];
		}
	}

	/// <summary>
	/// Effects and Water use the low keys id229 and id230; keys are not required to follow the
	/// property group they belong to.
	/// </summary>
	public string Effects
	{
		get
		{
			return (string)Language.listId["id229"];
		}
	}

	/// <summary>
	/// Despite its length, the name only labels the getter; its key alone decides the result.
	/// </summary>
	public string PushNotificationsAreDisplayedAboveWindowsOfRunningProgramsTheyAreSupportedByManyAppsAndAnnounceAllImportantGameEvents
	{
		get
		{
			return (string)Language.listId["id7507"];
		}
	}

	public string Competitions
	{
		get
		{
			return (string)Language.listId["id7520"];
		}
	}

	public string LanguageChange
	{
		get
		{
			return (string)Language.listId["id1212"];
		}
	}

	public string InThisSectionYouCanAdjustYourMostConvenientSetOfNotificationsDividedIntoGroups
	{
		get
		{
			return (string)Language.listId["id7511"];
		}
	}

	public string StartAndEndOfCompetitions
	{
		get
		{
			return (string)Language.listId["id7521"];
		}
	}

	public string Military
	{
		get
		{
			return (string)Language.listId["id7518"];
		}
	}

	public string Boosts
	{
		get
		{
			return (string)Language.listId["id7514"];
		}
	}

	public string EventsInTown
	{
		get
		{
			return (string)Language.listId["id7512"];
		}
	}

	public string Italian
	{
		get
		{
			return (string)Language.listId["id6084"];
		}
	}

	public string ClanHelp
	{
		get
		{
			return (string)Language.listId["id7524"];
		}
	}

	public string English
	{
		get
		{
			return (string)Language.listId["id1214"];
		}
	}

	public string DynamicShadows
	{
		get
		{
			return (string)Language.listId["id3398"];
		}
	}

	public string Graphics
	{
		get
		{
			return (string)Language.listId["id1204"];
		}
	}

	public string Water
	{
		get
		{
			return (string)Language.listId["id230"];
		}
	}

	public string Music
	{
		get
		{
			return (string)Language.listId["id1207"];
		}
	}

	public string Mail
	{
		get
		{
			return (string)Language.listId["id7516"];
		}
	}

	public string Tongue
	{
		get
		{
			return (string)Language.listId["id1208"];
		}
	}

	public string ResultsOfBattlesOfYourTroops
	{
		get
		{
			return (string)Language.listId["id7519"];
		}
	}

	public string ActivationAndDeactivationOfBoosts
	{
		get
		{
			return (string)Language.listId["id7515"];
		}
	}

	public string CompletionOfConstructionWarriorTrainingKnowledgeLearning
	{
		get
		{
			return (string)Language.listId["id7513"];
		}
	}

	public string Russian
	{
		get
		{
			return (string)Language.listId["id1210"];
		}
	}

	public string German
	{
		get
		{
			return (string)Language.listId["id1215"];
		}
	}

	public string SoundsAndMusic
	{
		get
		{
			return (string)Language.listId["id1205"];
		}
	}

	public string Notifications
	{
		get
		{
			return (string)Language.listId["id7510"];
		}
	}
}
