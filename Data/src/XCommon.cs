/// <summary>
/// Maps a large set of interface labels to entries of the shared Language.listId table. Each
/// get-only property indexes one fixed key and casts the entry to string. The class declares no
/// fields, so instances hold no state and any two instances return the same text. Nothing is
/// cached, so every read sees whatever listId holds at that moment. Language.listId must be filled
/// before any getter runs. Several property names also appear in the other label classes but point
/// at different keys, so the class a caller uses decides the wording.
/// </summary>
public class XCommon {    
    /// <summary>
    /// Reads id1030. ImproveNowResearches near the end of the class reads the next key, id1031, so
    /// each label comes from its own entry and the two texts can differ.
    /// </summary>
    public string ImproveResearches {
        get {
            return (string)Language.listId["id1030"];
        }
    }
    
    public string AskQuestion {
        get {
            return (string)Language.listId["id2408"];
        }
    }
    
    public string Action {
        get {
            return (string)Language.listId["id6021"];
        }
    }
    
    public string SendBack {
        get {
            return (string)Language.listId["id2393"];
        }
    }
    
    public string Open {
        get {
            return (string)Language.listId["id2005"];
        }
    }
    
    /// <summary>
    /// The resource labels read one unbroken key run although the properties are scattered through
    /// the class: Experience id1140, Money id1141, Wood id1142, Stone id1143, Metal id1144, Food
    /// id1145 and Silver id1146.
    /// </summary>
    public string Silver {
        get {
            return (string)Language.listId["id1146"];
        }
    }
    
    /// <summary>
    /// Reads id505. Deselect reads id2083, so selecting and deselecting are worded from separate
    /// entries.
    /// </summary>
    public string SelectAll {
        get {
            return (string)Language.listId["id505"];
        }
    }
    
    /// <summary>
    /// DisconnectFromFacebook (id2876) is a separate entry from the generic Unlink (id1720) and
    /// Link (id1717) labels, so changing one text leaves the others as they are.
    /// </summary>
    public string DisconnectFromFacebook {
        get {
            return (string)Language.listId["id2876"];
        }
    }
    
    public string Edit {
        get {
            return (string)Language.listId["id527"];
        }
    }
    
    public string Form {
        get {
            return (string)Language.listId["id6298"];
        }
    }
    
    public string ViewAllItems {
        get {
            return (string)Language.listId["id3453"];
        }
    }
    
    public string Craft {
        get {
            return (string)Language.listId["id2216"];
        }
    }
    
    /// <summary>
    /// Search, Help and Max read the consecutive keys id1185, id1186 and id1187.
    /// </summary>
    public string Max {
        get {
            return (string)Language.listId["id1187"];
        }
    }
    
    /// <summary>
    /// Reads id502, one above Attack's id501. The two are separate entries, and a screen gets
    /// whichever wording matches the property it reads.
    /// </summary>
    public string ToAttack {
        get {
            return (string)Language.listId["id502"];
        }
    }
    
    public string GoTo {
        get {
            return (string)Language.listId["id520"];
        }
    }
    
    public string Assault {
        get {
            return (string)Language.listId["id544"];
        }
    }
    
    public string Review {
        get {
            return (string)Language.listId["id2784"];
        }
    }
    
    public string AddAll {
        get {
            return (string)Language.listId["id2264"];
        }
    }
    
    public string GetMaterial {
        get {
            return (string)Language.listId["id1969"];
        }
    }
    
    public string Restore {
        get {
            return (string)Language.listId["id504"];
        }
    }
    
    /// <summary>
    /// The five timer units read consecutive keys: Timer_Day id2403, Timer_Hour id2404,
    /// Timer_Minute id2405, Timer_Second id2406 and Timer_Week id2407. The key order does not
    /// follow unit size, so week comes last.
    /// </summary>
    public string Timer_Day {
        get {
            return (string)Language.listId["id2403"];
        }
    }
    
    public string ImproveStorage {
        get {
            return (string)Language.listId["id1179"];
        }
    }
    
    public string MarkAsRead {
        get {
            return (string)Language.listId["id2230"];
        }
    }
    
    public string Unlink {
        get {
            return (string)Language.listId["id1720"];
        }
    }
    
    public string FreeOfCharge {
        get {
            return (string)Language.listId["id2817"];
        }
    }
    
    public string Gold {
        get {
            return (string)Language.listId["id1711"];
        }
    }
    
    public string RemoveBuilding {
        get {
            return (string)Language.listId["id529"];
        }
    }
    
    /// <summary>
    /// EquipHero (id226) and TakeOffFromHero (id227) read adjacent keys. BuyAndGift (id219) sits
    /// just below them in the same range.
    /// </summary>
    public string EquipHero {
        get {
            return (string)Language.listId["id226"];
        }
    }
    
    public string Mark {
        get {
            return (string)Language.listId["id3409"];
        }
    }
    
    public string Timer_Second {
        get {
            return (string)Language.listId["id2406"];
        }
    }
    
    public string Move {
        get {
            return (string)Language.listId["id521"];
        }
    }
    
    public string Deselect {
        get {
            return (string)Language.listId["id2083"];
        }
    }
    
    /// <summary>
    /// Reads id514. Yes reads id506, so the two answers are not adjacent entries.
    /// </summary>
    public string Noo {
        get {
            return (string)Language.listId["id514"];
        }
    }
    
    public string Support {
        get {
            return (string)Language.listId["id3303"];
        }
    }
    
    public string ImproveNow {
        get {
            return (string)Language.listId["id538"];
        }
    }
    
    /// <summary>
    /// Reads id3454, the key right after ViewAllItems' id3453. This getter returns the stored entry
    /// as is and fills nothing into it.
    /// </summary>
    public string FullListNItems {
        get {
            return (string)Language.listId["id3454"];
        }
    }
    
    public string Leagues {
        get {
            return (string)Language.listId["id6264"];
        }
    }
    
    public string Next {
        get {
            return (string)Language.listId["id2331"];
        }
    }
    
    /// <summary>
    /// PointsOfValour reads id5833 and PointsOfLoyalty reads id5834, so the two point types are
    /// adjacent entries.
    /// </summary>
    public string PointsOfValour {
        get {
            return (string)Language.listId["id5833"];
        }
    }
    
    public string BuyAndApply {
        get {
            return (string)Language.listId["id513"];
        }
    }
    
    public string Timer_Week {
        get {
            return (string)Language.listId["id2407"];
        }
    }
    
    public string SetUp {
        get {
            return (string)Language.listId["id7508"];
        }
    }
    
    public string Deblock {
        get {
            return (string)Language.listId["id543"];
        }
    }
    
    public string Destroy {
        get {
            return (string)Language.listId["id1993"];
        }
    }
    
    public string Apply {
        get {
            return (string)Language.listId["id526"];
        }
    }
    
    public string Build {
        get {
            return (string)Language.listId["id524"];
        }
    }
    
    /// <summary>
    /// Reads id5885. The forces screen's Hero property reads id2754, so the same word can be worded
    /// differently on the two screens.
    /// </summary>
    public string Hero {
        get {
            return (string)Language.listId["id5885"];
        }
    }
    
    public string Activate {
        get {
            return (string)Language.listId["id2929"];
        }
    }
    
    public string Join {
        get {
            return (string)Language.listId["id2040"];
        }
    }
    
    public string GetVipPoints {
        get {
            return (string)Language.listId["id2927"];
        }
    }
    
    /// <summary>
    /// Reads id3464. Enter2 reads a separate key, id6399, so which of the two a screen uses decides
    /// the text it shows.
    /// </summary>
    public string Enter {
        get {
            return (string)Language.listId["id3464"];
        }
    }
    
    public string Yes {
        get {
            return (string)Language.listId["id506"];
        }
    }
    
    public string SpeedUp {
        get {
            return (string)Language.listId["id539"];
        }
    }
    
    public string JoinClan {
        get {
            return (string)Language.listId["id1160"];
        }
    }
    
    public string Stone {
        get {
            return (string)Language.listId["id1143"];
        }
    }
    
    public string Update {
        get {
            return (string)Language.listId["id4975"];
        }
    }
    
    public string Heal {
        get {
            return (string)Language.listId["id2263"];
        }
    }
    
    public string Message {
        get {
            return (string)Language.listId["id2916"];
        }
    }
    
    public string Start {
        get {
            return (string)Language.listId["id532"];
        }
    }
    
    public string ChangeLanguage {
        get {
            return (string)Language.listId["id528"];
        }
    }
    
    public string Create {
        get {
            return (string)Language.listId["id1989"];
        }
    }
    
    public string Info {
        get {
            return (string)Language.listId["id6293"];
        }
    }
    
    public string Mix {
        get {
            return (string)Language.listId["id522"];
        }
    }
    
    /// <summary>
    /// Reads id2597, with Skills on the next key, id2598. The research dialog's Bonuses property
    /// reads id215 instead.
    /// </summary>
    public string Bonuses {
        get {
            return (string)Language.listId["id2597"];
        }
    }
    
    /// <summary>
    /// Reads id1140, the first key of the resource run. The research dialog's Experience reads
    /// id1065, so the two screens label experience from different entries.
    /// </summary>
    public string Experience {
        get {
            return (string)Language.listId["id1140"];
        }
    }
    
    /// <summary>
    /// AcceptToClan (id2143) and RejectApplication (id2144) read adjacent keys and form a matching
    /// pair of answers.
    /// </summary>
    public string AcceptToClan {
        get {
            return (string)Language.listId["id2143"];
        }
    }
    
    public string Unlock {
        get {
            return (string)Language.listId["id6299"];
        }
    }
    
    public string InviteToClan {
        get {
            return (string)Language.listId["id2790"];
        }
    }
    
    public string RemoveSelected {
        get {
            return (string)Language.listId["id3463"];
        }
    }
    
    public string Buy {
        get {
            return (string)Language.listId["id511"];
        }
    }
    
    /// <summary>
    /// Reads id5516. The research dialog's Power reads id1066, so these are two independent texts.
    /// </summary>
    public string Power {
        get {
            return (string)Language.listId["id5516"];
        }
    }
    
    public string Expand {
        get {
            return (string)Language.listId["id2016"];
        }
    }
    
    public string ExpelFromClan {
        get {
            return (string)Language.listId["id2855"];
        }
    }
    
    public string Help {
        get {
            return (string)Language.listId["id1186"];
        }
    }
    
    public string Kingdom {
        get {
            return (string)Language.listId["id6454"];
        }
    }
    
    public string Timer_Hour {
        get {
            return (string)Language.listId["id2404"];
        }
    }
    
    public string Train {
        get {
            return (string)Language.listId["id534"];
        }
    }
    
    public string Metal {
        get {
            return (string)Language.listId["id1144"];
        }
    }
    
    public string GetPoints {
        get {
            return (string)Language.listId["id1794"];
        }
    }
    
    public string Fulfil {
        get {
            return (string)Language.listId["id1201"];
        }
    }
    
    public string DeleteChosen {
        get {
            return (string)Language.listId["id2082"];
        }
    }
    
    public string Timer_Minute {
        get {
            return (string)Language.listId["id2405"];
        }
    }
    
    public string ReferenceData {
        get {
            return (string)Language.listId["id2410"];
        }
    }
    
    public string Wood {
        get {
            return (string)Language.listId["id1142"];
        }
    }
    
    /// <summary>
    /// ChangeName id2426, ChangeIcon id2427, DeleteProfile id2428 and ChangeTitle id2429 form one
    /// consecutive run of keys.
    /// </summary>
    public string ChangeIcon {
        get {
            return (string)Language.listId["id2427"];
        }
    }
    
    public string DeleteProfile {
        get {
            return (string)Language.listId["id2428"];
        }
    }
    
    public string Save {
        get {
            return (string)Language.listId["id531"];
        }
    }
    
    public string Management {
        get {
            return (string)Language.listId["id2116"];
        }
    }
    
    public string Collect {
        get {
            return (string)Language.listId["id530"];
        }
    }
    
    public string Restart {
        get {
            return (string)Language.listId["id519"];
        }
    }
    
    public string Rate {
        get {
            return (string)Language.listId["id6338"];
        }
    }
    
    public string StartGame {
        get {
            return (string)Language.listId["id4991"];
        }
    }
    
    public string Random {
        get {
            return (string)Language.listId["id2034"];
        }
    }
    
    /// <summary>
    /// Reads id536. Delete, DeleteChosen (id2082), RemoveSelected (id3463) and Remove (id6236) are
    /// four separate entries, so a text change to one reaches only the screens reading that
    /// property.
    /// </summary>
    public string Delete {
        get {
            return (string)Language.listId["id536"];
        }
    }
    
    public string RejectApplication {
        get {
            return (string)Language.listId["id2144"];
        }
    }
    
    public string Information {
        get {
            return (string)Language.listId["id2049"];
        }
    }
    
    public string PointsOfLoyalty {
        get {
            return (string)Language.listId["id5834"];
        }
    }
    
    public string Send {
        get {
            return (string)Language.listId["id517"];
        }
    }
    
    /// <summary>
    /// Reads id5863. Procure reads id5862 and Buy reads id511, giving three independent buy-style
    /// labels.
    /// </summary>
    public string Purchase {
        get {
            return (string)Language.listId["id5863"];
        }
    }
    
    public string Continue {
        get {
            return (string)Language.listId["id4992"];
        }
    }
    
    public string Bank {
        get {
            return (string)Language.listId["id1080"];
        }
    }
    
    public string Withdraw {
        get {
            return (string)Language.listId["id516"];
        }
    }
    
    /// <summary>
    /// Reads id501. In this class each key from id500 to id544 is read by exactly one property,
    /// from Alliances at id500 up to Assault at id544, so that block holds no unused or shared key.
    /// </summary>
    public string Attack {
        get {
            return (string)Language.listId["id501"];
        }
    }
    
    public string ChangeNameOfCity {
        get {
            return (string)Language.listId["id3151"];
        }
    }
    
    public string Disassemble {
        get {
            return (string)Language.listId["id1200"];
        }
    }
    
    public string Hide {
        get {
            return (string)Language.listId["id2017"];
        }
    }
    
    public string SendMessage {
        get {
            return (string)Language.listId["id2254"];
        }
    }
    
    public string ToSearch {
        get {
            return (string)Language.listId["id2846"];
        }
    }
    
    public string ChangeTitle {
        get {
            return (string)Language.listId["id2429"];
        }
    }
    
    /// <summary>
    /// Reads id641. Back reads id541, so the two are not neighbouring entries despite their close
    /// meaning.
    /// </summary>
    public string Return {
        get {
            return (string)Language.listId["id641"];
        }
    }
    
    public string Back {
        get {
            return (string)Language.listId["id541"];
        }
    }
    
    public string Enter2 {
        get {
            return (string)Language.listId["id6399"];
        }
    }
    
    /// <summary>
    /// AskQuestion id2408, GroupOnFacebook id2409, ReferenceData id2410, TermsOfUse id2411 and
    /// PrivacyPolicy id2412 read one consecutive run of keys.
    /// </summary>
    public string PrivacyPolicy {
        get {
            return (string)Language.listId["id2412"];
        }
    }
    
    public string CancelRequest {
        get {
            return (string)Language.listId["id2060"];
        }
    }
    
    public string BuyVIP {
        get {
            return (string)Language.listId["id512"];
        }
    }
    
    /// <summary>
    /// AcceptInvitation id2058, CancelInvitation id2059 and CancelRequest id2060 are adjacent keys.
    /// RejectInvitation reads id2284, well away from them.
    /// </summary>
    public string CancelInvitation {
        get {
            return (string)Language.listId["id2059"];
        }
    }
    
    public string GroupOnFacebook {
        get {
            return (string)Language.listId["id2409"];
        }
    }
    
    public string CreateClan {
        get {
            return (string)Language.listId["id2037"];
        }
    }
    
    public string TakeOffFromHero {
        get {
            return (string)Language.listId["id227"];
        }
    }
    
    public string Select {
        get {
            return (string)Language.listId["id6254"];
        }
    }
    
    public string Complete {
        get {
            return (string)Language.listId["id1811"];
        }
    }
    
    public string Improve {
        get {
            return (string)Language.listId["id537"];
        }
    }
    
    public string Take {
        get {
            return (string)Language.listId["id507"];
        }
    }
    
    public string ChangePosition {
        get {
            return (string)Language.listId["id2118"];
        }
    }
    
    public string ExploreNow {
        get {
            return (string)Language.listId["id510"];
        }
    }
    
    public string DeleteContact {
        get {
            return (string)Language.listId["id2169"];
        }
    }
    
    public string GoOn {
        get {
            return (string)Language.listId["id1812"];
        }
    }
    
    public string Begin {
        get {
            return (string)Language.listId["id2578"];
        }
    }
    
    public string Participate {
        get {
            return (string)Language.listId["id6238"];
        }
    }
    
    public string Title {
        get {
            return (string)Language.listId["id6327"];
        }
    }
    
    public string Discuss {
        get {
            return (string)Language.listId["id3417"];
        }
    }
    
    public string BuildNow {
        get {
            return (string)Language.listId["id525"];
        }
    }
    
    public string Cancel {
        get {
            return (string)Language.listId["id515"];
        }
    }
    
    public string DeleteLetter {
        get {
            return (string)Language.listId["id2280"];
        }
    }
    
    public string HelpAll {
        get {
            return (string)Language.listId["id2104"];
        }
    }
    
    public string Attach {
        get {
            return (string)Language.listId["id1086"];
        }
    }
    
    /// <summary>
    /// Reads id5886, in a different range from the plural Alliances at id500. Singular and plural
    /// come from unrelated entries.
    /// </summary>
    public string Alliance {
        get {
            return (string)Language.listId["id5886"];
        }
    }
    
    public string ChangeLook {
        get {
            return (string)Language.listId["id2853"];
        }
    }
    
    public string ChangeName {
        get {
            return (string)Language.listId["id2426"];
        }
    }
    
    public string Capture {
        get {
            return (string)Language.listId["id508"];
        }
    }
    
    public string ReadMessage {
        get {
            return (string)Language.listId["id2302"];
        }
    }
    
    public string Boosts {
        get {
            return (string)Language.listId["id977"];
        }
    }
    
    public string Dismiss {
        get {
            return (string)Language.listId["id1821"];
        }
    }
    
    public string Store {
        get {
            return (string)Language.listId["id1701"];
        }
    }
    
    public string Procure {
        get {
            return (string)Language.listId["id5862"];
        }
    }
    
    /// <summary>
    /// Reads id2332, one above Next's id2331.
    /// </summary>
    public string Previous {
        get {
            return (string)Language.listId["id2332"];
        }
    }
    
    public string AcceptInvitation {
        get {
            return (string)Language.listId["id2058"];
        }
    }
    
    public string Combine {
        get {
            return (string)Language.listId["id1968"];
        }
    }
    
    public string Add {
        get {
            return (string)Language.listId["id2231"];
        }
    }
    
    public string VipStatuses {
        get {
            return (string)Language.listId["id2582"];
        }
    }
    
    public string Block {
        get {
            return (string)Language.listId["id503"];
        }
    }
    
    public string Agree {
        get {
            return (string)Language.listId["id7560"];
        }
    }
    
    public string Reinforcement {
        get {
            return (string)Language.listId["id523"];
        }
    }
    
    public string BuyAndGift {
        get {
            return (string)Language.listId["id219"];
        }
    }
    
    public string Remove {
        get {
            return (string)Language.listId["id6236"];
        }
    }
    
    public string Link {
        get {
            return (string)Language.listId["id1717"];
        }
    }
    
    public string Reconnaissance {
        get {
            return (string)Language.listId["id542"];
        }
    }
    
    public string Achievements {
        get {
            return (string)Language.listId["id7703"];
        }
    }
    
    public string Food {
        get {
            return (string)Language.listId["id1145"];
        }
    }
    
    public string Explore {
        get {
            return (string)Language.listId["id509"];
        }
    }
    
    public string Hire {
        get {
            return (string)Language.listId["id1825"];
        }
    }
    
    public string TrainNow {
        get {
            return (string)Language.listId["id535"];
        }
    }
    
    public string Alliances {
        get {
            return (string)Language.listId["id500"];
        }
    }
    
    public string Search {
        get {
            return (string)Language.listId["id1185"];
        }
    }
    
    public string TermsOfUse {
        get {
            return (string)Language.listId["id2411"];
        }
    }
    
    /// <summary>
    /// Reads id2415. Deblock reads id543, so the single and the chosen-items forms are worded
    /// separately.
    /// </summary>
    public string DeblockChosen {
        get {
            return (string)Language.listId["id2415"];
        }
    }
    
    public string DeleteReport {
        get {
            return (string)Language.listId["id2330"];
        }
    }
    
    public string Copy {
        get {
            return (string)Language.listId["id2381"];
        }
    }
    
    public string Close {
        get {
            return (string)Language.listId["id1995"];
        }
    }
    
    public string SendRequest {
        get {
            return (string)Language.listId["id2050"];
        }
    }
    
    public string Onslaught {
        get {
            return (string)Language.listId["id6217"];
        }
    }
    
    public string WriteToLeader {
        get {
            return (string)Language.listId["id2215"];
        }
    }
    
    public string Money {
        get {
            return (string)Language.listId["id1141"];
        }
    }
    
    public string WriteMessage {
        get {
            return (string)Language.listId["id2080"];
        }
    }
    
    /// <summary>
    /// Reads id540. Reconnaissance reads id542, so the two scouting-style labels are independent
    /// entries.
    /// </summary>
    public string Spy {
        get {
            return (string)Language.listId["id540"];
        }
    }
    
    public string Skills {
        get {
            return (string)Language.listId["id2598"];
        }
    }
    
    public string RejectInvitation {
        get {
            return (string)Language.listId["id2284"];
        }
    }
    
    public string Teleport {
        get {
            return (string)Language.listId["id533"];
        }
    }
    
    public string AppointLeader {
        get {
            return (string)Language.listId["id2161"];
        }
    }
    
    public string SendMarch {
        get {
            return (string)Language.listId["id518"];
        }
    }
    
    public string Use {
        get {
            return (string)Language.listId["id963"];
        }
    }
    
    /// <summary>
    /// Reads id1031, the key after ImproveResearches' id1030. As in every getter here, the lookup
    /// runs again on each read.
    /// </summary>
    public string ImproveNowResearches {
        get {
            return (string)Language.listId["id1031"];
        }
    }
}
