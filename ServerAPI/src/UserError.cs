namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Codes run 101–167, between CommonError 1–15 and CityError 201–286. New codes stay below 201
    /// to keep the families apart.
    /// </summary>
    public enum UserError
    {
        // Пользователи
        UserNotFound = 101,                     // Пользователь не найден
        /// <summary>
        /// UserNotFound is 101 here and 1032 in UserWarning.
        /// </summary>
        UserBanned = 102,                       // Пользователь забанен

        // Условия выполнения команд
        ObtainPriceType = 103,                  // Не верный тип вознаграждения
        ObtainNotFound = 104,                   // Вознаграждение не найден
        ObtainRequirementType = 105,            // Не верный тип сравнения
        
        // Предметы
        ItemNotFound = 106,                     // Предмет не найден
        ItemNotEnough = 107,                    // Не достаточно предметов
        ItemAccess = 108,                       // Нельзя использовать предмет
        ItemType = 109,                         // Не верный тип предмета
        ItemNotImplemented = 110,               // Предмет не реализован

        // Здания 
        BuildingRequirementNotFound = 111,      // Не верный тип требования для здания
        BuildingCityId = 112,                   // Указан не верный id города для создачи подразделений

        // Очередь Разведка
        ExploreQueueEmpty = 113,	            // Очередь исследований не заполнена
        ExploreQueueKey = 114,		            // Указан не верный ключ команды
        ExploreQueueTime = 115,		            // Ожидается таймер на исследование
        ExploreQueueType = 116,		            // Указан не верный тип коммпанда
        ExploreQueueFull = 117,		            // Очередь исследований переполнена

        // Буст
        BoostNotFound = 118,                    // Буст не найден

        // Исследование 
        ResearchNotFound = 119,                 // Исследование не найден
        ResearchLevel = 120,                    // Уровень исследования не найден

        /// <summary>
        /// CityNotFound is 121 here and 201 in CityError.
        /// </summary>
        CityNotFound = 121,                     // Город не найден

        MoneyNotEnough = 122,                   // Не достаточно денег
        
        // Дополнительно задания создание и дополнения
        ResearchRequirementNotFound = 123,      // Не верный тип требования для исследования
        /// <summary>
        /// ChangeTypeNotImplemented is 124 here and 7 in CommonError.
        /// </summary>
        ChangeTypeNotImplemented = 124,         // Тпи изменения не реализован

        LandType = 125,                         // Изменить на свободной местности нельзя
        
        MarchRejectReasonNotImplemented = 126,

        PresentTypeNotImplemented = 127,   // Тип подарка не реализован
        VipPointsNotEnough = 128,          // Недостаточно вип очков
        VipStatusWrong = 129,              // Статус не верный
        VipStatusNotFound = 130,           // Вип статус не найден
        DailyBonusNotFound = 131,          // Бонус за регистрацию не найден
        RouletteNotFound = 132,            // Рулетка не найдена
        RouletteSetNotFound = 133,         // Рулетка сеты не найдены
        MaterialNotFound = 134,            // Не найден материал
        QuestNotFound = 135,               // Квест не найден
        AllianceMember = 136,              // Не является участником альянса
        BookmarkNotFound = 137,            // Указанная закладка не найдена
        UserAllianceMember = 138,          // Пользователь уже является членом альянса
        /// <summary>
        /// TaskNotFound is 139 here and 1077 in UserWarning.
        /// </summary>
        TaskNotFound = 139,                // Задание не найдено

        TryActivateSecondTaskInClass = 140,    // Попытка активировать второе такое же задание
        TryGetPresentsForNotCompletedTask = 141, // Попытка получить подарки за незакоченное задание 

        UserAlredySendRequest = 142,           // Пользователь уже отправил заявку в альанс
        UserAllianceRole = 143,                // Неверная роль в альянсе

        HersoSkillRequirementNotFound = 144,   // Герой трениру уже другой скил
        /// <summary>
        /// HelpRequestWrong is 145 here and 1078 in UserWarning.
        /// </summary>
        HelpRequestWrong = 145,                // Current help request is not valid

        DailyLoginBonus = 146,                 // Daily Login Bonuc not found

        SegmentNotFound = 147,                 // Сегмент не найден
        GroupNotFound = 148,                   // Группа не найдена
        StudyLocationPointIsNull = 149,        // Предел обзора локации не установлен
        
        UserEventNotFound = 150,               // Пользовательское событие не найдено
        LoyaltyPointsNotEnough = 151,          // Loyalty points not enough

        DimQuestNotFound = 152,                // DimQuestNotFount
        InvalidQuestCategoryType = 153,        // Invalid Quest category 

        CompetitionType = 154,                 // Неверный тип контеста
        LeagueNotFound = 155,                  // Лига не найдена

        DimProductNotFound = 156,              // Продукт не найден

        /// <summary>
        /// Assault codes run from 157 to 163 with no gaps.
        /// </summary>
        AssaultAlreadyExists = 157,            // Штурм уже создан
        AssaultTimerNotFound = 158,            // Таймер штурма не найден
        JoinOwnAssault = 159,                  // Вы не можете присоедениться к своему штурму
        AssaultStatus = 160,                   // Wrong assault status
        AssaultOwnerWrong = 161,               // Wrong assault owner
        AssaultNotFound = 162,                 // Штурм не найден
        AssaultCreatorNotFound = 163,          // Атака руководителя штурма прошла неудачна

        DignityExists = 164,                   // Already has dignity
        DignityNotFound = 165,                 // Dignity not found
        /// <summary>
        /// AnotherKingdom is 166. UserWarning has AnotherKingdomAlliance at 1083 and
        /// AnotherKingdomUser at 1084.
        /// </summary>
        AnotherKingdom = 166,                  // Target point is in another kingdom
        /// <summary>
        /// The highest code is 167, so the next free one is 168.
        /// </summary>
        DignityState = 167                     // User state not appropriate
    }
}
