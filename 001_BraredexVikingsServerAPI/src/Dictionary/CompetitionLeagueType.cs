namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Типы лиг.
/// </summary>
public enum CompetitionLeagueType
{
/// <summary>
/// Leagues are numbered 1 to 6. Zero means no league is assigned.
/// </summary>
Undefined = 0,
League1 = 1,
League2 = 2,
League3 = 3,
League4 = 4,
League5 = 5,
League6 = 6,
}
}
