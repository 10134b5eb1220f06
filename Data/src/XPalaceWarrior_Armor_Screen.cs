/*
 * Supplies the labels for a warrior armor screen. Each property reads its fixed key from
 * Language.listId on every access, with no caching. The result is always whatever text the
 * currently loaded table holds.
 */
using UnityEngine;

public class XPalaceWarrior_Armor_Screen
{
	public string DefenceOfCavalry
	{
		get
		{
			return Language.listId["id2610"];
		}
	}

	public string Type
	{
		get
		{
			return Language.listId["id2604"];
		}
	}

	public string AttackOfSiege
	{
		get
		{
			return Language.listId["id2608"];
		}
	}

	public string EconomicBonuses
	{
		get
		{
			return Language.listId["id2606"];
		}
	}

	public string ProductionOfFood
	{
		get
		{
			return Language.listId["id2612"];
		}
	}

	public string MilitaryBonuses
	{
		get
		{
			return Language.listId["id2605"];
		}
	}

	/// <summary>
	/// Bonuses and RequiredHeroLevel draw on keys outside the range used by the other labels, but
	/// they are read in the same way.
	/// </summary>
	public string Bonuses
	{
		get
		{
			return Language.listId["id5321"];
		}
	}

	public string RequiredHeroLevel
	{
		get
		{
			return Language.listId["id5320"];
		}
	}

	public string AttackOfInfantry
	{
		get
		{
			return Language.listId["id2607"];
		}
	}

	public string ProductionOfWood
	{
		get
		{
			return Language.listId["id2613"];
		}
	}

	public string SpeedOfCraft
	{
		get
		{
			return Language.listId["id2611"];
		}
	}

	public string DefenceOfMarksman
	{
		get
		{
			return Language.listId["id2609"];
		}
	}

	public string ProductionOfStone
	{
		get
		{
			return Language.listId["id2614"];
		}
	}

}
