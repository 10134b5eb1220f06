/// <summary>
/// Supplies the texts of the detailed onslaught dialog. Every property is a getter that looks up a
/// fixed key in Language.listId each time it is read and casts the value to string. No field holds
/// state, so a reload of the table takes effect at the next read.
/// </summary>
public class XOnslaughtMoreDetailed_Dialog
{
	public string ParticipantsOfOnslaught
	{
		get
		{
			return (string)Language.listId["id6230"];
		}
	}

	public string YouCanDeblockThisSlotAndLetOneMoreJarlTakePartInOnslaught
	{
		get
		{
			return (string)Language.listId["id6241"];
		}
	}

	/// <summary>
	/// The getter returns the stored text as is; nothing is substituted into it.
	/// </summary>
	public string WithHelpOfItemNYouCanOpenAdditionalSlotForOneMoreParticipantOfOnslaught
	{
		get
		{
			return (string)Language.listId["id6242"];
		}
	}

	public string YouCanSendYourForcesAndTakePartInJointOnslaught
	{
		get
		{
			return (string)Language.listId["id6237"];
		}
	}

	/// <summary>
	/// Reads id6243, a different key from the attack dialog's LevelOfHero (id2741), so the two
	/// texts can differ.
	/// </summary>
	public string LevelOfHero
	{
		get
		{
			return (string)Language.listId["id6243"];
		}
	}

	public string Forces
	{
		get
		{
			return (string)Language.listId["id6232"];
		}
	}

	public string Connected_Win_Name_DeblockSlot
	{
		get
		{
			return (string)Language.listId["id6240"];
		}
	}

	public string YouCanRemoveThisJarlFromListOfParticipants
	{
		get
		{
			return (string)Language.listId["id6235"];
		}
	}

	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id6229"];
		}
	}

	public string ForcesArrivedAndAwaitBeginningOfOnslaught
	{
		get
		{
			return (string)Language.listId["id6234"];
		}
	}

	public string TimeBeforeArrivalToTarget
	{
		get
		{
			return (string)Language.listId["id6251"];
		}
	}

	public string TotalForces
	{
		get
		{
			return (string)Language.listId["id6231"];
		}
	}

	public string TimeUntilBeginningOfOnslaught
	{
		get
		{
			return (string)Language.listId["id6233"];
		}
	}

	public string YouCanDeblockThisSlotForOneMoreJarl
	{
		get
		{
			return (string)Language.listId["id6239"];
		}
	}
}
