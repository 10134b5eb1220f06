/*
 * Holds the game's text tables. initialize parses one JSON document into the shared listId node,
 * then creates one holder object per screen, dialog or topic and stores each in a public static
 * field. The holder classes expose named properties whose getters index Language.listId by a fixed
 * key string and cast the result to string. The text is therefore looked up when a property is
 * read, not copied when the holder is built. Callers reach text through paths such as
 * Language.Stronghold_Dialog.NameOfCity. initialize must run before any holder field or property
 * is used, and calling it again swaps in a new document and new holders.
 */
using SimpleJson;


/// <summary>
/// Every member is static, so the program has one active language at a time and every holder reads
/// the same listId.
/// </summary>
public class Language {

	/// <summary>
	/// Each holder field stays null until initialize assigns it. Reading
	/// Language.Stronghold_Dialog.NameOfCity before initialize therefore throws a
	/// NullReferenceException on the null field rather than returning empty text. The fields are
	/// public and writable, so any code can replace a holder, and each later call to initialize
	/// overwrites every one of them again.
	/// </summary>
	public static XAcquaintanceWithPlayer_Dialog AcquaintanceWithPlayer_Dialog;
	public static XAlliance_PlayerIn_ApplicationsForMembership_Screen Alliance_PlayerIn_ApplicationsForMembership_Screen;
	public static XAlliance_PlayerIn_BattlesOfClanParticipants_Screen Alliance_PlayerIn_BattlesOfClanParticipants_Screen;
	public static XAlliance_PlayerIn_ChangeDescription_Screen Alliance_PlayerIn_ChangeDescription_Screen;
	public static XAlliance_PlayerIn_ChangeName_Screen Alliance_PlayerIn_ChangeName_Screen;
	public static XAlliance_PlayerIn_Dialog Alliance_PlayerIn_Dialog;
	public static XAlliance_PlayerIn_EnlistmentToClan_Screen Alliance_PlayerIn_EnlistmentToClan_Screen;
	public static XAlliance_PlayerIn_GiftToClansman_Screen Alliance_PlayerIn_GiftToClansman_Screen;
	public static XAlliance_PlayerIn_HelpClan_Screen Alliance_PlayerIn_HelpClan_Screen;
	public static XAlliance_PlayerIn_MessageToAllClanParticipants_Screen Alliance_PlayerIn_MessageToAllClanParticipants_Screen;
	public static XAlliance_PlayerIn_PlayerMenu_Screen Alliance_PlayerIn_PlayerMenu_Screen;
	public static XAlliance_PlayerIn_SentInvitations_Screen Alliance_PlayerIn_SentInvitations_Screen;
	public static XAlliance_PlayerIn_Statistics_Screen Alliance_PlayerIn_Statistics_Screen;
	public static XAlliance_PlayerIn_TransferPower_Screen Alliance_PlayerIn_TransferPower_Screen;
	public static XAlliance_PlayerNotIn_Dialog Alliance_PlayerNotIn_Dialog;
	public static XAnotherAlliance_Information_Dialog AnotherAlliance_Information_Dialog;
	public static XArmors Armors;
	public static XArmorsMoreDetailed_Dialog ArmorsMoreDetailed_Dialog;
	public static XAttack_Dialog Attack_Dialog;
	public static XBank_Dialog Bank_Dialog;
	public static XBarracks_Dialog Barracks_Dialog;
	public static XBlacklist_Dialog Blacklist_Dialog;
	public static XBookmarks_Dialog Bookmarks_Dialog;
	public static XBoosts Boosts;
	public static XBottomPanel BottomPanel;
	public static XBuildingInfo BuildingInfo;
	public static XBuildings Buildings;
	public static XBuildings_Store_Dialog Buildings_Store_Dialog;
	public static XChat_Dialog Chat_Dialog;
	public static XChest_Dialog Chest_Dialog;
	public static XCity_Dialog City_Dialog;
	public static XClanStore_Dialog ClanStore_Dialog;
	public static XCommandCenter_Dialog CommandCenter_Dialog;
	public static XCommandCenter_ForcesInLocations_Screen CommandCenter_ForcesInLocations_Screen;
	public static XCommandCenter_MarchMoreDetailed_Screen CommandCenter_MarchMoreDetailed_Screen;
	public static XCommon Common;
	public static XDailyCompetitions_Dialog DailyCompetitions_Dialog;
	public static XEmbassy_Dialog Embassy_Dialog;
	public static XFB_Connect_Dialog FB_Connect_Dialog;
	public static XForge_Dialog Forge_Dialog;
	public static XGettingLevel_Dialog GettingLevel_Dialog;
	public static XGooglePlay_Dialog GooglePlay_Dialog;
	public static XHelp_Dialog Help_Dialog;
	public static XHelper Helper;
	public static XHero_Skills Hero_Skills;
	public static XInformation_AboutOtherPlayers_Dialog Information_AboutOtherPlayers_Dialog;
	public static XItems Items;
	public static XItems_Store_Dialog Items_Store_Dialog;
	public static XItemsOfResourseReplenishment_Dialog ItemsOfResourseReplenishment_Dialog;
	public static XKingdom_Dialog Kingdom_Dialog;
	public static XLazaret_Dialog Lazaret_Dialog;
	public static XLocations Locations;
	/// <summary>
	/// Unlike the other holders in this document, this one keeps state. Its Timing array is cached
	/// inside the instance after first use, so the cache lasts only as long as the object currently
	/// in this field and is dropped when initialize replaces it.
	/// </summary>
	public static XLocations_Dialog Locations_Dialog;
	public static XMail_Dialog Mail_Dialog;
	public static XMailMoreDetailed_Dialogs MailMoreDetailed_Dialogs;
	public static XMaintenanceAndForcedUpdate_Dialog MaintenanceAndForcedUpdate_Dialog;
	public static XMarket_Dialog Market_Dialog;
	public static XMaterials Materials;
	public static XMenu_Dialog Menu_Dialog;
	public static XMessage Message;
	public static XNews News;
	public static XOnslaughtMoreDetailed_Dialog OnslaughtMoreDetailed_Dialog;
	public static XOpeningCinematic OpeningCinematic;
	public static XPalaceWarrior_AnySkill_Screen PalaceWarrior_AnySkill_Screen;
	public static XPalaceWarrior_Armor_Screen PalaceWarrior_Armor_Screen;
	public static XPalaceWarrior_BuyHeroExperience_Screen PalaceWarrior_BuyHeroExperience_Screen;
	public static XPalaceWarrior_ChangeHeroAppearance_Screen PalaceWarrior_ChangeHeroAppearance_Screen;
	public static XPalaceWarrior_Dialog PalaceWarrior_Dialog;
	public static XPalaceWarrior_HeroBonuses_Screen PalaceWarrior_HeroBonuses_Screen;
	public static XPalaceWarrior_HeroSkills_Screen PalaceWarrior_HeroSkills_Screen;
	public static XPlaceOfPower_Title_Dialog PlaceOfPower_Title_Dialog;
	public static XQuests Quests;
	public static XQuests_Dialog Quests_Dialog;
	public static XRanking_Dialog Ranking_Dialog;
	public static XReportsMoreDetailed_Dialogs ReportsMoreDetailed_Dialogs;
	public static XResearches Researches;
	public static XResearches_Dialog Researches_Dialog;
	public static XRewardForBuildingsImprovement RewardForBuildingsImprovement;
	public static XRewardForDailyEntranceToGame_Dialog RewardForDailyEntranceToGame_Dialog;
	public static XRoulette_Dialog Roulette_Dialog;
	public static XSettings_Dialog Settings_Dialog;
	public static XSpeedUpProcess_Dialog SpeedUpProcess_Dialog;
	public static XStorage_Dialog Storage_Dialog;
	public static XStronghold_Dialog Stronghold_Dialog;
	public static XStronghold_Statistics_AnyResourse_Screen Stronghold_Statistics_AnyResourse_Screen;
	public static XStronghold_Statistics_Attack_Screen Stronghold_Statistics_Attack_Screen;
	public static XStronghold_Statistics_BonusesOfBuildings_Screen Stronghold_Statistics_BonusesOfBuildings_Screen;
	public static XStronghold_Statistics_Common_Screen Stronghold_Statistics_Common_Screen;
	public static XStronghold_Statistics_Defense_Screen Stronghold_Statistics_Defense_Screen;
	public static XStronghold_Statistics_Espionage_Screen Stronghold_Statistics_Espionage_Screen;
	public static XStronghold_Statistics_HelpByResources_Screen Stronghold_Statistics_HelpByResources_Screen;
	public static XStronghold_Statistics_Looted_Screen Stronghold_Statistics_Looted_Screen;
	public static XStronghold_Statistics_Miscellaneous_Screen Stronghold_Statistics_Miscellaneous_Screen;
	public static XStronghold_Statistics_Power_Screen Stronghold_Statistics_Power_Screen;
	public static XStronghold_Statistics_Rating_Screen Stronghold_Statistics_Rating_Screen;
	public static XStronghold_Statistics_Reinforcements_Screen Stronghold_Statistics_Reinforcements_Screen;
	public static XTasks Tasks;
	public static XTasks_Dialog Tasks_Dialog;
	public static XTutorial Tutorial;
	public static XTypes_Of_System_Messages Types_Of_System_Messages;
	public static XUnits Units;
	public static XUnits_Dialog Units_Dialog;
	public static XVip_Bonuses_Screen Vip_Bonuses_Screen;
	public static XVip_Dialog Vip_Dialog;
	public static XVip_GettingNewLevel_Screen Vip_GettingNewLevel_Screen;
	/// <summary>
	/// VIP_Purchase_Dialog and Vip_Dialog differ in the case of their prefix. They are separate
	/// fields of separate types, and C# names are case-sensitive, so the exact spelling decides
	/// which holder is reached.
	/// </summary>
	public static XVIP_Purchase_Dialog VIP_Purchase_Dialog;
	public static XWarBloc_Dialog WarBloc_Dialog;
	public static XWatchTower_Dialog WatchTower_Dialog;

	/// <summary>
	/// Root of the parsed document, indexed by key strings such as "id2155". It is the data source
	/// for the string getters of the holder classes. Those getters index it at access time, so
	/// replacing listId changes what they return, even on holder objects created earlier. It is
	/// null until initialize runs.
	/// </summary>
	public static JSONNode listId;

	/// <summary>
	/// Loads a language from its JSON text. To switch languages, call this again with the new text:
	/// listId is replaced and every holder is rebuilt, which also discards any cached
	/// XLocations_Dialog.Timing array. If JSON.Parse throws, the assignment to listId and every
	/// later step are skipped, so the previous document and holders stay in place.
	/// </summary>
	public static void initialize( string content )
	{
		// The parse result is stored before any holder is created. The raw content string is not
		// kept anywhere in this class.
		listId = SimpleJson.JSON.Parse(content);
		// Holders are created in the same alphabetical order as the fields above. The order makes
		// no difference to the empty holder constructors in this document. A new holder field also
		// needs its own line here, or it stays null.
		AcquaintanceWithPlayer_Dialog = new XAcquaintanceWithPlayer_Dialog ();
		Alliance_PlayerIn_ApplicationsForMembership_Screen = new XAlliance_PlayerIn_ApplicationsForMembership_Screen ();
		Alliance_PlayerIn_BattlesOfClanParticipants_Screen = new XAlliance_PlayerIn_BattlesOfClanParticipants_Screen ();
		Alliance_PlayerIn_ChangeDescription_Screen = new XAlliance_PlayerIn_ChangeDescription_Screen ();
		Alliance_PlayerIn_ChangeName_Screen = new XAlliance_PlayerIn_ChangeName_Screen ();
		Alliance_PlayerIn_Dialog = new XAlliance_PlayerIn_Dialog ();
		Alliance_PlayerIn_EnlistmentToClan_Screen = new XAlliance_PlayerIn_EnlistmentToClan_Screen ();
		Alliance_PlayerIn_GiftToClansman_Screen = new XAlliance_PlayerIn_GiftToClansman_Screen ();
		Alliance_PlayerIn_HelpClan_Screen = new XAlliance_PlayerIn_HelpClan_Screen ();
		Alliance_PlayerIn_MessageToAllClanParticipants_Screen = new XAlliance_PlayerIn_MessageToAllClanParticipants_Screen ();
		Alliance_PlayerIn_PlayerMenu_Screen = new XAlliance_PlayerIn_PlayerMenu_Screen ();
		Alliance_PlayerIn_SentInvitations_Screen = new XAlliance_PlayerIn_SentInvitations_Screen ();
		Alliance_PlayerIn_Statistics_Screen = new XAlliance_PlayerIn_Statistics_Screen ();
		Alliance_PlayerIn_TransferPower_Screen = new XAlliance_PlayerIn_TransferPower_Screen ();
		Alliance_PlayerNotIn_Dialog = new XAlliance_PlayerNotIn_Dialog ();
		AnotherAlliance_Information_Dialog = new XAnotherAlliance_Information_Dialog ();
		Armors = new XArmors ();
		ArmorsMoreDetailed_Dialog = new XArmorsMoreDetailed_Dialog ();
		Attack_Dialog = new XAttack_Dialog ();
		Bank_Dialog = new XBank_Dialog ();
		Barracks_Dialog = new XBarracks_Dialog ();
		Blacklist_Dialog = new XBlacklist_Dialog ();
		Bookmarks_Dialog = new XBookmarks_Dialog ();
		Boosts = new XBoosts ();
		BottomPanel = new XBottomPanel ();
		BuildingInfo = new XBuildingInfo ();
		Buildings = new XBuildings ();
		Buildings_Store_Dialog = new XBuildings_Store_Dialog ();
		Chat_Dialog = new XChat_Dialog ();
		Chest_Dialog = new XChest_Dialog ();
		City_Dialog = new XCity_Dialog ();
		ClanStore_Dialog = new XClanStore_Dialog ();
		CommandCenter_Dialog = new XCommandCenter_Dialog ();
		CommandCenter_ForcesInLocations_Screen = new XCommandCenter_ForcesInLocations_Screen ();
		CommandCenter_MarchMoreDetailed_Screen = new XCommandCenter_MarchMoreDetailed_Screen ();
		Common = new XCommon ();
		DailyCompetitions_Dialog = new XDailyCompetitions_Dialog ();
		Embassy_Dialog = new XEmbassy_Dialog ();
		FB_Connect_Dialog = new XFB_Connect_Dialog ();
		Forge_Dialog = new XForge_Dialog ();
		GettingLevel_Dialog = new XGettingLevel_Dialog ();
		GooglePlay_Dialog = new XGooglePlay_Dialog ();
		Help_Dialog = new XHelp_Dialog ();
		Helper = new XHelper ();
		Hero_Skills = new XHero_Skills ();
		Information_AboutOtherPlayers_Dialog = new XInformation_AboutOtherPlayers_Dialog ();
		Items = new XItems ();
		Items_Store_Dialog = new XItems_Store_Dialog ();
		ItemsOfResourseReplenishment_Dialog = new XItemsOfResourseReplenishment_Dialog ();
		Kingdom_Dialog = new XKingdom_Dialog ();
		Lazaret_Dialog = new XLazaret_Dialog ();
		Locations = new XLocations ();
		// A fresh XLocations_Dialog starts with an empty Timing cache, so after a reload Timing is
		// rebuilt from the new document on its next read. Code that kept a reference to the old
		// instance still sees the array it cached earlier.
		Locations_Dialog = new XLocations_Dialog ();
		Mail_Dialog = new XMail_Dialog ();
		MailMoreDetailed_Dialogs = new XMailMoreDetailed_Dialogs ();
		MaintenanceAndForcedUpdate_Dialog = new XMaintenanceAndForcedUpdate_Dialog ();
		Market_Dialog = new XMarket_Dialog ();
		Materials = new XMaterials ();
		Menu_Dialog = new XMenu_Dialog ();
		Message = new XMessage ();
		News = new XNews ();
		OnslaughtMoreDetailed_Dialog = new XOnslaughtMoreDetailed_Dialog ();
		OpeningCinematic = new XOpeningCinematic ();
		PalaceWarrior_AnySkill_Screen = new XPalaceWarrior_AnySkill_Screen ();
		PalaceWarrior_Armor_Screen = new XPalaceWarrior_Armor_Screen ();
		PalaceWarrior_BuyHeroExperience_Screen = new XPalaceWarrior_BuyHeroExperience_Screen ();
		PalaceWarrior_ChangeHeroAppearance_Screen = new XPalaceWarrior_ChangeHeroAppearance_Screen ();
		PalaceWarrior_Dialog = new XPalaceWarrior_Dialog ();
		PalaceWarrior_HeroBonuses_Screen = new XPalaceWarrior_HeroBonuses_Screen ();
		PalaceWarrior_HeroSkills_Screen = new XPalaceWarrior_HeroSkills_Screen ();
		PlaceOfPower_Title_Dialog = new XPlaceOfPower_Title_Dialog ();
		Quests = new XQuests ();
		Quests_Dialog = new XQuests_Dialog ();
		Ranking_Dialog = new XRanking_Dialog ();
		ReportsMoreDetailed_Dialogs = new XReportsMoreDetailed_Dialogs ();
		Researches = new XResearches ();
		Researches_Dialog = new XResearches_Dialog ();
		RewardForBuildingsImprovement = new XRewardForBuildingsImprovement ();
		RewardForDailyEntranceToGame_Dialog = new XRewardForDailyEntranceToGame_Dialog ();
		Roulette_Dialog = new XRoulette_Dialog ();
		Settings_Dialog = new XSettings_Dialog ();
		SpeedUpProcess_Dialog = new XSpeedUpProcess_Dialog ();
		Storage_Dialog = new XStorage_Dialog ();
		// The Stronghold holders are separate instances with no references to each other. What
		// they share is Language.listId, which each reads on access.
		Stronghold_Dialog = new XStronghold_Dialog ();
		Stronghold_Statistics_AnyResourse_Screen = new XStronghold_Statistics_AnyResourse_Screen ();
		Stronghold_Statistics_Attack_Screen = new XStronghold_Statistics_Attack_Screen ();
		Stronghold_Statistics_BonusesOfBuildings_Screen = new XStronghold_Statistics_BonusesOfBuildings_Screen ();
		Stronghold_Statistics_Common_Screen = new XStronghold_Statistics_Common_Screen ();
		Stronghold_Statistics_Defense_Screen = new XStronghold_Statistics_Defense_Screen ();
		Stronghold_Statistics_Espionage_Screen = new XStronghold_Statistics_Espionage_Screen ();
		Stronghold_Statistics_HelpByResources_Screen = new XStronghold_Statistics_HelpByResources_Screen ();
		Stronghold_Statistics_Looted_Screen = new XStronghold_Statistics_Looted_Screen ();
		Stronghold_Statistics_Miscellaneous_Screen = new XStronghold_Statistics_Miscellaneous_Screen ();
		Stronghold_Statistics_Power_Screen = new XStronghold_Statistics_Power_Screen ();
		Stronghold_Statistics_Rating_Screen = new XStronghold_Statistics_Rating_Screen ();
		Stronghold_Statistics_Reinforcements_Screen = new XStronghold_Statistics_Reinforcements_Screen ();
		Tasks = new XTasks ();
		Tasks_Dialog = new XTasks_Dialog ();
		Tutorial = new XTutorial ();
		Types_Of_System_Messages = new XTypes_Of_System_Messages ();
		Units = new XUnits ();
		Units_Dialog = new XUnits_Dialog ();
		Vip_Bonuses_Screen = new XVip_Bonuses_Screen ();
		Vip_Dialog = new XVip_Dialog ();
		Vip_GettingNewLevel_Screen = new XVip_GettingNewLevel_Screen ();
		VIP_Purchase_Dialog = new XVIP_Purchase_Dialog ();
		WarBloc_Dialog = new XWarBloc_Dialog ();
		// After this final assignment every holder field points at an object made during this
		// call, and all of them read the listId set at the start.
		WatchTower_Dialog = new XWatchTower_Dialog ();
	}
}
