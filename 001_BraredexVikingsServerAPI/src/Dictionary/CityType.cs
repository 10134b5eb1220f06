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
}
}
