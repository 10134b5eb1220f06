namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Shared names carry other numbers elsewhere: CityReplaced is 3 here and 1 in SpyFailReason.
    /// </summary>
    public enum AttackFailReason
    {
        Undefined,          // Ошибка неизвестена
        AllianceSame,       // Альянс союзник
        EmptyLocation,      // Пустая локация
        CityReplaced,       // Город сменил хозяина
        NonAgressionPact,   // Пакт о неаггрессии
        LocationBusy        // Локация занята
    }
}
