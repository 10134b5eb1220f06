namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Codes run 1001–1084. The thousands keep warnings apart from error codes, which stop at 286.
    /// Many names repeat error names with codes of their own.
    /// </summary>
    public enum UserWarning
    {
        /// <summary>
        /// 1000 has no member; the first warning is 1001.
        /// </summary>
        BarrackNotEnough = 1001, // Недостаточно бараков

        // Очереди
        ConstructQueueEmpty = 1002,     // Очередь не пуста
        ExploreQueueEmpty = 1003,       // Очередь не пуста
        MarchQueueEmpty = 1004,         // Очередь не пуста
        TrainQueueEmpty = 1005,         // Очередь не пуста

        // Ворнинги 
        ResourceNotEnough = 1006,               // Недостаточно ресурса (Нужно)
        /// <summary>
        /// ReinforceArmyIsFull (1007) and UserHasBoostNonAggresion (1008) match MarchFailReasonType
        /// 1 and 2 by name, not by number.
        /// </summary>
        ReinforceArmyIsFull = 1007,             // Поддержка отвергнута: армия полна
        UserHasBoostNonAggresion = 1008,        // Поход отвергнут: получил статус пакт о не агрессии
        ServerNotAvailable = 1009,              // Сервер NN недоступен
        MarchReinforceFail = 1010,              // Маршевая поддержка отвергнута
        MarchAttackFail = 1011,                 // Маршевая атака отвергнута
        MarchAttackFailReinforce = 1012,        // Маршевая атака отвергнута, вместо нее была выполнена маршевая поддержка
        MarchDirection = 1013,                  // Не верное направление
        /// <summary>
        /// UnitNotEnough is 1014 here and 232 in CityError.
        /// </summary>
        UnitNotEnough = 1014,                   // Недостаточно юнитов
        LocationNotCity = 1015,                 // Указанная локация не является главым городом
        MarchQueueKey = 1016,                   // указанная запись похода не найдена, возможно отменен
        AttackAllianceMember = 1017,            // Попытка атаковать своего соузника
        /// <summary>
        /// ReinforceNotAccepted is 1018 here and 6 in MarchFailReasonType.
        /// </summary>
        ReinforceNotAccepted = 1018,            // Отказ в поддержке
        LocationEmpty = 1019,                   // Локация пустая, еще никто ее не добывал
        HeroInMarch = 1020,                     // Герой в походе
        FreeSpeedupSeconds = 1021,              // Бесплатно ускорено на х сек
        /// <summary>
        /// LocationWithoutUser is 1022 here, 3 in MarchFailReasonType and 5 in SpyFailReason.
        /// </summary>
        LocationWithoutUser = 1022,             // Пустая локация или попытка захвата главного города
        CraftNotFound = 1023,                   // Крафтинг не найден
        CouldNotReplace = 1024,                 // Нельзя было поменять
        Reinforce = 1025,                       // Сообщение по поддержке
        Marches = 1026,                         // Маршей использовано
        Defender = 1027,                        // Кол-во независимых юнитов было превышено
        WarningReinforceNotFound = 1028,        // Поддержка не найден
        /// <summary>
        /// DestroyQueueEmpty is 1029 here and 260 in CityError.
        /// </summary>
        DestroyQueueEmpty = 1029,               // Очередь разрушения не пуста

        BookmarksMaximum = 1030,                // Лимит закладок исчерпан
        BookmarkAlreadyAdded = 1031,            // Данная локация уже была добавлена в закладки

        /// <summary>
        /// UserNotFound is 1032 here and 101 in UserError.
        /// </summary>
        UserNotFound = 1032,                    // Пользователь не найден

        WarningAllianceNameTagExists = 1033,      // Предоставленное название альянса(тег) уже существует

        TaskNotActive = 1034,                   // ругой таск в данном количестве уже запущен

        AllianceRole = 1035,                    //Эта роль уже установлена в данном альянсе
        UserInAlliance = 1036,                  //Пользователь уже есть в данном альянсе
        AllianceNotExists = 1037,               //Указанный альянс не существует
        AllianceFull = 1038,                    //В указанном альасе исчерпано количество участников
        PowerNotEnough = 1039,                  //Не достаточно Power для вступления в данный альянс
        AllianceStatusPrivate = 1040,           //Альянс закрыт для входа

        UserNotInAlliance = 1041,              //Данный пользователь или вы не принадлежите вашему альансу

        RequestProcessed = 1042,               //Данный запрос уже отработан

        UserInOtherAlliance = 1043,            //Данный пользователь состоит в другом альянсе

        ContactExists = 1044,                   //Данный пользователь уже указан в ваших контактах
        MaxContacts = 1045,                     //Вы превысили количество максимальных контактов

        ContactNotFound = 1046,                   //Указанный контакт не найден в контактах

        BlackUserExists = 1047,                   //Указанный пользователь уже в черном списке
        MaxBlackListUsers = 1048,                   //Превышено количество пользователей в черном списке

        BlackUserNotFound = 1049,                   //Указанный пользователь не найден в black листе
        UserInBlackList = 1050,                   //Запрашиваемый пользователь заблокировал интерактивное общение с вами

        HelpNotAllianceMember = 1051,  //Данный пользователь не ваш альянсовец
        DefenderNotFound = 1052, //Независимый юнит не найден

        /// <summary>
        /// ReinforceNotFound is 1053 here and 250 in CityError.
        /// </summary>
        ReinforceNotFound = 1053, //Подкрепление не найдено

        LazaretAvailable = 1054,

        /// <summary>
        /// LazaretRecoverQueueEmpty is 1055 here and 283 in CityError.
        /// </summary>
        LazaretRecoverQueueEmpty = 1055,    // Очередь не пуста

        AllianceMemberNotExists = 1056,     // Указанный участник не найден в вашем альянсе
        MarchAttackFailLostBoost = 1057,     // Цель атаки ушла из под защиты 

        NameExists = 1058,                   // Указанное имя уже занято

        AllianceRequestToUserExists = 1059,  // Вам уже был отправлен запрос на вступление

        InventoryFull = 1060,         // Достигнут лимит, вы больше не можете иметь больше

        NotificationAttack = 1061,    // Оповещение о том что вас атакуют

        InvalidReceipt = 1062,        // Неверная квитанция от Apple для iOS

        InvalidBundleId = 1063,		  // Неверный BUndle Id от Apple для iOS
        InvalidProposal = 1064,      // Неверный Propsal от Google для Android
        InvalidProduct = 1065,        // Неверный Product id для платформы

        NotificationReinforceSupport = 1066, // Оповещение о поддержке

        ValorPointsNotEnough = 1067, // Недостаточно очков Отваги
        AllianceItemsNotEnough = 1068, // Недостаточно очков альянсового магазина

        CompetitionNotExists = 1069, // Соревнование не найдено

        AssaultRemoved = 1070,      //Штурм был удален 
        AssaultInAttack = 1071,     // Указанное соревнование уже на финальном этапе принадлежит одному из альянсов и не может быть атаковано
        AssaultMaxMarches = 1072,   // Нельзя отправлять больше 2 записей за раз
        AssaultUnitsNotEnough = 1073, // Недостаточно юнитов для совершения похода 
        AssaultMaxUnits = 1074,     // Добавлены максимально возможное количество юнитов

        MaxMarchesInAssault = 1075, // Max marches in assault

        InvalidRatingInRateUs = 1076, // Invalid user rating

        /// <summary>
        /// TaskNotFound (1077) and HelpRequestWrong (1078) are 139 and 145 in UserError.
        /// </summary>
        TaskNotFound = 1077,        // Task not found

        HelpRequestWrong = 1078,     // Help request not valid

        /// <summary>
        /// MarchMaxMarches is 1079 here and 271 in CityError. WonderState, below it, is 15 in
        /// CommonError.
        /// </summary>
        MarchMaxMarches = 1079,              // Максимальное количество маршевых записей
        WonderState = 1080,                  // Неверное состояние чуда
        WonderNonAggression = 1081,          // Чудо на охране Пакт о ненападении
        WonderAllianceOther = 1082,          // Чудо контролирует другое коалиция
        AnotherKingdomAlliance = 1083,      // Конечный пункт в другом королевстве
        /// <summary>
        /// The highest code is 1084, so the next free one is 1085.
        /// </summary>
        AnotherKingdomUser = 1084,          // Конечный пункт в другом королевстве
        // Names the client uses, added after the existing values: an alias shares the value of
        // the member it names, a new name takes a value after the highest existing one.
        MaxMarchUnit = 1085,
        CantAttackWithPeaceSoldiers = UserHasBoostNonAggresion,
        IncorrectAssaultSummary = AssaultMaxUnits,
    }
}
