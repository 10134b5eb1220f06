using System.ComponentModel;
namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Общие константы игры.
/// </summary>
public enum CommonConstants
{
/// <summary>
/// время обновления тасок.
/// </summary>
[Description("время обновления тасок.")]
ResetTasksTime = 0,
/// <summary>
/// получает альянс за помощь соклановцу
/// </summary>
[Description("получает альянс за помощь соклановцу")]
ValorPointsPerHelp = 1,
/// <summary>
/// For speedup free conditions
/// </summary>
[Description("If process has seconds less then FreeSpeedupSeconds can be completed.")]
FreeSpeedupSeconds = 2,
/// <summary>
/// Сколько на старте игроку выдается серебра
/// </summary>
[Description("деньги при создании юзера")]
StartMoney = 3,
/// <summary>
///  уровень города при котором будет удаляться телепорт новичка
/// </summary>
[Description("уровень города для удаления телепорта новичка")]
CastleLevelRemoveNewbieTeleportItem = 4,
/// <summary>
///  Расстояние до точки обучающего квеста в рамках которой, в нее будут попадать корабли атакующие игрока 
/// </summary>
[Description("мин расст до локации квеста обучалки")]
AttackEnemyStudyMinRadius = 5,
/// <summary>
/// Время ускорения процесса для одного запроса помощи
/// </summary>
[Description("время ускорения процесса в помощи в секундах")]
HelpRequestSeconds = 6,
/// <summary>
/// Price for creating Alliance
/// </summary>
[Description("Price for creating Alliance")]
AllianceCreatePrice = 7,
/// <summary>
/// Время ускорения процесса для одного запроса помощи
/// </summary>
[Description("время ускорения процесса в помощи в процентах")]
HelpRequestPercent = 8,
/// <summary>
/// этот кооф-нт при разбитии требуемого кол-во юнитов в армии на буфера
/// </summary>
[Description("коэффициент дробления в симуляторе боя")]
BattleBreaking = 9,
/// <summary>
/// From here on, members carry only a Description attribute, read through System.ComponentModel,
/// and that text is their only stated meaning. RecoverLazaret is given as a percentage.
/// </summary>
[Description("Кол-во процентов восстановления юнитов в лазарет")]
RecoverLazaret = 10,
/// <summary>
/// Members run from 0 to 30 without gaps, so a new constant takes 31. Changing an existing number
/// changes which setting that value names.
/// </summary>
[Description("Скорость марша с ресурсами")]
SupportMarchSpeed = 11,
/// <summary>
/// BaseDefend and BattleBreaking, 9, both belong to the battle simulator, per their descriptions.
/// </summary>
[Description("базовая броня в симуляторе боя")]
BaseDefend = 12,
/// <summary>
/// BaseMarchesInAssault is the starting count of marches in an assault, and MaxMarchesInAssault is
/// its ceiling, per their descriptions.
/// </summary>
[Description("базовое кол-во маршей в штурме")]
BaseMarchesInAssault = 13,
[Description("максимальный кол-во маршей в штурме")]
MaxMarchesInAssault = 14,
/// <summary>
/// кол-во слотов в городе для армора
/// </summary>
[Description("кол-во слотов в городе для армора")]
MaxArmors = 15,
/// <summary>
/// кол-во истории магазина после обновления покупок
/// </summary>
[Description("макс кол-во истории заказов")]
HistoryAllianceShop = 16,
/// <summary>
/// кол-во ячеек в каталоге
/// </summary>
[Description("макс кол-во букмарков")]
Bookmarks = 17,
/// <summary>
/// Бонус денег за подключение фейсбук акка
/// </summary>
[Description("золото за подключение фейсбук")]
FbConnectMoney = 18,
/// <summary>
/// Кол-во секунд пакта
/// </summary>
[Description("кол-во секунд пакта")]
NonAggressionSeconds = 19,
/// <summary>
/// время обновления мест в рейтинге ивентов
/// </summary>
[Description("время обновления мест в рейтинге ивентов")]
UpdateEventPlacesTime = 20,
/// <summary>
/// получает юзер за помощь соклановцу
/// </summary>
[Description("получает юзер за помощь соклановцу")]
LoyaltyPointsPerHelp = 21,
/// <summary>
/// максимум сколько может получить юзер за помощь соклановцу в день
/// </summary>
[Description("максимум сколько может получить юзер за помощь соклановцу в день")]
MaxLoyaltyPoints = 22,
/// <summary>
/// максимум сколько может добавить в альянс за помощь соклановцу в день
/// </summary>
[Description("максимум сколько может добавить в альянс за помощь соклановцу в день")]
MaxValorPoints = 23,
/// <summary>
/// минимальный уровень города при котором могут атакавать штурмом если игрок не в альнсе
/// </summary>
[Description("минимальный уровень города при котором могут атакавать штурмом если игрок не в  альнсе")]
MinCityLevelAssaultAttacked = 24,
/// <summary>
/// Комадное время (время осады) чуда света
/// </summary>
[Description("время осады в чудо света (секунды)")]
WonderSiegeTime = 25,
/// <summary>
/// Время до возможности начать осаду чуда света после ее окончания
/// </summary>
[Description("время пермирия в чудо света (секунды)")]
WonderTruceTime = 26,
/// <summary>
/// Комадное время титула
/// </summary>
[Description("время действия титула (секунды)")]
DignityEffectTime = 27,
/// <summary>
/// время между раздачей бонусов от чуда света
/// </summary>
[Description("переодичность начисления бонусов от чудо света (секунды)")]
WonderBonusesTime = 28,
/// <summary>
///  константа для выполнения ежедневного списывания бонусики с игроков
/// </summary>
[Description("Ежедневный налог от количества серебра лидеров всех кланов за обладание чудом света")]
WonderDailySilverTax = 29,
/// <summary>
///  константа для регулярного начисления победные очки клану
/// </summary>
[Description("Ежедневное пополнение очков доблести за обладание чудом света")]
WonderDailyValorBonus = 30,
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
AllianceHelpPointsMaxLoyalty = MaxLoyaltyPoints,
AllianceHelpPointsMaxValor = MaxValorPoints,
FBReward = FbConnectMoney,
FacebookConnectReward = FbConnectMoney,
FacebookLoginKarmaAward = FbConnectMoney,
Instant_Speedup_Limit = FreeSpeedupSeconds,
MarchSpeedSupport = SupportMarchSpeed,
MaxPlayersCountInAlliance = MaxMarchesInAssault,
}
}
