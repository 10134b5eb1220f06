/// <summary>
/// Summary description for XTutorial
/// </summary>
public class XTutorial
{
    #region properties (29)
    /// <summary>
    /// Every getter reads Language.listId with a fixed key on each call and none caches, so a
    /// property's place in the class affects nothing.
    /// </summary>
    public string N4_21SpeedUpResearchForFree
    {
        get { return Language.listId["id2953"]; } 
    }
    public string N10_6ReportsAreDisplayedInMail
    {
        get { return Language.listId["id2968"]; } 
    }
    /// <summary>
    /// FinalStep (id1799) and BeforeAcquaintanceWithPlayerDialog (id1803) carry no numeric prefix
    /// and come from a separate, lower key range.
    /// </summary>
    public string FinalStep
    {
        get { return Language.listId["id1799"]; } 
    }
    public string N8_23WatchProgressOfProcessAndSpeedUpItIfYouWant
    {
        get { return Language.listId["id2958"]; } 
    }
    public string N9_41YouCanWithdrawYourArmy
    {
        get { return Language.listId["id2965"]; } 
    }
    public string N10_14ExamineAndAnalyseYourReports
    {
        get { return Language.listId["id2969"]; } 
    }
    /// <summary>
    /// The N2 keys are not contiguous: N2_1 is id2925, N2_12 is id2926 and N2_16 is id2928, yet
    /// N2_23 jumps to id2949. A neighbour's key therefore says nothing reliable about a new entry's
    /// key.
    /// </summary>
    public string N2_1BuildFarm
    {
        get { return Language.listId["id2925"]; } 
    }
    public string N8_17YouCanChooseNumberOfWarriorsToTrain
    {
        get { return Language.listId["id2957"]; } 
    }
    /// <summary>
    /// Declaration order does not follow the numeric prefixes: N1_1Greeting appears ninth, after
    /// N4_21, N10_6 and N8_23, so look up a step by its name, not by its position.
    /// </summary>
    public string N1_1Greeting
    {
        get { return Language.listId["id2924"]; } 
    }
    public string N4_7AdvantagesOfResearches
    {
        get { return Language.listId["id2952"]; } 
    }
    public string N2_16TakeYourReward
    {
        get { return Language.listId["id2928"]; } 
    }
    public string N9_46ResourcesWillBeAddedAfterReturnOfYourArmy
    {
        get { return Language.listId["id2966"]; } 
    }
    public string N2_23CompleteRecommendedQuests
    {
        get { return Language.listId["id2949"]; } 
    }
    public string N10_26PlunderIsWayToGetResources
    {
        get { return Language.listId["id2970"]; } 
    }
    public string N9_28SpeedUpYourArmy
    {
        get { return Language.listId["id2963"]; } 
    }
    public string N9_21ChooseWarriorsAndSendAttack
    {
        get { return Language.listId["id2961"]; } 
    }
    /// <summary>
    /// From N2_23 at id2949 through N10_26 at id2970 the keys form an unbroken run in prefix order;
    /// for example, N8_1 is id2955, N9_1 is id2959 and N10_1 is id2967.
    /// </summary>
    public string N9_1AttackToGetResources
    {
        get { return Language.listId["id2959"]; } 
    }
    public string N9_36SuccessfulAttackCollectingResources
    {
        get { return Language.listId["id2964"]; } 
    }
    public string N8_12BlockedWillBeAvailableAfterResearchUpgrade
    {
        get { return Language.listId["id2956"]; } 
    }
    public string BeforeAcquaintanceWithPlayerDialog
    {
        get { return Language.listId["id1803"]; } 
    }
    /// <summary>
    /// This text uses id6380, far from the id29xx keys of the prefixed entries.
    /// </summary>
    public string LordGodsFavorYouForSuccessfulCompletionOfInitialTasksYouGetASpecialGiftVIPStatusFor1DayUseItWisely
    {
        get { return Language.listId["id6380"]; } 
    }
    public string N10_1YouGetReportRightAwayAfterBattle
    {
        get { return Language.listId["id2967"]; } 
    }
    public string N2_12SpeedUpFarmConstructionForFree
    {
        get { return Language.listId["id2926"]; } 
    }
    public string N8_1TrainWarriors
    {
        get { return Language.listId["id2955"]; } 
    }
    public string N3_23ComplimentNowThereIsLumber
    {
        get { return Language.listId["id2951"]; } 
    }
    public string N9_12TapOnObjectToGetInformation
    {
        get { return Language.listId["id2960"]; } 
    }
    public string N3_14SpeedUpLumberConstructionForFree
    {
        get { return Language.listId["id2950"]; } 
    }
    public string N7_7BuildBarrack
    {
        get { return Language.listId["id2954"]; } 
    }
    public string N9_27WatchYourArmyMoveOnMap
    {
        get { return Language.listId["id2962"]; } 
    }
    #endregion
}
