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
        Rang1,
        // Names the client uses, added after the existing values: an alias shares the value of
        // the member it names, a new name takes a value after the highest existing one.
        Advisor = 6,
        JunyRoyalAdviser = 7,
        Recruiter = 8,
        ALLIANCE_MEMBER_ROLE_LEADER = Leader,
        CHIEF = Leader,
        Commander = Rang4,
        Deputy = Rang4,
        Diplomat = Rang2,
        ELDER = Rang3,
        Elder = Rang3,
        Master = Leader,
        Member = Rang1,
        NOBLE = Rang2,
        Officer = Rang4,
        RankI = Rang1,
        RankII = Rang2,
        RankIII = Rang3,
        RankIV = Rang4,
        RankV = Leader,
        SENIOR = Rang4,
        SecondLeader = Rang4,
        SeniorMember = Rang2,
        SubLeader = Rang4,
        Treatier = Rang2,
        Unknown = Undefined,
        VETERAN = Rang1,
        Veteran = Rang3,
        Vice = Rang4,
        ViceLeader = Rang4,
    }
}
