namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Income is 1, Leave 2 and Reached 3. An unset direction reads as Undefined.
    /// </summary>
    public enum ReinforceDirection
    {
        Undefined,
        Income,    // Приход
        Leave,     // Уходит
        Reached    // Достигла
    }
}
