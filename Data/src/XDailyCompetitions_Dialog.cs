/*
 * Supplies texts for daily competitions in two ways. Most properties return one string from the
 * shared Language.listId table by a fixed key on every read. The three JSONArray properties
 * instead build a list of table entries on first read, keep it in a private field and return that
 * same array afterwards, so their contents reflect the table as it was at first access. Positions
 * in each array follow the order of the Add calls in its getter.
 */
using SimpleJson;

/// <summary>
/// The three array caches make instances stateful: each instance fills its own fields, so two
/// instances can hold arrays built at different times from different table contents.
/// </summary>
public class XDailyCompetitions_Dialog
{
	/// <summary>
	/// Cache for TasksForCompetitionName; null until that getter first runs, and never reset by
	/// this class afterwards.
	/// </summary>
	private JSONArray _TasksForCompetitionName;
	/// <summary>
	/// Cache for LeagueName; holds seven entries once built.
	/// </summary>
	private JSONArray _LeagueName;
	/// <summary>
	/// Cache for TasksForCompetition; holds 28 entries once built, more than the 21 of
	/// TasksForCompetitionName.
	/// </summary>
	private JSONArray _TasksForCompetition;

	public string CompetitionCompleted
	{
		get
		{
			return (string)Language.listId["id5558"];
		}
	}

    public string BeCompletedIn
	{
		get
		{
			return (string)Language.listId["id5556"];
		}
	}

    public string Elite
	{
		get
		{
			return (string)Language.listId["id5550"];
		}
	}

    public string ShowFullList
	{
		get
		{
			return (string)Language.listId["id5574"];
		}
	}

    public string Leagues
	{
		get
		{
			return (string)Language.listId["id6119"];
		}
	}

    /// <summary>
    /// Active, Ended and Upcoming read id7542, id7543 and id7544, the highest keys in this class.
    /// </summary>
    public string Upcoming
	{
		get
		{
			return (string)Language.listId["id7544"];
		}
	}

    public string TypeN
	{
		get
		{
			return (string)Language.listId["id5549"];
		}
	}

    public string YouCanViewListOfAllLeaguesInCompetition
	{
		get
		{
			return (string)Language.listId["id6263"];
		}
	}

    public string JarlsTakingTheTopPlacesInTheQuestWillGetTheirWell_earnedReward
	{
		get
		{
			return (string)Language.listId["id5575"];
		}
	}

    /// <summary>
    /// Tab_Info and Tab_Rating read the adjacent keys id5559 and id5560.
    /// </summary>
    public string Tab_Info
	{
		get
		{
			return (string)Language.listId["id5559"];
		}
	}

    /// <summary>
    /// Reads id660, far below the id55xx to id58xx keys of its neighbours, so search for this entry
    /// under that low number.
    /// </summary>
    public string Connected_Win_Name_PointsMemberClan
	{
		get
		{
			return (string)Language.listId["id660"];
		}
	}

    public string ThisIsAPersonalCompetitionConductedBetweenAllJarlsMeaningOfCompetitionIsSimpleAllJarlsCompetingWithEachOtherTakeAppropriateActionAndGettingPaidForItACertainNumberOfPoints
	{
		get
		{
			return (string)Language.listId["id5576"];
		}
	}

    public string EarnPointsByCompletingQuestsSizeOfAwardsWillDependOnTotalPointsEarnedByAllParticipantsOfYourClanInCourseOfTheCompetition
	{
		get
		{
			return (string)Language.listId["id5865"];
		}
	}

    public string Tasks
	{
		get
		{
			return (string)Language.listId["id5568"];
		}
	}

    public string Win_Name
	{
		get
		{
			return (string)Language.listId["id5547"];
		}
	}

    public string Ended
	{
		get
		{
			return (string)Language.listId["id7543"];
		}
	}

    /// <summary>
    /// TillEndOfCompetitionLeft (id5562) and UntilEndOfCompetition (id6116) are separate entries;
    /// changing one text leaves the other as it is.
    /// </summary>
    public string TillEndOfCompetitionLeft
	{
		get
		{
			return (string)Language.listId["id5562"];
		}
	}

    public string YouClanHasnotYetEarnedPointsInThisCompetition
	{
		get
		{
			return (string)Language.listId["id5867"];
		}
	}

    public string NoDailyQuests
	{
		get
		{
			return (string)Language.listId["id5579"];
		}
	}

    public string InThisDailyCompetitionWithinAllottedTimeClansAreFightingAmongThemselvesForRightToOccupyHighestLevelRankingCompetitionsAndGetYourRewardYouWillAlsoReceiveSpecialPrizesForAchievementOfEachCheckpoint
	{
		get
		{
			return (string)Language.listId["id5841"];
		}
	}

    public string Active
	{
		get
		{
			return (string)Language.listId["id7542"];
		}
	}

    public string Clan
	{
		get
		{
			return (string)Language.listId["id5551"];
		}
	}

    /// <summary>
    /// WillStartIn, CompetitionWillStartIn and UntilBeginingOfCompetition read three separate keys
    /// (id5557, id5563, id6117), so each start text is edited on its own.
    /// </summary>
    public string WillStartIn
	{
		get
		{
			return (string)Language.listId["id5557"];
		}
	}

    public string ClanAchievements
	{
		get
		{
			return (string)Language.listId["id5847"];
		}
	}

    public string UntilEndOfCompetition
	{
		get
		{
			return (string)Language.listId["id6116"];
		}
	}

    public string Tab_Rating
	{
		get
		{
			return (string)Language.listId["id5560"];
		}
	}

    public string ToParticipateInThisKindOfCompetitionYouHaveToJoinClan
	{
		get
		{
			return (string)Language.listId["id6118"];
		}
	}

    public string KingdomN
	{
		get
		{
			return (string)Language.listId["id5573"];
		}
	}

    public string AllJarlsTakingTopPlacesInTheResultsTableOfTheQuestWillBeRightfullyRewardedForTheirCourageAndDetermination
	{
		get
		{
			return (string)Language.listId["id5580"];
		}
	}

    public string ClanPoints
	{
		get
		{
			return (string)Language.listId["id5866"];
		}
	}

    public string Expected
	{
		get
		{
			return (string)Language.listId["id5553"];
		}
	}

    public string New
	{
		get
		{
			return (string)Language.listId["id5554"];
		}
	}

    public string UntilBeginingOfCompetition
	{
		get
		{
			return (string)Language.listId["id6117"];
		}
	}

    public string Completed
	{
		get
		{
			return (string)Language.listId["id5555"];
		}
	}

    public string ParticipateInDailyCompetitionsAndGetForThisVariousItemsResourcesGoldAndOtherValuablePrizesWhichWillProvideYouWithAdditionalAdvantageOverEnemy
	{
		get
		{
			return (string)Language.listId["id5548"];
		}
	}

    public string Reward
	{
		get
		{
			return (string)Language.listId["id5569"];
		}
	}

    public string EarnPointsByCompletingFollowingTasksDependingOnNumberOfCompletedTasksAndAsResultScoredPointsWillChangeSizeOfRewardYouGetAfterCompletionOfCompetition
	{
		get
		{
			return (string)Language.listId["id5565"];
		}
	}

    public string YourLeague
	{
		get
		{
			return (string)Language.listId["id5571"];
		}
	}

    public string PlaceInRating
	{
		get
		{
			return (string)Language.listId["id5564"];
		}
	}

    /// <summary>
    /// NPoints (id5570) and Points (id5567) are distinct entries; neither is derived from the other
    /// here.
    /// </summary>
    public string NPoints
	{
		get
		{
			return (string)Language.listId["id5570"];
		}
	}

    public string Personal
	{
		get
		{
			return (string)Language.listId["id5552"];
		}
	}

    public string Points
	{
		get
		{
			return (string)Language.listId["id5567"];
		}
	}

    public string CompetitionWillStartIn
	{
		get
		{
			return (string)Language.listId["id5563"];
		}
	}

    public string ThisClanCompetitionConductedAmongAllClansMeaningOfCompetitionIsSimpleAllClansAreCompetingWithEachOtherTakeAppropriateActionAndGettingPaidForItACertainNumberOfPointsPleaseNoteThatThisCompetitionMayParticipateOnlyClan
	{
		get
		{
			return (string)Language.listId["id5577"];
		}
	}

    public string Achievements
	{
		get
		{
			return (string)Language.listId["id5566"];
		}
	}

    public string InThisDailyCompetitionWithinFixedTimeJarlsfightAmongEachOtherForRightToTakeHighestRankingStepAndGetTheirRewardYouAlsoReceiveSpecialPrizesForAchievementOfEachCheckpoint
	{
		get
		{
			return (string)Language.listId["id5561"];
		}
	}

    /// <summary>
    /// Returns the cached array of 21 entries, keys id5812 to id5832 in order, so index 0 is id5812
    /// and index 20 is id5832; index 21 or more is past its end.
    /// </summary>
    public JSONArray TasksForCompetitionName
	{
		get
		{
			// A non-null field means the array was built before; it is returned as is, so a caller
			// that changes it changes what every later reader of this instance gets.
			if (this._TasksForCompetitionName != null)
			{
				return this._TasksForCompetitionName;
			}

            // The field is assigned before the entries are added; if a lookup below throws, the
            // field stays set and later reads return the array holding only the entries added so
            // far.
            this._TasksForCompetitionName = new JSONArray();
            // Entries go in without a cast, as whatever objects the table holds, and each lands at
            // the next index in this sequence.
            this._TasksForCompetitionName.Add(Language.listId["id5812"]);
            this._TasksForCompetitionName.Add(Language.listId["id5813"]);
            this._TasksForCompetitionName.Add(Language.listId["id5814"]);
            this._TasksForCompetitionName.Add(Language.listId["id5815"]);
            this._TasksForCompetitionName.Add(Language.listId["id5816"]);
            this._TasksForCompetitionName.Add(Language.listId["id5817"]);
            this._TasksForCompetitionName.Add(Language.listId["id5818"]);
            this._TasksForCompetitionName.Add(Language.listId["id5819"]);
            this._TasksForCompetitionName.Add(Language.listId["id5820"]);
            this._TasksForCompetitionName.Add(Language.listId["id5821"]);
            this._TasksForCompetitionName.Add(Language.listId["id5822"]);
            this._TasksForCompetitionName.Add(Language.listId["id5823"]);
            this._TasksForCompetitionName.Add(Language.listId["id5824"]);
            this._TasksForCompetitionName.Add(Language.listId["id5825"]);
            this._TasksForCompetitionName.Add(Language.listId["id5826"]);
            this._TasksForCompetitionName.Add(Language.listId["id5827"]);
            this._TasksForCompetitionName.Add(Language.listId["id5828"]);
            this._TasksForCompetitionName.Add(Language.listId["id5829"]);
            this._TasksForCompetitionName.Add(Language.listId["id5830"]);
            this._TasksForCompetitionName.Add(Language.listId["id5831"]);
            this._TasksForCompetitionName.Add(Language.listId["id5832"]);
            return this._TasksForCompetitionName;
		}
	}

    /// <summary>
    /// Seven entries, id5582 to id5588, at indices 0 to 6; for example index 3 holds id5585.
    /// </summary>
    public JSONArray LeagueName
	{
		get
		{
			// Uses its own field, so reading this array never builds or refreshes the other two.
			if (this._LeagueName != null)
			{
				return this._LeagueName;
			}

            this._LeagueName = new JSONArray();
            this._LeagueName.Add(Language.listId["id5582"]);
            this._LeagueName.Add(Language.listId["id5583"]);
            this._LeagueName.Add(Language.listId["id5584"]);
            this._LeagueName.Add(Language.listId["id5585"]);
            this._LeagueName.Add(Language.listId["id5586"]);
            this._LeagueName.Add(Language.listId["id5587"]);
            this._LeagueName.Add(Language.listId["id5588"]);
            return this._LeagueName;
		}
	}

    /// <summary>
    /// 28 entries from two key runs: indices 0 to 20 hold id5589 to id5609 and indices 21 to 27
    /// hold id6120 to id6126, so index 21 is id6120, not id5610.
    /// </summary>
    public JSONArray TasksForCompetition
	{
		get
		{
			if (this._TasksForCompetition != null)
			{
				return this._TasksForCompetition;
			}

            this._TasksForCompetition = new JSONArray();
            this._TasksForCompetition.Add(Language.listId["id5589"]);
            this._TasksForCompetition.Add(Language.listId["id5590"]);
            this._TasksForCompetition.Add(Language.listId["id5591"]);
            this._TasksForCompetition.Add(Language.listId["id5592"]);
            this._TasksForCompetition.Add(Language.listId["id5593"]);
            this._TasksForCompetition.Add(Language.listId["id5594"]);
            this._TasksForCompetition.Add(Language.listId["id5595"]);
            this._TasksForCompetition.Add(Language.listId["id5596"]);
            this._TasksForCompetition.Add(Language.listId["id5597"]);
            this._TasksForCompetition.Add(Language.listId["id5598"]);
            this._TasksForCompetition.Add(Language.listId["id5599"]);
            this._TasksForCompetition.Add(Language.listId["id5600"]);
            this._TasksForCompetition.Add(Language.listId["id5601"]);
            this._TasksForCompetition.Add(Language.listId["id5602"]);
            this._TasksForCompetition.Add(Language.listId["id5603"]);
            this._TasksForCompetition.Add(Language.listId["id5604"]);
            this._TasksForCompetition.Add(Language.listId["id5605"]);
            this._TasksForCompetition.Add(Language.listId["id5606"]);
            this._TasksForCompetition.Add(Language.listId["id5607"]);
            this._TasksForCompetition.Add(Language.listId["id5608"]);
            this._TasksForCompetition.Add(Language.listId["id5609"]);
            // Here the keys jump from id5609 to id6120; this entry is index 21 and the six after
            // it fill indices 22 to 27.
            this._TasksForCompetition.Add(Language.listId["id6120"]);
            this._TasksForCompetition.Add(Language.listId["id6121"]);
            this._TasksForCompetition.Add(Language.listId["id6122"]);
            this._TasksForCompetition.Add(Language.listId["id6123"]);
            this._TasksForCompetition.Add(Language.listId["id6124"]);
            this._TasksForCompetition.Add(Language.listId["id6125"]);
            this._TasksForCompetition.Add(Language.listId["id6126"]);
            // The array ends at index 27 with id6126 and keeps that length for the life of the
            // cache unless a caller adds to it.
            return this._TasksForCompetition;
		}
	}
}
