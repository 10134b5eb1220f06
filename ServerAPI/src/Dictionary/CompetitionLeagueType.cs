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
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
Discovery = 7,
My = 8,
League_1 = League1,
League_2 = League2,
League_3 = League3,
League_4 = League4,
League_5 = League5,
League_6 = League6,
}
}
