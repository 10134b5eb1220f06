namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Типы правил лиг ивентов.
/// </summary>
public enum CompetitionLeagueRuleType
{
/// <summary>
/// Zero is unset. Power and CastleLevel are the only two league rules.
/// </summary>
Undefined = 0,
Power = 1,
CastleLevel = 2,
}
}
