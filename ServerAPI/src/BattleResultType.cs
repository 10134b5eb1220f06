namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Undefined is 0, so an unset result reads as neither Won nor Lost.
    /// </summary>
    public enum BattleResultType
    {
        Undefined,
        Won,
        Lost,
        // Names the client uses, added after the existing values: an alias shares the value of
        // the member it names, a new name takes a value after the highest existing one.
        DefenderVictory = 3,
        DefenderWins = DefenderVictory,
        AttackerLost = Lost,
        AttackerVictory = Won,
        AttackerWins = Won,
        AttackerWon = Won,
        Success = Won,
        VICTORY = Won,
        Victory = Won,
    }
}
