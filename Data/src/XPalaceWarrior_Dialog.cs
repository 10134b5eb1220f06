/// <summary>
/// Supplies the labels of the hero dialog: equipment slot names, tab titles, and rename and
/// appearance texts. Each getter looks up one fixed key in Language.listId on every read and casts
/// it to string, so nothing is cached.
/// </summary>
public class XPalaceWarrior_Dialog
{
	/// <summary>
	/// Slot labels span id2589 (Slot_Weapon) to id2594 (Slot_Decoration2), with a separate key per
	/// slot, so each label can be changed on its own.
	/// </summary>
	public string Slot_Decoration2
	{
		get
		{
			return (string)Language.listId["id2594"];
		}
	}

	public string Slot_Helmet
	{
		get
		{
			return (string)Language.listId["id2590"];
		}
	}

	/// <summary>
	/// Reads id2602, separate from the id2646 used by the experience screen's PlayerHas, so the two
	/// texts can be localized independently.
	/// </summary>
	public string PlayerHas
	{
		get
		{
			return (string)Language.listId["id2602"];
		}
	}

	public string ChangeHeroName
	{
		get
		{
			return (string)Language.listId["id2588"];
		}
	}

	public string Connected_Win_Name
	{
		get
		{
			return (string)Language.listId["id2600"];
		}
	}

	public string WithHelpOfItemRenamingHeroYouCanAtAnyMomentChangeNameOfYourHero
	{
		get
		{
			return (string)Language.listId["id2603"];
		}
	}

	public string Slot_Armor
	{
		get
		{
			return (string)Language.listId["id2592"];
		}
	}

	public string Tab_Info
	{
		get
		{
			return (string)Language.listId["id2586"];
		}
	}

	public string Slot_Boots
	{
		get
		{
			return (string)Language.listId["id2591"];
		}
	}

	public string Tab_Hero
	{
		get
		{
			return (string)Language.listId["id2587"];
		}
	}

	public string Slot_Weapon
	{
		get
		{
			return (string)Language.listId["id2589"];
		}
	}

	public string Connected_Win_Name_ChangeName
	{
		get
		{
			return (string)Language.listId["id3331"];
		}
	}

	public string Slot_Decoration1
	{
		get
		{
			return (string)Language.listId["id2593"];
		}
	}

	/// <summary>
	/// The 20-symbol limit appears only in the text; this class checks no name length.
	/// </summary>
	public string NameOfHeroUpTo20Symbols
	{
		get
		{
			return (string)Language.listId["id2601"];
		}
	}

	public string PointsOfSkills
	{
		get
		{
			return (string)Language.listId["id2599"];
		}
	}

	public string ChangeHeroAppearance
	{
		get
		{
			return (string)Language.listId["id2595"];
		}
	}

	public string EnergyOfHero
	{
		get
		{
			return (string)Language.listId["id2596"];
		}
	}
}
