/*
 * Supplies the text used by detailed report dialogs through 65 string properties and five
 * JSONArray lists, all read from the shared Language.listId table by string key. The string
 * getters look up their key on every read and cast it to string, so they follow the table's
 * current contents. The list getters instead build their array on first access, store it in a
 * private field and hand back that same instance afterwards. The position of each list entry is
 * fixed by the order of the Add calls.
 */
using SimpleJson;

public class XReportsMoreDetailed_Dialogs
{
	/// <summary>
	/// Cache for ActionNotCompleted_Onslaught: null until that getter first runs, then the array it
	/// built.
	/// </summary>
	private JSONArray _ActionNotCompleted_Onslaught;

	/// <summary>
	/// Cache for ActionNotCompleted_Reinforcements, filled the same way on its first read.
	/// </summary>
	private JSONArray _ActionNotCompleted_Reinforcements;

	/// <summary>
	/// Cache for BonusesList; once set it is never cleared, since nothing in this class assigns it
	/// null again.
	/// </summary>
	private JSONArray _BonusesList;

	/// <summary>
	/// Cache for ActionNotCompleted_Espionage, null until first read.
	/// </summary>
	private JSONArray _ActionNotCompleted_Espionage;

	/// <summary>
	/// Cache for ActionNotCompleted_Attack, null until first read.
	/// </summary>
	private JSONArray _ActionNotCompleted_Attack;

	public string Results
	{
		get
		{
			// Unlike the list properties below, no result is cached here, so every read does a
			// fresh lookup and a change in Language.listId shows up at once.
			return (string)Language.listId["id2347"];
		}
	}

	public string Defeat
	{
		get
		{
			return (string)Language.listId["id2344"];
		}
	}

	public string NoDefenders
	{
		get
		{
			// Each property is bound to one fixed key, and keys are neither sequential nor grouped
			// by property, so renaming a property leaves the text it returns unchanged.
			return (string)Language.listId["id7449"];
		}
	}

	public string EnemyAttackedYourLocationN
	{
		get
		{
			// The text is returned exactly as stored; this getter does no formatting of its own.
			return (string)Language.listId["id200"];
		}
	}

	public string Defence
	{
		get
		{
			return (string)Language.listId["id2341"];
		}
	}

	public string YouRepelledAttackOfPlayer
	{
		get
		{
			return (string)Language.listId["id2360"];
		}
	}

	public string Victory
	{
		get
		{
			return (string)Language.listId["id2323"];
		}
	}

	public string WhilePerformingMarch
	{
		get
		{
			return (string)Language.listId["id1773"];
		}
	}

	public string OnslaugthMembers
	{
		get
		{
			return (string)Language.listId["id7505"];
		}
	}

	public string Materials
	{
		get
		{
			return (string)Language.listId["id2356"];
		}
	}

	public string EspionageSentFromCity
	{
		get
		{
			return (string)Language.listId["id2353"];
		}
	}

	public string PowerPlaceInStatusDefencePlayrCannotAttack
	{
		get
		{
			return (string)Language.listId["id7503"];
		}
	}

	public string CollectingResourcesInLocation
	{
		get
		{
			return (string)Language.listId["id2354"];
		}
	}

	public string Boosts
	{
		get
		{
			return (string)Language.listId["id2849"];
		}
	}

	public string ForcesInReinforcement
	{
		get
		{
			return (string)Language.listId["id2363"];
		}
	}

	public string ShowMoreDetailedInformation
	{
		get
		{
			// This property and HideMoreDetailedInformation read different keys. Which of the two
			// to show is decided by the caller, because this class keeps no toggle state.
			return (string)Language.listId["id2329"];
		}
	}

	public string HeroSkills
	{
		get
		{
			return (string)Language.listId["id2338"];
		}
	}

	public string Success
	{
		get
		{
			return (string)Language.listId["id2346"];
		}
	}

	public string Researches
	{
		get
		{
			return (string)Language.listId["id2340"];
		}
	}

	public string TroopReturnedTo
	{
		get
		{
			return (string)Language.listId["id1088"];
		}
	}

	public string HeroIsMissing
	{
		get
		{
			return (string)Language.listId["id3405"];
		}
	}

	public string Bonuses
	{
		get
		{
			return (string)Language.listId["id2336"];
		}
	}

	public string Total
	{
		get
		{
			return (string)Language.listId["id2350"];
		}
	}

	public string YourTroopsWereAttackedByEnemyNumberOfAttacks
	{
		get
		{
			return (string)Language.listId["id5581"];
		}
	}

	public string ArrivedTo
	{
		get
		{
			return (string)Language.listId["id2361"];
		}
	}

	public string WithdrawnFrom
	{
		get
		{
			return (string)Language.listId["id2366"];
		}
	}

	public string Gained
	{
		get
		{
			return (string)Language.listId["id2355"];
		}
	}

	public string DuringStayingInLocationYourForcesWerentAttacked
	{
		get
		{
			return (string)Language.listId["id2358"];
		}
	}

	public string Fail
	{
		get
		{
			return (string)Language.listId["id2352"];
		}
	}

	public string A2Of9
	{
		get
		{
			return (string)Language.listId["id2152"];
		}
	}

	public string YouAttackedLocation
	{
		get
		{
			return (string)Language.listId["id2343"];
		}
	}

	public string Level
	{
		get
		{
			return (string)Language.listId["id3406"];
		}
	}

	public string Reinforcements
	{
		get
		{
			return (string)Language.listId["id2326"];
		}
	}

	public string ArrivedResourcesToN
	{
		get
		{
			return (string)Language.listId["id201"];
		}
	}

	public string Spied
	{
		get
		{
			return (string)Language.listId["id2351"];
		}
	}

	public string TroopLeftFrom
	{
		get
		{
			return (string)Language.listId["id970"];
		}
	}

	public string EspionageInCity
	{
		get
		{
			return (string)Language.listId["id2345"];
		}
	}

	public string SentResources
	{
		get
		{
			return (string)Language.listId["id2370"];
		}
	}

	public string PlayersProfit
	{
		get
		{
			return (string)Language.listId["id2322"];
		}
	}

	public string MembersOfReinforcement
	{
		get
		{
			return (string)Language.listId["id2362"];
		}
	}

	public string Attacked
	{
		get
		{
			return (string)Language.listId["id2324"];
		}
	}

	public string Hero
	{
		get
		{
			return (string)Language.listId["id2334"];
		}
	}

	public string YourTroopCouldntReachTargetAndReturnedToCity
	{
		get
		{
			return (string)Language.listId["id1774"];
		}
	}

	public string TotalLoss
	{
		get
		{
			return (string)Language.listId["id2328"];
		}
	}

	public string Trophies
	{
		get
		{
			return (string)Language.listId["id2847"];
		}
	}

	public string ReceivedResources
	{
		get
		{
			return (string)Language.listId["id2369"];
		}
	}

	public string Target
	{
		get
		{
			return (string)Language.listId["id3459"];
		}
	}

	public string Power
	{
		get
		{
			return (string)Language.listId["id2327"];
		}
	}

	public string NoForces
	{
		get
		{
			return (string)Language.listId["id2850"];
		}
	}

	public string NoLosses
	{
		get
		{
			return (string)Language.listId["id2357"];
		}
	}

	public string Buildings
	{
		get
		{
			return (string)Language.listId["id2339"];
		}
	}

	public string Received
	{
		get
		{
			return (string)Language.listId["id2368"];
		}
	}

	public string Defended
	{
		get
		{
			return (string)Language.listId["id2325"];
		}
	}

	public string Losses
	{
		get
		{
			return (string)Language.listId["id2335"];
		}
	}

	public string HideMoreDetailedInformation
	{
		get
		{
			return (string)Language.listId["id2333"];
		}
	}

	public string YouSentEspionageIntoCityJarlN
	{
		get
		{
			return (string)Language.listId["id213"];
		}
	}

	public string Forces
	{
		get
		{
			return (string)Language.listId["id2349"];
		}
	}

	public string YouSentEspionageToLocationN
	{
		get
		{
			return (string)Language.listId["id214"];
		}
	}

	public string ActionNotCompleted
	{
		get
		{
			// This is a single label, separate from the ActionNotCompleted_* arrays below, which
			// hold several entries each.
			return (string)Language.listId["id1772"];
		}
	}

	public string SentReinforcement
	{
		get
		{
			return (string)Language.listId["id2365"];
		}
	}

	public string City
	{
		get
		{
			return (string)Language.listId["id2367"];
		}
	}

	public string ReceivedReinforcement
	{
		get
		{
			return (string)Language.listId["id2364"];
		}
	}

	public string Resources
	{
		get
		{
			return (string)Language.listId["id2348"];
		}
	}

	public string YourForcesWereAttackedByEnemy
	{
		get
		{
			return (string)Language.listId["id2359"];
		}
	}

	public string YouAttackedCity
	{
		get
		{
			// This is the last of the 65 string properties. Everything after it is a cached
			// JSONArray rather than a lookup on each read.
			return (string)Language.listId["id2321"];
		}
	}

	/// <summary>
	/// Holds 11 entries, keys id6302 through id6312 in ascending order, so index i holds key
	/// id(6302 + i); for example, index 10 is id6312.
	/// </summary>
	public JSONArray ActionNotCompleted_Onslaught
	{
		get
		{
			// After the first call the field is non-null, so the Add calls below run at most once
			// per instance. Every caller gets the same array object, and a change one caller makes
			// to it is seen by all later ones.
			if (_ActionNotCompleted_Onslaught != null)
			{
				return _ActionNotCompleted_Onslaught;
			}
			// The field is assigned before the entries are added. If a lookup fails partway, the
			// field keeps the partly filled array, and later reads return it instead of
			// rebuilding.
			_ActionNotCompleted_Onslaught = new JSONArray();
			_ActionNotCompleted_Onslaught.Add(Language.listId["id6302"]);
			_ActionNotCompleted_Onslaught.Add(Language.listId["id6303"]);
			_ActionNotCompleted_Onslaught.Add(Language.listId["id6304"]);
			_ActionNotCompleted_Onslaught.Add(Language.listId["id6305"]);
			_ActionNotCompleted_Onslaught.Add(Language.listId["id6306"]);
			_ActionNotCompleted_Onslaught.Add(Language.listId["id6307"]);
			_ActionNotCompleted_Onslaught.Add(Language.listId["id6308"]);
			_ActionNotCompleted_Onslaught.Add(Language.listId["id6309"]);
			_ActionNotCompleted_Onslaught.Add(Language.listId["id6310"]);
			_ActionNotCompleted_Onslaught.Add(Language.listId["id6311"]);
			_ActionNotCompleted_Onslaught.Add(Language.listId["id6312"]);
			return _ActionNotCompleted_Onslaught;
		}
	}

	/// <summary>
	/// Holds four entries, keys id1787 to id1790 in order, built once and cached like the other
	/// lists.
	/// </summary>
	public JSONArray ActionNotCompleted_Reinforcements
	{
		get
		{
			if (_ActionNotCompleted_Reinforcements != null)
			{
				return _ActionNotCompleted_Reinforcements;
			}
			_ActionNotCompleted_Reinforcements = new JSONArray();
			_ActionNotCompleted_Reinforcements.Add(Language.listId["id1787"]);
			_ActionNotCompleted_Reinforcements.Add(Language.listId["id1788"]);
			_ActionNotCompleted_Reinforcements.Add(Language.listId["id1789"]);
			_ActionNotCompleted_Reinforcements.Add(Language.listId["id1790"]);
			return _ActionNotCompleted_Reinforcements;
		}
	}

	/// <summary>
	/// Builds a 74-entry array on first access, adding keys id3221 through id3294 in ascending
	/// order. Index i therefore maps to id(3221 + i): index 0 is id3221 and index 73 is id3294.
	/// Values are added as fetched, with no cast to string.
	/// </summary>
	public JSONArray BonusesList
	{
		get
		{
			if (_BonusesList != null)
			{
				return _BonusesList;
			}
			_BonusesList = new JSONArray();
			_BonusesList.Add(Language.listId["id3221"]);
			_BonusesList.Add(Language.listId["id3222"]);
			_BonusesList.Add(Language.listId["id3223"]);
			_BonusesList.Add(Language.listId["id3224"]);
			_BonusesList.Add(Language.listId["id3225"]);
			_BonusesList.Add(Language.listId["id3226"]);
			_BonusesList.Add(Language.listId["id3227"]);
			_BonusesList.Add(Language.listId["id3228"]);
			_BonusesList.Add(Language.listId["id3229"]);
			_BonusesList.Add(Language.listId["id3230"]);
			_BonusesList.Add(Language.listId["id3231"]);
			_BonusesList.Add(Language.listId["id3232"]);
			_BonusesList.Add(Language.listId["id3233"]);
			_BonusesList.Add(Language.listId["id3234"]);
			_BonusesList.Add(Language.listId["id3235"]);
			_BonusesList.Add(Language.listId["id3236"]);
			_BonusesList.Add(Language.listId["id3237"]);
			_BonusesList.Add(Language.listId["id3238"]);
			_BonusesList.Add(Language.listId["id3239"]);
			_BonusesList.Add(Language.listId["id3240"]);
			_BonusesList.Add(Language.listId["id3241"]);
			_BonusesList.Add(Language.listId["id3242"]);
			_BonusesList.Add(Language.listId["id3243"]);
			_BonusesList.Add(Language.listId["id3244"]);
			_BonusesList.Add(Language.listId["id3245"]);
			_BonusesList.Add(Language.listId["id3246"]);
			_BonusesList.Add(Language.listId["id3247"]);
			_BonusesList.Add(Language.listId["id3248"]);
			_BonusesList.Add(Language.listId["id3249"]);
			_BonusesList.Add(Language.listId["id3250"]);
			_BonusesList.Add(Language.listId["id3251"]);
			_BonusesList.Add(Language.listId["id3252"]);
			_BonusesList.Add(Language.listId["id3253"]);
			_BonusesList.Add(Language.listId["id3254"]);
			_BonusesList.Add(Language.listId["id3255"]);
			_BonusesList.Add(Language.listId["id3256"]);
			_BonusesList.Add(Language.listId["id3257"]);
			_BonusesList.Add(Language.listId["id3258"]);
			_BonusesList.Add(Language.listId["id3259"]);
			_BonusesList.Add(Language.listId["id3260"]);
			_BonusesList.Add(Language.listId["id3261"]);
			_BonusesList.Add(Language.listId["id3262"]);
			_BonusesList.Add(Language.listId["id3263"]);
			_BonusesList.Add(Language.listId["id3264"]);
			_BonusesList.Add(Language.listId["id3265"]);
			_BonusesList.Add(Language.listId["id3266"]);
			_BonusesList.Add(Language.listId["id3267"]);
			_BonusesList.Add(Language.listId["id3268"]);
			_BonusesList.Add(Language.listId["id3269"]);
			_BonusesList.Add(Language.listId["id3270"]);
			_BonusesList.Add(Language.listId["id3271"]);
			_BonusesList.Add(Language.listId["id3272"]);
			_BonusesList.Add(Language.listId["id3273"]);
			_BonusesList.Add(Language.listId["id3274"]);
			_BonusesList.Add(Language.listId["id3275"]);
			_BonusesList.Add(Language.listId["id3276"]);
			_BonusesList.Add(Language.listId["id3277"]);
			_BonusesList.Add(Language.listId["id3278"]);
			_BonusesList.Add(Language.listId["id3279"]);
			_BonusesList.Add(Language.listId["id3280"]);
			_BonusesList.Add(Language.listId["id3281"]);
			_BonusesList.Add(Language.listId["id3282"]);
			_BonusesList.Add(Language.listId["id3283"]);
			_BonusesList.Add(Language.listId["id3284"]);
			_BonusesList.Add(Language.listId["id3285"]);
			_BonusesList.Add(Language.listId["id3286"]);
			_BonusesList.Add(Language.listId["id3287"]);
			_BonusesList.Add(Language.listId["id3288"]);
			_BonusesList.Add(Language.listId["id3289"]);
			_BonusesList.Add(Language.listId["id3290"]);
			_BonusesList.Add(Language.listId["id3291"]);
			_BonusesList.Add(Language.listId["id3292"]);
			_BonusesList.Add(Language.listId["id3293"]);
			_BonusesList.Add(Language.listId["id3294"]);
			// Later reads skip the build and return this instance, so the entries reflect
			// Language.listId as it was on the first read, not any later change.
			return _BonusesList;
		}
	}

	/// <summary>
	/// Holds seven entries: keys id1781 to id1786 at indexes 0 to 5, then id1791 at index 6. The
	/// index-to-key offset that holds for the first six entries does not hold for the last.
	/// </summary>
	public JSONArray ActionNotCompleted_Espionage
	{
		get
		{
			if (_ActionNotCompleted_Espionage != null)
			{
				return _ActionNotCompleted_Espionage;
			}
			_ActionNotCompleted_Espionage = new JSONArray();
			_ActionNotCompleted_Espionage.Add(Language.listId["id1781"]);
			_ActionNotCompleted_Espionage.Add(Language.listId["id1782"]);
			_ActionNotCompleted_Espionage.Add(Language.listId["id1783"]);
			_ActionNotCompleted_Espionage.Add(Language.listId["id1784"]);
			_ActionNotCompleted_Espionage.Add(Language.listId["id1785"]);
			_ActionNotCompleted_Espionage.Add(Language.listId["id1786"]);
			_ActionNotCompleted_Espionage.Add(Language.listId["id1791"]);
			return _ActionNotCompleted_Espionage;
		}
	}

	/// <summary>
	/// Holds six entries, keys id1775 through id1780, so index i holds id(1775 + i); index 5 is
	/// id1780.
	/// </summary>
	public JSONArray ActionNotCompleted_Attack
	{
		get
		{
			if (_ActionNotCompleted_Attack != null)
			{
				return _ActionNotCompleted_Attack;
			}
			_ActionNotCompleted_Attack = new JSONArray();
			_ActionNotCompleted_Attack.Add(Language.listId["id1775"]);
			_ActionNotCompleted_Attack.Add(Language.listId["id1776"]);
			_ActionNotCompleted_Attack.Add(Language.listId["id1777"]);
			_ActionNotCompleted_Attack.Add(Language.listId["id1778"]);
			_ActionNotCompleted_Attack.Add(Language.listId["id1779"]);
			_ActionNotCompleted_Attack.Add(Language.listId["id1780"]);
			return _ActionNotCompleted_Attack;
		}
	}

	/// <summary>
	/// Sets nothing. All five cache fields start null and each is filled only when its property is
	/// first read, so creating an instance does no lookups.
	/// </summary>
	public XReportsMoreDetailed_Dialogs()
	{
	}
}
