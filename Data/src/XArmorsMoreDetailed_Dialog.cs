/*
 * Supplies display text for an item-creation detail dialog. Each read-only property looks up a
 * fixed id in the shared Language.listId table and casts the entry to string. Nothing is cached,
 * so every get returns whatever text the table holds at that moment.
 */
using System;
using UnityEngine;

/// <summary>
/// Holds no state of its own, so every instance returns the same text.
/// </summary>
public class XArmorsMoreDetailed_Dialog
{
	public string Type
	{
		get
		{
			// The explicit string cast throws if the stored entry is a non-null value of another
			// type.
			return (string)Language.listId["id2482"];
		}
	}
	public string Helmet
	{
		get
		{
			return (string)Language.listId["id2485"];
		}
	}
	public string CreateForResources
	{
		get
		{
			return (string)Language.listId["id1990"];
		}
	}
	public string Characteristics
	{
		get
		{
			return (string)Language.listId["id1986"];
		}
	}
	public string CreatingItemInProgress
	{
		get
		{
			return (string)Language.listId["id1992"];
		}
	}
	public string HeroNLevel
	{
		get
		{
			return (string)Language.listId["id2484"];
		}
	}
	public string AfterDestructionItemYouWillBeRefundedPartiallyOfMaterials
	{
		get
		{
			return (string)Language.listId["id1994"];
		}
	}
	public string CostOfCreatingItem
	{
		get
		{
			return (string)Language.listId["id1988"];
		}
	}
	public string Weapon
	{
		get
		{
			return (string)Language.listId["id2488"];
		}
	}
	public string Amulet
	{
		get
		{
			return (string)Language.listId["id6077"];
		}
	}
	public string Bonuses
	{
		get
		{
			return (string)Language.listId["id2483"];
		}
	}
	public string RequiredLvlOfHero
	{
		get
		{
			return (string)Language.listId["id1985"];
		}
	}
	public string Armor
	{
		get
		{
			return (string)Language.listId["id2486"];
		}
	}
	public string CreateForGold
	{
		get
		{
			return (string)Language.listId["id1991"];
		}
	}
	public string Boots
	{
		get
		{
			return (string)Language.listId["id2487"];
		}
	}
	public string QualityOfItem
	{
		get
		{
			return (string)Language.listId["id2750"];
		}
	}
	public string RequiredMaterials
	{
		get
		{
			// Like every property here, the result depends on the table holding this id before the
			// dialog reads it.
			return (string)Language.listId["id1987"];
		}
	}
}
