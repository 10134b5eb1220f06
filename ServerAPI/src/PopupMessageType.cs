namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Values are explicit, 1–60 with no gaps, so reordering lines keeps them. Reusing a number
    /// would make two notices equal. No member is 0, so an unset field matches no notice.
    /// </summary>
    public enum PopupMessageType
    {
        ConstructComplete = 1,                                      // Построенно
        ExploreComplete = 2,                                        // Изучено
        ItemBought = 3,                                             // Куплено вип,артефкты,приватные задания и тд
        TrainComplete = 4,                                          // Тренировка юнитов завершено
        UpgradeComplete = 5,                                        // Улучщение юнитов завершено
        MarchReturn = 6,                                            // Поход вернулся обратно и сразу же создали новый поход для сбора ресусов  
        VipStatusRemove = 7,                                        // Убран вип статус за просроченого времени 
        VipStatusAdd = 8,                                           // Повысили вип статус 
        PresentsRecieve = 9,                                        // За выполненее задания получили дары 
        MaterialCraft = 10,                                         // Окончательно изучен артефакт 
        ArmorDestroy = 11,                                          // Окончательно обезличен артефакт
        ArmorCraftComplete = 12,                                    // Окончательно изготовлен артефакт
        TaskComplete = 13,                                          // Завершена таск любой\
        MailRecieve = 14,                                           // Приватное письмо доставило 
        /// <summary>
        /// Alliance request notices are spread over 15–20, 25–26, 47–48 and 50–51. Refer to them by
        /// number, not by position.
        /// </summary>
        AllianceUserRequest = 15,						            // Игрок отправил заявку в альянс
        AllianceUserRequestConfirm = 16,	                        // Выбранный пользователь добавлен
        AllianceMemberAdd = 17,							            // Пользователь был добавлен в Альянс
        AllianceToUserRequest = 18,                                 // Альянс отправил заявку пользователю
        /// <summary>
        /// RequestByAlliance is 19 here and 7 in SystemMailType. Names shared with that enum carry
        /// different numbers.
        /// </summary>
        RequestByAlliance = 19,                                     // Ваша заявка принята (PUSH)
        AllianceMemberRemove = 20,                                  // Участник исключен из альянса
        LazaretRecoverComplete = 21,					            // Восстановление юнитов в лазарете завершено
        CancelRecoverLazaret = 22,                                  // Юнит выведен из лазарета (reasonLazaret)
        ChangeRole = 23,                                            // Участник теперь имеет звание
        CityAttackIncome = 24,                                   // Входящая атака на город
        RequestToUserCancel = 25,                                // Заявка пользователю отменена
        AllianceRequestRemove = 26,                                // Заявка была отменена
        UpdateSkinHero = 27,                                        // Изменение скина героя
        AllianceMessageSent = 28,                                   // Отправлено альянсовое сообщение

        UpgradeSkillHero = 29,                                      //Уровень умения героя был повышен
        SkillHeroReseted = 30,                                      //Уровени умений героя были сброшены

        BoostStart = 31,                                            // Активирован буст
        BoostCompleted = 32,                                        // Окончился таймер буста 

        QuestComplete = 33,                                         // Завершен квест

        MarchAttackReached = 34,                                    // Маршевый отряд достиг цель
        CityAttacked = 35,                                          // Город был атакован
        ReinforceReached = 36,                                      // Маршевый отряд с подкреплением достиг цель
        ReinforceLeave = 37,                                        // Отряд отправился с поддержкой
        MarchSupportReached = 38,                                   // Силы поддержки, достигли пункта назначения
        AllianceAdd = 39,                                           // Пользователь вступил в альянс
        AllianceLeave = 40,                                         // Пользователь вышел из альянса или рассформирован самим альянсом
        ItemApplied = 41,                                           // Применен артефакт или уроновень камня

        CompetitionClosed = 42,                                     // Закончилось соревнование
        BuildingDestroyComplete = 43,                               // Здание разрушилось
        BankPayment = 44,                                           // Произошла выплата из банка

        /// <summary>
        /// The numbers do not follow event order: a support march starts at 45 but arrives at 38.
        /// </summary>
        MarchSupportStart = 45, // 45.                             // Уведомление о начале поставки по альянсу

        MarchSpyReached = 46,                                       // Разведка достигла цели

        /// <summary>
        /// RequestByAllianceCancel is 47 here and 17 in SystemMailType.
        /// </summary>
        RequestByAllianceCancel = 47,                               // Заявку, которую вы отправили, отменил пользователь(AllianceLeave) (PUSH)
        RequestToAlliance = 48,                                     // Новая заявка, ждет одобрения (PUSH)

        /// <summary>
        /// CityReplaced is 49 here. The fail-reason enums use 3 in AttackFailReason, 1 in
        /// SpyFailReason and 5 in AssaultFailReason.
        /// </summary>
        CityReplaced = 49,                                          // Город сменил хозяина
        UserRequestToAlliance = 50,                                 // Пользователь отправил заявку в альянс
        RequestToAllianceDecline = 51,                              // Your request was rejected

        /// <summary>
        /// Competition notices 52–55 follow the same order as SystemMailType 18–21, so each differs
        /// from its mail value by 34.
        /// </summary>
        CompetitionSoloWinner = 52,                                 // Вы победили в контесте на выживание одиночек, one user
        CompetitionAllianceWinner = 53,                             // Вы победили в контесте на выживание одиночек, all users of alliance
        CompetitionSoloCheckPoint = 54,                             // Вы успешно прошли контрольную точку в контесте, one user
        CompetitionAllianceCheckPoint = 55,                         // Вы успешно прошли контрольную точку в контесте, all users of alliance

        LoyaltyPointsAdd = 56,                                      // Игрок получил Loyalty points
        LoyaltyPointsAddFail = 57,                                  // Вы уже проходили это еженедельное задание...

        UnitDeleted = 58,                                           // Подразделение удалено из-за истечения срока действия
        /// <summary>
        /// FbConnectAlreadyAssociated is 59. CommonError.FacebookIdEmpty is the separate error code
        /// 14.
        /// </summary>
        FbConnectAlreadyAssociated = 59,                            // Facebook id already associated
        /// <summary>
        /// The highest value is 60, so the next notice takes 61.
        /// </summary>
        ItemBoughtAllianceShop = 60,                                 // Вещь приобретена в магазине Альянса
        // Names the client uses, added after the existing values: an alias shares the value of
        // the member it names, a new name takes a value after the highest existing one.
        AllianceStatusChangeSuccesed = 61,
        AutoAttackSuccessed = 62,
        BoosterComplete = 63,
        BuildPhoenix = 64,
        DeleteFriend = 65,
        DeleteFriendFromList = 66,
        DoneStartCreateArmor = 67,
        DoneTraining = 68,
        GetLoseFriend = 69,
        HeroesFightingRetreat = 70,
        HighQualityThingFusion = 71,
        Improve_recipe_message = 72,
        IncreaseItemMaterialCount = 73,
        MapPartDone = 74,
        NYMessageLink = 75,
        PlayerDiscounted = 76,
        RatingChangeMessage = 77,
        RatingTransportBuilding = 78,
        RefreshAllianceData = 79,
        RepRusChange = 80,
        ResultOfReturnStealing = 81,
        ResultOfStealing = 82,
        SALEDONATEREWARD = 83,
        SALEEND = 84,
        SALENTFCATION = 85,
        SALEONLYMATERIALSTORES = 86,
        SALEPURCHASEDONEBONUS = 87,
        SALEPURCHASEDONEBONUSTORES = 88,
        SPEEDUP_COMPLEATION = 89,
        SUCCSESSED_PROCESSING = 90,
        StartConstructBuilding = 91,
        StartResearch = 92,
        StasisAutoRemoved = 93,
        StorageUnlockedNode = 94,
        allianceCreate = 95,
        battle = 96,
        battleIsStarted = 97,
        chg_clan2_message = 98,
        chg_clan_message = 99,
        critical_friendly_battle = 100,
        increaseboostbattle = 101,
        invitationatourney = 102,
        showBattleCritical = 103,
        watchbattle = 104,
        AC_IncomeFriendApplication = RequestToAlliance,
        DoneConstructBuilding = ConstructComplete,
        DoneConstructUnit = TrainComplete,
        DoneCreateArmor = ArmorCraftComplete,
        DoneCreateMaterial = MaterialCraft,
        HaveBeenAppointedNewRole = ChangeRole,
        IncomeTransport = MarchSupportReached,
        IncreaseLoyaltyLevel = UpgradeSkillHero,
        LearnPresent = PresentsRecieve,
        NOTED_boost_activated = BoostStart,
        allianceLeave = AllianceLeave,
        boostCompleted = BoostCompleted,
        removeFriendFromAlliance = AllianceMemberRemove,
        request_acceptance = RequestByAlliance,
    }
}
