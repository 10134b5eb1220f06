/*
 * Exposes localized interface text for several screens and dialogs: boosts, detailed mail
 * messages, clan help, stronghold resource statistics, unit training, clan gifts and building
 * upgrade rewards. Every text comes from the shared Language.listId table by a fixed key, so these
 * classes hold no text of their own and depend on that table being filled before any getter runs.
 * Single-string properties look the key up again on every read. The JSONArray properties instead
 * build a list once on first read and keep returning that same cached list, so the position of
 * each Add call fixes which text a numeric index selects.
 */
using SimpleJson;

/// <summary>
/// Groups the boost window texts: single captions and prompts as string properties, plus three
/// index-addressed lists of boost names, boost descriptions and active-boost descriptions.
/// </summary>
public class XBoosts
{
    /// <summary>
    /// Each string property reads Language.listId afresh and applies an explicit cast, so it
    /// reflects the table's current contents on every call. A null entry comes back as null, and a
    /// stored value that is not a string makes the cast throw InvalidCastException. The getter
    /// returns the text exactly as stored and does no formatting of its own.
    /// </summary>
    public string WinNameProductionFood                  {get{ return (string) Language.listId["id954" ];}}
    public string WinNameNonAgression                    {get{ return (string) Language.listId["id960" ];}}
    public string WinNameProductionSilver                {get{ return (string) Language.listId["id957" ];}}
    public string YouSureYouWantToActivateNewBoost       {get{ return (string) Language.listId["id1090"];}}
    public string WinNameUsageResourceFood               {get{ return (string) Language.listId["id961" ];}}
    public string WinNameProductionWood                  {get{ return (string) Language.listId["id953" ];}}
    public string WinNameAttackIncrease                  {get{ return (string) Language.listId["id952" ];}}
    public string BoostIsActivated                       {get{ return (string) Language.listId["id1202"];}}
    public string WinNameHeroXp                          {get{ return (string) Language.listId["id959" ];}}
    public string BoostsWinName                          {get{ return (string) Language.listId["id978" ];}}
    public string WinNameDefenceIncrease                 {get{ return (string) Language.listId["id958" ];}}
    public string YouHaveActiveBoostOfThisCategory       {get{ return (string) Language.listId["id1089"];}}
    public string WinNameProductionStone                 {get{ return (string) Language.listId["id956" ];}}
    public string WinNameProductionMetal                 {get{ return (string) Language.listId["id955" ];}}

    /// <summary>
    /// Holds the boost name list once it has been built. It stays null until the first read of
    /// BoostsName, which is the signal the getter uses to build it.
    /// </summary>
    private JSONArray _BoostsName;
    /// <summary>
    /// Returns 37 boost names in a fixed order; a caller reading element i gets the text added by
    /// the i-th Add call below.
    /// </summary>
    public JSONArray BoostsName
    {
        get
        {
            // Once built, the list is returned unchanged, so texts read at first access stay in
            // effect even if Language.listId is later replaced or edited.
            if (_BoostsName != null)
            {
                return _BoostsName;    
            }

            // The list is filled in one pass from the language table. A lookup that fails part way
            // leaves the field holding a partial list, and the null check above then returns that
            // partial list on every later read.
            _BoostsName = new JSONArray();
            // Index 0 comes from key id833; the eleven keys id833 through id843 fill indices 0 to
            // 10.
            _BoostsName.Add(Language.listId["id833" ]);
            _BoostsName.Add(Language.listId["id834" ]);
            _BoostsName.Add(Language.listId["id835" ]);
            _BoostsName.Add(Language.listId["id836" ]);
            _BoostsName.Add(Language.listId["id837" ]);
            _BoostsName.Add(Language.listId["id838" ]);
            _BoostsName.Add(Language.listId["id839" ]);
            _BoostsName.Add(Language.listId["id840" ]);
            _BoostsName.Add(Language.listId["id841" ]);
            _BoostsName.Add(Language.listId["id842" ]);
            _BoostsName.Add(Language.listId["id843" ]);
            // Past index 10 the keys are no longer consecutive: index 11 is id1924, index 12 is
            // id3141, and indices 13 to 36 run from id5658 to id5681. Adding, removing or
            // reordering a line shifts every later index.
            _BoostsName.Add(Language.listId["id1924"]);
            _BoostsName.Add(Language.listId["id3141"]);
            _BoostsName.Add(Language.listId["id5658"]);
            _BoostsName.Add(Language.listId["id5659"]);
            _BoostsName.Add(Language.listId["id5660"]);
            _BoostsName.Add(Language.listId["id5661"]);
            _BoostsName.Add(Language.listId["id5662"]);
            _BoostsName.Add(Language.listId["id5663"]);
            _BoostsName.Add(Language.listId["id5664"]);
            _BoostsName.Add(Language.listId["id5665"]);
            _BoostsName.Add(Language.listId["id5666"]);
            _BoostsName.Add(Language.listId["id5667"]);
            _BoostsName.Add(Language.listId["id5668"]);
            _BoostsName.Add(Language.listId["id5669"]);
            _BoostsName.Add(Language.listId["id5670"]);
            _BoostsName.Add(Language.listId["id5671"]);
            _BoostsName.Add(Language.listId["id5672"]);
            _BoostsName.Add(Language.listId["id5673"]);
            _BoostsName.Add(Language.listId["id5674"]);
            _BoostsName.Add(Language.listId["id5675"]);
            _BoostsName.Add(Language.listId["id5676"]);
            _BoostsName.Add(Language.listId["id5677"]);
            _BoostsName.Add(Language.listId["id5678"]);
            _BoostsName.Add(Language.listId["id5679"]);
            _BoostsName.Add(Language.listId["id5680"]);
            _BoostsName.Add(Language.listId["id5681"]);
            
            // Returns the same JSONArray instance on every call, so a caller that modifies it
            // changes what all later callers see.
            return _BoostsName;
        }
    }
    
    /// <summary>
    /// Caches the boost description list after its first build, using the same null-means-unbuilt
    /// rule as _BoostsName.
    /// </summary>
    private JSONArray _BoostsDescription;
    /// <summary>
    /// Returns 52 description texts, index-addressed like BoostsName, built lazily and cached for
    /// later reads.
    /// </summary>
    public JSONArray BoostsDescription
    {
        get
        {
            if (_BoostsDescription != null)
            {
                return _BoostsDescription;    
            }

            // Indices 0 to 10 take keys id844 to id854, index 11 takes id1923 and index 12 takes
            // id3140.
            _BoostsDescription = new JSONArray();
            _BoostsDescription.Add(Language.listId["id844"]);
            _BoostsDescription.Add(Language.listId["id845"]);
            _BoostsDescription.Add(Language.listId["id846"]);
            _BoostsDescription.Add(Language.listId["id847"]);
            _BoostsDescription.Add(Language.listId["id848"]);
            _BoostsDescription.Add(Language.listId["id849"]);
            _BoostsDescription.Add(Language.listId["id850"]);
            _BoostsDescription.Add(Language.listId["id851"]);
            _BoostsDescription.Add(Language.listId["id852"]);
            _BoostsDescription.Add(Language.listId["id853"]);
            _BoostsDescription.Add(Language.listId["id854"]);
            _BoostsDescription.Add(Language.listId["id1923"]);
            _BoostsDescription.Add(Language.listId["id3140"]);
            // Indices 13 to 36 take the run id5634 to id5657. For example, index 13 is id5634 and
            // index 36 is id5657.
            _BoostsDescription.Add(Language.listId["id5634"]);
            _BoostsDescription.Add(Language.listId["id5635"]);
            _BoostsDescription.Add(Language.listId["id5636"]);
            _BoostsDescription.Add(Language.listId["id5637"]);
            _BoostsDescription.Add(Language.listId["id5638"]);
            _BoostsDescription.Add(Language.listId["id5639"]);
            _BoostsDescription.Add(Language.listId["id5640"]);
            _BoostsDescription.Add(Language.listId["id5641"]);
            _BoostsDescription.Add(Language.listId["id5642"]);
            _BoostsDescription.Add(Language.listId["id5643"]);
            _BoostsDescription.Add(Language.listId["id5644"]);
            _BoostsDescription.Add(Language.listId["id5645"]);
            _BoostsDescription.Add(Language.listId["id5646"]);
            _BoostsDescription.Add(Language.listId["id5647"]);
            _BoostsDescription.Add(Language.listId["id5648"]);
            _BoostsDescription.Add(Language.listId["id5649"]);
            _BoostsDescription.Add(Language.listId["id5650"]);
            _BoostsDescription.Add(Language.listId["id5651"]);
            _BoostsDescription.Add(Language.listId["id5652"]);
            _BoostsDescription.Add(Language.listId["id5653"]);
            _BoostsDescription.Add(Language.listId["id5654"]);
            _BoostsDescription.Add(Language.listId["id5655"]);
            _BoostsDescription.Add(Language.listId["id5656"]);
            _BoostsDescription.Add(Language.listId["id5657"]);
            // Indices 37 to 51 take id6419 to id6433, which makes this list 15 entries longer than
            // BoostsName.
            _BoostsDescription.Add(Language.listId["id6419"]);
            _BoostsDescription.Add(Language.listId["id6420"]);
            _BoostsDescription.Add(Language.listId["id6421"]);
            _BoostsDescription.Add(Language.listId["id6422"]);
            _BoostsDescription.Add(Language.listId["id6423"]);
            _BoostsDescription.Add(Language.listId["id6424"]);
            _BoostsDescription.Add(Language.listId["id6425"]);
            _BoostsDescription.Add(Language.listId["id6426"]);
            _BoostsDescription.Add(Language.listId["id6427"]);
            _BoostsDescription.Add(Language.listId["id6428"]);
            _BoostsDescription.Add(Language.listId["id6429"]);
            _BoostsDescription.Add(Language.listId["id6430"]);
            _BoostsDescription.Add(Language.listId["id6431"]);
            _BoostsDescription.Add(Language.listId["id6432"]);
            _BoostsDescription.Add(Language.listId["id6433"]);
            // Only the first build reads these keys; every later call returns the cached array.
            return _BoostsDescription;
        }
    }
    
    /// <summary>
    /// Caches the active-boost description list, null until ActiveBoostsDescription is first read.
    /// </summary>
    private JSONArray _ActiveBoostsDescription;
    /// <summary>
    /// Returns 37 texts in fixed positions, built on first access and reused afterwards.
    /// </summary>
    public JSONArray ActiveBoostsDescription
    {
        get
        {
            if (_ActiveBoostsDescription != null)
            {
                return _ActiveBoostsDescription;    
            }

            // Indices 0 to 10 come from id979 to id989, index 11 from id1922 and index 12 from
            // id3139.
            _ActiveBoostsDescription = new JSONArray();
            _ActiveBoostsDescription.Add(Language.listId["id979" ]);
            _ActiveBoostsDescription.Add(Language.listId["id980" ]);
            _ActiveBoostsDescription.Add(Language.listId["id981" ]);
            _ActiveBoostsDescription.Add(Language.listId["id982" ]);
            _ActiveBoostsDescription.Add(Language.listId["id983" ]);
            _ActiveBoostsDescription.Add(Language.listId["id984" ]);
            _ActiveBoostsDescription.Add(Language.listId["id985" ]);
            _ActiveBoostsDescription.Add(Language.listId["id986" ]);
            _ActiveBoostsDescription.Add(Language.listId["id987" ]);
            _ActiveBoostsDescription.Add(Language.listId["id988" ]);
            _ActiveBoostsDescription.Add(Language.listId["id989" ]);
            _ActiveBoostsDescription.Add(Language.listId["id1922"]);
            _ActiveBoostsDescription.Add(Language.listId["id3139"]);
            // Indices 13 to 36 come from id5610 to id5633, so index 20 here, for example, is
            // id5617.
            _ActiveBoostsDescription.Add(Language.listId["id5610"]);
            _ActiveBoostsDescription.Add(Language.listId["id5611"]);
            _ActiveBoostsDescription.Add(Language.listId["id5612"]);
            _ActiveBoostsDescription.Add(Language.listId["id5613"]);
            _ActiveBoostsDescription.Add(Language.listId["id5614"]);
            _ActiveBoostsDescription.Add(Language.listId["id5615"]);
            _ActiveBoostsDescription.Add(Language.listId["id5616"]);
            _ActiveBoostsDescription.Add(Language.listId["id5617"]);
            _ActiveBoostsDescription.Add(Language.listId["id5618"]);
            _ActiveBoostsDescription.Add(Language.listId["id5619"]);
            _ActiveBoostsDescription.Add(Language.listId["id5620"]);
            _ActiveBoostsDescription.Add(Language.listId["id5621"]);
            _ActiveBoostsDescription.Add(Language.listId["id5622"]);
            _ActiveBoostsDescription.Add(Language.listId["id5623"]);
            _ActiveBoostsDescription.Add(Language.listId["id5624"]);
            _ActiveBoostsDescription.Add(Language.listId["id5625"]);
            _ActiveBoostsDescription.Add(Language.listId["id5626"]);
            _ActiveBoostsDescription.Add(Language.listId["id5627"]);
            _ActiveBoostsDescription.Add(Language.listId["id5628"]);
            _ActiveBoostsDescription.Add(Language.listId["id5629"]);
            _ActiveBoostsDescription.Add(Language.listId["id5630"]);
            _ActiveBoostsDescription.Add(Language.listId["id5631"]);
            _ActiveBoostsDescription.Add(Language.listId["id5632"]);
            _ActiveBoostsDescription.Add(Language.listId["id5633"]);

            return _ActiveBoostsDescription;
        }
    }
}
/// <summary>
/// Supplies the captions and message bodies for detailed mail views, covering clan events, gifts,
/// competitions and system messages, along with a cached list of medal place texts.
/// </summary>
public class XMailMoreDetailed_Dialogs
{
    /// <summary>
    /// Looked up on each read like every string property in this file; nothing is cached for single
    /// strings, so a table update shows up on the next read.
    /// </summary>
    public string ParticipantsOfOnslaught                                    {get{ return (string) Language.listId["id6453"];}}
    public string InformationAboutPlayer                                     {get{ return (string) Language.listId["id2295"];}}
    public string Information                                                {get{ return (string) Language.listId["id221" ];}}
    public string WinName_YouReceivedGift                                    {get{ return (string) Language.listId["id2304"];}}
    public string Levy                                                       {get{ return (string) Language.listId["id6447"];}}
    public string LeaderOfClan                                               {get{ return (string) Language.listId["id2286"];}}
    public string Participants                                               {get{ return (string) Language.listId["id2288"];}}
    public string WinName_ChosenNewLeaderOfClan                              {get{ return (string) Language.listId["id2298"];}}
    public string WinName_InvitationToClan                                   {get{ return (string) Language.listId["id2282"];}}
    public string YourRequestForJoiningClanBeenRejected                      {get{ return (string) Language.listId["id2290"];}}
    public string PlayerLeftNewMessageOnClanWall                             {get{ return (string) Language.listId["id2301"];}}
    public string PlayerBeenChosenNewLeaderOfYourClan                        {get{ return (string) Language.listId["id2299"];}}
    public string WinName_InvitationBeenDenied                               {get{ return (string) Language.listId["id2310"];}}
    public string WinName_SystemMessage                                      {get{ return (string) Language.listId["id2281"];}}
    public string Position                                                   {get{ return (string) Language.listId["id2303"];}}
    public string WinName_NewPostOnClanWall                                  {get{ return (string) Language.listId["id2300"];}}
    /// <summary>
    /// Names containing N refer to texts that the caller presumably completes with values; this
    /// getter returns the stored text without substitution.
    /// </summary>
    public string YouTookNPlaceInDailyCompetitionNAndGetReward               {get{ return (string) Language.listId["id1850"];}}
    public string YouAreAlreadyInThisClan                                    {get{ return (string) Language.listId["id6011"];}}
    public string PlayerSentMessageToAllClanParticipants                     {get{ return (string) Language.listId["id2313"];}}
    public string YouLeftClan                                                {get{ return (string) Language.listId["id2292"];}}
    public string PlayerJoinedYourClan                                       {get{ return (string) Language.listId["id2297"];}}
    public string PlayerLeftYourClan                                         {get{ return (string) Language.listId["id2294"];}}
    public string WinName_PlayerJoinedClan                                   {get{ return (string) Language.listId["id2296"];}}
    public string Power                                                      {get{ return (string) Language.listId["id2287"];}}
    public string WinName_VictoryInCompetition                               {get{ return (string) Language.listId["id1848"];}}
    public string InformationAboutClan                                       {get{ return (string) Language.listId["id2285"];}}
    public string WinName_PlayerLeftClan                                     {get{ return (string) Language.listId["id2293"];}}
    public string WinName_MessageToAllClanParticipants                       {get{ return (string) Language.listId["id2312"];}}
    /// <summary>
    /// Reads key id220, one of the few low-numbered keys in this class. Keys are plain lookup
    /// strings and can be reordered freely across properties.
    /// </summary>
    public string JarlNSentYouGift                                           {get{ return (string) Language.listId["id220" ];}}
    public string WinName_NewAchievement                                     {get{ return (string) Language.listId["id1847"];}}
    public string PlayerSentYouGift                                          {get{ return (string) Language.listId["id2305"];}}
    public string ReputeProperties                                           {get{ return (string) Language.listId["id6445"];}}
    public string WinName_RequestDenied                                      {get{ return (string) Language.listId["id2289"];}}
    public string WinName_YourPositionInClanBeenChanged                      {get{ return (string) Language.listId["id2306"];}}
    public string WinName_YouLeftClan                                        {get{ return (string) Language.listId["id2291"];}}
    public string Reward                                                     {get{ return (string) Language.listId["id6446"];}}
    public string PlayerAcceptedInvitationToJoinYourClan                     {get{ return (string) Language.listId["id2309"];}}
    public string YouAreInvitedToJoinClan                                    {get{ return (string) Language.listId["id2283"];}}
    public string WinName_InvitationAccepted                                 {get{ return (string) Language.listId["id2308"];}}
    public string YourPositionInClanBeenChanged                              {get{ return (string) Language.listId["id2307"];}}
    public string PlayerDeniedInvitationToJoinYourClan                       {get{ return (string) Language.listId["id2311"];}}
    public string YouEarnedNPointsInDailyCompetitionNAndGetReward            {get{ return (string) Language.listId["id1849"];}}

    /// <summary>
    /// Holds the medal place list after its first build, null until then.
    /// </summary>
    private JSONArray _MedalPlace;
    /// <summary>
    /// Returns four texts in a fixed order, index 0 to 3, built from consecutive keys on first read
    /// and then cached.
    /// </summary>
    public JSONArray MedalPlace
    {
        get
        {
            if (_MedalPlace != null)
            {
                return _MedalPlace;    
            }

            // Index 0 is id1851 and index 3 is id1854; a caller indexing past 3 falls outside the
            // four Add calls made here.
            _MedalPlace = new JSONArray();
            _MedalPlace.Add(Language.listId["id1851"]);
            _MedalPlace.Add(Language.listId["id1852"]);
            _MedalPlace.Add(Language.listId["id1853"]);
            _MedalPlace.Add(Language.listId["id1854"]);
            
            // Later calls skip the build and return this same instance, including any changes a
            // caller made to it.
            return _MedalPlace;
        }
    }
}
/// <summary>
/// Provides the texts for the clan help screen, such as help requests, loyalty point counters and
/// the window caption; it has only string properties and keeps no state.
/// </summary>
public class XAlliance_PlayerIn_HelpClan_Screen
{
    /// <summary>
    /// Keeps the same lookup-and-cast pattern, so a missing or non-string entry behaves as in
    /// XBoosts.
    /// </summary>
    public string HelpMeFasterUpgradeNNToNLevel                               {get{ return (string) Language.listId["id225" ];}}
    public string RequestsForAssistanceNo                                     {get{ return (string) Language.listId["id5883"];}}
    public string HelpParticipantsInYourClanTheHigherLevelOfPalaceTheMoreHelpYouCanGet {get{ return (string) Language.listId["id2107"];}}
    public string LoyaltyPoints                                               {get{ return (string) Language.listId["id2105"];}}
    public string TodayYouEarnedMaximumPointsAbilityGetPointsWillBeAvailableThrough {get{ return (string) Language.listId["id5882"];}}
    public string Loyalty                                                     {get{ return (string) Language.listId["id2976"];}}
    public string Prowess                                                     {get{ return (string) Language.listId["id5807"];}}
    public string PointsTodayEarned                                           {get{ return (string) Language.listId["id901" ];}}
    public string Knowledge                                                   {get{ return (string) Language.listId["id6004"];}}
    public string HelpMeConstructBuildingOfLevel                              {get{ return (string) Language.listId["id2106"];}}
    /// <summary>
    /// The window caption uses a Win_Name property, as the other screen classes here do; that
    /// property and Building in this class resolve to keys different from the same-named properties
    /// elsewhere.
    /// </summary>
    public string Win_Name                                                    {get{ return (string) Language.listId["id2103"];}}
    public string Building                                                    {get{ return (string) Language.listId["id6005"];}}
    
    
}
/// <summary>
/// Provides the labels for the stronghold statistics screen, covering production, consumption,
/// capacity and bonus columns; every member is a stateless per-call lookup.
/// </summary>
public class XStronghold_Statistics_AnyResourse_Screen
{
    /// <summary>
    /// Each getter maps one label to one key. Properties with the same name in other classes, such
    /// as Level or Building here, read different keys and are unrelated to each other.
    /// </summary>
    public string Constructions                                               {get{ return (string) Language.listId["id2545"];}}
    public string Level                                                       {get{ return (string) Language.listId["id2535"];}}
    public string Consumption                                                 {get{ return (string) Language.listId["id2534"];}}
    public string IncreaseOfFoodProduction                                    {get{ return (string) Language.listId["id2541"];}}
    public string ConsumptionOfFoodByArmy                                     {get{ return (string) Language.listId["id2528"];}}
    public string VipStatus                                                   {get{ return (string) Language.listId["id2532"];}}
    public string TypeOfWarriors                                              {get{ return (string) Language.listId["id2542"];}}
    public string Production                                                  {get{ return (string) Language.listId["id2536"];}}
    public string Building                                                    {get{ return (string) Language.listId["id2533"];}}
    public string InStock                                                     {get{ return (string) Language.listId["id2530"];}}
    public string Capacity                                                    {get{ return (string) Language.listId["id2527"];}}
    public string Bonuses                                                     {get{ return (string) Language.listId["id2531"];}}
    public string FoodConsumption                                             {get{ return (string) Language.listId["id2544"];}}
    public string IncreaseOfSilverProduction                                  {get{ return (string) Language.listId["id2539"];}}
    public string Win_Name                                                    {get{ return (string) Language.listId["id2543"];}}
    public string IncreaseOfStoneProduction                                   {get{ return (string) Language.listId["id2538"];}}
    public string IncreaseOfMetalProduction                                   {get{ return (string) Language.listId["id2540"];}}
    public string Number                                                      {get{ return (string) Language.listId["id2546"];}}
    public string IncreaseOfWoodProduction                                    {get{ return (string) Language.listId["id2537"];}}
    public string ProductionPerHour                                           {get{ return (string) Language.listId["id2529"];}}
    /// <summary>
    /// The hourly production label that includes consumption reads key id6114, distinct from the
    /// plain ProductionPerHour key id2529.
    /// </summary>
    public string ProductionPerHourIncludingConsumption                       {get{ return (string) Language.listId["id6114"];}}
}
/// <summary>
/// Provides the unit training and dismissal dialog texts: stat labels, cost and speed-up captions,
/// error messages and a cached list of unit type names.
/// </summary>
public class XUnits_Dialog
{
    /// <summary>
    /// Uses the same per-read lookup as the rest of the file; Capacity and Speed here are
    /// independent of the Capacity and Speed labels in other classes.
    /// </summary>
    public string RequirementsForTrainingWarrior                              {get{ return (string) Language.listId["id3300"];}}
    public string CantTrainByDonateNotEnoughMoney                             {get{ return (string) Language.listId["id1997"];}}
    public string Speed                                                       {get{ return (string) Language.listId["id911" ];}}
    public string Attack                                                      {get{ return (string) Language.listId["id908" ];}}
    public string Capacity                                                    {get{ return (string) Language.listId["id912" ];}}
    public string SaveOnResourcesAndTime                                      {get{ return (string) Language.listId["id903" ];}}
    public string TrainCost                                                   {get{ return (string) Language.listId["id900" ];}}
    public string Defence                                                     {get{ return (string) Language.listId["id910" ];}}
    public string UnitType                                                    {get{ return (string) Language.listId["id904" ];}}
    public string YouCanDismissTroopsOfYourForcesLocatedInCityToReduceCostOfFoodSpentOnUpkeepOfYourArmy {get{ return (string) Language.listId["id1820"];}}
    public string FoodPerHour                                                 {get{ return (string) Language.listId["id4993"];}}
    public string WeekAgainst                                                 {get{ return (string) Language.listId["id906" ];}}
    public string Maintenance                                                 {get{ return (string) Language.listId["id913" ];}}
    public string Health                                                      {get{ return (string) Language.listId["id909" ];}}
    public string StrongAgainst                                               {get{ return (string) Language.listId["id905" ];}}
    public string UnitsTrainingInProgress                                     {get{ return (string) Language.listId["id1064"];}}
    public string Characteristics                                             {get{ return (string) Language.listId["id907" ];}}
    public string ImpossibleAction                                            {get{ return (string) Language.listId["id1996"];}}
    /// <summary>
    /// Two speed labels exist: Speed reads id911 and this one reads id1929, and the caller chooses
    /// which one to show.
    /// </summary>
    public string Speed_KmPerHour                                             {get{ return (string) Language.listId["id1929"];}}
    public string WinName_TrainSpeedUp                                        {get{ return (string) Language.listId["id1063"];}}
    public string TrainForResources                                           {get{ return (string) Language.listId["id902" ];}}
    public string DismissTroop                                                {get{ return (string) Language.listId["id1819"];}}
    
    
    /// <summary>
    /// Caches the unit type list, null until UnitTypes is first read.
    /// </summary>
    private JSONArray _UnitTypes;
    /// <summary>
    /// Returns seven unit type texts. Index 0 is id856 and indices 1 to 6 are id1018 to id1023, so
    /// a type index from 0 to 6 selects the matching text.
    /// </summary>
    public JSONArray UnitTypes
    {
        get
        {
            if (_UnitTypes != null)
            {
                return _UnitTypes;    
            }

            // Built only once per instance; a new XUnits_Dialog instance builds its own list from
            // the table as it stands at that time.
            _UnitTypes = new JSONArray();
            _UnitTypes.Add(Language.listId["id856"]);
            _UnitTypes.Add(Language.listId["id1018"]);
            _UnitTypes.Add(Language.listId["id1019"]);
            _UnitTypes.Add(Language.listId["id1020"]);
            _UnitTypes.Add(Language.listId["id1021"]);
            _UnitTypes.Add(Language.listId["id1022"]);
            _UnitTypes.Add(Language.listId["id1023"]);
            
            return _UnitTypes;
        }
    }
}
/// <summary>
/// Holds the two texts for the clan gift dialog, the window caption and the gift line, both read
/// fresh from the language table on each access.
/// </summary>
public class XAlliance_PlayerIn_GiftToClansman_Screen
{
    public string Win_Name                                                    {get{ return (string) Language.listId["id217"];}}
    public string GiftForN                                                    {get{ return (string) Language.listId["id218"];}}
}
/// <summary>
/// Lists the labels for the rewards that building upgrades grant, such as production per hour,
/// capacities, speeds and limits. Every member is a plain per-read lookup.
/// </summary>
public class XRewardForBuildingsImprovement
{
    /// <summary>
    /// The key numbers do not follow the order of the properties, so map a property to its text
    /// only through its own key, never by its position in the class.
    /// </summary>
    public string SpeedOfCaravans                                             {get{ return (string) Language.listId["id3295"];}}
    public string ResourceCapacityStone                                       {get{ return (string) Language.listId["id999" ];}}
    public string WoodProductionHour                                          {get{ return (string) Language.listId["id1008"];}}
    public string SilverProductionHour                                        {get{ return (string) Language.listId["id1015"];}}
    public string SilverCapacity                                              {get{ return (string) Language.listId["id1016"];}}
    public string SpeedOfRecovery                                             {get{ return (string) Language.listId["id2260"];}}
    public string FoodCapacity                                                {get{ return (string) Language.listId["id1007"];}}
    public string StoneCapacity                                               {get{ return (string) Language.listId["id1011"];}}
    /// <summary>
    /// The Metall spelling is part of the property name and must be used exactly as written by any
    /// code that reads it.
    /// </summary>
    public string ResourceCapacityMetall                                      {get{ return (string) Language.listId["id1000"];}}
    public string HeroXpGainBonus                                             {get{ return (string) Language.listId["id1017"];}}
    public string CraftSpeed                                                  {get{ return (string) Language.listId["id1002"];}}
    public string FoodProductionHour                                          {get{ return (string) Language.listId["id1006"];}}
    public string CapacityOfLazaret                                           {get{ return (string) Language.listId["id2259"];}}
    public string StoneProductionHour                                         {get{ return (string) Language.listId["id1010"];}}
    public string DecreaseOfMarketFee                                         {get{ return (string) Language.listId["id1004"];}}
    public string DefenceCityBonus                                            {get{ return (string) Language.listId["id1001"];}}
    public string MetalProductionHour                                         {get{ return (string) Language.listId["id1012"];}}
    public string ResourceCapacityFood                                        {get{ return (string) Language.listId["id997" ];}}
    public string ResearchSpeed                                               {get{ return (string) Language.listId["id992" ];}}
    public string Power                                                       {get{ return (string) Language.listId["id991" ];}}
    public string UnitsTrainingSpeedUp                                        {get{ return (string) Language.listId["id1014"];}}
    public string WoodCapacity                                                {get{ return (string) Language.listId["id1009"];}}
    /// <summary>
    /// The suffix He is part of the identifier, and the property reads key id1003 like any other
    /// label.
    /// </summary>
    public string MaxSizeOfResourcesHe                                        {get{ return (string) Language.listId["id1003"];}}
    public string MarchesNumber                                               {get{ return (string) Language.listId["id994" ];}}
    public string NumberOfUnitsInTrain                                        {get{ return (string) Language.listId["id1005"];}}
    public string UnitsInMarch                                                {get{ return (string) Language.listId["id993" ];}}
    public string ResourceCapacityWood                                        {get{ return (string) Language.listId["id998" ];}}
    public string MaxNumberOfReinforce                                        {get{ return (string) Language.listId["id995" ];}}
    public string HeroXp                                                      {get{ return (string) Language.listId["id990" ];}}
    public string MetalCapacity                                               {get{ return (string) Language.listId["id1013"];}}
    public string IncreasedRadarRange                                         {get{ return (string) Language.listId["id996" ];}}
    /// <summary>
    /// The last label reads id6313, a key far above the id990 to id1017 range that most labels in
    /// this class use.
    /// </summary>
    public string NumberOfSoldiersInAssault                                   {get{ return (string) Language.listId["id6313"];}}
    
}
