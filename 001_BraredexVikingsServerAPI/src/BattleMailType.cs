namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// BattleAttack is 1 here but 4 in MessageType, so a cast between the two changes meaning.
    /// </summary>
    public enum BattleMailType
    {
        Undefined,
        BattleAttack,
        BattleDefence,
        SpyAttack,
        SpyDefence,
        ResourceCollect,
        Assault,
        AssaultDefence
    }
}
