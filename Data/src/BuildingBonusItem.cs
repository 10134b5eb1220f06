/*
 * Shows one bonus type of a building as a row. When controls update, it looks up the building and
 * level from Data and computes the bonus at the current, next and maximum level. It turns these
 * into a label, an icon, a formatted value and, for most types, two bar ratios. The icon comes
 * from a static table shared by all rows, the label from a per-instance table built in the
 * constructor, and the number format from GetBonusValueType.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildingBonusItem : BonusBlockItem
{
    /// <summary>
    /// The one bonus type this row shows; it is fixed at construction and keys every lookup below.
    /// </summary>
    private readonly DictionaryInfo.BuildingBonusType _bonusType;

    /// <summary>
    /// Icon name per bonus type. Several types share an icon, e.g. WoodCapacity and
    /// ResourceCapacityWood map to the same name. Types with no entry here, such as Item and
    /// GiveMoreInfoAboutAttack, fall back to "back_icon" in FillValues.
    /// </summary>
    static Dictionary<DictionaryInfo.BuildingBonusType, string> IconByType = new Dictionary<DictionaryInfo.BuildingBonusType, string>
        {
                {DictionaryInfo.BuildingBonusType.Xp, "icon_01_xp"},
                {DictionaryInfo.BuildingBonusType.Power, "icon_02_power"},
                {DictionaryInfo.BuildingBonusType.ResearchSpeed, "icon_03_research_speed"},
                {DictionaryInfo.BuildingBonusType.UnitsInMarch, "icon_04_units_in_march"},
                {DictionaryInfo.BuildingBonusType.MarchesNumber, "icon_05_marches_number"},
                {DictionaryInfo.BuildingBonusType.MaxNumberOfReinforcements, "icon_06_max_number_of_reinforcements"},
                {DictionaryInfo.BuildingBonusType.IncreasedRadarRange, "icon_07_increased_radar_range"},
                {DictionaryInfo.BuildingBonusType.ProtectFromResourcesRobbery, "resourcesCapacity"},
                {DictionaryInfo.BuildingBonusType.ResourceCapacityWood, "icon_08_capacity_wood"},
                {DictionaryInfo.BuildingBonusType.ResourceCapacityStone, "icon_09_capacity_stone"},
                {DictionaryInfo.BuildingBonusType.ResourceCapacityMetal, "icon_10_capacity_metal"},
                {DictionaryInfo.BuildingBonusType.ResourceCapacityFood, "icon_11_capacity_food"},
                {DictionaryInfo.BuildingBonusType.ResourceCapacitySilver, "icon_22_silver_capacity"},
                {DictionaryInfo.BuildingBonusType.DefenceCityBonus, "icon_12_defence_city_bonus"},
                {DictionaryInfo.BuildingBonusType.CraftSpeed, "icon_13_craft_speed"},
                {DictionaryInfo.BuildingBonusType.MaxSizeOfResourcesHelp, "icon_14_max_size_of_resources_help"},
                {DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee, "icon_15_decrease_of_market_fee"},
                {DictionaryInfo.BuildingBonusType.MarchSpeedup, "icon_26_march_speed"},
                {DictionaryInfo.BuildingBonusType.NumberOfUnitsInTraining, "icon_16_number_of_units_in_training"},
                {DictionaryInfo.BuildingBonusType.FoodCapacity, "icon_11_capacity_food"},
                {DictionaryInfo.BuildingBonusType.FoodProductionHour, "icon_17_food_production"},
                {DictionaryInfo.BuildingBonusType.WoodCapacity, "icon_08_capacity_wood"},
                {DictionaryInfo.BuildingBonusType.WoodProductionHour, "icon_18_wood_production"},
                {DictionaryInfo.BuildingBonusType.StoneCapacity, "icon_09_capacity_stone"},
                {DictionaryInfo.BuildingBonusType.StoneProductionHour, "icon_19_stone_production"},
                {DictionaryInfo.BuildingBonusType.MetalCapacity, "icon_10_capacity_metal"},
                {DictionaryInfo.BuildingBonusType.MetalProductionHour, "icon_20_metal_production"},
                {DictionaryInfo.BuildingBonusType.SilverProductionHour, "icon_21_silver_production"},
                {DictionaryInfo.BuildingBonusType.SilverCapacity, "icon_22_silver_capacity"},
                {DictionaryInfo.BuildingBonusType.UnitsTrainingSpeedUp, "icon_23_units_training_speed_up"},
                {DictionaryInfo.BuildingBonusType.HeroXpGainBonus, "icon_45_bonus"},
                {DictionaryInfo.BuildingBonusType.HeroPoints, "icon_59_hero"},
                {DictionaryInfo.BuildingBonusType.HospitalCapacity, "icon_24_hospital_capacity"},
                {DictionaryInfo.BuildingBonusType.AssaultMaxUnits, "icon_04_units_in_march"}
        };

    /// <summary>
    /// Label per bonus type, rebuilt for each instance so its strings are read from Language when
    /// the row is created; types missing here are shown by their enum name.
    /// </summary>
    private Dictionary<DictionaryInfo.BuildingBonusType, string> LocalizationByType;

    public BuildingBonusItem(DictionaryInfo.BuildingBonusType bonusType)
    {
        _bonusType = bonusType;
        // The label table has to exist before UpdateControls reaches FillValues, which reads it.
        InitLocalizationByType();
    }

    private void InitLocalizationByType()
    {
        // Unlike the icon table this one has an Item entry; ResourceCapacitySilver and
        // SilverCapacity share one text, and HeroPoints takes its text from a different Language
        // group than the rest.
        LocalizationByType = new Dictionary<DictionaryInfo.BuildingBonusType, string>
            {
                    {DictionaryInfo.BuildingBonusType.Xp, Language.RewardForBuildingsImprovement.HeroXp},
                    {DictionaryInfo.BuildingBonusType.Power, Language.RewardForBuildingsImprovement.Power},
                    {DictionaryInfo.BuildingBonusType.ResearchSpeed, Language.RewardForBuildingsImprovement.ResearchSpeed},
                    {DictionaryInfo.BuildingBonusType.UnitsInMarch, Language.RewardForBuildingsImprovement.UnitsInMarch},
                    {DictionaryInfo.BuildingBonusType.MarchesNumber, Language.RewardForBuildingsImprovement.MarchesNumber},
                    {DictionaryInfo.BuildingBonusType.MaxNumberOfReinforcements, Language.RewardForBuildingsImprovement.MaxNumberOfReinforce},
                    {DictionaryInfo.BuildingBonusType.IncreasedRadarRange, Language.RewardForBuildingsImprovement.IncreasedRadarRange},
                    {DictionaryInfo.BuildingBonusType.ProtectFromResourcesRobbery, "resourcesCapacity"},
                    {DictionaryInfo.BuildingBonusType.ResourceCapacityWood, Language.RewardForBuildingsImprovement.ResourceCapacityWood},
                    {DictionaryInfo.BuildingBonusType.ResourceCapacityStone, Language.RewardForBuildingsImprovement.ResourceCapacityStone},
                    {DictionaryInfo.BuildingBonusType.ResourceCapacityMetal, Language.RewardForBuildingsImprovement.ResourceCapacityMetall},
                    {DictionaryInfo.BuildingBonusType.ResourceCapacityFood, Language.RewardForBuildingsImprovement.ResourceCapacityFood},
                    {DictionaryInfo.BuildingBonusType.ResourceCapacitySilver, Language.RewardForBuildingsImprovement.SilverCapacity},
                    {DictionaryInfo.BuildingBonusType.DefenceCityBonus, Language.RewardForBuildingsImprovement.DefenceCityBonus},
                    {DictionaryInfo.BuildingBonusType.CraftSpeed, Language.RewardForBuildingsImprovement.CraftSpeed},
                    {DictionaryInfo.BuildingBonusType.MaxSizeOfResourcesHelp, Language.RewardForBuildingsImprovement.MaxSizeOfResourcesHe},
                    {DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee, Language.RewardForBuildingsImprovement.DecreaseOfMarketFee},
                    {DictionaryInfo.BuildingBonusType.MarchSpeedup, Language.RewardForBuildingsImprovement.SpeedOfCaravans},
                    {DictionaryInfo.BuildingBonusType.NumberOfUnitsInTraining, Language.RewardForBuildingsImprovement.NumberOfUnitsInTrain},
                    {DictionaryInfo.BuildingBonusType.FoodCapacity, Language.RewardForBuildingsImprovement.FoodCapacity},
                    {DictionaryInfo.BuildingBonusType.FoodProductionHour, Language.RewardForBuildingsImprovement.FoodProductionHour},
                    {DictionaryInfo.BuildingBonusType.WoodCapacity, Language.RewardForBuildingsImprovement.WoodCapacity},
                    {DictionaryInfo.BuildingBonusType.WoodProductionHour, Language.RewardForBuildingsImprovement.WoodProductionHour},
                    {DictionaryInfo.BuildingBonusType.StoneCapacity, Language.RewardForBuildingsImprovement.StoneCapacity},
                    {DictionaryInfo.BuildingBonusType.StoneProductionHour, Language.RewardForBuildingsImprovement.StoneProductionHour},
                    {DictionaryInfo.BuildingBonusType.MetalCapacity, Language.RewardForBuildingsImprovement.MetalCapacity},
                    {DictionaryInfo.BuildingBonusType.MetalProductionHour, Language.RewardForBuildingsImprovement.MetalProductionHour},
                    {DictionaryInfo.BuildingBonusType.SilverProductionHour, Language.RewardForBuildingsImprovement.SilverProductionHour},
                    {DictionaryInfo.BuildingBonusType.SilverCapacity, Language.RewardForBuildingsImprovement.SilverCapacity},
                    {DictionaryInfo.BuildingBonusType.UnitsTrainingSpeedUp, Language.RewardForBuildingsImprovement.UnitsTrainingSpeedUp},
                    {DictionaryInfo.BuildingBonusType.HeroXpGainBonus, Language.RewardForBuildingsImprovement.HeroXpGainBonus},
                    {DictionaryInfo.BuildingBonusType.HeroPoints, Language.PalaceWarrior_Dialog.PointsOfSkills},
                    {DictionaryInfo.BuildingBonusType.HospitalCapacity, Language.RewardForBuildingsImprovement.CapacityOfLazaret},
                    {DictionaryInfo.BuildingBonusType.Item, "Item"},
                    {DictionaryInfo.BuildingBonusType.AssaultMaxUnits, Language.RewardForBuildingsImprovement.NumberOfSoldiersInAssault},
            };
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();
        if (Data == null)
            return;
        // A built building supplies its own level; with only a dictionary building under
        // "building" the level is 0, so GetBonusValue gives 0 as the current value.
        var buildingData = Data.Get<Data.BuildingData>("buildingData");
        var lvl = buildingData != null ? buildingData.Level : 0;
        DictionaryInfo.Building building = buildingData != null ? buildingData.Building : Data.Get<DictionaryInfo.Building>("building");
        FillBonus(building, lvl);
    }

    private void FillBonus(DictionaryInfo.Building building, int level)
    {
        // Any level at or above MaxLevel counts as the maximum; the next value is then 0 and no
        // level past the end is looked up.
        var isMaxLevel = level >= building.MaxLevel;
        float currentValue = GetBonusValue(building, level);
        float nextValue = isMaxLevel ? 0 : GetBonusValue(building, level + 1);
        // The value at the maximum level is the scale for the bar ratios in FillValues.
        float maxValue = GetBonusValue(building, building.MaxLevel);
        FillValues(currentValue, nextValue, maxValue);
    }

    private float GetBonusValue(DictionaryInfo.Building building, int level)
    {
        // Level 0 returns 0 before Levels is read, since Levels is indexed by level number.
        if (level == 0)
        {
            return 0;
        }
        if (_bonusType == DictionaryInfo.BuildingBonusType.Xp)
        {
            // Xp and Power come from fields of the level, not from its Bonuses dictionary.
            return building.Levels[level].Xp;
        }
        if (_bonusType == DictionaryInfo.BuildingBonusType.Power)
        {
            return building.Levels[level].Power;
        }
        if (_bonusType == DictionaryInfo.BuildingBonusType.Item)
        {
            // An Item row reads the count of the first present listed for that level.
            return building.Levels[level].BuildingPresents[0].Count;
        }
        // A level that does not grant this bonus gives 0, so a row for a bonus that starts at the
        // next level shows 0 now.
        float value = building.Levels[level].Bonuses.ContainsKey(_bonusType) ? building.Levels[level].Bonuses[_bonusType] : 0;
        if (DataHelper.IsProductionBonus(_bonusType))
        {
            // Production bonuses, as DataHelper.IsProductionBonus decides, are scaled by 3600, so
            // a stored 0.5 becomes 1800.
            value *= 3600;
        }
        return value;
    }

    private void FillValues(float currentValue, float nextValue, float maxValue)
    {
        // Power, XP, items and hero points get no bar; every other type shows the current and next
        // values as bar ratios.
        switch (_bonusType)
        {
            case DictionaryInfo.BuildingBonusType.Power:
            case DictionaryInfo.BuildingBonusType.Xp:
            case DictionaryInfo.BuildingBonusType.Item:
            case DictionaryInfo.BuildingBonusType.HeroPoints:
                IsScrollBar = false;
                break;
            default:
                IsScrollBar = true;
                break;
        }
        BonusText = LocalizationByType.ContainsKey(_bonusType) ? LocalizationByType[_bonusType] : _bonusType.ToString();
        BonusIconName = IconByType.ContainsKey(_bonusType) ? IconByType[_bonusType] : "back_icon";
        var valueType = GetBonusValueType();
        // Rounds non-negative values to the nearest whole number, e.g. 12.5 becomes 13 and 12.4
        // becomes 12; maxValue is not rounded.
        currentValue = (int) (currentValue + 0.5f);
        nextValue = (int) (nextValue + 0.5f);
        // The two flags tell GetStringByValueType whether the format is General and whether the
        // row is an Item row.
        CurrentBonusValue = GetStringByValueType(currentValue, nextValue, valueType, valueType == BonusValueType.General, _bonusType == DictionaryInfo.BuildingBonusType.Item);
        if (!IsScrollBar)
        {
            return;
        }
        if (_bonusType == DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee)
        {
            // The market fee decrease uses the inverse ratio maxValue / value. For example, max 5
            // and current 10 give 0.5, and a value of 5 gives 1. A zero value gives 0 instead of
            // dividing by zero.
            CurrentBonusScrollValue = currentValue > 0 ? maxValue/currentValue : 0;
            NextBonusScrollValue = nextValue > 0 ? maxValue/nextValue : 0;
        } else
        {
            // Other types use value / maxValue, e.g. 40 of 100 gives 0.4; at the maximum level the
            // next value is 0, so its ratio is 0.
            CurrentBonusScrollValue = currentValue/maxValue;
            NextBonusScrollValue = nextValue/maxValue;
        }
    }

    /// <summary>
    /// Picks the value format. Xp, Power and HeroPoints are General, and the speed, defence, fee
    /// and gain types are Percentage. Radar range is Km, and counts, capacities and production are
    /// Number. Types not listed, such as Item and ResourceCapacitySilver, get None.
    /// </summary>
    private BonusValueType GetBonusValueType()
    {
        switch (_bonusType)
        {
            case DictionaryInfo.BuildingBonusType.Xp:
            case DictionaryInfo.BuildingBonusType.Power:
                return BonusValueType.General;
            case DictionaryInfo.BuildingBonusType.ResearchSpeed:
                return BonusValueType.Percentage;
            case DictionaryInfo.BuildingBonusType.UnitsInMarch:
            case DictionaryInfo.BuildingBonusType.MarchesNumber:
                return BonusValueType.Number;
            case DictionaryInfo.BuildingBonusType.MaxNumberOfReinforcements:
                return BonusValueType.Number;
            case DictionaryInfo.BuildingBonusType.GiveMoreInfoAboutAttack:
                return BonusValueType.Number;
            case DictionaryInfo.BuildingBonusType.IncreasedRadarRange:
                return BonusValueType.Km;
            case DictionaryInfo.BuildingBonusType.ProtectFromResourcesRobbery:
            case DictionaryInfo.BuildingBonusType.ResourceCapacityWood:
            case DictionaryInfo.BuildingBonusType.ResourceCapacityStone:
            case DictionaryInfo.BuildingBonusType.ResourceCapacityMetal:
            case DictionaryInfo.BuildingBonusType.ResourceCapacityFood:
                return BonusValueType.Number;
            case DictionaryInfo.BuildingBonusType.DefenceCityBonus:
                return BonusValueType.Percentage;
            case DictionaryInfo.BuildingBonusType.CraftSpeed:
                return BonusValueType.Percentage;
            case DictionaryInfo.BuildingBonusType.MaxSizeOfResourcesHelp:
                return BonusValueType.Number;
            case DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee:
                return BonusValueType.Percentage;
            case DictionaryInfo.BuildingBonusType.MarchSpeedup:
                return BonusValueType.Percentage;
            case DictionaryInfo.BuildingBonusType.NumberOfUnitsInTraining:
                return BonusValueType.Number;
            case DictionaryInfo.BuildingBonusType.FoodProductionHour:
            case DictionaryInfo.BuildingBonusType.WoodProductionHour:
            case DictionaryInfo.BuildingBonusType.StoneProductionHour:
            case DictionaryInfo.BuildingBonusType.MetalProductionHour:
                return BonusValueType.Number;
            case DictionaryInfo.BuildingBonusType.FoodCapacity:
            case DictionaryInfo.BuildingBonusType.WoodCapacity:
            case DictionaryInfo.BuildingBonusType.StoneCapacity:
            case DictionaryInfo.BuildingBonusType.MetalCapacity:
                return BonusValueType.Number;
            case DictionaryInfo.BuildingBonusType.SilverProductionHour:
                return BonusValueType.Number;
            case DictionaryInfo.BuildingBonusType.SilverCapacity:
                return BonusValueType.Number;
            case DictionaryInfo.BuildingBonusType.UnitsTrainingSpeedUp:
                return BonusValueType.Percentage;
            case DictionaryInfo.BuildingBonusType.HeroXpGainBonus:
                return BonusValueType.Percentage;
            case DictionaryInfo.BuildingBonusType.HeroPoints:
                return BonusValueType.General;
            case DictionaryInfo.BuildingBonusType.HospitalCapacity:
                return BonusValueType.Number;
            case DictionaryInfo.BuildingBonusType.AssaultMaxUnits:
                return BonusValueType.Number;
            default:
                return BonusValueType.None;
        }
    }

}
