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
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
ACTIVATED = 5,
ALLIANCE = 6,
ALLIANCE_MEMBER = 7,
SELF = 8,
Taken = 9,
Vulnerable = 10,
WONDER_LOCATION_STATE_INSIDE_FREE = 11,
Attacked = Free,
CAPTURED = Competition,
Destroyed = NonAggression,
HEALING = NonAggression,
NON_ACTIVATED = Free,
Occupied = NonAggression,
Siege = Competition,
UnderProtection = NonAggression,
WONDER_LOCATION_STATE_FREE = Free,
}
}
