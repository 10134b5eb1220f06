/// <summary>
/// Supplies the labels of the attack dialog, one read-only property per text. Each getter looks up
/// a fixed key in Language.listId on every call and casts it to string. The class keeps no state,
/// so a reload of the table shows at the next read.
/// </summary>
public class XAttack_Dialog
{
	public string YourHeroIsOnMarchAndCantLeadThisTroop
	{
		get
		{
			return (string)Language.listId["id2745"];
		}
	}

	public string Level
	{
		get
		{
			return (string)Language.listId["id1302"];
		}
	}

	public string Win_Name_Espionage
	{
		get
		{
			return (string)Language.listId["id7538"];
		}
	}

	public string Capacity
	{
		get
		{
			return (string)Language.listId["id1305"];
		}
	}

	public string Amount
	{
		get
		{
			return (string)Language.listId["id1304"];
		}
	}

	public string LevelOfHero
	{
		get
		{
			return (string)Language.listId["id2741"];
		}
	}

	public string ArmyLedByHeroReceivesAdditionalBonuses
	{
		get
		{
			return (string)Language.listId["id1303"];
		}
	}

	public string TroopLedByHeroGetsAdditionalBonusesToCharacteristics
	{
		get
		{
			return (string)Language.listId["id2742"];
		}
	}

	public string YourHeroIsOnTheMarch
	{
		get
		{
			return (string)Language.listId["id1306"];
		}
	}

	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id1301"];
		}
	}

	public string Number
	{
		get
		{
			return (string)Language.listId["id2744"];
		}
	}

	public string FormationOfTroop
	{
		get
		{
			return (string)Language.listId["id2317"];
		}
	}

	public string Troop
	{
		get
		{
			return (string)Language.listId["id2743"];
		}
	}

	/// <summary>
	/// Each getter names its own key directly, so reordering or regrouping the properties changes
	/// nothing about which text any of them returns.
	/// </summary>
	public string GoldCapacity
	{
		get
		{
			return (string)Language.listId["id7541"];
		}
	}
}
