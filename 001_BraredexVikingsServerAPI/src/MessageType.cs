namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// BattleAttack and BattleDefence are 4 and 5 here, but 1 and 2 in BattleMailType.
    /// </summary>
    public enum MessageType
    {
        Undefined,
        RequestSent,
        RequestRecieved,
		Wall,
        BattleAttack,
        BattleDefence,
        CooperativeBattleAttack,
        CooperativeBattleDefence
    }
}
