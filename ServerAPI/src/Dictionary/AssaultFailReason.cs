namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// This enum is declared in the API.Dictionary namespace, not API. CityReplaced is 5 here.
    /// </summary>
    public enum AssaultFailReason
    {
        Undefined,
        UserKicked,  		// Игрок изгнан из альянса
        UserLate,           // Игрок контрпоследний. Можно присоединиться к другому имуществу 
        NonAgressionPact,   // Имущество с пакетом неагрессии
        EmptyLocation,      // Пустая локация
        CityReplaced,       // Город сменился владельца
        LocationLevel,      // Локация, пользователю свыше 20
        AllianceSame,       // Внутренний повторить альянс
        AllianceLeave,      // Внутренний выход из альянса
        AssaultCancel,       // Штурм был отменен
        AssaultLost         // Штурм потерян
    }
}
