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
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
Gloves = 6,
Helmet = Head,
Trinket = Accessories,
amulet = Accessories,
arm = Armor,
foot = Boots,
head = Head,
weapon = Weapon,
}
}
