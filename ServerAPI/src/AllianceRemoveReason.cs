namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Numbered by position from 0. Undefined is also what an unset field holds.
    /// </summary>
    public enum AllianceRemoveReason
    {
        Undefined,
        AdminDelete,                   // Админ удалил
        LeaderDeleteAlliance,          // Лидер удалил
        LeaderRemoveUser               // Лидер выгнал
    }
}
