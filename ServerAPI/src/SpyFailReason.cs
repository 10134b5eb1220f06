namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// CityReplaced is 1 here, but 3 in AttackFailReason and 5 in AssaultFailReason.
    /// </summary>
    public enum SpyFailReason
    {
        Undefined,
        CityReplaced,           // Город сменил хозяина
        NonAgressionBoost,      // Перехвачен боостом
        AllianceSame,           // Своим запрещено
        EmptyLocation,          // Пустая локация
        LocationWithoutUser,    // Пустая локация
        LocationBusy            // Локация занята
    }
}
