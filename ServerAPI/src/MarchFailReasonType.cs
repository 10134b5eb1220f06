namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// ReinforceArmyIsFull is 1 here and in ReinforceFailReason, but 1007 as a UserWarning code.
    /// </summary>
    public enum MarchFailReasonType
    {
        Undefined,                  // Ошибка неизвестена
        ReinforceArmyIsFull,        // Армия полна
        UserHasBoostNonAggresion,   // У игрока есть пакт о не агрессии 
        LocationWithoutUser,        // Пустая локация
        AttackFailHasReinforce,     // Только поддержка 
        AttackFailSameAlliance,     // В этом же альянсе
        ReinforceNotAccepted        // Отказ
    }
}
