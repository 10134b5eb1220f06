/*
 * Only string getters: each property returns the entry under its fixed key in Language.listId,
 * cast to string. The lookup happens on every read with no caching, so the getters reflect
 * whatever document Language.initialize loaded last. Nothing here holds state and the constructor
 * does no work, so instances behave the same. The one order that matters is that
 * Language.initialize runs before any property is read.
 */
using UnityEngine;
using SimpleJson;


public class XStronghold_Dialog {

	public XStronghold_Dialog() {
	}


	public string WithHelpOfItemNYouAtAnyTimeCanChangeNameOfYourCity { get { return (string)Language.listId["id3149"]; } }
	public string WithHelpOfItemNYouAtAnyMomentCanChangeYourName { get { return (string)Language.listId["id3143"]; } }

	public string Reinforcements { get { return (string)Language.listId["id2818"]; } }
	public string NameOfCity { get { return (string)Language.listId["id2509"]; } }
	public string Tab_Profile { get { return (string)Language.listId["id2422"]; } }
	public string NumberPerHour { get { return (string)Language.listId["id2577"]; } }
	public string Connected_Win_Name { get { return (string)Language.listId["id2508"]; } }
	public string Miscellaneous { get { return (string)Language.listId["id2897"]; } }
	public string Connected_Win_Name_ChangeIcon { get { return (string)Language.listId["id3145"]; } }
	public string WithHelpOfItemNYouAtAnyMomentCanChangeYourIcon { get { return (string)Language.listId["id3146"]; } }
	public string LevelOfHero { get { return (string)Language.listId["id5884"]; } }
	public string Tab_Info { get { return (string)Language.listId["id2421"]; } }
	public string Espionage { get { return (string)Language.listId["id2514"]; } }
	public string ProductionOfResources { get { return (string)Language.listId["id2438"]; } }
	public string HelpWithResources { get { return (string)Language.listId["id2687"]; } }
	public string NameOnFacebook { get { return (string)Language.listId["id3154"]; } }
	/// <summary>
	/// This class enforces no length limit; the 20-symbol figure appears only in the names of this
	/// and the two related properties further down.
	/// </summary>
	public string EnterNewNameUpTo20Symbols { get { return (string)Language.listId["id3142"]; } }
	public string AtThisMomentYouArentInClan { get { return (string)Language.listId["id3150"]; } }
	public string Military { get { return (string)Language.listId["id2684"]; } }
	public string Buildings { get { return (string)Language.listId["id2512"]; } }

	/// <summary>
	/// This Common is a string read from key id2685. It is unrelated to the Language.Common holder
	/// field of type XCommon.
	/// </summary>
	public string Common { get { return (string)Language.listId["id2685"]; } }
	public string Researches { get { return (string)Language.listId["id2513"]; } }
	public string DaysInGame { get { return (string)Language.listId["id2425"]; } }
	public string Tab_Statistics { get { return (string)Language.listId["id2423"]; } }
	/// <summary>
	/// City, Coordinates, Power, PlayerHas and Alliance share their names with properties on
	/// XLocations_Dialog but read different keys. For example, Power is id2424 here and id2007
	/// there, so editing one screen's text leaves the other unchanged.
	/// </summary>
	public string Coordinates { get { return (string)Language.listId["id2431"]; } }
	public string PlayerHas { get { return (string)Language.listId["id2511"]; } }
	public string Alliance { get { return (string)Language.listId["id2434"]; } }
	public string MaxLengthOfCityName20symbols { get { return (string)Language.listId["id2510"]; } }
	public string EnterNewNameOfCityUpTo20Symbols { get { return (string)Language.listId["id3148"]; } }
	public string Power { get { return (string)Language.listId["id2424"]; } }
	public string Bonuses { get { return (string)Language.listId["id2439"]; } }
	public string Defense { get { return (string)Language.listId["id2686"]; } }
	public string Name { get { return (string)Language.listId["id3153"]; } }
	public string City { get { return (string)Language.listId["id2430"]; } }
	public string Connected_Win_Name_ChangeName { get { return (string)Language.listId["id3144"]; } }
	public string Hero { get { return (string)Language.listId["id2433"]; } }
	public string Resources { get { return (string)Language.listId["id2898"]; } }
	public string Connected_Win_Name_ChangeCityName { get { return (string)Language.listId["id3147"]; } }
	public string LevelOfStronghold { get { return (string)Language.listId["id2432"]; } }
}
