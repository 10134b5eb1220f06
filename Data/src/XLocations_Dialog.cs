/*
 * Supplies text for one dialog. Each string property returns the entry under a fixed key in
 * Language.listId on every access, while Timing gathers six entries into one JSON array. Timing is
 * built on first read and cached in _Timing for the life of the instance, so it reflects the
 * document loaded at that moment. A later document is seen only once Language.initialize has
 * replaced this holder with a new one. Every getter needs Language.initialize to have run first;
 * before that Language.listId is null and indexing it throws.
 */
using UnityEngine;
using SimpleJson;


public class XLocations_Dialog {

	/// <summary>
	/// Cache for Timing; null means it has not been built yet. Nothing in this class resets it, so
	/// once filled it keeps the nodes taken from the document current at that time.
	/// </summary>
	private JSONArray _Timing;


	/// <summary>
	/// The constructor does no lookups, so an instance can exist before any document is loaded;
	/// only property reads need Language.listId.
	/// </summary>
	public XLocations_Dialog() { }


	/// <summary>
	/// The keys follow no numeric or name order. The key string is the only link between a property
	/// and its text: renaming a property keeps its text, while changing the key changes the text.
	/// </summary>
	public string MovingCityIsPossible { get { return (string)Language.listId["id2795"]; } }

	public string LocationLevel { get { return (string)Language.listId["id1102"]; } }
	public string PlacePowerCapturedByAStrangerClansAndIsInProtectedAttackLocationIsNotPossible { get { return (string)Language.listId["id6450"]; } }

	public string LocationCapturedByYourClansman { get { return (string)Language.listId["id1807"]; } }
	public string Open { get { return (string)Language.listId["id6320"]; } }


	public string ThisLocationIsFree { get { return (string)Language.listId["id1100"]; } }
	public string GoldAmount { get { return (string)Language.listId["id1107"]; } }
	public string ChooseTimeTillBeginningOfJointOnslaughtOfTargetWithinAllForcesUnitedUnderYourBanners { get { return (string)Language.listId["id6253"]; } }
	public string MillennialForest { get { return (string)Language.listId["id6810"]; } }
	public string ResourceProductionInProgress { get { return (string)Language.listId["id1109"]; } }
	public string FoodAmount { get { return (string)Language.listId["id1105"]; } }
	public string WhilePlaceOfPowerIsInStatusUnderProtectionYouCantAttackIt { get { return (string)Language.listId["id6323"]; } }
	public string YouCanPlaceYourTownHereButRememberIfAnEnemyAttackIsSuccessfulTownWillBeRelocatedToARandomSpotOnGlobalMap { get { return (string)Language.listId["id6811"]; } }
	public string ClansChief { get { return (string)Language.listId["id6402"]; } }
	public string LocationCapturedByAnotherPlayer { get { return (string)Language.listId["id1113"]; } }
	public string Siege { get { return (string)Language.listId["id6321"]; } }
	public string PlayerHas { get { return (string)Language.listId["id2796"]; } }
	public string Alliance { get { return (string)Language.listId["id2006"]; } }
	public string ThisCityBelongsToYou { get { return (string)Language.listId["id2804"]; } }
	public string ThisIsYourCity { get { return (string)Language.listId["id2004"]; } }
	public string YourForcesAreInLocation { get { return (string)Language.listId["id1110"]; } }
	public string MovingCityIsImpossible { get { return (string)Language.listId["id2794"]; } }
	public string Title { get { return (string)Language.listId["id6326"]; } }
	public string YourForcesAreLeavingLocation { get { return (string)Language.listId["id1112"]; } }
	public string Status { get { return (string)Language.listId["id6319"]; } }
	public string PlacePowerCapturedYourClanAndIsInProtectedYouCanSendItToTheirReinforcement { get { return (string)Language.listId["id6451"]; } }
	public string WithHelpOfItemYouAtAnyMomentCanMoveYourCity { get { return (string)Language.listId["id2808"]; } }
	public string UnderProtection { get { return (string)Language.listId["id6322"]; } }
	public string Level { get { return (string)Language.listId["id2797"]; } }
	public string NotCapturedCantMoveTownTownLevelIsAbove5 { get { return (string)Language.listId["id7452"]; } }
	public string OhJarlGodsFavorYouByRevealingPlaceOfPower { get { return (string)Language.listId["id6417"]; } }
	public string CitiesOfOtherJarlsUsuallyAreGoodProtectedButInCaseOfSuccessfulAttackLootWillCompensateAllLosses { get { return (string)Language.listId["id2798"]; } }
	public string CityLevel { get { return (string)Language.listId["id1101"]; } }
	public string LocationIsNotCapturedTransferringCityPossible { get { return (string)Language.listId["id6019"]; } }
	public string SilverAmount { get { return (string)Language.listId["id1104"]; } }
	public string MetalAmount { get { return (string)Language.listId["id1106"]; } }
	public string YourForcesAreAttackingLocation { get { return (string)Language.listId["id1111"]; } }
	public string IsMissing { get { return (string)Language.listId["id1792"]; } }
	public string CoordinatesChiefs { get { return (string)Language.listId["id6449"]; } }
	public string CannotAttackLocationCapturedByJarlOfYourClan { get { return (string)Language.listId["id1808"]; } }
	public string LocationIsNotCapturedTransferringCityCanNot { get { return (string)Language.listId["id6018"]; } }
	public string InfoGoldMine_Text { get { return (string)Language.listId["id7539"]; } }
	public string Coordinates { get { return (string)Language.listId["id6325"]; } }
	public string StoneAmount { get { return (string)Language.listId["id1108"]; } }
	public string City { get { return (string)Language.listId["id6324"]; } }
	public string RequiredItemsIsMissing { get { return (string)Language.listId["id7451"]; } }
	public string InCityRunsPeaceTreatyAttackOrEspionageIsImpossible { get { return (string)Language.listId["id2799"]; } }
	public string Connected_Win_Name_BeginningOfOnslaught { get { return (string)Language.listId["id6252"]; } }
	public string InfoGoldMine_TextCaption { get { return (string)Language.listId["id7540"]; } }
	public string Power { get { return (string)Language.listId["id2007"]; } }
	public string WoodAmount { get { return (string)Language.listId["id1103"]; } }
	public string LocationNotCaptured { get { return (string)Language.listId["id1099"]; } }
	/// <summary>
	/// The first read creates a JSONArray and appends the nodes for keys id6255 through id6260 in
	/// ascending order, so index 0 holds id6255 and index 5 holds id6260. Later reads return that
	/// same array object, so a caller that modifies it changes what every later reader gets.
	/// </summary>
	public JSONArray Timing {
		get {
			// A non-null cache skips all lookups, so changes to Language.listId after the first
			// read are not seen through this instance.
			if( _Timing != null ) {
				return _Timing;
			}
			// The array is stored in _Timing before it is filled, so the field already refers to
			// it while the six entries are added.
			_Timing = new JSONArray();
			_Timing.Add( Language.listId["id6255"] );
			_Timing.Add( Language.listId["id6256"] );
			_Timing.Add( Language.listId["id6257"] );
			_Timing.Add( Language.listId["id6258"] );
			_Timing.Add( Language.listId["id6259"] );
			_Timing.Add( Language.listId["id6260"] );
			return _Timing;
		}
	}
}
