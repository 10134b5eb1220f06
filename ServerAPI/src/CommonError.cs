using System;

namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Codes run 1–15, below UserError's 101. No member is 0, so an unset field matches no error.
    /// ChangeTypeNotImplemented appears again as 124 in UserError.
    /// </summary>
    public enum CommonError
    {
        // Область применения
        Internal = 1,               // Внутренняя ошибка (Exaption) 
        Version = 2,                // Не верная версия клиента
        Token = 3,                  // Не верный ключ сессии
        Parameters = 4,             // Не верный параметры команды
        ServerId = 5,               // Не верный сервер

        DictionaryVersion = 6,      // Не верная версия словарей
        ChangeTypeNotImplemented = 7,  // Тпи изменения не реализован
        LandNotFound = 8,              // Расположение игрока не найдено

        ParseError = 9,                 // Ошибка парсинга данных

        UpdateWorld = 10,               // Происходит обновление мира

        RatingTypesNotImplemented = 11, // Типы рейтинга не реализованы

        KingdomNotFound = 12,           // Великое королевство не найдено

        StatisticType = 13,             // Тип статистики не корректный

        FacebookIdEmpty = 14,           // Facebook id is null/empty

        /// <summary>
        /// WonderState is 15 here and 1080 in UserWarning.
        /// </summary>
        WonderState = 15                // Wonder state
    }
}
