/*
 * Extends a Level with the bonuses a building grants at that level. A static table maps each bonus
 * type to the JSON key that holds its value. The constructor walks the table and records a float
 * for each key present in the level node. The resource-protection array is expanded into
 * per-resource capacity bonuses, and the skin bundle name is rewritten.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

namespace DictionaryInfo
{
    public class BuildingLevel : Level
    {
        public Dictionary<BuildingBonusType, float> Bonuses { get; protected set; }
        /// <summary>
        /// Several bonus types share one key ("rate", "capacity", "unitsQuantity"), so a single
        /// JSON field can fill several entries in Bonuses.
        /// </summary>
        private static readonly Dictionary<BuildingBonusType, string> _buildingUpgradeBonusTypeKeys = new Dictionary<BuildingBonusType, string>
                {
                    {BuildingBonusType.ResearchSpeed, "rate"},
                    {BuildingBonusType.UnitsInMarch, "unitsQuantity"},
                    {BuildingBonusType.MarchesNumber, "marchesQuantity"},
                    {BuildingBonusType.MaxNumberOfReinforcements, "unitsQuantity"},
                    {BuildingBonusType.IncreasedRadarRange, "searchRadius"},
                    {BuildingBonusType.ProtectFromResourcesRobbery, "resourcesCapacity"},
                    {BuildingBonusType.ResourceCapacityWood, "resourcesCapacity1"},
                    {BuildingBonusType.ResourceCapacityStone, "resourcesCapacity2"},
                    {BuildingBonusType.ResourceCapacityMetal, "resourcesCapacity3"},
                    {BuildingBonusType.ResourceCapacityFood, "resourcesCapacity4"},
                    {BuildingBonusType.DefenceCityBonus, "defense"},
                    {BuildingBonusType.CraftSpeed, "craftTimeBonus"},
                    {BuildingBonusType.MaxSizeOfResourcesHelp, "sendResources"},
                    {BuildingBonusType.DecreaseOfMarketFee, "taxRate"},
                    {BuildingBonusType.MarchSpeedup, "marchSpeedup"},
                    {BuildingBonusType.NumberOfUnitsInTraining, "trainUnits"},
                    {BuildingBonusType.FoodCapacity, "capacity"},
                    {BuildingBonusType.FoodProductionHour, "rate"},
                    {BuildingBonusType.WoodCapacity, "capacity"},
                    {BuildingBonusType.WoodProductionHour, "rate"},
                    {BuildingBonusType.StoneCapacity, "capacity"},
                    {BuildingBonusType.StoneProductionHour, "rate"},
                    {BuildingBonusType.MetalCapacity, "capacity"},
                    {BuildingBonusType.MetalProductionHour, "rate"},
                    {BuildingBonusType.SilverProductionHour, "rate"},
                    {BuildingBonusType.SilverCapacity, "capacity"},
                    {BuildingBonusType.UnitsTrainingSpeedUp, "trainRate"},
                    {BuildingBonusType.HeroXpGainBonus, "skillRate"},
                    {BuildingBonusType.HeroPoints, "heroPoints"},
                    {BuildingBonusType.HospitalCapacity, "totalUnits"},
                    {BuildingBonusType.AssaultMaxUnits, "maxUnits"},
                };

        public BuildingLevel(SimpleJson.JSONNode data) : base(data)
        {
            Bonuses = new Dictionary<BuildingBonusType, float>();
            foreach (var buildingUpgradeBonusTypeKey in _buildingUpgradeBonusTypeKeys)
            {
                // A key missing from this level leaves its bonus type out of Bonuses, so readers
                // need TryGetValue or ContainsKey.
                if(!data.ContainsKey(buildingUpgradeBonusTypeKey.Value))
                    continue;

                // This key holds an array of key/value pairs, one per resource, instead of a
                // single number.
                if (buildingUpgradeBonusTypeKey.Key == BuildingBonusType.ProtectFromResourcesRobbery)
                {
                    SimpleJson.JSONArray resourceBonuses = data[buildingUpgradeBonusTypeKey.Value].AsArray;
                    // A value under this key that is not an array is skipped.
                    if(resourceBonuses == null)
                        continue;

                    for (int i = 0, count = resourceBonuses.Count; i < count; i++)
                    {
                        SimpleJson.JSONNode resourceData = resourceBonuses[i];

                        ResourceType resourceType = (ResourceType) resourceData["key"].AsInt;
                        int resourceValue = resourceData["value"].AsInt;
                        switch (resourceType)
                        {
                            case ResourceType.Wood:
                                // Bonuses.Add throws on a repeated type. The keys
                                // "resourcesCapacity1" to "resourcesCapacity4" fill these same
                                // types, so one level must not carry both forms for the same
                                // resource.
                                Bonuses.Add(BuildingBonusType.ResourceCapacityWood, resourceValue);
                                break;
                            case ResourceType.Stone:
                                Bonuses.Add(BuildingBonusType.ResourceCapacityStone, resourceValue);
                                break;
                            case ResourceType.Metal:
                                Bonuses.Add(BuildingBonusType.ResourceCapacityMetal, resourceValue);
                                break;
                            case ResourceType.Food:
                                Bonuses.Add(BuildingBonusType.ResourceCapacityFood, resourceValue);
                                break;
                            case ResourceType.Silver:
                                // Silver is recorded only when positive, so a zero leaves
                                // ResourceCapacitySilver absent.
                                if (resourceValue > 0)
                                    Bonuses.Add(BuildingBonusType.ResourceCapacitySilver, resourceValue);
                                break;
                            default:
                                break;
                        }                        
                    }
                }
                else
                    Bonuses.Add(buildingUpgradeBonusTypeKey.Key, data[buildingUpgradeBonusTypeKey.Value].AsFloat);
            }

            // Skin comes from the base Level. "hall.unity3d" becomes "hall_dc.unity3d", and a name
            // without that extension is left unchanged.
            Skin = Skin.Replace(".unity3d", "_dc.unity3d");
        }
    }
}
