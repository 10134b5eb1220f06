namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// ReinforceArmyIsFull is 1 here and in MarchFailReasonType, but 1007 in UserWarning.
    /// </summary>
    public enum ReinforceFailReason
    {
        Undefined,
        ReinforceArmyIsFull,    // Армия полна
        UserChanged,            // Местоположение пользователя изменилось
        UserNotInAlliance       // Пользователь покинул Альянс
    }
}
