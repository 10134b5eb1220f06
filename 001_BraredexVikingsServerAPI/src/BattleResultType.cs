namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Undefined is 0, so an unset result reads as neither Won nor Lost.
    /// </summary>
    public enum BattleResultType
    {
        Undefined,
        Won,
        Lost
    }
}
