namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Состояния выполнения комманды.
/// </summary>
public enum CompetitionOrderStatus
{
/// <summary>
/// Zero is unset. Numbers rise with the listed steps, from Started at 1 to Deleted at 6.
/// </summary>
Undefined = 0,
Started = 1,
RefreshPlaces = 2,
UpdateWinners = 3,
Awards = 4,
Close = 5,
Deleted = 6,
}
}
