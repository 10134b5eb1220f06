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
        Private
    }
}
