namespace Braredex.Vikings.Server.API.Dictionary
{
public enum CityType
{
/// <summary>
/// Zero means no city type was set. Castle is the only real value.
/// </summary>
Undefined = 0,
/// Замок
Castle = 1,
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
All = 2,
CITY_TYPE_MY_CITY = Castle,
Home = Castle,
Normal = Castle,
Primary = Castle,
}
}
