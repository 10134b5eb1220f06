namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Состояния чуда света.
/// </summary>
public enum WonderLocationState
{
/// <summary>
/// Zero is unset. States run from 1 to 4, Free through Captured.
/// </summary>
Undefined = 0,
/// Свободно.
Free = 1,
/// На осаде
Competition = 2,
/// На стадии пакта
NonAggression = 3,
/// Владелец.
Captured = 4,
}
}
