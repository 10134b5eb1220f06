namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Типы доспехов.
/// </summary>
public enum ProtectionType
{
/// <summary>
/// Zero is unset. The five equipment slots are numbered 1 to 5.
/// </summary>
Undefined = 0,
/// Голова
Head = 1,
/// Броня
Armor = 2,
/// Сапоги
Boots = 3,
/// Оружие
Weapon = 4,
/// Аксессуары
Accessories = 5,
}
}
