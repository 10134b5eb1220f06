/*
 * Exposes text entries as read-only properties, each fetching one entry from the shared
 * Language.listId table by a fixed key and casting it to string on every read. Three further
 * properties gather groups of such entries into SimpleJson arrays, which are built on first access
 * and then cached per XMessage instance. All data comes from Language.listId, so that table must
 * already hold these keys before any getter here is read. The string properties follow later
 * changes to the table, while each cached array keeps what it collected on its first read. The
 * three cache fields are the only state the class holds.
 */
using SimpleJson;

/// <summary>
/// Has no constructor and no setters. Language.listId is reached through the type name, so every
/// XMessage reads the same static table, but the three cache fields are per instance, so two
/// XMessage objects each build and keep their own copies of the arrays. Keys are literals inside
/// each getter, so renumbering an entry in the table means editing the matching getter here.
/// </summary>
public class XMessage
{
  /// <summary>
  /// Cache behind Warnings. It is null until the first read and afterwards holds the same array for
  /// the life of this instance. Every caller gets that one object, so a change made through one
  /// caller is seen by all later ones.
  /// </summary>
  private SimpleJson.JSONArray _Warnings;
  /// <summary>
  /// Cache behind PushNotifications, with the same lifecycle as _Warnings: null at construction,
  /// filled with 13 entries on the first read, and never reset afterwards.
  /// </summary>
  private SimpleJson.JSONArray _PushNotifications;
  /// <summary>
  /// Cache behind Notifications, filled with 64 entries on the first read. No member clears it, so
  /// rebuilding the list from Language.listId takes a new XMessage instance.
  /// </summary>
  private SimpleJson.JSONArray _Notifications;

    /// <summary>
    /// Each string property follows one pattern: the getter indexes Language.listId with a fixed
    /// key and casts the result to string, with no caching and no fallback. Because the lookup runs
    /// on every read, a caller that stores the returned string keeps the old text, while one that
    /// reads the property again sees whatever the table holds at that moment.
    /// </summary>
    public string ConstructingN
    {
        get
        {
            return (string)Language.listId["id3400"];
        }
    }

    /// <summary>
    /// Reads id210. YouSureYouWantToReturnWarriorsBackToCity further down reads a different key,
    /// id3301, so the two can carry different texts even though their names are close.
    /// </summary>
    public string YouSureYouWantToReturnWarriorsToCity
    {
        get
        {
            return (string)Language.listId["id210"];
        }
    }

    /// <summary>
    /// YouHaveToChooseAtLeast1Warrior, NecessarySelect1Warrior and
    /// YouHaveToIncludeInTroopAtLeastOneWarrior read three distinct keys (id2318, id6003, id3338),
    /// so editing one text leaves the other two unchanged.
    /// </summary>
    public string YouHaveToChooseAtLeast1Warrior
    {
        get
        {
            return (string)Language.listId["id2318"];
        }
    }

    /// <summary>
    /// One of several YouHaventMadeAnyChanges variants, each bound to its own key; this one uses
    /// id2865.
    /// </summary>
    public string YouHaventMadeAnyChangesToTagOrClanName
    {
        get
        {
            return (string)Language.listId["id2865"];
        }
    }

    /// <summary>
    /// Reads id4996. The similarly named YouSureYouWantToDestroyFinishedItem… property reads
    /// id1712, so the two prompts are edited separately in the table.
    /// </summary>
    public string YouSureYouWantToDismantleItemYouWillBeRefundedPartiallyOfMaterialsTakenForItemCreation
    {
        get
        {
            return (string)Language.listId["id4996"];
        }
    }

    /// <summary>
    /// Supplies text only; no length check on user input happens in this class. The shorter
    /// YouHaveToEnterAtLeast3Symbols reads a separate key, id2856.
    /// </summary>
    public string YouHaveToEnterFrom3To20Symbols
    {
        get
        {
            return (string)Language.listId["id2919"];
        }
    }

    public string ChooseResourcesThatYouWantToSend
    {
        get
        {
            return (string)Language.listId["id2923"];
        }
    }

    /// <summary>
    /// Reads id2419, while YouSureYouWantToDeleteSelectedContacts reads id2256. Swapping the keys
    /// would show one confirmation in place of the other.
    /// </summary>
    public string YouSureYouWantToDeblockSelectedContacts
    {
        get
        {
            return (string)Language.listId["id2419"];
        }
    }

    public string Attention
    {
        get
        {
            return (string)Language.listId["id2045"];
        }
    }

    public string ImpossiblePutThingOnWhileHeroOnMarch
    {
        get
        {
            return (string)Language.listId["id5682"];
        }
    }

    /// <summary>
    /// Three getters with overlapping names read different keys: this one id6087,
    /// AtThisMomentSomeItemIsAlreadyCreatingInForge id2009, and
    /// IfYouWantToStartCreatingNewItemYouCanSpeedUpCurrentProcess id2010.
    /// </summary>
    public string AtThisMomentSomeItemIsAlreadyCreatingInForgeIfYouWantToCraftAnotherItemYouCanSpeedUpCurrentProcess
    {
        get
        {
            return (string)Language.listId["id6087"];
        }
    }

    public string GoToSpeedUp
    {
        get
        {
            return (string)Language.listId["id3462"];
        }
    }

    /// <summary>
    /// Reads id211. Together with id210 above and id212 in
    /// AbortCollectingResourcesAndReturnTroopToCity it forms three consecutive keys, each still
    /// served by a separate getter.
    /// </summary>
    public string TillEndOfCollectingResourcesLeft
    {
        get
        {
            return (string)Language.listId["id211"];
        }
    }

    public string ImpossibleRemoveItemOnWhileHeroOnMarch
    {
        get
        {
            return (string)Language.listId["id5683"];
        }
    }

    public string ToApplyThisItemYouHaveToBeInClanAndBeItsLeader
    {
        get
        {
            return (string)Language.listId["id5343"];
        }
    }

    public string YouAreAlreadyInThisClan
    {
        get
        {
            return (string)Language.listId["id1738"];
        }
    }

    public string HireSecondConstructor
    {
        get
        {
            return (string)Language.listId["id1824"];
        }
    }

    public string YouSureYouWantToQuitGame
    {
        get
        {
            return (string)Language.listId["id6265"];
        }
    }

    /// <summary>
    /// ReachedMaxNumberMarches, NoAvailableForces and YourForcesOnTheirWay read the consecutive
    /// keys id943, id944 and id942. Nothing here counts marches or forces; these getters only
    /// return text.
    /// </summary>
    public string ReachedMaxNumberMarches
    {
        get
        {
            return (string)Language.listId["id943"];
        }
    }

    /// <summary>
    /// Reads id2495. NotEnoughResourcesForHealingChosenWarriorsGoToItemStoreToBuyResources reads
    /// the neighbouring key id2494, and the two are independent entries.
    /// </summary>
    public string NotEnoughGoldForHealingChosenWarriorsGoToBankToBuyGold
    {
        get
        {
            return (string)Language.listId["id2495"];
        }
    }

    public string TroopWillReachTargetOfMarchWhithin
    {
        get
        {
            return (string)Language.listId["id5515"];
        }
    }

    public string AtThisMomentAlreadyInProgressUpgradeOfResearchYouCanSpeedUpProcessUsingGoldOrHireProphet
    {
        get
        {
            return (string)Language.listId["id1826"];
        }
    }

    public string ToApplyThisItemHasRightOnlyClanLeader
    {
        get
        {
            return (string)Language.listId["id5342"];
        }
    }

    public string NotEnoughLoyaltyPointsForPurchase
    {
        get
        {
            return (string)Language.listId["id6016"];
        }
    }

    /// <summary>
    /// Reads id6271 like any other entry. Despite its name, nothing in this class substitutes it
    /// when another lookup comes up empty.
    /// </summary>
    public string Unknown
    {
        get
        {
            return (string)Language.listId["id6271"];
        }
    }

    public string YouHaventMadeAnyChangesToEmblemOfYourClan
    {
        get
        {
            return (string)Language.listId["id2866"];
        }
    }

    public string AtThisMomentIsRunningProcessOfDismantlingBuildingWantToSpeedUpIt
    {
        get
        {
            return (string)Language.listId["id2842"];
        }
    }

    public string YouHaventMadeAnyChangesToHeroIcon
    {
        get
        {
            return (string)Language.listId["id3339"];
        }
    }

    public string TimeOfOperationOfPeaceTreaty
    {
        get
        {
            return (string)Language.listId["id2803"];
        }
    }

    /// <summary>
    /// ImpossibleToPerformActionMissingRequiredItem (id6088), ImpossibleAction (id2008) and
    /// ImpossibleActionPlaceOfPowerBeenCapturedByAnotherClan (id7453) are separate entries and do
    /// not fall back to one another.
    /// </summary>
    public string ImpossibleToPerformActionMissingRequiredItem
    {
        get
        {
            return (string)Language.listId["id6088"];
        }
    }

    /// <summary>
    /// Reads id1800. YouSureYouWantToGoToCoordinates reads id2815, so each of the two coordinate
    /// prompts has its own text.
    /// </summary>
    public string YouSureYouWantToGoToTheseCoordinates
    {
        get
        {
            return (string)Language.listId["id1800"];
        }
    }

    public string YourTargetHasToBeInClanOrHasToHavePalaceOf15LevelOrAbove
    {
        get
        {
            return (string)Language.listId["id6222"];
        }
    }

    public string YouSureYouWantToLeaveOnslaught
    {
        get
        {
            return (string)Language.listId["id6316"];
        }
    }

    public string AbortCollectingResourcesAndReturnTroopToCity
    {
        get
        {
            return (string)Language.listId["id212"];
        }
    }

    public string MessagesDeleted
    {
        get
        {
            return (string)Language.listId["id3308"];
        }
    }

    public string IfInterruptProcessOfRecoveryOfWarriorsSpentResourcesWontBeRefundedYouSureYouWantToDoThis
    {
        get
        {
            return (string)Language.listId["id2267"];
        }
    }

    public string PlayerNIsAppointedToPositionN
    {
        get
        {
            return (string)Language.listId["id2921"];
        }
    }

    public string YouSureYouWantToCancelCreationOfItem
    {
        get
        {
            return (string)Language.listId["id1805"];
        }
    }

    public string YouSureYouWantToDestroyFinishedItemYouWillBeReturnedOnlyPartOfMaterialsUsedForCreatingItem
    {
        get
        {
            return (string)Language.listId["id1712"];
        }
    }

    public string UpgradingNToLevelN
    {
        get
        {
            return (string)Language.listId["id3399"];
        }
    }

    public string YouHaventItemsSuitableForSlotNWouldYouLikeToGoToItemCreationInForge
    {
        get
        {
            return (string)Language.listId["id228"];
        }
    }

    /// <summary>
    /// Reads id6339. JarlChooseNumberOfStarsToRateGame reads id6340 and NotNow reads id6341: three
    /// consecutive keys served by separate getters.
    /// </summary>
    public string Connected_Win_Name_RateGame
    {
        get
        {
            return (string)Language.listId["id6339"];
        }
    }

    public string NumberOfForcesInOnslaughtChangedAndNowYouCanSendNoMoreThanNWarriors
    {
        get
        {
            return (string)Language.listId["id6245"];
        }
    }

    public string ImpossibleToDemolishInfirmaryDuringRecoveringWarriorsSpeedUpRecoveringProcess
    {
        get
        {
            return (string)Language.listId["id2863"];
        }
    }

    public string YouSureYouWantToExpelPlayerNFromClan
    {
        get
        {
            return (string)Language.listId["id1958"];
        }
    }

    public string FieldClanNameIsntFilled
    {
        get
        {
            return (string)Language.listId["id2810"];
        }
    }

    public string YouCantQuitClanCauseYouAreItsLeaderToBeAbleToLeaveClanYouMustFirstDelegatePowerAnotherClanParticipantChooseNewClanLeader
    {
        get
        {
            return (string)Language.listId["id2114"];
        }
    }

    public string IfYouDisconnectFBConnectOptionApplicationAccountRegisteredOnThisDeviceWillBeActivatedContinueDisablingOption
    {
        get
        {
            return (string)Language.listId["id6294"];
        }
    }

    public string YouSureYouWantToOfferPlayerToJoinYourClan
    {
        get
        {
            return (string)Language.listId["id2791"];
        }
    }

    public string ToPerformThisActionYouHaveToBuildForge
    {
        get
        {
            return (string)Language.listId["id5513"];
        }
    }

    public string AtThisMomentSomeItemIsAlreadyCreatingInForge
    {
        get
        {
            return (string)Language.listId["id2009"];
        }
    }

    public string NotNow
    {
        get
        {
            return (string)Language.listId["id6341"];
        }
    }

    public string YouSureYouWantToCancelConstructionOfBuilding
    {
        get
        {
            return (string)Language.listId["id2872"];
        }
    }

    public string YouSureYouWantToResetHeroSkills
    {
        get
        {
            return (string)Language.listId["id5341"];
        }
    }

    public string ToSendMarchesYouHaveToBuildCommandCenter
    {
        get
        {
            return (string)Language.listId["id5328"];
        }
    }

    public string ToPerformThisActionYouHaveToConstructBuildingN
    {
        get
        {
            return (string)Language.listId["id1736"];
        }
    }

    public string ConditionsOfOnslaught
    {
        get
        {
            return (string)Language.listId["id6218"];
        }
    }

    public string JarlScoutsReportThatSoonHereWillAppearSomethingInterestingYouShouldHeedThem
    {
        get
        {
            return (string)Language.listId["id6270"];
        }
    }

    public string YouSureYouWantToRefuseFromReinforcementsOfJarlNAndSendHisForcesBack
    {
        get
        {
            return (string)Language.listId["id1796"];
        }
    }

    /// <summary>
    /// Profile deletion texts are spread over four keys: id2437 here, id231 in the longer
    /// DeletingPlayerProfileMeans… property, id2436 in YouSureYouWantToDeleteYourProfile and id2435
    /// in DeleteProfileOfPlayer.
    /// </summary>
    public string DeletingPlayerProfileWillResetAllYourAchievementsAndYouWillHaveToStartYourVikingJourneyFromVeryBeginning
    {
        get
        {
            return (string)Language.listId["id2437"];
        }
    }

    public string SelectAccount
    {
        get
        {
            return (string)Language.listId["id5324"];
        }
    }

    public string LinkingProfile
    {
        get
        {
            return (string)Language.listId["id5326"];
        }
    }

    public string YouHaventMadeAnyChangesToNameOfPlayer
    {
        get
        {
            return (string)Language.listId["id2869"];
        }
    }

    /// <summary>
    /// Name, Power and City read the consecutive keys id2163, id2164 and id2165. Each is fetched on
    /// its own, so a caller needing all three performs three lookups.
    /// </summary>
    public string Power
    {
        get
        {
            return (string)Language.listId["id2164"];
        }
    }

    public string YouAlreadyHaveAccountWhereReachedNLevelOfCityYourCurrentLevelIsNWouldYouLikeToSwitchToAnotherAccount
    {
        get
        {
            return (string)Language.listId["id5325"];
        }
    }

    public string ReachedLimitOnNumberOfTrainedTroops
    {
        get
        {
            return (string)Language.listId["id6076"];
        }
    }

    public string ProposalBankHasBeenUpdatedNecessaryToReturnToMenuOfBank
    {
        get
        {
            return (string)Language.listId["id6020"];
        }
    }

    public string YouCantBeInSeveralClansAtTheSameTimeToJoinThisClanYouHaveToLeave
    {
        get
        {
            return (string)Language.listId["id2217"];
        }
    }

    public string YouHaveToJoinClan
    {
        get
        {
            return (string)Language.listId["id6221"];
        }
    }

    public string ImpossibleActionPlaceOfPowerBeenCapturedByAnotherClan
    {
        get
        {
            return (string)Language.listId["id7453"];
        }
    }

    /// <summary>
    /// Reads id3306. Together with ErrorConnection (id3304), ThereWasErrorOfConnectingToServer…
    /// (id3305) and CodeOfError (id3307) it forms a run of four consecutive keys.
    /// </summary>
    public string TryToRestartItInAFewMinutesOrContactSupport
    {
        get
        {
            return (string)Language.listId["id3306"];
        }
    }

    public string SpeedUpProcessOfTraining
    {
        get
        {
            return (string)Language.listId["id4995"];
        }
    }

    public string YouHaventMadeAnyChangesToHeroName
    {
        get
        {
            return (string)Language.listId["id3336"];
        }
    }

    public string YouHaventMadeAnyChangesToNameOfCity
    {
        get
        {
            return (string)Language.listId["id2922"];
        }
    }

    public string ForCreateOnslaughtOrJoinNeedWarBloc
    {
        get
        {
            return (string)Language.listId["id7498"];
        }
    }

    public string InYourCityHaveToBeBuiltWarBlock
    {
        get
        {
            return (string)Language.listId["id6220"];
        }
    }

    public string AtThisMomentAlreadyRunningProcessOfTrainingWarriors
    {
        get
        {
            return (string)Language.listId["id4994"];
        }
    }

    public string FieldClanDescriptionIsntFilled
    {
        get
        {
            return (string)Language.listId["id2809"];
        }
    }

    public string FailedConnectionToFacebook
    {
        get
        {
            return (string)Language.listId["id1818"];
        }
    }

    public string IfYouWantToStartCreatingNewItemYouCanSpeedUpCurrentProcess
    {
        get
        {
            return (string)Language.listId["id2010"];
        }
    }

    public string NumberOfAvailableBookmarksIncreasedBy10NowYouCanSaveUpToNBookmarks
    {
        get
        {
            return (string)Language.listId["id5340"];
        }
    }

    /// <summary>
    /// Returns text only; no gold amount is checked anywhere in this class.
    /// </summary>
    public string ToCreateClanYouMustHave1000GoldGoToBankToPurchaseGold
    {
        get
        {
            return (string)Language.listId["id2038"];
        }
    }

    /// <summary>
    /// The 500-symbol limit appears only in the name; no message length is enforced here.
    /// </summary>
    public string MaximumLengthOfMessageNoMoreThan500symbols
    {
        get
        {
            return (string)Language.listId["id3309"];
        }
    }

    public string NumberOfForcesInOnslaughtReachedItsMaxValueAndNowYouCantSendAnyMoreWarriors
    {
        get
        {
            return (string)Language.listId["id6246"];
        }
    }

    public string DeleteProfileOfPlayer
    {
        get
        {
            return (string)Language.listId["id2435"];
        }
    }

    public string AreYouSureCancelTheOnslaught
    {
        get
        {
            return (string)Language.listId["id6295"];
        }
    }

    public string IconOfHeroBeenChanged
    {
        get
        {
            return (string)Language.listId["id3340"];
        }
    }

    public string SendingOnslaughtWillBePossibleIfAllConditionsArePerformed
    {
        get
        {
            return (string)Language.listId["id6219"];
        }
    }

    /// <summary>
    /// Reads id2785, while YouSureYouWantToDisbandClanAllResourcesExpendedOnItsCreationWillBeLost
    /// reads id2854. Choosing between the two is left to the code that reads them.
    /// </summary>
    public string YouSureYouWantToDisbandClan
    {
        get
        {
            return (string)Language.listId["id2785"];
        }
    }

    public string SuchClanNameIsAlreadyInUse
    {
        get
        {
            return (string)Language.listId["id2812"];
        }
    }

    public string SendingTradeCaravanIsImpossibleThisJarlIsNoLongerMemberInYourClan
    {
        get
        {
            return (string)Language.listId["id1174"];
        }
    }

    public string YouSureYouWantToDismissTroopOfWarriors
    {
        get
        {
            return (string)Language.listId["id1822"];
        }
    }

    public string YouSureYouWantToCancelImprovementOfBuilding
    {
        get
        {
            return (string)Language.listId["id2873"];
        }
    }

    public string EnterNewNameOfCity
    {
        get
        {
            return (string)Language.listId["id3152"];
        }
    }

    public string YouSureYouWantToExcludeThisJarlFromOnslaughtParticipantsList
    {
        get
        {
            return (string)Language.listId["id6317"];
        }
    }

    public string TroopLedByHeroGetsAdditionalBonusesToCharacteristicsYouWantToSendHeroOnThisMarch
    {
        get
        {
            return (string)Language.listId["id3220"];
        }
    }

    /// <summary>
    /// The general YouHaventMadeAnyChanges reads id5330, separate from the more specific variants
    /// (id2865, id2866, id2869, id2922, id3336, id3339). This class does not pick among them.
    /// </summary>
    public string YouHaventMadeAnyChanges
    {
        get
        {
            return (string)Language.listId["id5330"];
        }
    }

    public string MessageToClanParticipantsBeenSent
    {
        get
        {
            return (string)Language.listId["id3156"];
        }
    }

    /// <summary>
    /// Reads id2015, the key right after NotEnoughVipPoints (id2014). The two are distinct entries.
    /// </summary>
    public string NotEnoughVipPointsForImprovementSkipToPurchaseVipPoints
    {
        get
        {
            return (string)Language.listId["id2015"];
        }
    }

    public string YouSureYouWantToCancelSendingReinforcementsAndReturnTroopInCity
    {
        get
        {
            return (string)Language.listId["id2841"];
        }
    }

    public string IfYouWillSpyOrAttackEffectOfPeaceTreatyWillEndYouSureYouWantToContinue
    {
        get
        {
            return (string)Language.listId["id2792"];
        }
    }

    public string NoAvailableForces
    {
        get
        {
            return (string)Language.listId["id944"];
        }
    }

    public string MessageDeleted
    {
        get
        {
            return (string)Language.listId["id2972"];
        }
    }

    public string ThereWasErrorOfConnectingToServerUnfortunatelyGameCantFunctionWithoutActiveConnection
    {
        get
        {
            return (string)Language.listId["id3305"];
        }
    }

    public string YouSureYouWantToReturnReinforcementTroopToCity
    {
        get
        {
            return (string)Language.listId["id5514"];
        }
    }

    public string YourCityWillBeRelocatedToNewPlaceOnGlobalMapYouSureYouWantToProceedWithRelocating
    {
        get
        {
            return (string)Language.listId["id1737"];
        }
    }

    public string SuchClanTagIsAlreadyInUse
    {
        get
        {
            return (string)Language.listId["id2813"];
        }
    }

    public string DeletingPlayerProfileMeansCompleteRemovalOfAllGameAchievementsAfterwardsYouHaveToStartDevelopmentAnewYouSureYouWantToDeleteProfile
    {
        get
        {
            return (string)Language.listId["id231"];
        }
    }

    public string YouSureYouWantToCancelUpgradingResearches
    {
        get
        {
            return (string)Language.listId["id3408"];
        }
    }

    public string ImpossibleToDemolishBarracksDuringTrainingWarriorsSpeedUpTrainingProcess
    {
        get
        {
            return (string)Language.listId["id2864"];
        }
    }

    public string YouSureYouWantToGoToCoordinates
    {
        get
        {
            return (string)Language.listId["id2815"];
        }
    }

    public string NotEnoughPointsOfValorForMakingOrder
    {
        get
        {
            return (string)Language.listId["id6015"];
        }
    }

    public string YouHaveToEnterFieldClanName
    {
        get
        {
            return (string)Language.listId["id232"];
        }
    }

    public string AttackImpossibleCityIsUnderPeaceTreaty
    {
        get
        {
            return (string)Language.listId["id1704"];
        }
    }

    public string YouHaveToEnterAtLeast3Symbols
    {
        get
        {
            return (string)Language.listId["id2856"];
        }
    }

    public string SuchHeroNameIsUnacceptable
    {
        get
        {
            return (string)Language.listId["id3335"];
        }
    }

    public string YouSureYouWantToCancelTrainingOfWarriors
    {
        get
        {
            return (string)Language.listId["id2814"];
        }
    }

    public string YouSureYouWantToReturnWarriorsBackToCity
    {
        get
        {
            return (string)Language.listId["id3301"];
        }
    }

    public string AtThisMomentThereAreAlreadyRunningProcessesYouCanPerformAnotherActionForGoldOrSpeedUpCurrentProcess
    {
        get
        {
            return (string)Language.listId["id3402"];
        }
    }

    public string NecessaryPointAmountPurchasedItem
    {
        get
        {
            return (string)Language.listId["id6017"];
        }
    }

    public string NecessarySelect1Warrior
    {
        get
        {
            return (string)Language.listId["id6003"];
        }
    }

    public string YouHaventChosenAnyWarriorToRecover
    {
        get
        {
            return (string)Language.listId["id5329"];
        }
    }

    public string YourForcesOnTheirWay
    {
        get
        {
            return (string)Language.listId["id942"];
        }
    }

    public string NotEnoughVipPoints
    {
        get
        {
            return (string)Language.listId["id2014"];
        }
    }

    public string YouHaveToEnterFieldClanNameAndTag
    {
        get
        {
            return (string)Language.listId["id3310"];
        }
    }

    public string YouHaveToIncludeInTroopAtLeastOneWarrior
    {
        get
        {
            return (string)Language.listId["id3338"];
        }
    }

    public string YouCanImproveStorageOrSelectOtherNumberOfForces
    {
        get
        {
            return (string)Language.listId["id1182"];
        }
    }

    public string YouCan
    {
        get
        {
            return (string)Language.listId["id1823"];
        }
    }

    public string ImpossibleAction
    {
        get
        {
            return (string)Language.listId["id2008"];
        }
    }

    public string ProcessCompleted
    {
        get
        {
            return (string)Language.listId["id3401"];
        }
    }

    public string NumberOfAvailableSlotsInInventorySuccessfullyExtendedForAnotherNowYouCanUseSlots
    {
        get
        {
            return (string)Language.listId["id6448"];
        }
    }

    public string ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold
    {
        get
        {
            return (string)Language.listId["id2585"];
        }
    }

    public string YouSureYouWantToCancelDemolitionOfBuilding
    {
        get
        {
            return (string)Language.listId["id2874"];
        }
    }

    public string YouSureYouWantToDeleteYourProfile
    {
        get
        {
            return (string)Language.listId["id2436"];
        }
    }

    public string RegistrationWithFacebookConnectWillBringYouExtra1000GoldAndAllowsToUseYourNameAndIconFromSocialNetwork
    {
        get
        {
            return (string)Language.listId["id2871"];
        }
    }

    public string SelectedNumberOfForcesMoreThanStorageCanAccommodate
    {
        get
        {
            return (string)Language.listId["id1181"];
        }
    }

    public string YouAlreadyCreatedOnslaught
    {
        get
        {
            return (string)Language.listId["id6300"];
        }
    }

    public string YouSureYouWantToWithdrawRequestForEntryIntoClan
    {
        get
        {
            return (string)Language.listId["id2065"];
        }
    }

    public string OnlyJarlsConsistingClansCanAttackPlacesOfPower
    {
        get
        {
            return (string)Language.listId["id6452"];
        }
    }

    public string JarlChooseNumberOfStarsToRateGame
    {
        get
        {
            return (string)Language.listId["id6340"];
        }
    }

    public string RemovingBuilding
    {
        get
        {
            return (string)Language.listId["id3403"];
        }
    }

    public string ErrorConnection
    {
        get
        {
            return (string)Language.listId["id3304"];
        }
    }

    public string AtThisMomentForcesAlreadyAreTrainedDoYouWantToSpeedUpProcess
    {
        get
        {
            return (string)Language.listId["id2046"];
        }
    }

    public string YouHaveToEnterNewNameOfPlayer
    {
        get
        {
            return (string)Language.listId["id2870"];
        }
    }

    public string NotEnoughResourcesForHealingChosenWarriorsGoToItemStoreToBuyResources
    {
        get
        {
            return (string)Language.listId["id2494"];
        }
    }

    public string ThisAccountAlreadyConnectedToFBProfileWouldYouLikeToCreateNewAccountAndLinkItToYourProfile
    {
        get
        {
            return (string)Language.listId["id5327"];
        }
    }

    public string YouSureYouWantToDeleteContact
    {
        get
        {
            return (string)Language.listId["id2195"];
        }
    }

    public string YouHaveToCreateClanEmblem
    {
        get
        {
            return (string)Language.listId["id2811"];
        }
    }

    public string YouCanSendNoMoreThanWarriors
    {
        get
        {
            return (string)Language.listId["id2319"];
        }
    }

    public string YouHaveToIndicateSubjectOfMessage
    {
        get
        {
            return (string)Language.listId["id3302"];
        }
    }

    public string City
    {
        get
        {
            return (string)Language.listId["id2165"];
        }
    }

    public string YouSureYouWantToCancelMarchAndReturnTroopInCity
    {
        get
        {
            return (string)Language.listId["id2840"];
        }
    }

    public string DueToChangesInListOfOnslaughtParticipantsThereAreNoMoreFreeSlotsForForcesHoweverYouCanOpenNewSlotAndPlaceThereYourTroop
    {
        get
        {
            return (string)Language.listId["id6244"];
        }
    }

    public string ImpossibleToTrainForcesFoodConsumptionExceedsItsProduction
    {
        get
        {
            return (string)Language.listId["id2011"];
        }
    }

    public string YouSureYouWantToDeleteSelectedMessages
    {
        get
        {
            return (string)Language.listId["id2086"];
        }
    }

    public string YouSureYouWantToDisbandClanAllResourcesExpendedOnItsCreationWillBeLost
    {
        get
        {
            return (string)Language.listId["id2854"];
        }
    }

    public string CantResearchByDonateNotEnoughMoney
    {
        get
        {
            return (string)Language.listId["id1033"];
        }
    }

    public string YouSureYouWantToAppointPlayerAsNewClanLeader
    {
        get
        {
            return (string)Language.listId["id2162"];
        }
    }

    public string EnterTextOfMessage
    {
        get
        {
            return (string)Language.listId["id2973"];
        }
    }

    public string YouSureYouWantToQuitClan
    {
        get
        {
            return (string)Language.listId["id2115"];
        }
    }

    public string Name
    {
        get
        {
            return (string)Language.listId["id2163"];
        }
    }

    public string YouSureYouWantToDeleteMessage
    {
        get
        {
            return (string)Language.listId["id2971"];
        }
    }

    public string YouEnteredInvalidSymbol
    {
        get
        {
            return (string)Language.listId["id7702"];
        }
    }

    public string YouSureYouWantToActivateNewBoost
    {
        get
        {
            return (string)Language.listId["id2765"];
        }
    }

    public string YouSureYouWantToRejectPlayerApplicationToJoinClan
    {
        get
        {
            return (string)Language.listId["id2148"];
        }
    }

    public string ToConductEspionageYouHaveToChooseAtLeastOneSpy
    {
        get
        {
            return (string)Language.listId["id3337"];
        }
    }

    public string CodeOfError
    {
        get
        {
            return (string)Language.listId["id3307"];
        }
    }

    public string FieldTagIsntFilled
    {
        get
        {
            return (string)Language.listId["id2801"];
        }
    }

    public string YouSureYouWantToDeleteSelectedContacts
    {
        get
        {
            return (string)Language.listId["id2256"];
        }
    }

    /// <summary>
    /// Collects 85 entries from Language.listId into one array in a fixed order. In the result,
    /// positions identify entries rather than keys, so any caller that picks a warning by index
    /// depends on the order of the Add calls below.
    /// </summary>
    public SimpleJson.JSONArray Warnings
    {
        get
        {
            // Later reads return the cached array at once, so Language.listId is consulted only on
            // the first read of this instance.
            if (_Warnings != null)
                return _Warnings;
            // The field is assigned before any entry is added. If a lookup below throws, the field
            // already holds the partly filled array, and the next read returns it as it is,
            // without the remaining entries.
            _Warnings = new SimpleJson.JSONArray();
            // Entries are added exactly as the lookup returns them, without the string cast the
            // single-text properties apply. Keys id267 to id289 fill indexes 0 to 22.
            _Warnings.Add(Language.listId["id267"]);
            _Warnings.Add(Language.listId["id268"]);
            _Warnings.Add(Language.listId["id269"]);
            _Warnings.Add(Language.listId["id270"]);
            _Warnings.Add(Language.listId["id271"]);
            _Warnings.Add(Language.listId["id272"]);
            _Warnings.Add(Language.listId["id273"]);
            _Warnings.Add(Language.listId["id274"]);
            _Warnings.Add(Language.listId["id275"]);
            _Warnings.Add(Language.listId["id276"]);
            _Warnings.Add(Language.listId["id277"]);
            _Warnings.Add(Language.listId["id278"]);
            _Warnings.Add(Language.listId["id279"]);
            _Warnings.Add(Language.listId["id280"]);
            _Warnings.Add(Language.listId["id281"]);
            _Warnings.Add(Language.listId["id282"]);
            _Warnings.Add(Language.listId["id283"]);
            _Warnings.Add(Language.listId["id284"]);
            _Warnings.Add(Language.listId["id285"]);
            _Warnings.Add(Language.listId["id286"]);
            _Warnings.Add(Language.listId["id287"]);
            _Warnings.Add(Language.listId["id288"]);
            _Warnings.Add(Language.listId["id289"]);
            // Index 23 starts the run id1119 to id1139, which fills indexes 23 to 43. For example,
            // Warnings[30] comes from id1126, since 1126 − 1119 + 23 = 30.
            _Warnings.Add(Language.listId["id1119"]);
            _Warnings.Add(Language.listId["id1120"]);
            _Warnings.Add(Language.listId["id1121"]);
            _Warnings.Add(Language.listId["id1122"]);
            _Warnings.Add(Language.listId["id1123"]);
            _Warnings.Add(Language.listId["id1124"]);
            _Warnings.Add(Language.listId["id1125"]);
            _Warnings.Add(Language.listId["id1126"]);
            _Warnings.Add(Language.listId["id1127"]);
            _Warnings.Add(Language.listId["id1128"]);
            _Warnings.Add(Language.listId["id1129"]);
            _Warnings.Add(Language.listId["id1130"]);
            _Warnings.Add(Language.listId["id1131"]);
            _Warnings.Add(Language.listId["id1132"]);
            _Warnings.Add(Language.listId["id1133"]);
            _Warnings.Add(Language.listId["id1134"]);
            _Warnings.Add(Language.listId["id1135"]);
            _Warnings.Add(Language.listId["id1136"]);
            _Warnings.Add(Language.listId["id1137"]);
            _Warnings.Add(Language.listId["id1138"]);
            _Warnings.Add(Language.listId["id1139"]);
            // id1913 to id1919 take indexes 44 to 50.
            _Warnings.Add(Language.listId["id1913"]);
            _Warnings.Add(Language.listId["id1914"]);
            _Warnings.Add(Language.listId["id1915"]);
            _Warnings.Add(Language.listId["id1916"]);
            _Warnings.Add(Language.listId["id1917"]);
            _Warnings.Add(Language.listId["id1918"]);
            _Warnings.Add(Language.listId["id1919"]);
            // id2778 to id2783 take indexes 51 to 56. They are followed by the single keys id2793
            // and id2800 at indexes 57 and 58.
            _Warnings.Add(Language.listId["id2778"]);
            _Warnings.Add(Language.listId["id2779"]);
            _Warnings.Add(Language.listId["id2780"]);
            _Warnings.Add(Language.listId["id2781"]);
            _Warnings.Add(Language.listId["id2782"]);
            _Warnings.Add(Language.listId["id2783"]);
            _Warnings.Add(Language.listId["id2793"]);
            _Warnings.Add(Language.listId["id2800"]);
            // Key order is not ascending here: id2868 at index 59 is followed by id1955 at 60 and
            // then id1731 at 61. Sorting the Add calls by key would move entries and change what
            // existing indexes return.
            _Warnings.Add(Language.listId["id2868"]);
            _Warnings.Add(Language.listId["id1955"]);
            _Warnings.Add(Language.listId["id1731"]);
            _Warnings.Add(Language.listId["id1732"]);
            _Warnings.Add(Language.listId["id1733"]);
            _Warnings.Add(Language.listId["id1734"]);
            _Warnings.Add(Language.listId["id1735"]);
            // id1769 sits at index 66, after id1731 to id1735 at indexes 61 to 65.
            _Warnings.Add(Language.listId["id1769"]);
            // id6131 to id6133 take indexes 67 to 69, and id6284 to id6289 continue at 70 to 75.
            _Warnings.Add(Language.listId["id6131"]);
            _Warnings.Add(Language.listId["id6132"]);
            _Warnings.Add(Language.listId["id6133"]);
            _Warnings.Add(Language.listId["id6284"]);
            _Warnings.Add(Language.listId["id6285"]);
            _Warnings.Add(Language.listId["id6286"]);
            _Warnings.Add(Language.listId["id6287"]);
            _Warnings.Add(Language.listId["id6288"]);
            _Warnings.Add(Language.listId["id6289"]);
            // id6392 to id6396 fill indexes 76 to 80.
            _Warnings.Add(Language.listId["id6392"]);
            _Warnings.Add(Language.listId["id6393"]);
            _Warnings.Add(Language.listId["id6394"]);
            _Warnings.Add(Language.listId["id6395"]);
            _Warnings.Add(Language.listId["id6396"]);
      // The final run id6806 to id6809 fills indexes 81 to 84. A warning appended after it gets
      // index 85 without shifting any earlier entry, whereas one inserted higher up shifts every
      // entry below it.
      _Warnings.Add(Language.listId["id6806"]);
            _Warnings.Add(Language.listId["id6807"]);
            _Warnings.Add(Language.listId["id6808"]);
            _Warnings.Add(Language.listId["id6809"]);
            // Returns the instance shared with every later caller, not a copy.
            return _Warnings;
        }
    }

    /// <summary>
    /// Builds a 13-entry array from the consecutive keys id5869 to id5881 on first read, so index i
    /// comes from key 5869 + i. For example, index 12 is id5881.
    /// </summary>
    public SimpleJson.JSONArray PushNotifications
    {
        get
        {
            // Same caching as Warnings: once built, the array is returned without any new lookups.
            if (_PushNotifications != null)
                return _PushNotifications;
            // Assigned before filling, so a lookup that throws leaves a shorter array cached for
            // later reads.
            _PushNotifications = new SimpleJson.JSONArray();
            _PushNotifications.Add(Language.listId["id5869"]);
            _PushNotifications.Add(Language.listId["id5870"]);
            _PushNotifications.Add(Language.listId["id5871"]);
            _PushNotifications.Add(Language.listId["id5872"]);
            _PushNotifications.Add(Language.listId["id5873"]);
            _PushNotifications.Add(Language.listId["id5874"]);
            _PushNotifications.Add(Language.listId["id5875"]);
            _PushNotifications.Add(Language.listId["id5876"]);
            _PushNotifications.Add(Language.listId["id5877"]);
            _PushNotifications.Add(Language.listId["id5878"]);
            _PushNotifications.Add(Language.listId["id5879"]);
            _PushNotifications.Add(Language.listId["id5880"]);
            _PushNotifications.Add(Language.listId["id5881"]);
            // The caller receives the cached array itself. Adding to or removing from it changes
            // what every later read of this property returns.
            return _PushNotifications;
        }
    }

    /// <summary>
    /// Builds a 64-entry array on first read and caches it per instance. Indexes 0 to 45 map
    /// directly to keys id4997 to id5042, so index i reads key 4997 + i. The 18 entries after that
    /// come from scattered keys.
    /// </summary>
    public SimpleJson.JSONArray Notifications
    {
        get
        {
            // The cached result is returned without consulting Language.listId again, so a table
            // changed later does not alter this array.
            if (_Notifications != null)
                return _Notifications;
            // As in the other two lists, the array is stored before any entry is added, so an
            // exception partway through leaves a partial list cached.
            _Notifications = new SimpleJson.JSONArray();
            // Worked example of the direct mapping: Notifications[10] comes from id5007, since
            // 4997 + 10 = 5007.
            _Notifications.Add(Language.listId["id4997"]);
            _Notifications.Add(Language.listId["id4998"]);
            _Notifications.Add(Language.listId["id4999"]);
            _Notifications.Add(Language.listId["id5000"]);
            _Notifications.Add(Language.listId["id5001"]);
            _Notifications.Add(Language.listId["id5002"]);
            _Notifications.Add(Language.listId["id5003"]);
            _Notifications.Add(Language.listId["id5004"]);
            _Notifications.Add(Language.listId["id5005"]);
            _Notifications.Add(Language.listId["id5006"]);
            _Notifications.Add(Language.listId["id5007"]);
            _Notifications.Add(Language.listId["id5008"]);
            _Notifications.Add(Language.listId["id5009"]);
            _Notifications.Add(Language.listId["id5010"]);
            _Notifications.Add(Language.listId["id5011"]);
            _Notifications.Add(Language.listId["id5012"]);
            _Notifications.Add(Language.listId["id5013"]);
            _Notifications.Add(Language.listId["id5014"]);
            _Notifications.Add(Language.listId["id5015"]);
            _Notifications.Add(Language.listId["id5016"]);
            _Notifications.Add(Language.listId["id5017"]);
            _Notifications.Add(Language.listId["id5018"]);
            _Notifications.Add(Language.listId["id5019"]);
            _Notifications.Add(Language.listId["id5020"]);
            _Notifications.Add(Language.listId["id5021"]);
            _Notifications.Add(Language.listId["id5022"]);
            _Notifications.Add(Language.listId["id5023"]);
            _Notifications.Add(Language.listId["id5024"]);
            _Notifications.Add(Language.listId["id5025"]);
            _Notifications.Add(Language.listId["id5026"]);
            _Notifications.Add(Language.listId["id5027"]);
            _Notifications.Add(Language.listId["id5028"]);
            _Notifications.Add(Language.listId["id5029"]);
            _Notifications.Add(Language.listId["id5030"]);
            _Notifications.Add(Language.listId["id5031"]);
            _Notifications.Add(Language.listId["id5032"]);
            _Notifications.Add(Language.listId["id5033"]);
            _Notifications.Add(Language.listId["id5034"]);
            _Notifications.Add(Language.listId["id5035"]);
            _Notifications.Add(Language.listId["id5036"]);
            _Notifications.Add(Language.listId["id5037"]);
            _Notifications.Add(Language.listId["id5038"]);
            _Notifications.Add(Language.listId["id5039"]);
            _Notifications.Add(Language.listId["id5040"]);
            _Notifications.Add(Language.listId["id5041"]);
            _Notifications.Add(Language.listId["id5042"]);
            // The direct mapping ends here. Index 46 is id5319, then id642 and id643 follow at
            // indexes 47 and 48.
            _Notifications.Add(Language.listId["id5319"]);
            _Notifications.Add(Language.listId["id642"]);
            _Notifications.Add(Language.listId["id643"]);
            // id1705, id1730 and id1817 take indexes 49 to 51.
            _Notifications.Add(Language.listId["id1705"]);
            _Notifications.Add(Language.listId["id1730"]);
            _Notifications.Add(Language.listId["id1817"]);
            // id5684 to id5687 take indexes 52 to 55.
            _Notifications.Add(Language.listId["id5684"]);
            _Notifications.Add(Language.listId["id5685"]);
            _Notifications.Add(Language.listId["id5686"]);
            _Notifications.Add(Language.listId["id5687"]);
            // id6012 to id6014 take indexes 56 to 58, then id6081 sits at 59 and id6391 at 60.
            _Notifications.Add(Language.listId["id6012"]);
            _Notifications.Add(Language.listId["id6013"]);
            _Notifications.Add(Language.listId["id6014"]);
            _Notifications.Add(Language.listId["id6081"]);
            _Notifications.Add(Language.listId["id6391"]);
            // id7500 to id7502 close the list at indexes 61 to 63. The count of 64 is set by these
            // Add calls alone.
            _Notifications.Add(Language.listId["id7500"]);
            _Notifications.Add(Language.listId["id7501"]);
            _Notifications.Add(Language.listId["id7502"]);
            // Hands out the same cached array on every call after the first.
            return _Notifications;
        }
    }
}
