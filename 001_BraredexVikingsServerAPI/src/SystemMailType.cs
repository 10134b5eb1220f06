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
        WonderState                                 // Кол-во дней '%d' в плену '%s'
    }
}
