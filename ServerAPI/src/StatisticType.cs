namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Values come from position: Undefined is 0 and KillUnits 1. The numbered comments follow that
    /// count, and ReinforceLostUnits at 114 matches its position. Inserting a member anywhere
    /// shifts every later statistic on both sides.
    /// </summary>
    public enum StatisticType
    {
        Undefined,
        
        // Army units
        KillUnits,              // 1. Юнитов убито
        LostUnits,              // 2. Юнитов потеряно
        TrainUnits,             // 3. Подразделений обучено
        RecoverUnits,           // 4. Подразделений восстановлено в лазарете
        MaxUnitsInMarch,        // 5. Максимальное количество юнитов в походе

        /// <summary>
        /// Unit blocks of four run Train, Recover, Kill, Lost for each type: Melee 6–9, Range
        /// 10–13, Cavalry 14–17, Killer 18–21, Siege 22–25.
        /// </summary>
        TrainMelee,             // 6. Пехоты обучено
        RecoverMelee,           // 7. Пиехоты восстановлено в лазарете
        KillMelee,              // 8. Пехоты убито
        LostMelee,              // 9. Пехоты потеряно

        TrainRange,             // 10. Лучников обучено
        RecoverRange,           // 11. Лучников востановлено в лазарете
        KillRange,              // 12. Лучников убито
        LostRange,              // 13. Лучников потеряно

        TrainCavalry,           // 14. Всадников обучено
        RecoverCavalry,         // 15. Всадников восстановлено в лазарете
        KillCavalry,            // 16. Всадников убито
        LostCavalry,            // 17. Всадников потеряно

        TrainKiller,            // 18. Убийц обучено
        RecoverKiller,          // 19. Убийц восстановлено в лазарете
        KillKiller,             // 20. Убийц убито
        LostKiller,             // 21. Убийц потеряно

        TrainSiege,             // 22. Катапульт обучено
        RecoverSiege,           // 23. Катапульт восстановлено в лазарете
        KillSiege,              // 24. Катапульт убито
        LostSiege,              // 25. Катапульт потеряно

        /// <summary>
        /// The spy block 26–28 has no Lost entry. Lost spies are counted by LostSpyUnits at 97.
        /// </summary>
        TrainSpy,               // 26. Разведчиков обучено
        RecoverSpy,             // 27. Разведчиков восстановлено в лазарете
        KillSpy,                // 28. Разведчиков убито

        MarchDistance,          // 29. Пройдено походами, клеток
        OnlineTime,             // 30. Время проведено в игре, секунд вычислить

        /// <summary>
        /// MaxPower is 31 here and 16 in AllianceStatisticsType.
        /// </summary>
        MaxPower,               // 31. Максимальная бранная мощь, вычислить

        WinBattleTown,          // 32. Побед в Открытом бою в соревновании в графе: Захваченных городов
        LostBattleTown,         // 33. Поражений в Открытом бою в соревновании в графе: Бы в Бою в Открытом Поле

        /// <summary>
        /// The count goes on without numbered comments: ResearchCount is 34 and BuildingUpgraded
        /// 35.
        /// </summary>
        ResearchCount,          // Количество проведенных исследований
        BuildingUpgraded,       // Улучшено зданий

        ResourcesProduction,    // Всего добыто ресурсов
        ResourcesUsed,          // Всего потрачено ресурсов

        ResourcesProductionTown,// Добыто ресурсов в городах игрока
        ResourcesProductionLocations, // Добыто ресурсов на локациях

        ResourcesGrabTown,      // Захвачено ресурсов в городах
        ResourcesLostTown,      // Потеряно ресурсов в городах

        /// <summary>
        /// Every five-resource block uses the order Stone, Wood, Food, Metal, Silver. Production is
        /// 42–46, Used 47–51, ProductionTown 52–56, ProductionLocation 57–61, GrabTown 62–66 and
        /// LostTown 67–71.
        /// </summary>
        ProductionStone,        // Всего добыто камня
        ProductionWood,         // Всего добыто дерева
        ProductionFood,         // Всего добыто зерна
        ProductionMetal,        // Всего добыто железа
        ProductionSilver,       // Всего добыто серебра

        UsedStone,              // Всего потрачено камня
        UsedWood,               // Всего потрачено дерева
        UsedFood,               // Всего потрачено зерна
        UsedMetal,              // Всего потрачено железа
        UsedSilver,             // Всего потрачено серебра

        ProductionStoneTown,    // Добыто камня в городах игрока
        ProductionWoodTown,     // Добыто дерева в городах игрока
        ProductionFoodTown,     // Добыто зерна в городах игрока
        ProductionMetalTown,    // Добыто железа в городах игрока
        ProductionSilverTown,   // Добыто серебра в городах игрока

        ProductionStoneLocation, // Добыто камня на локациях
        ProductionWoodLocation, // Добыто дерева на локациях
        ProductionFoodLocation, // Добыто зерна на локациях
        ProductionMetalLocation, // Добыто железа на локациях
        ProductionSilverLocation, // Добыто серебра на локациях

        GrabStoneTown,          // Захвачено камня в городах
        GrabWoodTown,           // Захвачено дерева в городах
        GrabFoodTown,           // Захвачено зерна в городах
        GrabMetalTown,          // Захвачено железа в городах
        GrabSilverTown,         // Захвачено серебра в городах

        LostStoneTown,          // Потеряно камня в городах
        LostWoodTown,           // Потеряно дерева в городах
        LostFoodTown,           // Потеряно зерна в городах
        LostMetalTown,          // Потеряно железа в городах
        LostSilverTown,         // Потеряно серебра в городах

        /// <summary>
        /// Battles is 72. Attack is 75, Defences 78, AttackTown 81, DefenceTown 84, AttackLocation
        /// 87 and DefenceLocation 90, each followed by its Win and Lost pair.
        /// </summary>
        Battles,                // Всего сражений (открытые бои и оборона)
        Wins,                   // Всего побед (открытые бои и оборона)              
        Losts,                  // Всего поражений (открытые бои и оборона)

        Attack,                 // Всего в Открытом Бою - кол-во
        WinAttack,              // Всего побед в Открытом Бою
        LostAttack,             // Поражений в Открытом Бою

        Defences,               // Всего обороны - кол-во 
        WinDefence,             // Побед в Обороне 
        LostDefence,            // Поражений в Обороне 

        AttackTown,             // Нападений на городов - кол-во (всего)
        WinAttackTown,          // Побед в сражении с городом
        LostAttackTown,         // Поражений в сражении с городом

        DefenceTown,            // Защита своего города - кол-во (всего) 
        WinDefenceTown,         // Побед в обороне своего города
        LostDefenceTown,        // Поражений в обороне своего города

        AttackLocation,         // Нападений на локацию - кол-во (всего)
        WinAttackLocation,      // Побед на локацию 
        LostAttackLoaction,     // Поражений на локацию 

        DefenceLocation,        // Обороне локации - кол-во (всего) 
        WinDefenceLocation,     // Побед в обороне локации 
        LostDefenceLocation,    // Поражений в обороне локации

        /// <summary>
        /// The spy group runs from 93 to 99.
        /// </summary>
        Spy,                    // Разведка самого и даже атакующего человека - кол-во (всего)
        WinSpy,                 // Побед в Разведке (то есть даже атака не понадобилась)
        LostSpy,                // Поражений в Разведке главного (когда его обломали)
        KiiledSpy,              // Прикончили разведчика
        LostSpyUnits,           // Потеряно разведчиков
        WinDefenceSpy,          // Побед в Обороне от разведки
        LostDefenceSpy,         // Поражений в Обороне от разведки

        HelpRequest,            // Кол-во запросов помощи
        HelpComplete,           // Кол-во выполненных запросов помощ (получено)
        
        // Army resources
        ResourcesSended,		// Всего отправлено ресурсов 
        ResourcesRecieved,		// Всего получено ресурсов 

        SendedStone,			// Камня отправлено 
        SendedWood,				// Дерева отправлено 
        SendedFood,				// Зерна отправлено  
        SendedMetal,			// Железо отправлено 
        SendedSilver,			// Серебра отправлено 

        RecievedStone,			// Камня получено 
        RecievedWood,			// Дерева получено 
        RecievedFood,			// Зерна получено 
        RecievedMetal,			// Железа получено 
        RecievedSilver,			// Серебра получено 
        // Army reinforce
        
        ReinforceLostUnits,     // 114. Юнитов потеряно в обороне
        ReinforceKillUnits,     // 115. Юнитов убито в обороне
        ReinforceSend,          // 116. Поддержек отправлено

        ReinforceRecieved,      // 117. Поддержек получено

        ReinforceBattle,        // 118. Атак на поддержку всего
        ReinforceBattleWin,     // 119. Побед в атаке на поддержку
        ReinforceBattleLost,    // 120. Поражений в атаке поддержку
        // Hero statistics
        HeroKillUnits,          // Юнитов убито
        HeroLostUnits,          // Юнитов потеряно

        HeroKillMelee,          // Пехоты убито
        HeroLostMelee,          // Пехоты потеряно

        HeroKillRange,          // Лучников убито
        HeroLostRange,          // Лучников потеряно

        HeroKillCavalry,        // Всадников убито
        HeroLostCavalry,        // Всадников потеряно

        HeroKillKiller,         // Убийц убито
        HeroLostKiller,         // Убийц потеряно

        HeroKillSiege,          // Катапульт убито
        HeroLostSiege,          // Катапульт потеряно

        HeroKillSpy,            // Разведчиков убито
        HeroLostSpyUnits,         // Разведчиков потеряно

        HeroMarchDistance,      // Пройдено походами, клеток

        /// <summary>
        /// HeroBattles is 136. The attack and defence groups of three run from 139 to 156, then
        /// hero spy takes 157–161.
        /// </summary>
        HeroBattles,            // Побед и поражений
        HeroWins,               // Побед
        HeroLosts,              // Поражений

        HeroAttack,             // Открытый бой
        HeroWinAttack,          // Открытый бой - победы
        HeroLostAttack,         // Открытый бой - поражения

        HeroDefences,           // Оборона
        HeroWinDefence,         // Оборона привата - победы
        HeroLostDefence,        // Оборона привата - поражения

        HeroAttackTown,         // На город
        HeroWinAttackTown,      // На город - победы
        HeroLostAttackTown,     // На город - поражения

        HeroDefenceTown,        // Оборона своего города
        HeroWinDefenceTown,     // Оборона своего города - победы
        HeroLostDefenceTown,    // Оборона своего города - поражения


        HeroAttackLocation,     // На локацию
        HeroWinAttackLocation,  // На локацию - победы
        HeroLostAttackLoaction, // На локацию - поражения

        HeroDefenceLocation,    // Оборона локации
        HeroWinDefenceLocation, // Оборона локации - победы
        HeroLostDefenceLocation,// Оборона локации - поражения

        HeroSpy,                // Разведка
        HeroWinSpy,             // Разведка - победы
        HeroLostSpy,            // Разведка - поражения
        HeroWinDefenceSpy,      // Оборона от разведки - победы
        HeroLostDefenceSpy,     // Оборона от разведки - поражения

        // Время добывания ресурсов  
        TimeMiningResourcesLocation, // Добыто ресурсов на всех локациях 
        TimeMiningStoneLocation,     // Добыто камня на локации
        TimeMiningWoodLocation,      // Добыто дерева на локации
        TimeMiningFoodLocation,      // Добыто зерна на локации
        TimeMiningMetalLocation,     // Добыто железа на локации
        TimeMiningSilverLocation,    // Добыто серебра на локации
        /// <summary>
        /// The last value is 168, so a statistic appended here gets 169 and shifts nothing.
        /// </summary>
        TimeMiningGoldLocation,       // Добыто золота на локации
        // Names the client uses, added after the existing values: an alias shares the value of
        // the member it names, a new name takes a value after the highest existing one.
        BattlesWonAsBusiness = 169,
        BattlesWonAsPirate = 170,
        BattlesWonAsRaider = 171,
        BattlesWonVsPlayers = 172,
        BattlesWonWithMatchingRaceProfile = 173,
        CleverFightCount = 174,
        DaysAreInAlliance = 175,
        Fame = 176,
        NewsArticlesCommented = 177,
        NewsArticlesPublished = 178,
        ProducedForeignTime = 179,
        QuestsFinished = 180,
        ResourcesTotalPillagedAsPirate = 181,
        TradesFinished = 182,
        TroopLossWins = 183,
        ArmyMoving = MarchDistance,
        BattlesCount = Battles,
        BattlesHero = HeroBattles,
        BattlesOfYourReinforcements = ReinforceBattle,
        BattlesWon = Wins,
        BulgeFood = ProductionFoodLocation,
        BulgeFoodTime = TimeMiningFoodLocation,
        BulgeMetal = ProductionMetalLocation,
        BulgeMetalTime = TimeMiningMetalLocation,
        BulgeResources = ResourcesProductionLocations,
        BulgeSilver = ProductionSilverLocation,
        BulgeSilverTime = TimeMiningSilverLocation,
        BulgeStone = ProductionStoneLocation,
        BulgeStoneTime = TimeMiningStoneLocation,
        BulgeTime = TimeMiningResourcesLocation,
        BulgeWood = ProductionWoodLocation,
        BulgeWoodTime = TimeMiningWoodLocation,
        DaysAreInGame = OnlineTime,
        DaysPlayed = OnlineTime,
        Defeats = Losts,
        DefeatsOfReinforcements = ReinforceBattleLost,
        DestroyedArtillery = KillSiege,
        DestroyedCavalry = KillCavalry,
        DestroyedEnemyForces = KillUnits,
        DestroyedInfantrymen = KillMelee,
        DestroyedKillers = KillKiller,
        DestroyedMarksman = KillRange,
        DestroyedSpies = KillSpy,
        GrabedFood = ProductionFoodTown,
        GrabedMetal = ProductionMetalTown,
        GrabedResources = ResourcesProductionTown,
        GrabedSilver = ProductionSilverTown,
        GrabedStone = ProductionStoneTown,
        GrabedWood = ProductionWoodTown,
        HeroArmyMoving = HeroMarchDistance,
        HeroDefeats = HeroLosts,
        HeroDestroyedArtillery = HeroKillSiege,
        HeroDestroyedCavalry = HeroKillCavalry,
        HeroDestroyedInfantry = HeroKillMelee,
        HeroDestroyedKillers = HeroKillKiller,
        HeroDestroyedMarksmen = HeroKillRange,
        HeroDestroyedSpies = HeroKillSpy,
        HeroDestroyedUnits = HeroKillUnits,
        HeroLoses = HeroLostUnits,
        HeroLoses_Artillery = HeroLostSiege,
        HeroLoses_Cavalry = HeroLostCavalry,
        HeroLoses_Infantry = HeroLostMelee,
        HeroLoses_Killers = HeroLostKiller,
        HeroLoses_Marksmen = HeroLostRange,
        HeroLoses_Spies = HeroLostSpyUnits,
        HeroSuccessfulAttacks = HeroWinAttack,
        HeroSuccessfulAttacksOnCities = HeroWinAttackTown,
        HeroSuccessfulAttacksOnResourceLocations = HeroWinAttackLocation,
        HeroSuccessfulDefenses = HeroWinDefence,
        HeroSuccessfulDefensesCityOfPlayer = HeroWinDefenceTown,
        HeroSuccessfulDefensesOfResourceLocations = HeroWinDefenceLocation,
        HeroSuccessfulEspionages = HeroWinSpy,
        HeroUnsuccessfulAttacks = HeroLostAttack,
        HeroUnsuccessfulAttacksOnCities = HeroLostAttackTown,
        HeroUnsuccessfulAttacksOnResourceLocations = HeroLostAttackLoaction,
        HeroUnsuccessfulDefenses = HeroLostDefence,
        HeroUnsuccessfulDefensesAgainstEnemyEspionage = HeroLostDefenceSpy,
        HeroUnsuccessfulDefensesCityOfPlayer = HeroLostDefenceTown,
        HeroUnsuccessfulDefensesOfResourceLocations = HeroLostDefenceLocation,
        HeroUnsuccessfulEspionages = HeroLostSpy,
        HeroVictories = HeroWins,
        KilledEnemyForcesByReinforcements = ReinforceKillUnits,
        LeechedFood = GrabFoodTown,
        LeechedMetal = GrabMetalTown,
        LeechedResources = ResourcesGrabTown,
        LeechedSilver = GrabSilverTown,
        LeechedStone = GrabStoneTown,
        LeechedWood = GrabWoodTown,
        Loses = LostUnits,
        LostArtillery = LostSiege,
        LostForcesOfReinforcements = ReinforceLostUnits,
        LostInfantrymen = LostMelee,
        LostKillers = LostKiller,
        LostMarksman = LostRange,
        MaxSizeOfTroop = MaxUnitsInMarch,
        Power = MaxPower,
        ProducedAtForeignMarch = ResourcesLostTown,
        ProducedFood = ProductionFood,
        ProducedForeignFood = LostFoodTown,
        ProducedForeignMetal = LostMetalTown,
        ProducedForeignSilver = LostSilverTown,
        ProducedForeignStone = LostStoneTown,
        ProducedForeignWood = LostWoodTown,
        ProducedMetal = ProductionMetal,
        ProducedResources = ResourcesProduction,
        ProducedSilver = ProductionSilver,
        ProducedStone = ProductionStone,
        ProducedWood = ProductionWood,
        ProvidedHelp = HelpComplete,
        ReceivedFood = RecievedFood,
        ReceivedMetal = RecievedMetal,
        ReceivedResources = ResourcesRecieved,
        ReceivedSilver = RecievedSilver,
        ReceivedStone = RecievedStone,
        ReceivedWood = RecievedWood,
        RecoveredArtillery = RecoverSiege,
        RecoveredCavalry = RecoverCavalry,
        RecoveredInfantrymen = RecoverMelee,
        RecoveredKillers = RecoverKiller,
        RecoveredMarksman = RecoverRange,
        RecoveredSpies = RecoverSpy,
        RecoveredWarriors = RecoverUnits,
        RequestedHelp = HelpRequest,
        ResourcesTotalPillaged = ResourcesGrabTown,
        SentFood = SendedFood,
        SentMetal = SendedMetal,
        SentResources = ResourcesSended,
        SentSilver = SendedSilver,
        SentStone = SendedStone,
        SentWood = SendedWood,
        SpentFood = UsedFood,
        SpentMetal = UsedMetal,
        SpentResources = ResourcesUsed,
        SpentSilver = UsedSilver,
        SpentStone = UsedStone,
        SpentWood = UsedWood,
        SpiesLost = LostSpyUnits,
        SuccessfulAttacks = WinAttack,
        SuccessfulAttacksOnCities = WinAttackTown,
        SuccessfulAttacksOnResourceLocations = WinAttackLocation,
        SuccessfulDefenses = WinDefence,
        SuccessfulDefensesCityOfPlayer = WinDefenceTown,
        SuccessfulDefensesOfResourceLocations = WinDefenceLocation,
        SuccessfulEspionages = WinSpy,
        TotalAttacks = Attack,
        TotalAttacksHero = HeroAttack,
        TotalAttacksMadeOnResourseLocations = AttackLocation,
        TotalAttacksMadeOnResourseLocationsHero = HeroAttackLocation,
        TotalAttacksOnCitiesMade = AttackTown,
        TotalAttacksOnCitiesMadeHero = HeroAttackTown,
        TotalDefenses = Defences,
        TotalDefensesAgainstEnemyEspionage = WinDefenceSpy,
        TotalDefensesAgainstEnemyEspionageHero = HeroWinDefenceSpy,
        TotalDefensesCityOfPlayer = DefenceTown,
        TotalDefensesCityOfPlayerHero = HeroDefenceTown,
        TotalDefensesHero = HeroDefences,
        TotalDefensesOfResourceLocations = DefenceLocation,
        TotalDefensesOfResourceLocationsHero = HeroDefenceLocation,
        TotalEspionages = Spy,
        TotalEspionagesHero = HeroSpy,
        TotalReinforcementsReceived = ReinforceRecieved,
        TotalReinforcementsSent = ReinforceSend,
        TrainedArtillery = TrainSiege,
        TrainedCavalry = TrainCavalry,
        TrainedInfantrymen = TrainMelee,
        TrainedKillers = TrainKiller,
        TrainedMarksman = TrainRange,
        TrainedSpies = TrainSpy,
        TrainedWarriors = TrainUnits,
        TroopsKilled = KillUnits,
        UnsuccessfulAttacks = LostAttack,
        UnsuccessfulAttacksOnCities = LostAttackTown,
        UnsuccessfulAttacksOnResourceLocations = LostAttackLoaction,
        UnsuccessfulDefenses = LostDefence,
        UnsuccessfulDefensesAgainstEnemyEspionage = LostDefenceSpy,
        UnsuccessfulDefensesCityOfPlayer = LostDefenceTown,
        UnsuccessfulDefensesOfResourceLocations = LostDefenceLocation,
        UnsuccessfulEspionages = LostSpy,
        Victories = Wins,
        VictoryOfReinforcements = ReinforceBattleWin,
    }
}
