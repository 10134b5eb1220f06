namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Values run from 0 by position: Leader is 1, Rang4 is 2 and Rang1 is 5.
    /// </summary>
    public enum AllianceMemberRoleType
    {
        Undefined,
        Leader,
        Rang4,
        Rang3,
        Rang2,
        Rang1
    }
}
