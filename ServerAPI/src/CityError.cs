using System;
using System.Collections.Generic;

namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Codes run 201–286, apart from CommonError 1–15, UserError 101–167 and UserWarning 1001–1084.
    /// Keep new codes in this range so the number alone shows the family.
    /// </summary>
    public enum CityError
    {
        // Город
        CityNotFound = 201,                 // Город не найден
        /// <summary>
        /// 203 has no member. A received 203 casts to an unnamed value, and Enum.IsDefined returns
        /// false for it.
        /// </summary>
        CityAlreadyBuilt = 202,             // Город уже построен

        // Ресурсы
        ResourceNotFound = 204,             // Ресурс не найден
        /// <summary>
        /// ResourceNotEnough is 205 here and 1006 in UserWarning.
        /// </summary>
        ResourceNotEnough = 205,            // Недостаточно ресурсов

        // Здания
        BuildingNotFound = 206,             // Здание не найдено
        BuildingNotMovable = 207,           // Нельзя переставить здание
        BuildingNotRemovable = 208,         // Нельзя удалить здание
        BuildingCityId = 209,               // Указан не верный идентификатор города
        BuildingSingleton = 210,            // Нельзя иметь два таких здания
        BuildingResidentalFull = 211,       // Невозможно построить больше жилых зданий
        /// <summary>
        /// 212 is skipped as well, between 211 and 213.
        /// </summary>
        BuildingTime = 213,                 // Время строительства не введено
        BuildingPlace = 214,                // NOT USED
        BuildingConstructing = 215,
        
        // Очередь строительства
        ConstructQueueFull = 216,           // Очередь строительства переполнена
        ConstructQueueEmpty = 217,          // Очередь строительства не заполнена
        ConstructQueueType = 218,           // Указан не верный тип коммпанда
        ConstructQueueKey = 219,            // Указан не верный ключ команды
        ConstructQueueTime = 220,           // Ожидается таймер на строительство

        // Очередь обучения
        TrainQueueFull = 221,               // Очередь обучения переполнена
        TrainQueueEmpty = 222,              // Очередь обучения не заполнена
        TrainQueueKey = 223,                // Указан не верный ключ команды
        TrainQueueTime = 224,               // Ожидается таймер на тренировку

        // Юниты
        UnitNotFound = 225,                 // Юнит не найден

        TaxValue = 226,                     // Укажите величину налога (%)

        // Генералы
        GeneralNotFound = 227,              // Генерал не найден
        GeneralLevelNotFound = 228,         // Уровень генерала не найден
        GeneralsMax = 229,                  // Генералы переполнены
        GeneralsNotEnough = 230,            // Недостаточно генералов
        IdlePopulationNotEnough = 231,      // Недостаточно горожан
        /// <summary>
        /// The same condition names have separate codes in each family: UnitNotEnough is 232 here
        /// and 1014 in UserWarning.
        /// </summary>
        UnitNotEnough = 232,                // Недостаточно юнитов

        PetInMarch = 233,                   // Питомец в путешествии
        /// <summary>
        /// MarchQueueEmpty is 234 here and 1004 in UserWarning.
        /// </summary>
        MarchQueueEmpty = 234,              // Очередь походов не пуст
        MarchQueueKey = 235,                // Указанный ключ похода не найден
        MarchQueueTime = 236,               // Ожидается таймер на поход
        MarchQueueFull = 237,               // Переполнена очередь походов
        /// <summary>
        /// MarchDirection is 238 here and 1013 in UserWarning. It is unrelated to the values of the
        /// MarchDirection enum.
        /// </summary>
        MarchDirection = 238,               // Указан не верный направление похода
        MarchWrongUnitsCount = 239,         // Не достаточно свободных мест для перевозки юнитов
        MarchType = 240,                    // Не верный тип похода
        MarchMaxUnits = 241,                // Превышено максимальное количество юнитов для похода
        GeneralInMarch = 242,               // Генерал в походе

        CityName = 243,                     // Название города не указано
        BuildingHomeFull = 244,             // Дома полностью заняты
        GeneralExists = 245,                // Генерал уже изучен
        RemoveArmorQueueKey = 246,          // Удаление очереди не найден
        ConsoleNotSupported = 247,          // Консольные команды отключены

        /// <summary>
        /// BuildingRequirementNotFound is 248 here and 111 in UserError.
        /// </summary>
        BuildingRequirementNotFound = 248,  // Требования для строительства не найдены

        DefenderQueueKey = 249,             // Очередь независимого отряда не найдена

        /// <summary>
        /// ReinforceNotFound is 250 here and 1053 in UserWarning.
        /// </summary>
        ReinforceNotFound = 250,            // Подкрепление не найдено

        TrainMaximum = 251,                 // Обучение юнитов расширени маскимум

        MarketCapacityNotEnough = 252,      // Rурсы превышено возможности склада

        ExchangeRatioNotFound = 253,        // Коэффициент обменов ресуров не найден

        StatisticsNotFound = 254,           // Статистика не найдена
        RatingNotFound = 255,               // Рейтинги не найдены
        VipTimeNotFound = 256,              // VIP статус таймер не найден
        WrongVipType = 257,                 // В обмен ресурсов неверный тип
        CategoryNotFound = 258,             // Категория заданий не найдена
        PlaceNotFound = 259,                // Локация не найдена

        /// <summary>
        /// DestroyQueueEmpty is 260 here and 1029 in UserWarning.
        /// </summary>
        DestroyQueueEmpty = 260,            // Очередь разрушения не найдено
        DestroyQueueKey = 261,              // Очередь разрушения запись не найдена
        DestroyQueueTime = 262,             // Таймер разрушения запись не закончена
        ErrorDestroyQueueKey = 263,         // Таймер вышеуказанного  разрушения запись не закончена
        BuildingInConstract = 264,          // Здание в строительстве
        PlacementNotFound = 265,            // Позиция здания в городе не найдена
        SkillNotFound = 266,                // Умение не найдено
        HeroName = 267,                     // Имя героя не задано
        HeroPoints = 268,                   // Недостаточно скиллпоинтов
        HeroSkill = 269,                    // Герой уже имеет такое умение
        HeroState = 270,                    // Герой в состоянии: Атака
        /// <summary>
        /// MarchMaxMarches is 271 here and 1079 in UserWarning.
        /// </summary>
        MarchMaxMarches = 271,              // Максимальное количество маршевых записей

        MaterialNotEnough = 272,            // Недостаточно материалов
        ArmorNotFound = 273,                // Указанный артефакт не найден у игрока
        CraftQueueKey = 274,                // Записи крафтинг не найдены
        CraftQueueMaximum = 275,            // Превышена максимальное число записей в очереди
        HeroArmor = 276,                    // Артефакт надет на героя
        HeroProtectionType = 277,           // Уже есть броня такого типа
        HeroLevelNotEnough = 278,           // начальный уровень героя не достаточен
        DestroyQueueFull = 279,             // Очередь разрушения полна

        /// <summary>
        /// Lazaret codes 280–284 are contiguous. LazaretRecoverQueueEmpty is 1055 in UserWarning.
        /// </summary>
        LazaretRecoverQueueKey = 280,     // Lazaret Recover Queue not found
        LazaretUnitsNotEnough = 281,      // You do not have this many units in lazaret
        LazaretRecoverQueueTime = 282,    // Lazaret Recover in Progress
        LazaretRecoverQueueEmpty = 283,   // Lazaret Recover Queue is Empty

        LazaretRecoveryQueueFull = 284,      // Очередь реабилитаций переполнена

        MaxResourcesInSupportMarch = 285,   // Можно, везти только во все
        /// <summary>
        /// The highest code is 286, so the next free one is 287, well below UserWarning's 1001.
        /// </summary>
        CityLevelNotEnough = 286            // City level not enough
    }
}
