namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// KillUnits is 2 here but 1 in StatisticType, so a cast between the two changes meaning.
    /// </summary>
    public enum RatingType
    {
        Undefined,
        Power,                  // Сила
        KillUnits,              // Юнитов убито
        RatioKills,           // Соотношение побед/поражений
        WinTowns,             // Захвачено городов
        Wins,                   // Пбеды в бителах в открытом поле
        RatioWins,  			// Соотношение побед/поражений в открытом бою
        Resources
    }
}
