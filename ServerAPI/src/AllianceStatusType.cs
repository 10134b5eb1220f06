namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Opened is 1, Closed 2 and Private 3. Inserting a member renumbers every member after it.
    /// </summary>
    public enum AllianceStatusType
    {
        Undefined,
        Opened,
        Closed,
        Private,
        // Names the client uses, added after the existing values: an alias shares the value of
        // the member it names, a new name takes a value after the highest existing one.
        Open = Opened,
    }
}
