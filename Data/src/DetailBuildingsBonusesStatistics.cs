/*
 * Lists, in a scroll, the bonus totals that the current city's buildings provide, one row per
 * bonus type that has a caption. ShowStatistics clears the scroll and fills it for either
 * buildings or research. CreateControls creates the scroll and subscribes to the building and
 * research managers' Changed events. Each event clears the scroll and rebuilds the matching list.
 * Clean removes those subscriptions, so CreateControls must run before any fill or event handler
 * touches _scroll.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using UnityEngine;

public partial class DetailBuildingsBonusesStatistics : DynamicControl
{
    /// <summary>
    /// Holds every row. Each fill is preceded by CleanChilds, so rows never pile up across
    /// refreshes.
    /// </summary>
    protected Scroll _scroll;

    /// <summary>
    /// Maps each bonus type to its row caption. A bonus type with no entry here gets no row at all,
    /// so a new type needs an entry before it can appear.
    /// </summary>
    private Dictionary<DictionaryInfo.BuildingBonusType, string> _localizationByType = new Dictionary<DictionaryInfo.BuildingBonusType, string>()
                                                               {
                                                                   { DictionaryInfo.BuildingBonusType.Xp, Language.RewardForBuildingsImprovement.HeroXp },
                                                                   { DictionaryInfo.BuildingBonusType.Power, Language.RewardForBuildingsImprovement.Power },
                                                                   { DictionaryInfo.BuildingBonusType.ResearchSpeed, Language.Stronghold_Statistics_BonusesOfBuildings_Screen.SpeedOfResearchesImprovement },
                                                                   { DictionaryInfo.BuildingBonusType.UnitsInMarch, Language.RewardForBuildingsImprovement.UnitsInMarch },
                                                                   { DictionaryInfo.BuildingBonusType.MarchesNumber, Language.RewardForBuildingsImprovement.MarchesNumber },
                                                                   { DictionaryInfo.BuildingBonusType.MaxNumberOfReinforcements, Language.RewardForBuildingsImprovement.MaxNumberOfReinforce },
                                                                   { DictionaryInfo.BuildingBonusType.IncreasedRadarRange, Language.RewardForBuildingsImprovement.IncreasedRadarRange },
                                                                   { DictionaryInfo.BuildingBonusType.ResourceCapacityWood, Language.RewardForBuildingsImprovement.ResourceCapacityWood },
                                                                   { DictionaryInfo.BuildingBonusType.ResourceCapacityStone, Language.RewardForBuildingsImprovement.ResourceCapacityStone },
                                                                   { DictionaryInfo.BuildingBonusType.ResourceCapacityMetal, Language.RewardForBuildingsImprovement.ResourceCapacityMetall },
                                                                   { DictionaryInfo.BuildingBonusType.ResourceCapacityFood, Language.RewardForBuildingsImprovement.ResourceCapacityFood },
                                                                   { DictionaryInfo.BuildingBonusType.DefenceCityBonus, Language.RewardForBuildingsImprovement.DefenceCityBonus },
                                                                   { DictionaryInfo.BuildingBonusType.CraftSpeed, Language.RewardForBuildingsImprovement.CraftSpeed },
                                                                   { DictionaryInfo.BuildingBonusType.MaxSizeOfResourcesHelp, Language.RewardForBuildingsImprovement.MaxSizeOfResourcesHe },
                                                                   { DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee, Language.RewardForBuildingsImprovement.DecreaseOfMarketFee },
                                                                   { DictionaryInfo.BuildingBonusType.MarchSpeedup, Language.RewardForBuildingsImprovement.SpeedOfCaravans },
                                                                   { DictionaryInfo.BuildingBonusType.NumberOfUnitsInTraining, Language.RewardForBuildingsImprovement.NumberOfUnitsInTrain },
                                                                   { DictionaryInfo.BuildingBonusType.UnitsTrainingSpeedUp, Language.Stronghold_Statistics_BonusesOfBuildings_Screen.SpeedOfTrainingWarriors }, 
                                                                   { DictionaryInfo.BuildingBonusType.HeroXpGainBonus, Language.RewardForBuildingsImprovement.HeroXpGainBonus },
                                                                   { DictionaryInfo.BuildingBonusType.HeroPoints, Language.PalaceWarrior_Dialog.PointsOfSkills },
                                                                   { DictionaryInfo.BuildingBonusType.HospitalCapacity, Language.RewardForBuildingsImprovement.CapacityOfLazaret },                                                                                                          
                                                               };

    public DetailBuildingsBonusesStatistics()
        : base("EmptyControl")
    {
        // Lets the control stretch in both directions.
        IsFlexibleHeight = IsFlexibleWidth = true;
    }

    public override void Clean()
    {
        // Removes the handlers added in CreateControls. Without this, later manager changes would
        // still rebuild the scroll of a cleaned control.
        Core.Game.BuildingManager.Changed -= BuildingChange;
        Core.Game.ResearchManager.Changed -= ResearchChange;

        base.Clean();
    }

    protected override void CreateControls()
    {
        _scroll = new Scroll();
        AddChild(_scroll);

        // The subscriptions come after the scroll is created because both handlers clear and
        // refill _scroll.
        Core.Game.BuildingManager.Changed += BuildingChange;
        Core.Game.ResearchManager.Changed += ResearchChange;
    }

    private void ResearchChange(UpdateTypes type, List<Braredex.Vikings.Server.API.Dictionary.ResearchType> list)
    {
        // A research change always rebuilds the research list, whatever list was shown before.
        _scroll.CleanChilds();
        FillResearchBonusesStatistics();
    }

    private void BuildingChange(UpdateTypes type, int cityId, List<int> list)
    {
        // A building change always rebuilds the full building list from scratch, whatever list was
        // shown before.
        _scroll.CleanChilds();
        FillBuildingBonusesStatistics();
    }

    public void ShowStatistics(TownBonusStatisticsItem.BonusType bonusType, UserStatistic userStatistic)
    {
        // Any bonusType other than Buildings or Research leaves the scroll empty.
        _scroll.CleanChilds();
        // fill scroll
        switch (bonusType)
        {
            case TownBonusStatisticsItem.BonusType.Buildings:
                FillBuildingBonusesStatistics();
                break;

            case TownBonusStatisticsItem.BonusType.Research:
                FillResearchBonusesStatistics();
                break;
        }
    }

    private void FillBuildingBonusesStatistics()
    {
        // Walks every BuildingType value except None, in enum order, so the rows follow that
        // order.
        Array buildings = Enum.GetValues(typeof(DictionaryInfo.BuildingType));
        for (int i = 0; i < buildings.Length; i++)
        {
            DictionaryInfo.BuildingType curType = (DictionaryInfo.BuildingType)buildings.GetValue(i);
            if (curType == DictionaryInfo.BuildingType.None) continue;

            var curBuilding = DataHelper.GetBuildingByType(curType, Core.Game.User.CurrentCityId);
            // A building missing from the current city is looked up at level 0. If that level
            // yields no bonus list, or an empty one, the building adds no rows.
            List<DictionaryInfo.BuildingBonusType> bonusTypes = DataHelper.GetBuildingBonuses(curType, curBuilding != null ? curBuilding.Level : 0);
            if (bonusTypes == null || bonusTypes.Count == 0) continue;

            for (int j = 0; j < bonusTypes.Count; j++)
            {
                var curBonusType = bonusTypes[j];
                // The sum is computed even when the caption check below then skips the bonus.
                float buildingBonusSum = DataHelper.GetBuildingBonusSum(curType, curBonusType, Core.Game.User.CurrentCityId);
                if (!_localizationByType.ContainsKey(curBonusType)) continue;

                string caption = _localizationByType[curBonusType];
                string saveCaption = GetPercentString(curType, curBonusType);
                // The pattern from GetPercentString receives the sum formatted with 0 decimals.
                // For example, a Forge bonus sum of 12 becomes "12%", and a Market
                // DecreaseOfMarketFee sum of 5 becomes "-5%".
                _scroll.AddChild(CreateItem(0, caption, string.Format(saveCaption, Helper.FormatNumberWithSeparator(buildingBonusSum, 0))));
                // A 5-unit spacer follows every row, including the last one.
                _scroll.AddChild(new VBorderSpacingControl(5));
            }
        }

        // The scroll is updated once, after all rows have been added.
        _scroll.Update();
    }

    /// <summary>
    /// Returns the format pattern for a row's value, chosen by building type and sometimes by bonus
    /// type. Buildings not listed in the switch keep the plain "{0}".
    /// </summary>
    string GetPercentString(DictionaryInfo.BuildingType buildingType, DictionaryInfo.BuildingBonusType bonusType)
    {
        string string0 = "{0}";
        switch (buildingType)
        {
            case DictionaryInfo.BuildingType.Academy:
            case DictionaryInfo.BuildingType.Storage:
            case DictionaryInfo.BuildingType.Wall:
            case DictionaryInfo.BuildingType.Manor:
            case DictionaryInfo.BuildingType.PalaceWarrior:
                string0 = "+{0}%";
                break;

            case DictionaryInfo.BuildingType.Watchtower:
                if (bonusType == DictionaryInfo.BuildingBonusType.GiveMoreInfoAboutAttack)
                {
                    string0 = "+{0}%";
                }
                else
                {
                    // Formats the League text with an empty argument and trims it, then appends it
                    // as a unit after the number.
                    string0 = "{0}" + string.Format(Language.WatchTower_Dialog.League, string.Empty).Trim();
                }
                break;

            case DictionaryInfo.BuildingType.Market:
                if (bonusType == DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee ||
                    bonusType == DictionaryInfo.BuildingBonusType.MarchSpeedup)
                {
                    // The market fee reduction is shown with a minus sign and the march speedup
                    // with a plus sign. Other Market bonuses keep "{0}".
                    string0 = (bonusType == DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee ? "-" : "+") + "{0}%";
                }
                break;

            case DictionaryInfo.BuildingType.Forge:
                string0 = "{0}%";
                break;
        }
        return string0;
    }
    
    private DetailTownStatisticsItem CreateItem(int type, string caption, string value, string level = "", ResearchType researchType = 0)
    {
        // The last argument is true only when the research type's name starts with "Tier".
        // Building rows pass the default researchType, 0, so the flag depends on the name of that
        // enum value.
        return new DetailTownStatisticsItem(type, caption, value, level, researchType.ToString().IndexOf("Tier") == 0);
    }
}
