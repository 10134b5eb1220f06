namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// Тип буста мощности производства ресурсов.
    /// </summary>
    public enum BoostType
    {
        // Не указан.
        Undefined,
        // Мощность производства зерна.
        ProductionFood,
        // Мощность производства дерева.
        ProductionWood,
        // Мощность производства железа.
        ProductionMetal,
        // Мощность производства камня.
        ProductionStone,
        // Мощность производства серебра.
        ProductionSilver,
        // Пакт о ненападении.
        NonAggression,
        // Мощность атаки.
        AttackIncrease,
        // Мощность защиты.
        DefenceIncrease,
        // Потребление зерна.
        UsageReduceFood,
        // Сила получаемого герою опыта. 
        HeroXp,
        // Размер похода.
        MarchUnitsQuantity,
        // Мощность производства любых ресурсов.
        ProductionResources,

        // Увеличение количества простых заданий Vip для бесплатного выполнения
        VipTaskSimpleCount,
        // Автоматическое выполнение запросов Vip простых заданий
        VipTaskSimpleAutoComplete,
        // Увеличение количества альянсовых заданий Vip для бесплатного выполнения
        VipTaskAllianceCount,
        // Автоматическое выполнение запросов Vip альянсовых заданий
        VipTaskAllianceAutoComplete,
        // Увеличение количества заданий Vip vip для бесплатного выполнения
        VipTaskVipCount,
        // Ускорение создания артефактов
        VipCraftSpeedup,
        // Бесплатное быстрое выполнение заданий
        VipFreeComplete,
        // Увеличение здоровья пехоты, лучников
        VipHealthIncrease,        
        // Увеличение производства зерна
        VipProductionFood,
        // Увеличение производства дерева
        VipProductionWood,
        // Увеличение производства железа
        VipProductionMetal,
        // Увеличение производства камня
        VipProductionStone,
        // Увеличение производства серебра
        VipProductionSilver,
        // Увеличение защиты
        VipDefenceIncrease,
        // Увеличение скорости похода
        VipMarchSpeed,
        // Увеличение количества юнитов отправляемых в поход
        VipMarchUnitsQuantity,
        // Увеличение атаки
        VipAttackIncrease,
        // Увеличение количества иконок выбора в VIP
        VipIcon,
        // Увеличение размер локации исследования/разведки
        ExploreIncrese,
        // Увеличение скорости похода
        MarchSpeed,
        // Ускорение тренировки войск
        TrainSpeed,
        // Ускорение строительства
        ConstructSpeed,
        // Увеличение количество строятся одном городе
        ConstructQuantityIncrease,
        // Увеличение количество изучаются одному городе
        ExploreQuantityIncrease,

        // Повышенная атака
        DignityAttackIncrease,
        // Повышенная защита
        DignityDefenceIncrease,
        // Бездействие и рейды становится быстрее 
        DignityMarchSpeed,
        // Производство ресурсов увеличивается 
        DignityProductionResources,
        // Производство серебра увеличивается 
        DignityProductionSilver,
        // Время для разведки уменьшается 
        DignityExploreIncrese,
        // Время строительства уменьшается
        DignityConstructSpeed,
        // Производство серебра уменьшается 
        DignityProductionSilverDecrease,
        // Скорость обучения юнитов уменьшается
        DignityTrainSpeedDecrease,
        // Производство зерна уменьшается 
        DignityProductionFoodDecrease,
        // Бездействие и налет занимает больше времени 
        DignityMarchSpeedDecrease,
        // Атакующая мощность юнитов ниже 
        DignityAttackDecrease,
        // Защитная мощность юнитов ниже
        DignityDefenceDecrease,
        // Продолжительность строительства выше 
        DignityConstructSpeedDecrease,
        // Производство ресурсов уменьшается 
        DignityProductionResourcesDecrease,
        // Names the client uses, added after the existing values: an alias shares the value of
        // the member it names, a new name takes a value after the highest existing one.
        ArmorCraftTime = 52,
        BOOST_TYPE_ASSAULT_CREATOR_LOCATION_UNDER_ATTACK = 53,
        CooldownToleranceBuildingUpgrade = 54,
        CooldownToleranceSpellCasting = 55,
        CooldownToleranceUnitUpgrade = 56,
        DiplomatyAttackMalusBoostType = 57,
        DiplomatyDefenceMalusBoostType = 58,
        FoodBonusFiefdom = 59,
        ForcedMarch = 60,
        GemsSpeedUp = 61,
        HealthIncrease = 62,
        IncreaseDurationDaysBonusKillBrothers = 63,
        KingdomResource1 = 64,
        KingdomUnit1 = 65,
        LootBonusPercent = 66,
        MailsDamageCavalryModifier = 67,
        MailsDamageDestroyerModifier = 68,
        MailsDamageMeleeModifier = 69,
        MailsDamageRangeModifier = 70,
        MailsDamageSiegeModifier = 71,
        MailsDamageSpyModifier = 72,
        MailsDefenseCavalryModifier = 73,
        MailsDefenseDestroyerModifier = 74,
        MailsDefenseMeleeModifier = 75,
        MailsDefenseModifier = 76,
        MailsDefenseRangeModifier = 77,
        MailsDefenseSiegeModifier = 78,
        MailsDefenseSpyModifier = 79,
        MailsUnitsHealthModifier = 80,
        MarchCapacity = 81,
        OasisRaidTimeDecrease = 82,
        PaidBuildingsSpeedReduction = 83,
        PaidTroopsTrainingSpeed = 84,
        ResearchScience = 85,
        SpellAttackMalusBoostType = 86,
        SpellDefenceMalusBoostType = 87,
        SpellMalusBoostType = 88,
        TransitResearchMalus = 89,
        TransportBanditAttackIncrease = 90,
        TransportBanditDefenceIncrease = 91,
        TransportBanditTimeDecrease = 92,
        TratetaProduction = 93,
        TroopsLoadMalus = 94,
        TroopsSpeedMalus = 95,
        UPSTARTPROTECTION = 96,
        UnitQueue = 97,
        VipRenamePlayerForFree = 98,
        ArmySpeed = DignityMarchSpeed,
        ArmySpeed_CombatMissions = DignityMarchSpeedDecrease,
        AttackPercentIncrease = DignityAttackIncrease,
        BuildImprove = ConstructQuantityIncrease,
        BuildSpeedup = ConstructSpeed,
        DecreaseResultPrisonersKilled = DignityMarchSpeedDecrease,
        DefencePercentIncrease = DignityDefenceIncrease,
        FoodProduction = ProductionFood,
        IncreaseDefenseArea = DignityTrainSpeedDecrease,
        IncreaseTimePoisoningForBuffer = DignityAttackDecrease,
        IncreaseTimePreparingSearchForBuffer = DignityDefenceDecrease,
        IncreaseTimeToRestoreToRaidPointForBuffer = DignityConstructSpeedDecrease,
        MarchSize = MarchUnitsQuantity,
        MarchSpeedModifier = MarchSpeed,
        MetalProduction = ProductionMetal,
        MovementSpeedIncrease = MarchSpeed,
        None = Undefined,
        P35_ExtendedMegaBuildTimeBoost = ConstructQuantityIncrease,
        PeaceContract = NonAggression,
        PeaceSoldiers = NonAggression,
        PopulationControl = NonAggression,
        Prosperity = ConstructQuantityIncrease,
        ProtectDome = NonAggression,
        ResearchFasterAndMoreProgress = ExploreQuantityIncrease,
        ResearchSpeedModifier = ExploreIncrese,
        ScoutSearchIntervalCoef = DignityProductionFoodDecrease,
        Shield = NonAggression,
        SilverProduction = ProductionSilver,
        SoldierProductionSpeed = TrainSpeed,
        StoneProduction = ProductionStone,
        TrainingTimeModifier = TrainSpeed,
        TransitionCooldownCoef = DignityProductionResourcesDecrease,
        TransportBanditAttackPercentDecrease = DignityAttackDecrease,
        TransportBanditDefencePercentDecrease = DignityDefenceDecrease,
        UnitsInMarch = MarchUnitsQuantity,
        UnknownBoost = Undefined,
        UpkeepDecrease = UsageReduceFood,
        VipProductionFoodPercent = VipProductionFood,
        VipProductionMetalPercent = VipProductionMetal,
        VipProductionSilverPercent = VipProductionSilver,
        VipProductionStonePercent = VipProductionStone,
        VipProductionWoodPercent = VipProductionWood,
        WoodProduction = ProductionWood,
    }
}
