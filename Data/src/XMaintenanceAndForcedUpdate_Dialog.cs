/// <summary>
/// Summary description for XMaintenanceAndForcedUpdate_Dialog
/// </summary>
public class XMaintenanceAndForcedUpdate_Dialog
{
    #region properties (18)
    /// <summary>
    /// Each getter returns Language.listId for a fixed key on every call, with no caching or
    /// fallback in this class.
    /// </summary>
    public string RestartApplication
    {
        get { return Language.listId["id5322"]; } 
    }
    /// <summary>
    /// NewGameVersionIsAvailable (id6335), WantToUpdateApplicationToLatestVersionNow (id6336) and
    /// this text (id6337) continue that run directly after Part6 at id6334.
    /// </summary>
    public string ToContinueYouNeedToUpdateApplicationToLatestVersion
    {
        get { return Language.listId["id6337"]; } 
    }
    public string WantToUpdateApplicationToLatestVersionNow
    {
        get { return Language.listId["id6336"]; } 
    }
    /// <summary>
    /// The six TextOfTechnicalWorksPart properties are declared out of order, but their keys run in
    /// sequence. Part N reads id(6328 + N), so Part1 is id6329 and Part4 is id6332, one past
    /// TechnicalWorks at id6328.
    /// </summary>
    public string TextOfTechnicalWorksPart1
    {
        get { return Language.listId["id6329"]; } 
    }
    public string TextOfTechnicalWorksPart6
    {
        get { return Language.listId["id6334"]; } 
    }
    public string NewGameVersionIsAvailable
    {
        get { return Language.listId["id6335"]; } 
    }
    public string GameUpdateIsAvailable
    {
        get { return Language.listId["id4980"]; } 
    }
    public string TextOfTechnicalWorksPart4
    {
        get { return Language.listId["id6332"]; } 
    }
    public string UpdateOfGame
    {
        get { return Language.listId["id4979"]; } 
    }
    /// <summary>
    /// RestartApplication (id5322) and this error text (id5323) are the only pair taken from the
    /// id53xx range.
    /// </summary>
    public string OccurredErrorWhileCommunicatingWithServerPleaseRestartApplication
    {
        get { return Language.listId["id5323"]; } 
    }
    public string ServersAreOnPlannedTechnicalWorksAfterWhichYouCanReturnToFascinatingWorldOfBattlesAndClanConfrontation
    {
        get { return Language.listId["id4977"]; } 
    }
    public string TextOfTechnicalWorksPart3
    {
        get { return Language.listId["id6331"]; } 
    }
    /// <summary>
    /// MaintenanceOfServers, the ServersAre text, PleaseTryToEnterGameInAFewMinutes, UpdateOfGame,
    /// GameUpdateIsAvailable and the Gods text occupy the consecutive keys id4976 to id4981.
    /// </summary>
    public string MaintenanceOfServers
    {
        get { return Language.listId["id4976"]; } 
    }
    public string GodsRemindedUsAboutThemByBringingChangesInLifeOfFreeManyJarlsAlreadyImbuedChangesAndUseGiftsOfGodsHurryRefreshGameAndEnjoyInnovations
    {
        get { return Language.listId["id4981"]; } 
    }
    public string TechnicalWorks
    {
        get { return Language.listId["id6328"]; } 
    }
    public string TextOfTechnicalWorksPart2
    {
        get { return Language.listId["id6330"]; } 
    }
    public string PleaseTryToEnterGameInAFewMinutes
    {
        get { return Language.listId["id4978"]; } 
    }
    public string TextOfTechnicalWorksPart5
    {
        get { return Language.listId["id6333"]; } 
    }
    #endregion
}
