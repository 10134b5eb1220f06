namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// AssaultCreatorAttack is 8. The trailing comma lets a new member be appended as 9.
    /// </summary>
    public enum MarchType
    {
        Undefined,
        Attack,
        Spy,
        Reinforce,
        Support,
        AssaultCreator,
        AssaultJoin,
        AssaultMemberAttack,
        AssaultCreatorAttack,

    }
}
