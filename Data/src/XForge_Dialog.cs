/*
 * Provides the texts of the forge dialog. The many string properties each look up one fixed key in
 * Language.listId on every read and cast it to string. BonusesOfMaterialsForCraft and
 * Material_Types instead build a JSONArray on first read, cache it in a private field and return
 * that same instance on later reads. Their contents therefore stay as they were at first access,
 * even if the table changes. The order of the Add calls fixes which text sits at each index.
 */
using System;
using SimpleJson;

/// <summary>
/// The only state an instance holds is its two lazily built arrays; every other member is a
/// stateless lookup.
/// </summary>
public class XForge_Dialog
{
	/// <summary>
	/// Null until BonusesOfMaterialsForCraft is first read, then the cached array for the life of
	/// the instance.
	/// </summary>
	private JSONArray _BonusesOfMaterialsForCraft;

	/// <summary>
	/// Null until Material_Types is first read, then the cached array for the life of the instance.
	/// </summary>
	private JSONArray _Material_Types;

	public string CraftingItemInProgress
	{
		get
		{
			return (string)Language.listId["id5337"];
		}
	}

	public string SubTab_Items
	{
		get
		{
			return (string)Language.listId["id1970"];
		}
	}

	public string Tab_Storage
	{
		get
		{
			return (string)Language.listId["id1965"];
		}
	}

	public string Tab_Materials
	{
		get
		{
			return (string)Language.listId["id1966"];
		}
	}

	public string NotAvailable
	{
		get
		{
			return (string)Language.listId["id5334"];
		}
	}

	public string ByPurchasingChestsInItemStore
	{
		get
		{
			return (string)Language.listId["id1700"];
		}
	}

	public string SubTab_Gloves
	{
		get
		{
			return (string)Language.listId["id1983"];
		}
	}

	public string NotEnoughMaterials
	{
		get
		{
			return (string)Language.listId["id1696"];
		}
	}

	public string ByCompletingTasksAndReceivingRewards
	{
		get
		{
			return (string)Language.listId["id1698"];
		}
	}

	public string ChoiceOfMaterialType
	{
		get
		{
			return (string)Language.listId["id5338"];
		}
	}

	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id1961"];
		}
	}

	public string NoEquipment
	{
		get
		{
			return (string)Language.listId["id1802"];
		}
	}

	public string YouCanGetMoreMaterialsFollowingWays
	{
		get
		{
			return (string)Language.listId["id1697"];
		}
	}

	public string NotEnoughMaterialsToCombine
	{
		get
		{
			return (string)Language.listId["id1978"];
		}
	}

	public string NotEnoughMaterialsBuySome
	{
		get
		{
			return (string)Language.listId["id1702"];
		}
	}

	public string ChancesOfGettingItemOfCertainType
	{
		get
		{
			return (string)Language.listId["id2491"];
		}
	}

	public string All
	{
		get
		{
			return (string)Language.listId["id1979"];
		}
	}

	public string CombineMaterialsToImproveTheirQuality
	{
		get
		{
			return (string)Language.listId["id1963"];
		}
	}

	public string ChooseAnyMaterialAndItWillAutomaticallyPlacedInSlotsForCombining
	{
		get
		{
			return (string)Language.listId["id1703"];
		}
	}

	public string Type
	{
		get
		{
			return (string)Language.listId["id2489"];
		}
	}

	public string Tab_Items
	{
		get
		{
			return (string)Language.listId["id1967"];
		}
	}

	public string CreateForResources
	{
		get
		{
			return (string)Language.listId["id5335"];
		}
	}

	public string SubTab_Materials
	{
		get
		{
			return (string)Language.listId["id1964"];
		}
	}

	/// <summary>
	/// This getter works like the short-named ones: a single lookup of its key per read, and the
	/// key alone decides the text returned.
	/// </summary>
	public string YouCanChooseMaterialOfAnyTypeOfThoseThatYouHaveMaterialTypeMatchesColorOfBackgroundIfCertainTypeOfMaterialIsMissingWindowOfSlotWillBeBlockedOnTypeOfSelectedMaterialsWillDependQualityOfCraftingItem
	{
		get
		{
			return (string)Language.listId["id5339"];
		}
	}

	/// <summary>
	/// The getter returns the stored text as is; nothing is substituted into it here.
	/// </summary>
	public string NOfTypeN
	{
		get
		{
			return (string)Language.listId["id5332"];
		}
	}

	public string Connected_Win_Name_CraftingItem
	{
		get
		{
			return (string)Language.listId["id5333"];
		}
	}

	public string PlayerHas
	{
		get
		{
			return (string)Language.listId["id1971"];
		}
	}

	public string Tab_Info
	{
		get
		{
			return (string)Language.listId["id1962"];
		}
	}

	public string CreatingInProgress
	{
		get
		{
			return (string)Language.listId["id1984"];
		}
	}

	public string SubTab_Weapon
	{
		get
		{
			return (string)Language.listId["id4990"];
		}
	}

	public string CreateForGold
	{
		get
		{
			return (string)Language.listId["id5336"];
		}
	}

	public string TypeOfItem
	{
		get
		{
			return (string)Language.listId["id2492"];
		}
	}

	public string Bonuses
	{
		get
		{
			return (string)Language.listId["id5331"];
		}
	}

	public string ImpossibleToUpgradeEpicMaterial
	{
		get
		{
			return (string)Language.listId["id1806"];
		}
	}

	public string SubTab_Boots
	{
		get
		{
			return (string)Language.listId["id1982"];
		}
	}

	public string ByCapturingResourceLocationsOnGlobalMap
	{
		get
		{
			return (string)Language.listId["id1699"];
		}
	}

	public string NoMaterials
	{
		get
		{
			return (string)Language.listId["id1801"];
		}
	}

	public string HeroOfNLevel
	{
		get
		{
			return (string)Language.listId["id2490"];
		}
	}

	public string SubTab_Armors
	{
		get
		{
			return (string)Language.listId["id1981"];
		}
	}

	public string MaterialMaxLevel
	{
		get
		{
			return (string)Language.listId["id2020"];
		}
	}

	public string SubTab_Helmets
	{
		get
		{
			return (string)Language.listId["id1980"];
		}
	}

	/// <summary>
	/// Holds thirteen entries in key order from id3318 to id3330, so index 0 reads id3318 and index
	/// 12 reads id3330.
	/// </summary>
	public JSONArray BonusesOfMaterialsForCraft
	{
		get
		{
			// Only the first read does lookups. Later reads return the cached instance, including
			// any changes callers have made to it.
			if (this._BonusesOfMaterialsForCraft != null)
			{
				return this._BonusesOfMaterialsForCraft;
			}
			// Assigned before filling, so a lookup that fails partway leaves a partial array
			// cached for later reads.
			this._BonusesOfMaterialsForCraft = new JSONArray();
			// Raw table values are added without the string cast the label properties apply.
			this._BonusesOfMaterialsForCraft.Add(Language.listId["id3318"]);
			this._BonusesOfMaterialsForCraft.Add(Language.listId["id3319"]);
			this._BonusesOfMaterialsForCraft.Add(Language.listId["id3320"]);
			this._BonusesOfMaterialsForCraft.Add(Language.listId["id3321"]);
			this._BonusesOfMaterialsForCraft.Add(Language.listId["id3322"]);
			this._BonusesOfMaterialsForCraft.Add(Language.listId["id3323"]);
			this._BonusesOfMaterialsForCraft.Add(Language.listId["id3324"]);
			this._BonusesOfMaterialsForCraft.Add(Language.listId["id3325"]);
			this._BonusesOfMaterialsForCraft.Add(Language.listId["id3326"]);
			this._BonusesOfMaterialsForCraft.Add(Language.listId["id3327"]);
			this._BonusesOfMaterialsForCraft.Add(Language.listId["id3328"]);
			this._BonusesOfMaterialsForCraft.Add(Language.listId["id3329"]);
			this._BonusesOfMaterialsForCraft.Add(Language.listId["id3330"]);
			return this._BonusesOfMaterialsForCraft;
		}
	}

	/// <summary>
	/// Holds seven entries: indices 0 to 5 read id1998 through id2003 in order, and index 6 reads
	/// id5512, which breaks the sequence.
	/// </summary>
	public JSONArray Material_Types
	{
		get
		{
			if (this._Material_Types != null)
			{
				return this._Material_Types;
			}
			// As with the bonuses array, the field is set before filling, so a failed lookup
			// leaves a shorter array cached.
			this._Material_Types = new JSONArray();
			this._Material_Types.Add(Language.listId["id1998"]);
			this._Material_Types.Add(Language.listId["id1999"]);
			this._Material_Types.Add(Language.listId["id2000"]);
			this._Material_Types.Add(Language.listId["id2001"]);
			this._Material_Types.Add(Language.listId["id2002"]);
			this._Material_Types.Add(Language.listId["id2003"]);
			// Appending a new entry after this one keeps existing indices unchanged; inserting one
			// earlier shifts every later index by one.
			this._Material_Types.Add(Language.listId["id5512"]);
			return this._Material_Types;
		}
	}
}
