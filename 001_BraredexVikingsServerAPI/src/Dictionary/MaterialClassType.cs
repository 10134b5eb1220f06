namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Тип классы материала.
/// </summary>
public enum MaterialClassType
{
/// Неопределен.
Undefined = 0,
/// Quality1
Quality1 = 1,
/// Quality2
Quality2 = 2,
/// Quality3
Quality3 = 3,
/// Quality4
Quality4 = 4,
/// Quality5
Quality5 = 5,
/// Quality6
Quality6 = 6,
}
}
