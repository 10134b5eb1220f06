/*
 * Provides the texts for a detailed march view as read-only string properties, each fetched from
 * the shared Language.listId table by one fixed key on every read. Nothing is cached or stored per
 * instance, so the returned text always follows the table's current contents and no property
 * depends on another.
 */
using SimpleJson;

/// <summary>
/// Holds no fields, so an instance costs nothing beyond the object itself and gives the same texts
/// as any other instance.
/// </summary>
public class XCommandCenter_MarchMoreDetailed_Screen
{


	public string YourLocationNAttacksJarlN
	{
		get
		{
			// Reads id199; the other low keys in this class are id202 to id209, spread over
			// properties declared far apart, and id200 and id201 are not read here.
			return (string)Language.listId["id199"];
		}
	}

    public string TroopOfEnemy
	{
		get
		{
			return (string)Language.listId["id2773"];
		}
	}

    /// <summary>
    /// Show and hide texts are separate entries: the own-troop pair reads id2669 and id2670, the
    /// enemy-troop pair id2766 and id2764, so each toggle state is edited on its own.
    /// </summary>
    public string HideBonusesOfTroop
	{
		get
		{
			return (string)Language.listId["id2670"];
		}
	}

    public string Attack
	{
		get
		{
			return (string)Language.listId["id2663"];
		}
	}

    public string ReturnOfTroop
	{
		get
		{
			return (string)Language.listId["id2761"];
		}
	}

    /// <summary>
    /// Reads id6268, one of the run id6266 to id6269 shared with YouAttackCityOfJarlN,
    /// YouSentReinforcementsToJarlN and JarlNSentYouReinforcement.
    /// </summary>
    public string YouAreAttackedByJarlN
	{
		get
		{
			return (string)Language.listId["id6268"];
		}
	}

    /// <summary>
    /// The three properties starting with ImproveBuildingWatchTower read id2775, id2777 and id2776
    /// in declaration order, so the one about the hero holds the middle key.
    /// </summary>
    public string ImproveBuildingWatchTowerToGetInformationAboutEnemyTroopThatIsAttackingYou
	{
		get
		{
			return (string)Language.listId["id2775"];
		}
	}

    /// <summary>
    /// Little, Medium and Many read id3332, id3333 and id3334, so by key they run from Little to
    /// Many even though they are declared apart.
    /// </summary>
    public string Little
	{
		get
		{
			return (string)Language.listId["id3332"];
		}
	}

    public string YouAttackLocationN
	{
		get
		{
			return (string)Language.listId["id204"];
		}
	}

    public string ImproveBuildingWatchTowerToGetInformationAboutExactNumberOfTroopOfEnemyThatIsAttackingYou
	{
		get
		{
			return (string)Language.listId["id2777"];
		}
	}

    public string Researches
	{
		get
		{
			return (string)Language.listId["id2673"];
		}
	}

    public string Unknown
	{
		get
		{
			return (string)Language.listId["id3316"];
		}
	}

    public string YouSentResourcesToJarlNInCityN
	{
		get
		{
			return (string)Language.listId["id207"];
		}
	}

    public string YouBeenAttacked
	{
		get
		{
			return (string)Language.listId["id2762"];
		}
	}

    public string SendingReinforcement
	{
		get
		{
			return (string)Language.listId["id2758"];
		}
	}

    public string ImproveBuildingWatchTowerToGetInformationAboutPresenceOfHeroInTroopOfEnemyThatIsAttackingYou
	{
		get
		{
			return (string)Language.listId["id2776"];
		}
	}

    public string Hero
	{
		get
		{
			return (string)Language.listId["id2666"];
		}
	}

    public string YouAttackCityOfJarlN
	{
		get
		{
			return (string)Language.listId["id6266"];
		}
	}

    public string JarlNSentYouResources
	{
		get
		{
			return (string)Language.listId["id5835"];
		}
	}

    public string ToGetMoreInformationAboutEnemyGoToWatchtowerAndUpgradeIt
	{
		get
		{
			return (string)Language.listId["id6115"];
		}
	}

    public string TotalNumberOfForces
	{
		get
		{
			return (string)Language.listId["id2668"];
		}
	}

    public string Sent
	{
		get
		{
			return (string)Language.listId["id2767"];
		}
	}

    public string Owner
	{
		get
		{
			return (string)Language.listId["id2665"];
		}
	}

    public string Many
	{
		get
		{
			return (string)Language.listId["id3334"];
		}
	}

    public string YouBeenSentResources
	{
		get
		{
			return (string)Language.listId["id2769"];
		}
	}

    public string ShowBonusesOfTroop
	{
		get
		{
			return (string)Language.listId["id2669"];
		}
	}

    public string IsAttacking
	{
		get
		{
			return (string)Language.listId["id2763"];
		}
	}

    public string TroopReturnsFromCityJarlN
	{
		get
		{
			return (string)Language.listId["id206"];
		}
	}

    public string Target
	{
		get
		{
			return (string)Language.listId["id2664"];
		}
	}

    public string ResourceProductionInLocationNInProgress
	{
		get
		{
			return (string)Language.listId["id202"];
		}
	}

    public string TradeCaravanReturnsFromCityN
	{
		get
		{
			return (string)Language.listId["id208"];
		}
	}

    public string SendingResources
	{
		get
		{
			return (string)Language.listId["id2760"];
		}
	}

    public string ShowBonusesOfEnemyTroop
	{
		get
		{
			return (string)Language.listId["id2766"];
		}
	}

    public string AttacksUnknownPlayer
	{
		get
		{
			return (string)Language.listId["id2772"];
		}
	}

    public string Espionage
	{
		get
		{
			return (string)Language.listId["id2757"];
		}
	}

    public string SkillsOfHero
	{
		get
		{
			return (string)Language.listId["id2671"];
		}
	}

    public string Troop
	{
		get
		{
			return (string)Language.listId["id2667"];
		}
	}

    public string NoDataOnTimeOfArrival
	{
		get
		{
			return (string)Language.listId["id2774"];
		}
	}

    public string JarlNSentYouReinforcement
	{
		get
		{
			return (string)Language.listId["id6269"];
		}
	}

    public string HideBonusesOfEnemyTroop
	{
		get
		{
			return (string)Language.listId["id2764"];
		}
	}

    public string YouSentEspionageIntoCityJarlN
	{
		get
		{
			return (string)Language.listId["id205"];
		}
	}

    /// <summary>
    /// Reads id2770, a different entry from YouBeenAttacked (id2762); the two differ in key as well
    /// as name.
    /// </summary>
    public string YouBeenAttackedBy
	{
		get
		{
			return (string)Language.listId["id2770"];
		}
	}

    public string Buildings
	{
		get
		{
			return (string)Language.listId["id2672"];
		}
	}

    /// <summary>
    /// Reads id1813 rather than a key near id199 used by YourLocationNAttacksJarlN, so the two
    /// texts are kept as unrelated entries.
    /// </summary>
    public string YourLocationNAttacksUnknownJarl
	{
		get
		{
			return (string)Language.listId["id1813"];
		}
	}

    public string TimeOfArrivalIsUnknown
	{
		get
		{
			return (string)Language.listId["id2771"];
		}
	}

    public string Medium
	{
		get
		{
			return (string)Language.listId["id3333"];
		}
	}

    public string TroopReturnsFromLocationN
	{
		get
		{
			return (string)Language.listId["id203"];
		}
	}

    public string Resources
	{
		get
		{
			return (string)Language.listId["id2759"];
		}
	}

    public string JarlNSentReinforcementToLocationN
	{
		get
		{
			return (string)Language.listId["id209"];
		}
	}

    public string YouSentReinforcementsToJarlN
	{
		get
		{
			return (string)Language.listId["id6267"];
		}
	}

    public string ToYouIsMovingReinforcement
	{
		get
		{
			return (string)Language.listId["id2768"];
		}
	}
}
