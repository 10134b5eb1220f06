/*
 * Gathers numeric codes and settings in one place: error codes 1 to 7, warning codes 1001 to 1089,
 * then a few limits and item ids. Public const values are copied into calling code at compile
 * time, so changing one needs every user rebuilt. The static int fields, by contrast, are read at
 * run time and can be reassigned.
 */
namespace Vikings.Framework
{
    /// <summary>
    /// Declares only const and static members, so nothing here depends on an instance.
    /// </summary>
    public sealed class Constants
    {
        /// <summary>
        /// Error codes stay in a low range from 1 to 7, apart from the warnings that begin at 1001.
        /// A code's range therefore tells errors from warnings.
        /// </summary>
        public const int ErrorInternal = 1;
        public const int ErrorVersion = 2;
        public const int ErrorToken = 3;
        public const int ErrorParameters = 4;
        public const int ErrorServerId = 5;
        public const int ErrorDictionaryVersion = 6;
        public const int ErrorChangeTypeNotImplemented = 7;

        /// <summary>
        /// Warning codes run from 1001 up to 1089. Any code that compares against these numbers
        /// depends on their exact values, so existing entries should keep them.
        /// </summary>
        public const int WarningNotApplicable = 1001;
        public const int WarningBookmarksMaximum = 1002;
        public const int WarningBookmarkAlreadyAdded = 1003;
        public const int WarningBarrackIsBusy = 1004;
        public const int WarningBarrackNotEnough = 1005;
        public const int WarningConstructQueueEmpty = 1006;
        public const int WarningContactExists = 1007;
        public const int WarningContactNotFound = 1008;
        public const int WarningExploreQueueEmpty = 1009;
        public const int WarningMarchQueueEmpty = 1010;
        public const int WarningTrainQueueEmpty = 1011;
        public const int WarningResourceNotEnough = 1012;
        public const int WarningTrainingCampIsBusy = 1013;
        public const int WarningReinforceArmyIsFull = 1014;
        public const int WarningUserHasBoostNonAggresion = 1015;
        public const int WarningServerNotAvailable = 1016;
        public const int WarningMarchReinforce = 1017;
        public const int WarningManaNotEnough = 1018;
        public const int WarningPopulationIdle = 1019;
        public const int WarningMaxLocationsCount = 1020;
        public const int WarningLocationWithoutUser = 1021;
        public const int WarningLocationNotWaste = 1022;
        public const int WarningNotification = 1023;
        public const int WarningReinforce = 1024;
        public const int WarningDefender = 1025;
        public const int WarningCouldNotReplace = 1026;
        public const int WarningDailyBonusWrongTime = 1027;
        public const int WarningMarches = 1028;
        public const int WarningUserNotFound = 1029;
        public const int WarningResourceGainDown = 1030;
        public const int WarningMarchReinforceFail = 1031;
        public const int WarningMarchAttackFail = 1032;
        public const int WarningMarchAttackFailReinforce = 1033;
        public const int WarningNotificationNonagressionBoost = 1034;
        public const int WarningMarchesNonagressionBoost = 1035;
        public const int WarningMarchCancelTime = 1036;
        public const int WarningMarchDirection = 1037;
        public const int WarningUnitNotEnough = 1038;
        public const int WarningLocationNotCity = 1039;
        public const int WarningDefenderNotFound = 1040;
        public const int WarningReinforceNotFound = 1041;
        public const int WarningMarchQueueKey = 1042;
        public const int WarningRunesCombineNotExists = 1043;
        public const int WarningGeneralUndressNotFound = 1044;
        public const int WarningRunesCombineNotFound = 1045;
        public const int WarningLandNotFound = 1046;
        public const int WarningAllianceNameTagExists = 1047;
        public const int WarningAllianceNotExists = 1048;
        public const int WarningAllianceClosed = 1049;
        public const int WarningRequestProcessed = 1050;
        public const int WarningAllianceFull = 1051;
        public const int WarningMessageNotExists = 1052;
        public const int WarningAllianceMemberNotExists = 1053;
        public const int WarningUserInAlliance = 1054;
        public const int WarningAddMemberFail = 1055;
        public const int WarningAttackAllianceMember = 1056;
        public const int WarningUserInOtherAlliance = 1057;
        public const int WarningUserNotInAlliance = 1058;
        public const int WarningReinforceNotAccepted = 1059;
        public const int WarningAllianceRole = 1060;
        public const int WarningBlackList = 1061;
        public const int WarningLocationEmpty = 1062;
        public const int WarningAttackOwnLocation = 1063;
        public const int WarningTrainFinished = 1064;
        public const int WarningGeneralInMarch = 1065;
        public const int WarningMaxContacts = 1066;
        public const int WarningMaxBlackListUsers = 1067;
        public const int WarningOwnCity = 1068;
        public const int WarningAllianceOwner = 1069;
        public const int WarningReinforceInMarch = 1070;
        public const int WarningAllianceNotOwner = 1071;
        public const int WarningDignityBusy = 1072;
        public const int WarningUserSameAlliance = 1073;
        public const int WarningUserNotSameAlliance = 1074;
        public const int WarningDignityExists = 1075;
        public const int WarningDignityNotApply = 1076;
        public const int WarningDignitiesMax = 1077;
        public const int WarningItemRequestCompleted = 1078;
        public const int WarningAllianceMoneyNotEnough = 1079;
        public const int WarningAllianceLocationNotCaptured = 1080;
        public const int WarningLocationLevelMaximum = 1081;
        public const int WarningAllianceCacheFull = 1082;
        public const int WarningAllianceLocationEmpty = 1083;
        public const int WarningAllianceLocationHasPact = 1084;
        public const int WarningProposalNotFound = 1085;
        public const int WarningHelperNotFound = 1085;
        public const int WarningDetritNotRestored = 1086;
        public const int WarningEventMoneyNotEnough = 1087;
        public const int WarningFreeSpeedupSeconds = 1088;
        public const int WarningEventFinished = 1089;

        /// <summary>
        /// As a const, this length value is fixed into callers when they compile.
        /// </summary>
        public const int UserLoginLength = 20;

        /// <summary>
        /// Also a const, so callers keep the value they were compiled with until rebuilt.
        /// </summary>
        public const int AuthenticationVersion = 1;

        /// <summary>
        /// Unlike the consts, this and the next three are mutable static fields. Any assignment at
        /// run time is seen by every later reader.
        /// </summary>
        public static int ResearchQueueMax = 1;

        public static int AttackEnemyStudyQuestMarchTime = 10;

        /// <summary>
        /// Reassigning this changes the limit for all code that reads it afterwards, with no
        /// rebuild needed.
        /// </summary>
        public static int MaximumMarchTime = 86400;

        public static int MarchReturnItemId = 92;

        /// <summary>
        /// These last two are consts again and cannot be changed at run time.
        /// </summary>
        public const int FreeSpeedupSeconds = 300;
        public const int FakelItemId = 1;
    }
}
