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
        Reached,    // Достигла
        // Names the client uses, added after the existing values: an alias shares the value of
        // the member it names, a new name takes a value after the highest existing one.
        Arrival = Income,
        Endpoint = Reached,
        In = Income,
    }
}
