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
        // Names the client uses, added after the existing values: an alias shares the value of
        // the member it names, a new name takes a value after the highest existing one.
        Complete = 3,
        Ended = 4,
        Preparing = Joining,
        SendToDestination = Attack,
    }
}
