namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Values run 0–27 by position. Names shared with PopupMessageType have other numbers:
    /// RequestByAlliance is 7 here and 19 there.
    /// </summary>
    public enum SystemMailType
    {
        Undefined,
        General,
        Ban,
        Update,
        AllianceDeleteByLeader,
        UserDeleteByLeader,
        AllianceDeleteByAdmin,
        RequestByAlliance,
        AllianceJoin,
        AllianceDecline,
        AllianceChangeRole,
        AllianceMessage,
        UserLeaveAlliance,                          // Вы вышли из альянса
        OtherUserLeaveAlliance,                     // Покинул альянс
        AllianceAddUser,                            // Добавлен в альянс(id - игрок)
        AllianceLeaderChanged,                      // Изменения лидера альянса(Id - игрок)
        AllianceWallAdd,                            // На доску объявлений была добавлена запись
        RequestByAllianceCancel,                    // Заявка отменена
        /// <summary>
        /// Competition mails 18–21 are in the same order as PopupMessageType 52–55.
        /// </summary>
        CompetitionSoloWinner,                      // Вы победили в контесте на выживание одиночек, one user
        CompetitionAllianceWinner,                  // Вы победили в контесте на выживание одиночек, all users of alliance
        CompetitionSoloCheckPoint,                  // Вы успешно прошли контрольную точку в контесте, one user
        CompetitionAllianceCheckPoint,	            // Вы успешно прошли контрольную точку в контесте, all users of alliance
        WonderLost,                                 // '%s' потерян Ваштем Чудом
        WonderCapture,                              // '%s' захватил Ваше Чудо
        WonderTax,                                  // '%s' не вернул налоги с '%d' по '%s'
        WonderBonus,                                // '%s' не дополнил Ваше Чудо
        DignityApply,                               // '%s' получил титул '%d'
        /// <summary>
        /// The last value is 27. Appending a member keeps all earlier numbers unchanged.
        /// </summary>
        WonderState,                                 // Кол-во дней '%d' в плену '%s'
        // Names the client uses, added after the existing values: an alias shares the value of
        // the member it names, a new name takes a value after the highest existing one.
        AllianceInvitesWithInterest = 28,
        AllianceKickedUser = 29,
        AllianceTM1Results = 30,
        AllianceTM2Results = 31,
        AllianceTransformation = 32,
        AllyConquestWarningA = 33,
        CompetitionMissedTop1 = 34,
        CompetitionMissedUser = 35,
        CompetitionPassBonusDone = CompetitionSoloCheckPoint,
        CompetitionPassBonusGetLowPoints = 37,
        CompetitionPassBonusLost = 38,
        CompetitionRatingRaised = 39,
        CompetitionRewardedTop1 = 40,
        CompetitionRewardedUser = CompetitionSoloCheckPoint,
        CompetitionTournamentRewardDiamondLeague = 42,
        CompetitionTournamentRewardRubyLeague = 43,
        CompetitionWinner = 44,
        DignityTitleExpired = 45,
        InformProgressFinish = 46,
        InvitationRefused = 47,
        InvitesUser = 48,
        LeaderForceRemove = 49,
        LeaderForceSet = 50,
        ManifestoAnnouncement = AllianceMessage,
        MemberOutAlliance = 52,
        NatarMercenaryCamp = 53,
        NewInformation = 54,
        PlaceOfPowerComplete = 55,
        PlaceOfPowerSuccess = 56,
        RecruitAccepted = 57,
        RecruitConnect = 58,
        RecruitRefused = 59,
        RecruitRejected = 60,
        SellEvent = 61,
        SetDignitiesInfo = 62,
        StrongholdOpened = 63,
        StrongholdStateChanged = 64,
        StrongholdsOpened = 65,
        TournamentResults = 66,
        TournamentStarted = 67,
        UserAccepted = 68,
        WonderLocationExpired = 69,
        AllAlliancesMailText = AllianceMessage,
        AllianceAccepted = AllianceJoin,
        AllianceDestroyed = AllianceDeleteByLeader,
        AllianceInvites = RequestByAlliance,
        AllianceLeaved = UserLeaveAlliance,
        AllianceLiquidated = AllianceDeleteByLeader,
        AlliancePrincipalChanged = AllianceLeaderChanged,
        AssignDignity = DignityApply,
        CommonSystemMail = General,
        DeleteAlliance = AllianceDeleteByLeader,
        DenyCannotEnterAlliance = AllianceDecline,
        ExcludeFromAlliance = UserDeleteByLeader,
        Exclusionistake = UserDeleteByLeader,
        InviteOfClanLeader = RequestByAlliance,
        InviteToClan = RequestByAlliance,
        LeaderPromotion = AllianceLeaderChanged,
        MemberChangedPosition = AllianceChangeRole,
        MemberLeaveAlliance = OtherUserLeaveAlliance,
        MemberLeftAlliance = UserLeaveAlliance,
        MemberMessageAllianceToAllMembers = AllianceMessage,
        NotifyNewMemberAddedToAlliance = AllianceAddUser,
        NotifyPostReceived = AllianceWallAdd,
        UserExpelled = UserDeleteByLeader,
        UserLeftAlliance = UserLeaveAlliance,
    }
}
