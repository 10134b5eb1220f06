/// <summary>
/// Serves one dialog's texts as read-only string properties, each a lookup of one fixed key in the
/// shared Language.listId table. No text is kept in a field, so every read goes back to the table
/// and follows its current contents. With no instance state, any two instances return the same text
/// for the same property.
/// </summary>
public class XCommandCenter_Dialog
{

	public string NumberOfForces
	{
		get
		{
			// The cast does no conversion: a null entry comes back as null, and an entry of
			// another type fails here instead of being turned into text.
			return (string)Language.listId["id2749"];
		}
	}

    public string YouSentResourcesToPlayer
	{
		get
		{
			return (string)Language.listId["id2656"];
		}
	}

    public string Town
	{
		get
		{
			return (string)Language.listId["id6082"];
		}
	}

    public string YouAttackCityOfPlayer
	{
		get
		{
			return (string)Language.listId["id2655"];
		}
	}

    public string Connected_Win_Name_CancelMarch
	{
		get
		{
			return (string)Language.listId["id3312"];
		}
	}

    public string TabMarchesAllowsYouToLookThroughInformationAboutAllActiveMarches
	{
		get
		{
			return (string)Language.listId["id2654"];
		}
	}

    public string SentReinforcements
	{
		get
		{
			return (string)Language.listId["id1804"];
		}
	}

    public string YourForces
	{
		get
		{
			return (string)Language.listId["id2652"];
		}
	}

    public string Tab_Info
	{
		get
		{
			// Reads id2615, while the Tab_Info properties of the other dialog classes here read
			// id5559 and id2257, so editing this entry leaves theirs unchanged.
			return (string)Language.listId["id2615"];
		}
	}

    public string WithHelpOfItemNYouAtAnyMomentCanCancelMarch
	{
		get
		{
			return (string)Language.listId["id3314"];
		}
	}

    public string PlayerSentYouResources
	{
		get
		{
			return (string)Language.listId["id2662"];
		}
	}

    public string NoMarches
	{
		get
		{
			return (string)Language.listId["id6314"];
		}
	}

    public string Tab_Marches
	{
		get
		{
			return (string)Language.listId["id2617"];
		}
	}

    public string TroopWillReachTargetOfMarchWhithin
	{
		get
		{
			return (string)Language.listId["id3313"];
		}
	}

    public string NoForces
	{
		get
		{
			return (string)Language.listId["id3311"];
		}
	}

    /// <summary>
    /// The four Tab_ properties read the consecutive keys id2615 to id2618 in the order Info,
    /// ForcesInCity, Marches, Garrisons, which differs from the order they are declared in this
    /// class.
    /// </summary>
    public string Tab_ForcesInCity
	{
		get
		{
			return (string)Language.listId["id2616"];
		}
	}

    public string OnslaughtOnTownOfJarlN
	{
		get
		{
			return (string)Language.listId["id6249"];
		}
	}

    public string GarrisonsIsForcesEngagedInResourceProductionInLocationsOrSentInReinforcementToOtherPlayers
	{
		get
		{
			return (string)Language.listId["id2746"];
		}
	}

    public string PlayerHas
	{
		get
		{
			// XRoulette_Dialog.PlayerHas has the same name but reads id2420, so the two texts are
			// independent entries.
			return (string)Language.listId["id3315"];
		}
	}

    public string OwnerOfCity
	{
		get
		{
			return (string)Language.listId["id2748"];
		}
	}

    public string NoGarrisons
	{
		get
		{
			return (string)Language.listId["id6315"];
		}
	}

    public string YouSentEspionageToCityOfPlayer
	{
		get
		{
			return (string)Language.listId["id2658"];
		}
	}

    public string HereAreDisplayedReinforcementsSentToYouByOtherJarlsAtThisMomentNoReinforcement
	{
		get
		{
			return (string)Language.listId["id2852"];
		}
	}

    public string YouSentReinforcementsToPlayer
	{
		get
		{
			return (string)Language.listId["id2657"];
		}
	}

    public string TroopReturnsFromCityOfPlayer
	{
		get
		{
			return (string)Language.listId["id2659"];
		}
	}

    public string ReceivedReinforcements
	{
		get
		{
			return (string)Language.listId["id2653"];
		}
	}

    public string YouSureYouWantToReturnWarriorsBackToCity
	{
		get
		{
			return (string)Language.listId["id3317"];
		}
	}

    public string HereIsCompleteInformationOnNumberOfForcesInYourCityTakingIntoAccountReceivedReinforcements
	{
		get
		{
			return (string)Language.listId["id2619"];
		}
	}

    public string YouAreAttackedByPlayer
	{
		get
		{
			return (string)Language.listId["id2660"];
		}
	}

    public string Tab_Garrisons
	{
		get
		{
			return (string)Language.listId["id2618"];
		}
	}

    /// <summary>
    /// The properties reading id2655 to id2662 are declared out of key order; the key alone decides
    /// which text is returned, not where the property sits in the class.
    /// </summary>
    public string PlayerSentYouReinforcement
	{
		get
		{
			return (string)Language.listId["id2661"];
		}
	}

    public string ProductionIsPerformed
	{
		get
		{
			return (string)Language.listId["id2747"];
		}
	}
}
