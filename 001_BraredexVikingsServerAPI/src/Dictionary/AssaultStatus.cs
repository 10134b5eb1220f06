namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// Declared in API.Dictionary. Joining is 1 and Attack 2; an unset status is Undefined (0).
    /// </summary>
    public enum AssaultStatus
    {
        Undefined,
        Joining,
        Attack,
    }
}
