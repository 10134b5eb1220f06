namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Класс развития.
/// </summary>
public enum ResearchClass
{
/// <summary>
/// Zero is unset. The four classes are numbered 1 to 4.
/// </summary>
Undefined = 0,
/// Экономика
Economy = 1,
/// Войска
Forces = 2,
/// Учеба
Study = 3,
/// Разведка
Spy = 4,
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
Development = 5,
FastWork = Economy,
Talent = 7,
Army = Forces,
Battle = Forces,
EconomicResearch = Economy,
Economics = Economy,
ExplorationResearch = Spy,
MilitaryResearch = Forces,
None = Undefined,
Resource = Economy,
Science = Study,
Ship = Spy,
TrainingResearch = Study,
}
}
