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
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
Helper = 7,
Epic = Quality5,
Legendary = Quality6,
Magic = Quality4,
Simple = Quality1,
T1 = Quality1,
Unusual = Quality3,
Usual = Quality2,
}
}
