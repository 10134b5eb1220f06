namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Типы материалов.
/// </summary>
public enum MaterialType
{
/// Неопределен.
Undefined = 0,
/// Корінь молодого диба
Material1 = 1,
/// Деталь здобичі нежиті
Material2 = 2,
/// Старий старигі
Material3 = 3,
/// Цвіт ModerDeath
Material4 = 4,
/// Крапелька краку
Material5 = 5,
/// Рік'явик
Material6 = 6,
/// Королівська ванадієвая сталь
Material7 = 7,
/// Зачарований камінь
Material8 = 8,
/// Заточена руда
Material9 = 9,
/// Початковий ресурс
Material10 = 10,
/// Мутна субстанція
Material11 = 11,
/// Лезен фелідаунів
Material12 = 12,
}
}
