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
        DignityProductionResourcesDecrease
    }
}
