/*
 * Reads and derives game data from the global state under Core.Game: the signed-in user, their
 * cities, and the static dictionary of buildings, research, items, hero skills, VIP levels and
 * world locations. Most lookups resolve a city through GetCity, where a non-positive id means the
 * current city, then read or filter that city's maps, returning null, 0 or -1 rather than throwing
 * when a key is absent. Bonus helpers add research values, boosts, dignity, hero skills and
 * building bonuses into percentages that scale base values such as march time or load. Upgrade
 * helpers fetch an Obtains record for a level and read its Real or Virtual condition, and the
 * problem checks compare that Virtual condition with current resources, items, materials,
 * buildings and research. No result is cached, so every call reads live state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// Class contains methods to work with account data.
/// </summary>
public class DataHelper {
    /// <summary>
    /// Watchtower level thresholds, rising from 0 to 17. CanShowMarchValue compares a city's
    /// watchtower level against a threshold passed in by its caller.
    /// </summary>
    public const int WATCHTOWER_LEVEL_CAN_SHOW_MARCH = 0;
    public const int WATCHTOWER_LEVEL_MARCH_USER_NAME = 3;
    public const int WATCHTOWER_LEVEL_MARCH_ARRIVE_TIME = 5;
    public const int WATCHTOWER_LEVEL_MARCH_ARMY = 7;
    public const int WATCHTOWER_LEVEL_MARCH_ARMY_LOW_DETAIL = 9;
    public const int WATCHTOWER_LEVEL_MARCH_ARMY_MID_DETAIL = 11;
    public const int WATCHTOWER_LEVEL_CAN_SHOW_HERO = 13;
    public const int WATCHTOWER_LEVEL_MARCH_ARMY_HIGH_DETAIL = 15;
    public const int WATCHTOWER_LEVEL_MARCH_BONUSES = 17;

    /// <summary>
    /// Orders items ascending by Value: values 50 and 10 give 50 - 10 = 40, a positive result, so
    /// the item worth 10 sorts first.
    /// </summary>
    private static Comparison<DictionaryInfo.Item> _itemCostComparator = (it1, it2) => { return it1.Value - it2.Value; };

    /// <summary>
    /// Orders buildings descending by Level: it2 minus it1, so levels 3 and 5 give 5 - 3 = 2 and
    /// the level-5 building comes first. Callers that take list[0] therefore get the highest-level
    /// building.
    /// </summary>
    private static Comparison<Data.BuildingData> _buildingCompareByLevel = (it1, it2) => { return it2.Level - it1.Level; };

    /// <summary>
    /// Orders foreign marches ascending by RemainingTime. The difference is truncated by the int
    /// cast, so two marches whose remaining times differ by less than one unit compare as equal and
    /// have no guaranteed order between them.
    /// </summary>
    private static Comparison<KeyValuePair<int, Data.ForeignMarchData>> _marchRemainTimeComparator = (p1, p2) => { return (int)(p1.Value.RemainingTime - p2.Value.RemainingTime); };

    /// <summary>
    /// Shortcut to the loaded game dictionary; several methods below check it for null before use.
    /// </summary>
    public static DictionaryInfo.Dictionary Dictionary {
        get {
            return Core.Game.Dictionary;
        }
    }

    /// <summary>
    /// Shortcut to the current user; GetBookmark and GetUserResearchByClass check it for null.
    /// </summary>
    public static User User {
        get {
            return Core.Game.User;
        }
    }

    /// <summary>
    /// With no game or user, returns a new CityData built with -1 instead of null. A non-positive
    /// id, including the default 0 and the -1 passed by several helpers below, is replaced with the
    /// current city id; any positive id is passed through unchanged to User.GetCity.
    /// </summary>
    public static CityData GetCity (int id = 0) {
        if (Core.Game == null || Core.Game.User == null) {
            return new CityData(-1);
        }
        if (id <= 0) {
            id = Core.Game.User.CurrentCityId;
        }
        return Core.Game.User.GetCity(id);
    }

    /// <summary>
    /// Sorts the caller's list in place, ascending by Value, then returns the first item whose
    /// Value is at least the requested value, or the largest item when none reaches it. For values
    /// 10, 50, 100: a request of 40 gives the 50 item, a request of 200 gives the 100 item. An
    /// empty list reaches list[-1] and throws ArgumentOutOfRangeException.
    /// </summary>
    public static DictionaryInfo.Item FindSuitableItem (List<DictionaryInfo.Item> list, float value) {
        list.Sort(_itemCostComparator);
        for (int i = 0; i < list.Count; i++) {
            var item = list[i];
            if (item.Value < value) {
                continue;
            }
            return item;
        }
        return list[list.Count - 1];
    }

    /// <summary>
    /// Maps Unity's detected system language to a two-letter code; every language other than
    /// Russian falls back to "en".
    /// </summary>
    public static string GetLanguage () {
        switch (Application.systemLanguage) {
            case SystemLanguage.English: return "en";
            case SystemLanguage.Russian: return "ru";
        }
        return "en";
    }

    /// <summary>
    /// Resolves the kingdom by id, then uses its WonderType as the key into Wonders. Both lookups
    /// use indexers, so a missing kingdom or wonder is not caught here.
    /// </summary>
    public static DictionaryInfo.Wonder GetWonderByKingdom (int kingdomId) {
        return Core.Game.Dictionary.Wonders[Core.Game.KingdomManager.KingdomsById[kingdomId].WonderType];
    }

    public static DictionaryInfo.Wonder GetWonderById (int wonderId) {
        return Core.Game.Dictionary.Wonders[wonderId];
    }

    /// <summary>
    /// Parses "x:y" or "x:y:z" from the parameter's string form. With only two parts, z comes from
    /// the current city's KingdomId: "120:45" in kingdom 7 gives (120, 45, 7). Fewer than two parts
    /// returns null, parts past the third are ignored, and a non-numeric part makes Convert.ToInt32
    /// throw FormatException.
    /// </summary>
    public static Point GetPointFromMessage (object param) {
        var strs = param.ToString().Split(':');
        if (strs.Length < 2) {
            return null;
        }
        var x = Convert.ToInt32(strs[0]);
        var y = Convert.ToInt32(strs[1]);
        var z = strs.Length > 2 ? Convert.ToInt32(strs[2]) : Core.Game.User.CurrentCity.KingdomId;
        return new Point(x, y, z);
    }

    #region Armors

    /// <summary>
    /// Sums, over every armor piece on the current city's hero, the dictionary armor's boost for
    /// the given CharacterType, using the equipped piece's ClassType. Returns 0 when there is no
    /// hero or it has no armor.
    /// </summary>
    public static float GetArmorBonus (CharacterType ct) {
        if (Core.Game.User.CurrentCity.Hero == null || Core.Game.User.CurrentCity.Hero.Armors.Count == 0) {
            return 0;
        }
        var bonus = 0.0f;
        var armors = Core.Game.User.CurrentCity.Hero.Armors.List;
        for (var i = 0; i < armors.Count; i++) {
            var armor = armors[i];
            DictionaryInfo.Armor armorObj;
            // An armor id absent from the dictionary is logged by its Key and skipped, so the rest
            // of the pieces still add to the total.
            if (!Core.Game.Dictionary.Armors.TryGetValue(armor.Id, out armorObj)) {
                Core.LogError("Failed to find armor in dictionary: {0}", armor.Key);
                continue;
            }
            bonus += armorObj.GetBoostsValue(armor.ClassType, ct);
        }
        return bonus;
    }

    #endregion

    /// <summary>
    /// Return the sum of building bonuses from the given type.
    /// </summary>
    public static float GetBuildingBonusSum (DictionaryInfo.BuildingType type, DictionaryInfo.BuildingBonusType bonus, int cityId) {
        // Adds GetBuildingBonus for every building of the type in the city resolved by
        // GetBuildingsByType, so cityId 0 means the current city; a city with no such building
        // gives 0.
        var buildings = DataHelper.GetBuildingsByType(type, cityId);
        var sum = 0f;
        foreach (var building in buildings) {
            sum += DataHelper.GetBuildingBonus(building, bonus);
        }
        return sum;
    }

    /// <summary>
    /// Reads the bonus from the building's current level record; a null building, a null level
    /// record or a level without this bonus key each give 0.
    /// </summary>
    public static float GetBuildingBonus (Data.BuildingData building, DictionaryInfo.BuildingBonusType bonus) {
        if (building == null) {
            return 0f;
        }
        var level = building.CurrentLevelBuilding;
        if (level == null) {
            return 0f;
        }
        return level.Bonuses.ContainsKey(bonus) ? level.Bonuses[bonus] : 0f;
    }

    /// <summary>
    /// Return the sum of building bonuses from the given type in the current city.
    /// </summary>
    public static float GetBuildingBonus (DictionaryInfo.BuildingType type, DictionaryInfo.BuildingBonusType bonus, int cityId = 0) {

        // Reads only the current city: a positive cityId naming a different city returns 0 at
        // once, while 0 or the current city's id sums the current city's buildings of the type.
        var currCity = Core.Game.User.CurrentCity;
        if (cityId > 0 && currCity.Id != cityId) {
            return 0;
        }
        var result = 0f;
        foreach (var p in Core.Game.User.CurrentCity.Buildings) {
            var data = p.Value;
            if (data.Building.Type != type) {
                continue;
            }

            var level = data.CurrentLevelBuilding;
            if (level != null) {
                // Several buildings of one type add up: two farms at levels giving 100 and 80 per
                // hour return 180.
                result += level.Bonuses.ContainsKey(bonus) ? level.Bonuses[bonus] : 0f;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns, if bonusType is production bonus
    /// </summary>
    public static bool IsProductionBonus (DictionaryInfo.BuildingBonusType bonus) {
        // Only the five per-hour production bonuses count as production; capacity and every other
        // bonus type return false.
        switch (bonus) {
            case DictionaryInfo.BuildingBonusType.FoodProductionHour:
            case DictionaryInfo.BuildingBonusType.WoodProductionHour:
            case DictionaryInfo.BuildingBonusType.StoneProductionHour:
            case DictionaryInfo.BuildingBonusType.MetalProductionHour:
            case DictionaryInfo.BuildingBonusType.SilverProductionHour:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Value of the user's active boost of this type, or 0 when none is active.
    /// </summary>
    public static float GetBoostBonus (Braredex.Vikings.Server.API.Dictionary.BoostType type) {
        Data.BoostData value;
        if (!Core.Game.User.Boosts.TryGetValue(type, out value)) {
            return 0f;
        }
        return value.Value;
    }

    /// <summary>
    /// Boost granted by the user's assigned dignity, looked up in the dictionary by DignityId. No
    /// dignity, or a dignity that does not grant this type, gives 0; the Dignities indexer is used
    /// directly, so the DignityId must exist there.
    /// </summary>
    public static float GetDignityBonus (Braredex.Vikings.Server.API.Dictionary.BoostType type) {
        if (Core.Game.User.AssignedDignity == null) {
            return 0f;
        }
        VipLevelBoostData value;
        var dataInfo = Core.Game.Dictionary.Dignities[Core.Game.User.AssignedDignity.DignityId];
        if (!dataInfo.Boosts.TryGetValue(type, out value)) {
            return 0f;
        }
        return value.BoostValue;
    }

    /// <summary>
    /// Returns maximum country count marches
    /// </summary>
    public static int GetMaxMarch (int cityId = 0) {
        // Maximum number of simultaneous marches: the command center's MarchesNumber bonus plus
        // the ExtraMarches research value, each truncated to int before adding, so 2.0 and 1.0
        // give 3. Because GetBuildingBonus reads only the current city, another city's id
        // contributes 0 from the building.
        var bonusFromCommandCenter = (int)GetBuildingBonus(DictionaryInfo.BuildingType.CommandCenter, DictionaryInfo.BuildingBonusType.MarchesNumber, cityId);
        var bonusFromExtraMarches = (int)GetUserResearchValue(ResearchType.ExtraMarches);
        return bonusFromCommandCenter + bonusFromExtraMarches;
    }

    public static int GetMaxMarchUnit (int cityId = 0) {
        // Two boost percentages are added together before scaling.
        var marchPercenrBonus = GetBoostBonus(BoostType.UnitsInMarch) + GetBoostBonus(BoostType.MarchCapacity);
        var bonusFromCommandCenter = GetBuildingBonus(DictionaryInfo.BuildingType.CommandCenter, DictionaryInfo.BuildingBonusType.UnitsInMarch, cityId);
        // Base march size from the command center scaled by the boost percentage: a base of 1000
        // with boosts of 10 and 5 gives 1000 × 1.15 = 1150, truncated toward zero by the int cast.
        return (int)(bonusFromCommandCenter * (1 + marchPercenrBonus / 100.0f));
    }

    /// <summary>
    /// Returns maximum residental buildings count.
    /// </summary>
    public static int GetMaxResidentalBuildingsCount (int cityId = 0) {
        // A city without a castle allows no residential buildings.
        var city = DataHelper.GetCity(cityId);
        var castle = city.Castle;
        if (castle == null) {
            return 0;
        }
        var count = 0;
        return count != 0 ? count : 99;
    }

    public static float GetTrainCostBonus (DictionaryInfo.Unit unit) {
        // Picks the training-time research matching the unit's type and tier and returns its
        // current value. Killer units use the Warrior research and Siege units the SiegeWeapon
        // research; each type has four tiers.
        switch (unit.Type) {
            case UnitType.Infantry:
                switch (unit.Tier) {
                    case UnitTier.FirstTier:
                        return GetUserResearchValue(ResearchType.InfantryT1TrainingTime);
                    case UnitTier.SecondTier:
                        return GetUserResearchValue(ResearchType.InfantryT2TrainingTime);
                    case UnitTier.ThirdTier:
                        return GetUserResearchValue(ResearchType.InfantryT3TrainingTime);
                    case UnitTier.FourthTier:
                        return GetUserResearchValue(ResearchType.InfantryT4TrainingTime);
                }
                // A tier outside the four listed leaves the inner switch and falls through to the
                // final return 0, as does any unit type not listed.
                break;
            case UnitType.Cavalry:
                switch (unit.Tier) {
                    case UnitTier.FirstTier:
                        return GetUserResearchValue(ResearchType.CavalryT1TrainingTime);
                    case UnitTier.SecondTier:
                        return GetUserResearchValue(ResearchType.CavalryT2TrainingTime);
                    case UnitTier.ThirdTier:
                        return GetUserResearchValue(ResearchType.CavalryT3TrainingTime);
                    case UnitTier.FourthTier:
                        return GetUserResearchValue(ResearchType.CavalryT4TrainingTime);
                }
                break;
            case UnitType.Archer:
                switch (unit.Tier) {
                    case UnitTier.FirstTier:
                        return GetUserResearchValue(ResearchType.ArcherT1TrainingTime);
                    case UnitTier.SecondTier:
                        return GetUserResearchValue(ResearchType.ArcherT2TrainingTime);
                    case UnitTier.ThirdTier:
                        return GetUserResearchValue(ResearchType.ArcherT3TrainingTime);
                    case UnitTier.FourthTier:
                        return GetUserResearchValue(ResearchType.ArcherT4TrainingTime);
                }
                break;
            case UnitType.Siege:
                switch (unit.Tier) {
                    case UnitTier.FirstTier:
                        return GetUserResearchValue(ResearchType.SiegeWeaponT1TrainingTime);
                    case UnitTier.SecondTier:
                        return GetUserResearchValue(ResearchType.SiegeWeaponT2TrainingTime);
                    case UnitTier.ThirdTier:
                        return GetUserResearchValue(ResearchType.SiegeWeaponT3TrainingTime);
                    case UnitTier.FourthTier:
                        return GetUserResearchValue(ResearchType.SiegeWeaponT4TrainingTime);
                }
                break;
            case UnitType.Killer:
                switch (unit.Tier) {
                    case UnitTier.FirstTier:
                        return GetUserResearchValue(ResearchType.WarriorT1TrainingTime);
                    case UnitTier.SecondTier:
                        return GetUserResearchValue(ResearchType.WarriorT2TrainingTime);
                    case UnitTier.ThirdTier:
                        return GetUserResearchValue(ResearchType.WarriorT3TrainingTime);
                    case UnitTier.FourthTier:
                        return GetUserResearchValue(ResearchType.WarriorT4TrainingTime);
                }
                break;
            case UnitType.Spy:
                switch (unit.Tier) {
                    case UnitTier.FirstTier:
                        return GetUserResearchValue(ResearchType.SpyT1TrainingTime);
                    case UnitTier.SecondTier:
                        return GetUserResearchValue(ResearchType.SpyT2TrainingTime);
                    case UnitTier.ThirdTier:
                        return GetUserResearchValue(ResearchType.SpyT3TrainingTime);
                    case UnitTier.FourthTier:
                        return GetUserResearchValue(ResearchType.SpyT4TrainingTime);
                }
                break;
        }
        return 0;
    }

    #region Bookmarks

    /// <summary>
    /// Bookmark stored at exactly this point, or null when none exists or there is no user; the
    /// lookup relies on Point's equality as a dictionary key.
    /// </summary>
    public static Data.BookmarkData GetBookmark (Point point) {
        if (User == null) {
            return null;
        }
        Data.BookmarkData data;
        User.BookmarksByPoint.TryGetValue(point, out data);
        return data;
    }

    #endregion

    #region Buildings

    /// <summary>
    /// Finds the city and delegates with its CityType, since the dictionary can hold separate
    /// building definitions per city type.
    /// </summary>
    public static DictionaryInfo.Building GetBuildingInfo (DictionaryInfo.BuildingType type, int cityId) {
        var city = Core.Game.User.GetCity(cityId);
        return DataHelper.GetBuildingInfo(type, city.Type);
    }

    /// <summary>
    /// Linear scan of every dictionary building, returning the first whose city type and building
    /// type both match, or null. If several match, the dictionary's enumeration order decides which
    /// is returned.
    /// </summary>
    public static DictionaryInfo.Building GetBuildingInfo (DictionaryInfo.BuildingType type, CityType cityType = CityType.Primary) {
        foreach (var p in DataHelper.Dictionary.Buildings) {
            if (p.Value.CityType != cityType) {
                continue;
            }
            if (p.Value.Type != type) {
                continue;
            }
            return p.Value;
        }
        return null;
    }

    /// <summary>
    /// True only when the city's Buildings map holds an entry under building.Key and that entry ==
    /// the argument, so a different object with the same key is not counted as built unless
    /// BuildingData defines its own equality. A null building gives false.
    /// </summary>
    public static bool IsBuilded (Data.BuildingData building) {
        if (building == null) {
            return false;
        }
        var city = DataHelper.GetCity(building.CityId);
        if (!city.Buildings.ContainsKey(building.Key)) {
            return false;
        }
        return city.Buildings[building.Key] == building;
    }

    /// <summary>
    /// Looks up a built building by its key; the default -1 resolves to the current city in
    /// GetCity.
    /// </summary>
    public static Data.BuildingData GetBuildingData (int key, int cityId = -1) {
        var city = GetCity(cityId);
        return city.Buildings.ContainsKey(key) ? city.Buildings[key] : null;
    }

    /// <summary>
    /// Same lookup in the construction queue, but keyed by the queue entry's key rather than by the
    /// building key.
    /// </summary>
    public static Data.BuildingData GetBuildingQueueData (int queueKey, int cityId = -1) {
        var city = GetCity(cityId);
        return city.BuildingsQueue.ContainsKey(queueKey) ? city.BuildingsQueue[queueKey] : null;
    }

    /// <summary>
    /// Same lookup in the demolition queue, keyed by the demolition entry's key.
    /// </summary>
    public static Data.BuildingData GetBuildingDestroyData (int destroyKey, int cityId = -1) {
        var city = GetCity(cityId);
        return city.DestroyQueue.ContainsKey(destroyKey) ? city.DestroyQueue[destroyKey] : null;
    }

    /// <summary>
    /// Unlike GetBuildingQueueData, this scans queue entries for one whose building Key matches,
    /// returning the first match or null; cost grows with queue length.
    /// </summary>
    public static Data.BuildingData GetQueueBuilding (int buildingKey, int cityId = -1) {
        var city = GetCity(cityId);
        foreach (var tuple in city.BuildingsQueue) {
            if (tuple.Value.Key == buildingKey) {
                return tuple.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Scans the demolition queue by building Key in the same way as GetQueueBuilding.
    /// </summary>
    public static Data.BuildingData GetDestroyBuilding (int buildingKey, int cityId = -1) {
        var city = GetCity(cityId);
        foreach (var tuple in city.DestroyQueue) {
            if (tuple.Value.Key == buildingKey) {
                return tuple.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Collects every building with this dictionary id in the city. The default cityId of 1 is
    /// positive, so GetCity uses city 1 itself rather than substituting the current city.
    /// </summary>
    public static List<Data.BuildingData> GetBuildingsById (int id, int cityId = 1) {
        var list = new List<Data.BuildingData>();
        var city = DataHelper.GetCity(cityId);
        foreach (var p in city.Buildings) {
            if (p.Value.Id == id) {
                list.Add(p.Value);
            }
        }

        // descending sort by level 
        list.Sort(_buildingCompareByLevel);

        return list;
    }

    /// <summary>
    /// First building in the city whose PlacementId matches, or null.
    /// </summary>
    public static Data.BuildingData GetBuildingByPlacementId (int placementId, int cityId = 1) {
        var city = DataHelper.GetCity(cityId);
        foreach (var p in city.Buildings) {
            if (p.Value.PlacementId == placementId) {
                return p.Value;
            }
        }
        return null;
    }

    ///<summary>
    /// For exemple, resedential buildings can have different lvls so this method is useless
    /// in that case.  
    /// </summary>
    public static Data.BuildingData GetBuildingById (int id, int cityId = 1) {
        // Takes the first element of the level-descending list, so this is the highest-level
        // building with that id, or null.
        var list = DataHelper.GetBuildingsById(id, cityId);
        return list.Count > 0 ? list[0] : null;
    }

    /// <summary>
    /// Default 0 resolves to the current city; returns true at the first building with this
    /// dictionary id.
    /// </summary>
    public static bool IsBuildingIdExists (int id, int cityId = 0) {
        var city = DataHelper.GetCity(cityId);
        foreach (var p in city.Buildings) {
            if (p.Value.Id == id) {
                return true;
            }
        }
        return false;
    }

    public static bool IsUserLevelSatisfy (int cityId, int level, DictionaryInfo.Building b) {
        return true;
    }

    /// <summary>
    /// Buildings whose dictionary Building info is null are skipped rather than compared. The
    /// result is sorted by level descending, so index 0 is the strongest building of the type.
    /// </summary>
    public static List<Data.BuildingData> GetBuildingsByType (DictionaryInfo.BuildingType type, int cityId = 0) {
        var city = DataHelper.GetCity(cityId);
        var l = new List<Data.BuildingData>();
        foreach (var p in city.Buildings) {
            var value = p.Value;
            var building = value.Building;
            if (building == null) {
                continue;
            }
            if (building.Type == type) {
                l.Add(value);
            }
        }

        l.Sort(_buildingCompareByLevel);
        return l;
    }

    /// <summary>
    /// First foreign march of the type in ForeignMarch's enumeration order; unlike GetForeignMarch,
    /// it does not sort by remaining time.
    /// </summary>
    public static Data.ForeignMarchData GetMarchByType (CityData city, MarchType type) {
        foreach (var p in city.ForeignMarch) {
            if (p.Value.Type == type) {
                return p.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Highest-level building of the type, or null when the city has none.
    /// </summary>
    public static Data.BuildingData GetBuildingByType (DictionaryInfo.BuildingType type, int cityId = 0) {
        var list = DataHelper.GetBuildingsByType(type, cityId);
        return list.Count > 0 ? list[0] : null;
    }

    /// <summary>
    /// Same map as GetBuildingData; both defaults (0 here, -1 there) resolve to the current city.
    /// </summary>
    public static Data.BuildingData GetBuildingByKey (int key, int cityId = 0) {
        var city = DataHelper.GetCity(cityId);
        return city.Buildings.ContainsKey(key) ? city.Buildings[key] : null;
    }

    /// <summary>
    /// True when any construction-queue entry refers to this building key.
    /// </summary>
    public static bool IsBuildingInQueue (int buildingKey, int cityId = 0) {
        return DataHelper.GetQueueBuilding(buildingKey, cityId) != null;
    }

    /// <summary>
    /// Remaining build slots for a type. Barracks and the four resource types share one pool: the
    /// residential maximum minus the counts of all five. With a pool of 99 and 10 food, 8 wood, 5
    /// stone, 5 metal and 3 barracks, each of these five types returns 68. Every other type allows
    /// one building, returning 1 when none exists, 0 when one does, and a negative number if more
    /// exist.
    /// </summary>
    public static int AvailableBuildingsForType (DictionaryInfo.BuildingType type, int cityId) {
        switch (type) {
            case DictionaryInfo.BuildingType.Barracks:
            case DictionaryInfo.BuildingType.Food:
            case DictionaryInfo.BuildingType.Wood:
            case DictionaryInfo.BuildingType.Stone:
            case DictionaryInfo.BuildingType.Metal:
                var max = DataHelper.GetMaxResidentalBuildingsCount(cityId);
                max -= DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Food, cityId).Count;
                max -= DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Wood, cityId).Count;
                max -= DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Metal, cityId).Count;
                max -= DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Stone, cityId).Count;
                max -= DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Barracks, cityId).Count;
                return max;
            default:
                return 1 - DataHelper.GetBuildingsByType(type, cityId).Count;
        }
    }

    /// <summary>
    /// Returns the fixed list of bonus types to show for a building type; Castle and any unlisted
    /// type give an empty list. The level argument only matters for PalaceWarrior.
    /// </summary>
    public static List<DictionaryInfo.BuildingBonusType> GetBuildingBonuses (DictionaryInfo.BuildingType building, int level, bool storageDetails = true) {
        var list = new List<DictionaryInfo.BuildingBonusType>();

        switch (building) {
            case DictionaryInfo.BuildingType.Castle:
                break;
            case DictionaryInfo.BuildingType.Academy:
                list.Add(DictionaryInfo.BuildingBonusType.ResearchSpeed);
                break;
            case DictionaryInfo.BuildingType.CommandCenter:
                list.Add(DictionaryInfo.BuildingBonusType.UnitsInMarch);
                list.Add(DictionaryInfo.BuildingBonusType.MarchesNumber);
                break;
            case DictionaryInfo.BuildingType.Embassy:
                list.Add(DictionaryInfo.BuildingBonusType.MaxNumberOfReinforcements);
                break;
            case DictionaryInfo.BuildingType.Watchtower:
                list.Add(DictionaryInfo.BuildingBonusType.GiveMoreInfoAboutAttack);
                list.Add(DictionaryInfo.BuildingBonusType.IncreasedRadarRange);
                break;
            case DictionaryInfo.BuildingType.Storage:
                // storageDetails selects the five per-resource capacities; false shows only
                // robbery protection instead.
                if (storageDetails) {
                    list.Add(DictionaryInfo.BuildingBonusType.ResourceCapacityFood);
                    list.Add(DictionaryInfo.BuildingBonusType.ResourceCapacityWood);
                    list.Add(DictionaryInfo.BuildingBonusType.ResourceCapacityStone);
                    list.Add(DictionaryInfo.BuildingBonusType.ResourceCapacityMetal);
                    list.Add(DictionaryInfo.BuildingBonusType.ResourceCapacitySilver);
                } else {
                    list.Add(DictionaryInfo.BuildingBonusType.ProtectFromResourcesRobbery);
                }
                break;
            case DictionaryInfo.BuildingType.Wall:
                list.Add(DictionaryInfo.BuildingBonusType.DefenceCityBonus);
                break;
            case DictionaryInfo.BuildingType.Forge:
                list.Add(DictionaryInfo.BuildingBonusType.CraftSpeed);
                break;
            case DictionaryInfo.BuildingType.Market:
                list.Add(DictionaryInfo.BuildingBonusType.MaxSizeOfResourcesHelp);
                list.Add(DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee);
                list.Add(DictionaryInfo.BuildingBonusType.MarchSpeedup);
                break;
            case DictionaryInfo.BuildingType.Barracks:
                list.Add(DictionaryInfo.BuildingBonusType.NumberOfUnitsInTraining);
                break;
            case DictionaryInfo.BuildingType.Manor:
                list.Add(DictionaryInfo.BuildingBonusType.SilverProductionHour);
                list.Add(DictionaryInfo.BuildingBonusType.SilverCapacity);
                list.Add(DictionaryInfo.BuildingBonusType.UnitsTrainingSpeedUp);
                break;
            case DictionaryInfo.BuildingType.PalaceWarrior:
                list.Add(DictionaryInfo.BuildingBonusType.HeroXpGainBonus);
                // Exact equality: HeroPoints is added at level 20 only, not at higher levels.
                if (level == 20) {
                    list.Add(DictionaryInfo.BuildingBonusType.HeroPoints);
                }
                break;
            case DictionaryInfo.BuildingType.Hospital:
                list.Add(DictionaryInfo.BuildingBonusType.HospitalCapacity);
                break;
            case DictionaryInfo.BuildingType.MilitaryBlock:
                list.Add(DictionaryInfo.BuildingBonusType.AssaultMaxUnits);
                break;
            case DictionaryInfo.BuildingType.Food:
                list.Add(DictionaryInfo.BuildingBonusType.FoodProductionHour);
                list.Add(DictionaryInfo.BuildingBonusType.FoodCapacity);
                break;
            case DictionaryInfo.BuildingType.Wood:
                list.Add(DictionaryInfo.BuildingBonusType.WoodProductionHour);
                list.Add(DictionaryInfo.BuildingBonusType.WoodCapacity);
                break;
            case DictionaryInfo.BuildingType.Stone:
                list.Add(DictionaryInfo.BuildingBonusType.StoneProductionHour);
                list.Add(DictionaryInfo.BuildingBonusType.StoneCapacity);
                break;
            case DictionaryInfo.BuildingType.Metal:
                list.Add(DictionaryInfo.BuildingBonusType.MetalProductionHour);
                list.Add(DictionaryInfo.BuildingBonusType.MetalCapacity);
                break;
        }
        return list;
    }
    #endregion
    #region Research

    /// <summary>
    /// Research queue entry by its queue key, or null; research is held per user, not per city.
    /// </summary>
    public static Data.ResearchData GetResearchQueueData (int queueKey) {
        return Core.Game.User.ResearchQueue.ContainsKey(queueKey) ? Core.Game.User.ResearchQueue[queueKey] : null;
    }

    #endregion
    #region Requirements, Obtains, Conditions

    /// <summary>
    /// Checks the next level of an existing building, in the building's own city.
    /// </summary>
    public static DictionaryInfo.Condition GetUpgradeProblems (Data.BuildingData b) {
        return DataHelper.GetUpgradeProblems(b.CityId, b.Level + 1, b.Building);
    }

    /// <summary>
    /// Returns null when the level has no obtains record (above MaxLevel or missing). The inner
    /// overload can also return null when nothing is listed to check, so callers must treat null as
    /// "no condition" rather than as "all met".
    /// </summary>
    public static DictionaryInfo.Condition GetUpgradeProblems (int cityId, int level, DictionaryInfo.Building b) {
        var obtains = DataHelper.GetUpgradeObtains(b, level);
        return obtains == null ? null : DataHelper.GetUpgradeProblems(cityId, obtains);
    }

    /// <summary>
    /// -1 signals that the level has no obtains record; otherwise the resource cost from the
    /// Virtual condition.
    /// </summary>
    public static int GetUpgradePrice (DictionaryInfo.Building b, ResourceType resource, int level) {
        var obtains = DataHelper.GetUpgradeObtains(b, level);
        if (obtains == null) {
            return -1;
        }
        return DataHelper.GetUpgradePrice(obtains, resource);
    }

    /// <summary>
    /// Null when the level exceeds MaxLevel or is absent from Levels; all building upgrade helpers
    /// below start from this.
    /// </summary>
    public static DictionaryInfo.Obtains GetUpgradeObtains (DictionaryInfo.Building b, int level) {
        if (level > b.MaxLevel) {
            return null;
        }
        return b.Levels.ContainsKey(level) ? b.Levels[level].Obtains : null;
    }

    /// <summary>
    /// -1 when the level has no obtains record, otherwise the time from its Virtual condition.
    /// </summary>
    public static int GetUpgradeTime (DictionaryInfo.Building b, int level) {
        var obtains = DataHelper.GetUpgradeObtains(b, level);
        if (obtains == null) {
            return -1;
        }
        return DataHelper.GetUpgradeTime(obtains);
    }

    /// <summary>
    /// -1 when the level has no obtains record, otherwise the money price from its Real condition.
    /// </summary>
    public static int GetUpgradeMoney (DictionaryInfo.Building b, int level) {
        var obtains = DataHelper.GetUpgradeObtains(b, level);
        if (obtains == null) {
            return -1;
        }
        return DataHelper.GetUpgradeMoney(obtains);
    }

    public static int GetUpgradePopulation (DictionaryInfo.Building b, int level) {
        var obtains = DataHelper.GetUpgradeObtains(b, level);
        if (obtains == null) {
            return -1;
        }
        return DataHelper.GetUpgradePopulation(obtains);
    }
    #endregion
    #region User data

    /// <summary>
    /// Placeholder text for a null user.
    /// </summary>
    public static string GetUserName (Data.UserData user) {
        return user != null ? user.Name : "<UNKOWN>";
    }

    /// <summary>
    /// True as soon as one of three holds: a boost of this type is already active, any dictionary
    /// item of the matching item type is not PayForMoney, or the user owns an item of the matching
    /// type. With no dictionary loaded, only the active-boost check can succeed.
    /// </summary>
    public static bool UserCanBuyItemOrHaveActiveBoost (BoostType boostType) {
        Data.BoostData param;
        if (Core.Game.User.Boosts.TryGetValue(boostType, out param)) {
            return true;
        }

        if (Core.Game.Dictionary != null) {
            var items = from i in Core.Game.Dictionary.Items select i.Value;
            // BoostTypeToItemType is re-evaluated for each dictionary item inside the predicate.
            var itemsWith = items.Where(i => i.Type == DataHelper.BoostTypeToItemType(boostType))
                .ToList();
            foreach (var item in itemsWith) {
                if (item.AccessType != ItemAccessTypes.PayForMoney) {
                    return true;
                }
            }

            // Owned items whose id is missing from the dictionary are skipped.
            foreach (var item in Core.Game.User.Items) {
                if (!Core.Game.Dictionary.Items.ContainsKey(item.Key)) {
                    continue;
                }
                var itemInfo = Core.Game.Dictionary.Items[item.Key];
                if (itemInfo.Type == DataHelper.BoostTypeToItemType(boostType)) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True only when a boost of the item's mapped type is active and its value differs from the
    /// item's value: active 20 against an item worth 50 gives true, equal values or no active boost
    /// give false.
    /// </summary>
    public static bool HasToReActiveBoost (DictionaryInfo.Item item) {
        if (Core.Game.User.Boosts.ContainsKey(ItemTypeToBoostType(item.Type))) {
            if (Core.Game.User.Boosts[ItemTypeToBoostType(item.Type)].Value == item.Value) {
                return false;
            } else {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Converts a boost type to the item type that grants it; unlisted boosts give Undefined. Two
    /// pairs differ in name: BuildImprove maps to ConstructQuantityIncrease and MarchSpeed to
    /// DemolitionSpeedModifier.
    /// </summary>
    public static ItemType BoostTypeToItemType (BoostType type) {
        switch (type) {
            case BoostType.ResearchSpeedModifier:
                return ItemType.ResearchSpeedModifier;
            case BoostType.ResearchFasterAndMoreProgress:
                return ItemType.ResearchFasterAndMoreProgress;
            case BoostType.BuildImprove:
                return ItemType.ConstructQuantityIncrease;
            case BoostType.MarchSpeed:
                return ItemType.DemolitionSpeedModifier;
            case BoostType.MailsDamageMeleeModifier:
                return ItemType.MailsDamageMeleeModifier;
            case BoostType.MailsDamageRangeModifier:
                return ItemType.MailsDamageRangeModifier;
            case BoostType.MailsDamageCavalryModifier:
                return ItemType.MailsDamageCavalryModifier;
            case BoostType.MailsDamageDestroyerModifier:
                return ItemType.MailsDamageDestroyerModifier;
            case BoostType.MailsDamageSiegeModifier:
                return ItemType.MailsDamageSiegeModifier;
            case BoostType.MailsDamageSpyModifier:
                return ItemType.MailsDamageSpyModifier;
            case BoostType.MailsDefenseMeleeModifier:
                return ItemType.MailsDefenseMeleeModifier;
            case BoostType.MailsDefenseRangeModifier:
                return ItemType.MailsDefenseRangeModifier;
            case BoostType.MailsDefenseCavalryModifier:
                return ItemType.MailsDefenseCavalryModifier;
            case BoostType.MailsDefenseDestroyerModifier:
                return ItemType.MailsDefenseDestroyerModifier;
            case BoostType.MailsDefenseSiegeModifier:
                return ItemType.MailsDefenseSiegeModifier;
            case BoostType.MailsDefenseSpyModifier:
                return ItemType.MailsDefenseSpyModifier;
            case BoostType.MailsDefenseModifier:
                return ItemType.MailsDefenseModifier;
            case BoostType.MailsUnitsHealthModifier:
                return ItemType.MailsUnitsHealthModifier;
            case BoostType.MarchSize:
                return ItemType.MarchSize;
            case BoostType.TrainingTimeModifier:
                return ItemType.TrainingTimeModifier;
            default:
                return ItemType.Undefined;
        }
    }
    /// <summary>
    /// Reverse of BoostTypeToItemType over the same pairs, so converting a listed boost to an item
    /// type and back returns the original; unlisted item types give None. HasToReActiveBoost
    /// depends on this round trip.
    /// </summary>
    public static Braredex.Vikings.Server.API.Dictionary.BoostType ItemTypeToBoostType (Braredex.Vikings.Server.API.Dictionary.ItemType type) {
        switch (type) {
            case Braredex.Vikings.Server.API.Dictionary.ItemType.ResearchSpeedModifier:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.ResearchSpeedModifier;
            case Braredex.Vikings.Server.API.Dictionary.ItemType.ResearchFasterAndMoreProgress:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.ResearchFasterAndMoreProgress;
            case Braredex.Vikings.Server.API.Dictionary.ItemType.ConstructQuantityIncrease:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.BuildImprove;
            case Braredex.Vikings.Server.API.Dictionary.ItemType.DemolitionSpeedModifier:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.MarchSpeed;
            case Braredex.Vikings.Server.API.Dictionary.ItemType.MailsDamageMeleeModifier:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.MailsDamageMeleeModifier;
            case Braredex.Vikings.Server.API.Dictionary.ItemType.MailsDamageRangeModifier:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.MailsDamageRangeModifier;
            case Braredex.Vikings.Server.API.Dictionary.ItemType.MailsDamageCavalryModifier:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.MailsDamageCavalryModifier;
            case Braredex.Vikings.Server.API.Dictionary.ItemType.MailsDamageDestroyerModifier:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.MailsDamageDestroyerModifier;
            case Braredex.Vikings.Server.API.Dictionary.ItemType.MailsDamageSiegeModifier:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.MailsDamageSiegeModifier;
            case Braredex.Vikings.Server.API.Dictionary.ItemType.MailsDamageSpyModifier:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.MailsDamageSpyModifier;
            case Braredex.Vikings.Server.API.Dictionary.ItemType.MailsDefenseRangeModifier:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.MailsDefenseRangeModifier;
            case Braredex.Vikings.Server.API.Dictionary.ItemType.MailsDefenseMeleeModifier:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.MailsDefenseMeleeModifier;
            case Braredex.Vikings.Server.API.Dictionary.ItemType.MailsDefenseCavalryModifier:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.MailsDefenseCavalryModifier;
            case Braredex.Vikings.Server.API.Dictionary.ItemType.MailsDefenseDestroyerModifier:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.MailsDefenseDestroyerModifier;
            case Braredex.Vikings.Server.API.Dictionary.ItemType.MailsDefenseSiegeModifier:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.MailsDefenseSiegeModifier;
            case Braredex.Vikings.Server.API.Dictionary.ItemType.MailsDefenseSpyModifier:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.MailsDefenseSpyModifier;
            case Braredex.Vikings.Server.API.Dictionary.ItemType.MailsDefenseModifier:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.MailsDefenseModifier;
            case Braredex.Vikings.Server.API.Dictionary.ItemType.MailsUnitsHealthModifier:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.MailsUnitsHealthModifier;
            case Braredex.Vikings.Server.API.Dictionary.ItemType.MarchSize:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.MarchSize;
            case Braredex.Vikings.Server.API.Dictionary.ItemType.TrainingTimeModifier:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.TrainingTimeModifier;
            default:
                return Braredex.Vikings.Server.API.Dictionary.BoostType.None;
        }
    }

    #endregion
    #region Hero 

    /// <summary>
    /// Obtains for one hero skill level; null when the dictionary is not loaded, the skill id is
    /// unknown, the level exceeds MaxLevel, or the level is absent.
    /// </summary>
    public static DictionaryInfo.Obtains GetHeroSkillObtains (int skillId, int level) {
        if (Dictionary == null) {
            return null;
        }
        DictionaryInfo.HeroSkill dataInfo;
        if (!Dictionary.HeroSkills.TryGetValue(skillId, out dataInfo)) {
            return null;
        }
        if (level > dataInfo.MaxLevel) {
            return null;
        }
        if (!dataInfo.Levels.ContainsKey(level)) {
            return null;
        }
        return dataInfo.Levels[level].Obtains;
    }

    /// <summary>
    /// True means the skill level is blocked. A missing obtains or Virtual condition gives false,
    /// but a condition with a null requirement list gives true. Research requirements fail when the
    /// user's research level is lower; HeroSkill requirements fail when the hero lacks the skill or
    /// has it at a lower level. Other requirement types are not checked here, and hero must be
    /// non-null whenever a HeroSkill requirement is listed.
    /// </summary>
    public static bool GetHeroSkillRequirementProblems (int skillId, int level, Data.HeroData hero) {
        var obtains = DataHelper.GetHeroSkillObtains(skillId, level);
        if (obtains == null) {
            return false;
        }
        var condition = obtains.Virtual;
        if (condition == null) {
            return false;
        }

        if (condition.Requirements == null) {
            return true;
        }

        for (var i = 0; i < condition.Requirements.Count; i++) {
            var requirement = condition.Requirements[i];
            switch (requirement.Type) {
                case DictionaryInfo.RequirementType.Research:
                    var researchRequirement = requirement as DictionaryInfo.ResearchRequirement;
                    if (GetUserResearchLevel(researchRequirement.ResearchType) < researchRequirement.Level) {
                        return true;
                    }
                    break;
                case DictionaryInfo.RequirementType.HeroSkill:
                    var heroSkillRequirement = requirement as DictionaryInfo.HeroSkillRequirement;
                    int id;
                    // hero.Skills maps skill id to learned level, so id here holds the hero's
                    // current level of the required skill.
                    if (!hero.Skills.TryGetValue(heroSkillRequirement.SkillId, out id)) {
                        return true;
                    }
                    if (id < heroSkillRequirement.Level) {
                        return true;
                    }
                    break;
            }
        }
        return false;
    }

    /// <summary>
    /// Builds a Condition with an empty price list and the unmet requirements; null when the
    /// obtains, its Virtual condition or its requirement list is missing. Requirements go through
    /// IsProblem, where any HeroSkill requirement is always reported as unmet, and the default -1
    /// city resolves to the current city.
    /// </summary>
    public static DictionaryInfo.Condition GetHeroSkillUpgradeProblems (int skillId, int level, int cityId = -1) {
        var obtains = DataHelper.GetHeroSkillObtains(skillId, level);
        if (obtains == null) {
            return null;
        }

        var condition = obtains.Virtual;
        if (condition == null) {
            return null;
        }

        if (condition.Requirements == null) {
            return null;
        }

        var prices = new List<DictionaryInfo.PriceBase>();
        var requirements = DataHelper.GetRequirementProblems(cityId, obtains);
        return new DictionaryInfo.Condition(0, prices, requirements);
    }

    /// <summary>
    /// Sums the level values of every learned skill whose dictionary type matches. The hero
    /// defaults to the current city's hero and 0 is returned if there is none; unknown skill ids
    /// and missing levels add nothing. Two matching skills whose levels give 5 and 3 return 8.
    /// </summary>
    public static float GetHeroBonusValue (HeroSkillsType type, Data.HeroData hero = null) {
        if (hero == null) {
            hero = DataHelper.User.CurrentCity.Hero;
        }
        if (hero == null) {
            return 0;
        }

        var result = 0.0f;

        foreach (var skill in hero.Skills) {
            if (!Core.Game.Dictionary.HeroSkills.ContainsKey(skill.Key)) {
                continue;
            }
            var d = Core.Game.Dictionary.HeroSkills[skill.Key];
            if (d.Type != type) {
                continue;
            }

            result += d.Levels.ContainsKey(skill.Value) ? d.Levels[skill.Value].Value : 0;
        }
        return result;
    }

    /// <summary>
    /// Hero march-speed percentage from its CampaignOnArmySpeed skills.
    /// </summary>
    public static float GetHeroMarchSpeedBonus (Data.HeroData hero) {
        return GetHeroBonusValue(HeroSkillsType.CampaignOnArmySpeed, hero);
    }

    #endregion
    #region Items

    /// <summary>
    /// Dictionary item by id, or null.
    /// </summary>
    public static DictionaryInfo.Item GetItemInfo (int id) {
        DictionaryInfo.Item item;
        return Core.Game.Dictionary.Items.TryGetValue(id, out item) ? item : null;
    }

    /// <summary>
    /// First dictionary item of the type whose Value is at most 1; items with a larger Value are
    /// skipped, and enumeration order decides among several matches. Null when the game or
    /// dictionary is missing.
    /// </summary>
    public static DictionaryInfo.Item GetItemInfo (ItemType type) {
        if (Core.Game == null || Core.Game.Dictionary == null) {
            return null;
        }
        foreach (var p in Core.Game.Dictionary.Items) {
            if (p.Value.Type != type) {
                continue;
            }
            if (p.Value.Value > 1) {
                continue;
            }
            return p.Value;
        }
        return null;
    }

    /// <summary>
    /// Owned item data by id, or null.
    /// </summary>
    public static Data.ItemData GetUserItem (int id) {
        return DataHelper.User.Items.ContainsKey(id) ? DataHelper.User.Items[id] : null;
    }

    /// <summary>
    /// First owned item of the type in enumeration order, or null.
    /// </summary>
    public static Data.ItemData GetUserItem (ItemType type) {
        var list = DataHelper.GetUserItems(type);
        return list.Count > 0 ? list[0] : null;
    }

    /// <summary>
    /// The item type's integer is used as the key into both the user's items and the dictionary's
    /// items. Returns 0 when the user has no such key; otherwise the dictionary indexer is read
    /// directly, so that key must exist there too.
    /// </summary>
    public static int GetUserItemValue (ItemType type) {
        return !DataHelper.User.Items.ContainsKey((int)type)
           ? 0
           : Core.Game.Dictionary.Items[(int)type].Value;
    }

    /// <summary>
    /// Owned items whose dictionary entry has this type; owned ids absent from the dictionary are
    /// skipped.
    /// </summary>
    public static List<Data.ItemData> GetUserItems (ItemType type) {
        var l = new List<Data.ItemData>();
        foreach (var p in DataHelper.User.Items) {
            if (!Core.Game.Dictionary.Items.ContainsKey(p.Key)) {
                continue;
            }

            var data = Core.Game.Dictionary.Items[p.Key];
            if (data.Type != type) {
                continue;
            }
            l.Add(p.Value);
        }
        return l;
    }

    #endregion
    #region Reports

    /// <summary>
    /// Report bonus categories that merge three sources, mail bonus types, hero skills and hero
    /// armor, into one set of labels. Several source values can map to one category, such as
    /// ArmySpeed and MarchSpeed both to MarchSpeed.
    /// </summary>
    public enum CommonBonus {
        None = 0,
        DamageAll,
        DamageMelee,
        DamageRange,
        DamageCavalry,
        DamageKiller,
        DamageSiege,
        DamageSpy,
        
        DefenceAll,
        DefenceMelee,
        DefenceRange,
        DefenceCavalry,
        DefenceKiller,
        DefenceSiege,
        DefenceSpy,
        
        HealthAllUnits,
        MarchSpeed,
        MarchLoad,
        Train
    }

    /// <summary>
    /// Mapping for attack and defence reports. No entry maps to DamageAll; only the hero skill map
    /// and the spy armor map produce it.
    /// </summary>
    private static readonly Dictionary<BonusType, CommonBonus> _bonusAttack = new Dictionary<BonusType, CommonBonus>{
        { BonusType.MailsDamageMelee, CommonBonus.DamageMelee },
        { BonusType.MailsDamageRange, CommonBonus.DamageRange },
        { BonusType.MailsDamageCavalry, CommonBonus.DamageCavalry },
        { BonusType.MailsDamageDestroyer, CommonBonus.DamageKiller },
        { BonusType.MailsDamageSiege, CommonBonus.DamageSiege },
        { BonusType.MailsDamageSpy, CommonBonus.DamageSpy },

        { BonusType.MailsDefenseAll, CommonBonus.DefenceAll },
        { BonusType.MailsDefenseMelee, CommonBonus.DefenceMelee },
        { BonusType.MailsDefenseRange, CommonBonus.DefenceRange },
        { BonusType.MailsDefenseCavalry, CommonBonus.DefenceCavalry },
        { BonusType.MailsDefenseDestroyer, CommonBonus.DefenceKiller },
        { BonusType.MailsDefenseSiege, CommonBonus.DefenceSiege },
        { BonusType.MailsDefenseSpy, CommonBonus.DefenceSpy },

        { BonusType.MailsUnitsHealthModifier, CommonBonus.HealthAllUnits },
        
        { BonusType.ArmySpeed, CommonBonus.MarchSpeed },
        { BonusType.MarchSpeed, CommonBonus.MarchSpeed },

        { BonusType.MarchCapacity, CommonBonus.MarchLoad },

        { BonusType.TrainingTimeModifier, CommonBonus.Train },
        { BonusType.TrainingCost,  CommonBonus.Train },
    };

    /// <summary>
    /// Hero skill mapping for attack and defence reports; defence appears only as DefenceAll.
    /// </summary>
    private static readonly Dictionary<HeroSkillsType, CommonBonus>  _heroSkillAttack = new Dictionary<HeroSkillsType, CommonBonus> {
        { HeroSkillsType.CampaignOnArmyAttack, CommonBonus.DamageAll },
        { HeroSkillsType.CampaignOnDamageMelee, CommonBonus.DamageMelee },
        { HeroSkillsType.CampaignOnDamageRange, CommonBonus.DamageRange },
        { HeroSkillsType.CampaignOnDamageCavalry, CommonBonus.DamageCavalry },
        { HeroSkillsType.CampaignOnDamageDestroyer, CommonBonus.DamageKiller },
        { HeroSkillsType.CampaignOnDamageSiege, CommonBonus.DamageSiege },
        { HeroSkillsType.CampaignOnDamageSpy,CommonBonus.DamageSpy },
        
        { HeroSkillsType.CampaignOnArmyDefence,  CommonBonus.DefenceAll },

        { HeroSkillsType.CampaignOnArmyHealth, CommonBonus.HealthAllUnits },

        { HeroSkillsType.CampaignOnArmySpeed, CommonBonus.MarchSpeed },

        { HeroSkillsType.CampaignOnArmyCapacity, CommonBonus.MarchLoad },

        { HeroSkillsType.CampaignOnArmyTraining,  CommonBonus.Train },
    };

    /// <summary>
    /// Hero armor mapping for attack and defence reports, keyed by CharacterType; IOU maps to
    /// DefenceAll and no spy character type is listed.
    /// </summary>
    private static readonly Dictionary<CharacterType, CommonBonus> _heroArmorAttack = new Dictionary<CharacterType, CommonBonus> {
        {CharacterType.Melee , CommonBonus.DamageMelee },
        {CharacterType.Range, CommonBonus.DamageRange},
        {CharacterType.Cavalry , CommonBonus.DamageCavalry},
        {CharacterType.Destroyer, CommonBonus.DamageKiller},
        {CharacterType.Siege, CommonBonus.DamageSiege},

        {CharacterType.IOU, CommonBonus.DefenceAll},

        {CharacterType.Health, CommonBonus.HealthAllUnits},

        {CharacterType.Capacity, CommonBonus.MarchLoad}
    };

    /// <summary>
    /// Spy report mapping: only spy damage and defence, general defence, health and speed are kept.
    /// </summary>
    private static readonly Dictionary<BonusType, CommonBonus> _bonusSpy = new Dictionary<BonusType, CommonBonus>{
        { BonusType.MailsDamageSpy, CommonBonus.DamageSpy },

        { BonusType.MailsDefenseAll, CommonBonus.DefenceAll },
        { BonusType.MailsDefenseSpy, CommonBonus.DefenceSpy },

        { BonusType.MailsUnitsHealthModifier, CommonBonus.HealthAllUnits },
        
        { BonusType.ArmySpeed, CommonBonus.MarchSpeed },
        { BonusType.MarchSpeed, CommonBonus.MarchSpeed },
    };

    /// <summary>
    /// Hero skill mapping for spy reports, a subset of the attack map.
    /// </summary>
    private static readonly Dictionary<HeroSkillsType, CommonBonus> _heroSkillSpy = new Dictionary<HeroSkillsType, CommonBonus> {
        { HeroSkillsType.CampaignOnArmyAttack, CommonBonus.DamageAll },
        { HeroSkillsType.CampaignOnDamageSpy, CommonBonus.DamageSpy },

        { HeroSkillsType.CampaignOnArmyDefence,  CommonBonus.DefenceAll },

        { HeroSkillsType.CampaignOnArmyHealth, CommonBonus.HealthAllUnits },

        { HeroSkillsType.CampaignOnArmySpeed, CommonBonus.MarchSpeed },
    };

    /// <summary>
    /// Armor mapping for spy reports; Melee maps to DamageAll here, whereas the attack map sends it
    /// to DamageMelee.
    /// </summary>
    private static readonly Dictionary<CharacterType, CommonBonus> _heroArmorSpy = new Dictionary<CharacterType, CommonBonus> {
        {CharacterType.Melee , CommonBonus.DamageAll },

        {CharacterType.IOU, CommonBonus.DefenceAll},

        {CharacterType.Health, CommonBonus.HealthAllUnits},
    };

    /// <summary>
    /// true selects the attack and defence map, false the spy map; a type absent from the chosen
    /// map gives None.
    /// </summary>
    public static CommonBonus GetBonusMailBonus (BonusType bonusType, bool isAttackOrDefence) {
        CommonBonus result;
        var dict = isAttackOrDefence ? _bonusAttack : _bonusSpy;
        return dict.TryGetValue(bonusType, out result) ? result : CommonBonus.None;
    }

    /// <summary>
    /// Same selection rule as GetBonusMailBonus, for hero skill types.
    /// </summary>
    public static CommonBonus GetHeroSkillMailAttackBonus (HeroSkillsType skill, bool isAttackOrDefence) {
        CommonBonus result;
        var dict = isAttackOrDefence ? _heroSkillAttack : _heroSkillSpy;
        return dict.TryGetValue(skill, out result) ? result : CommonBonus.None;
    }

    /// <summary>
    /// Same selection rule, for hero armor character types.
    /// </summary>
    public static CommonBonus GetHeroArmorMailAttackBonus (CharacterType characterType, bool isAttackOrDefence) {
        CommonBonus result;
        var dict = isAttackOrDefence ? _heroArmorAttack : _heroArmorSpy;
        return dict.TryGetValue(characterType, out result) ? result : CommonBonus.None;
    }

    /// <summary>
    /// Localized label for a category. Every category except DamageAll indexes BonusesList by the
    /// integer of one representative BonusType: MarchSpeed uses ArmySpeed and Train uses
    /// TrainingTimeModifier. None and any unlisted value give an empty string.
    /// </summary>
    public static string GetCommonBonusTranlation (CommonBonus bonus) {
        switch (bonus) {
            case CommonBonus.DamageAll:
                // DamageAll has no single BonusType, so its label is the localized name of the
                // first dictionary hero skill of type CampaignOnArmyAttack, or empty when no such
                // skill exists.
                foreach (var item in Core.Game.Dictionary.HeroSkills) {
                    if (item.Value.Type != HeroSkillsType.CampaignOnArmyAttack) {
                        continue;
                    }
                    return Language.Hero_Skills.Name[item.Key];
                }
                return string.Empty;

            case CommonBonus.DamageMelee:
                return Language.ReportsMoreDetailed_Dialogs.BonusesList[(int)BonusType.MailsDamageMelee];
            case CommonBonus.DamageRange:
                return Language.ReportsMoreDetailed_Dialogs.BonusesList[(int)BonusType.MailsDamageRange];
            case CommonBonus.DamageCavalry:
                return Language.ReportsMoreDetailed_Dialogs.BonusesList[(int)BonusType.MailsDamageCavalry];
            case CommonBonus.DamageKiller:
                return Language.ReportsMoreDetailed_Dialogs.BonusesList[(int)BonusType.MailsDamageDestroyer];
            case CommonBonus.DamageSiege:
                return Language.ReportsMoreDetailed_Dialogs.BonusesList[(int)BonusType.MailsDamageSiege];
            case CommonBonus.DamageSpy:
                return Language.ReportsMoreDetailed_Dialogs.BonusesList[(int)BonusType.MailsDamageSpy];
            case CommonBonus.DefenceAll:
                return Language.ReportsMoreDetailed_Dialogs.BonusesList[(int)BonusType.MailsDefenseAll];
            case CommonBonus.DefenceMelee:
                return Language.ReportsMoreDetailed_Dialogs.BonusesList[(int)BonusType.MailsDefenseMelee];
            case CommonBonus.DefenceRange:
                return Language.ReportsMoreDetailed_Dialogs.BonusesList[(int)BonusType.MailsDefenseRange];
            case CommonBonus.DefenceCavalry:
                return Language.ReportsMoreDetailed_Dialogs.BonusesList[(int)BonusType.MailsDefenseCavalry];
            case CommonBonus.DefenceKiller:
                return Language.ReportsMoreDetailed_Dialogs.BonusesList[(int)BonusType.MailsDefenseDestroyer];
            case CommonBonus.DefenceSiege:
                return Language.ReportsMoreDetailed_Dialogs.BonusesList[(int)BonusType.MailsDefenseSiege];
            case CommonBonus.DefenceSpy:
                return Language.ReportsMoreDetailed_Dialogs.BonusesList[(int)BonusType.MailsDefenseSpy];
            case CommonBonus.HealthAllUnits:
                return Language.ReportsMoreDetailed_Dialogs.BonusesList[(int)BonusType.MailsUnitsHealthModifier];
            case CommonBonus.MarchSpeed:
                return Language.ReportsMoreDetailed_Dialogs.BonusesList[(int)BonusType.ArmySpeed];
            case CommonBonus.MarchLoad:
                return Language.ReportsMoreDetailed_Dialogs.BonusesList[(int)BonusType.MarchCapacity];
            case CommonBonus.Train:
                return Language.ReportsMoreDetailed_Dialogs.BonusesList[(int)BonusType.TrainingTimeModifier];
        }
        return string.Empty;
    }
    #endregion
    #region Marches

    /// <summary>
    /// Own march by queue key in the resolved city, or null.
    /// </summary>
    public static Data.MarchData GetMarchData (int cityId, int queueKey) {
        var city = DataHelper.GetCity(cityId);
        return city.March.ContainsKey(queueKey) ? city.March[queueKey] : null;
    }

    /// <summary>
    /// Foreign march by queue key in the resolved city, or null.
    /// </summary>
    public static Data.ForeignMarchData GetForeignMarchData (int cityId, int queueKey) {
        var city = DataHelper.GetCity(cityId);
        return city.ForeignMarch.ContainsKey(queueKey) ? city.ForeignMarch[queueKey] : null;
    }

    /// <summary>
    /// Owned by some player when the location has data and that data names a user; location itself
    /// must be non-null.
    /// </summary>
    public static bool IsAnyPlayerOwnLocation (Data.WorldLocationData location) {
        return location.Data != null && location.Data.User != null;
    }

    /// <summary>
    /// True only when the owner's id equals the current user's id.
    /// </summary>
    public static bool IsMyResourceLocation (Data.WorldLocationData location) {
        if (!IsAnyPlayerOwnLocation(location)) {
            return false;
        }

        if (location.Data.User.Id == Core.Game.User.Id) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True for a location owned by another player outside the user's alliance; the IsMyLocation
    /// check comes first, then the alliance check.
    /// </summary>
    public static bool IsEnemyPlayerOwnLocation (Data.WorldLocationData location) {
        if (!IsAnyPlayerOwnLocation(location)) {
            return false;
        }

        if (location.IsMyLocation) {
            return false;
        }

        if (IsAllianceMember(location)) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// First own march whose location point equals p. MarchDirection.None accepts any direction;
    /// otherwise a march at that point going the other way is skipped and the scan continues.
    /// Marches without a location are skipped.
    /// </summary>
    public static Data.MarchData GetMarchByPoint (Point p, int cityId = 0, MarchDirection direction = MarchDirection.None) {
        var city = DataHelper.GetCity(cityId);
        foreach (var p2 in city.March) {
            if (p2.Value.Location == null) continue;
            if (p2.Value.Location.Point != p) {
                continue;
            }
            if (direction == MarchDirection.None) {
                return p2.Value;
            }

            var march = p2.Value;
            if (march.Direction == direction) {
                return march;
            }
        }
        return null;
    }

    /// <summary>
    /// Own marches (MarchData) are always shown and raids never. An attack is shown only when its
    /// city has a watchtower at or above watchTowerLevel: threshold 5 with a level-4 tower gives
    /// false. With the default 0 any tower suffices, but a city without one still hides attacks.
    /// Every other march type is shown.
    /// </summary>
    public static bool CanShowMarchValue (Data.MarchBaseData march, int watchTowerLevel = 0) {
        if (march is Data.MarchData) {
            return true;
        }

        if (march.Type == MarchType.Raid) {
            return false;
        }

        if (march.Type == MarchType.Attack) {

            var watchtower = GetBuildingByType(DictionaryInfo.BuildingType.Watchtower, march.CityId);
            if (watchtower == null) {
                return false;
            }
            if (watchtower.Level < watchTowerLevel) {
                return false;
            }
        }

        return true;
    }

    #region Speed marches

    /// <summary>
    /// Travel time is the Euclidean distance divided by the slowest unit's speed scaled by the
    /// summed speed percentage, floored and never below 1. From (0,0) to (18,24) the distance is
    /// 30; with speed 0.5 and +20% that is 30 / 0.6 = 50. cityId indexes Cities directly, with no
    /// current-city substitution.
    /// </summary>
    public static int CalculateMarchTime (int cityId, Point destination, double slowestSpeed, MarchType marchType, Data.HeroData hero, LocationType locationType, bool isStudyQuestMarch, bool isSpy = false) {

        var currentCity = Core.Game.User.Cities[cityId];

        // Study quest marches skip the calculation and use a fixed time constant.
        if (isStudyQuestMarch) {
            return Vikings.Framework.Constants.AttackEnemyStudyQuestMarchTime;
        }

        var distance = Math.Sqrt(Math.Pow(currentCity.Point.X - destination.X, 2) + Math.Pow(currentCity.Point.Y - destination.Y, 2));

        // Research, boosts and dignity add to the percentage, except the dignity's
        // ArmySpeed_CombatMissions boost, which is subtracted.
        var marchPercentage = 0.0;
        marchPercentage += GetUserResearchValue(ResearchType.MarchSpeed);
        marchPercentage += GetUserResearchValue(ResearchType.MarchSpeedAdvanced);
        marchPercentage += GetBoostBonus(BoostType.ForcedMarch);
        marchPercentage += GetBoostBonus(BoostType.MarchSpeedModifier);
        marchPercentage += GetDignityBonus(global::Braredex.Vikings.Server.API.Dictionary.BoostType.ArmySpeed);
        marchPercentage -= GetDignityBonus(global::Braredex.Vikings.Server.API.Dictionary.BoostType.ArmySpeed_CombatMissions);

        // Support marches also gain the MarchSpeedup bonus summed over all markets in the sending
        // city.
        if (marchType == MarchType.Support) {
            marchPercentage += DataHelper.GetBuildingBonusSum(DictionaryInfo.BuildingType.Market, DictionaryInfo.BuildingBonusType.MarchSpeedup, cityId);
        }

        // Spy marches add the spy speed research value.
        if (isSpy) {
            marchPercentage += DataHelper.GetUserResearchValue(ResearchType.SpySpeed);
        }

        return Math.Max(1, (int)(Math.Floor(distance / (slowestSpeed * (1.0 + marchPercentage / 100.0)))));
    }

    /// <summary>
    /// Scans marches sorted by remaining time, so the first match is the march of that type
    /// arriving soonest; null when none exists.
    /// </summary>
    public static Data.ForeignMarchData GetForeignMarch (MarchType type, int cityId = 0) {
        var marches = DataHelper.GetSortedForeignMarches(cityId);
        for (var i = 0; i < marches.Count; i++) {
            var p = marches[i];
            if (p.Value.Type != type) {
                continue;
            }

            return p.Value;
        }
        return null;
    }

    /// <summary>
    /// Shortcut returning the soonest foreign attack, by the same rule as GetForeignMarch.
    /// </summary>
    public static Data.ForeignMarchData GetForeignAttack (int cityId = 0) {
        return DataHelper.GetForeignMarch(MarchType.Attack, cityId);
    }

    /// <summary>
    /// Shortcut returning the soonest foreign reinforcement march.
    /// </summary>
    public static Data.ForeignMarchData GetForeignReinforce (int cityId = 0) {
        return DataHelper.GetForeignMarch(MarchType.Reinforcements, cityId);
    }

    /// <summary>
    /// Shortcut returning the soonest foreign support march.
    /// </summary>
    public static Data.ForeignMarchData GetForeignSupport (int cityId = 0) {
        return DataHelper.GetForeignMarch(MarchType.Support, cityId);
    }

    /// <summary>
    /// ToList copies the pairs, so sorting reorders only the returned list and leaves the city's
    /// ForeignMarch map untouched.
    /// </summary>
    public static List<KeyValuePair<int, Data.ForeignMarchData>> GetSortedForeignMarches (int cityId = 0) {
        var city = DataHelper.GetCity(cityId);
        var list = city.ForeignMarch.ToList();
        list.Sort(_marchRemainTimeComparator);
        return list;
    }

    /// <summary>
    /// First own march whose AssaultId equals the given string, using ordinal string equality, or
    /// null.
    /// </summary>
    public static Data.MarchBaseData GetAssaultMarch (string assaultId, int cityId = 0) {
        var city = DataHelper.GetCity(cityId);
        foreach (var p2 in city.March) {
            if (p2.Value.AssaultId == assaultId) {
                return p2.Value;
            }
        }
        return null;
    }
    #endregion
    #endregion
    #region Requirements
    #region Helper functions to remove code duplicates

    /// <summary>
    /// Check - is problem or not
    /// </summary>
    /// <param name="item"></param>
    /// <param name="cityId"></param>
    /// <param name="count">Count in queue</param>
    /// <returns></returns>
    protected static bool IsProblem (DictionaryInfo.PriceBase item, int cityId, int count = 1) {
        // True when the user cannot pay count times the price. An item price needs the item to be
        // owned and ignores count; money compares user money; a resource compares the current
        // city's stock, since GetResource is called without cityId; a material needs its type, its
        // class and enough of that class. A resource price of 300 with count 4 needs 1200, so a
        // stock of 1000 is a problem. Other price types are never a problem.
        switch (item.Type) {
            case PriceType.Item:
                var it = item as DictionaryInfo.ItemPrice;
                return DataHelper.GetUserItem(it.ItemId) == null;
            case PriceType.Money:
                if (Core.Game.User.Money < item.Value * count) {
                    return true;
                }
                break;
            case PriceType.Resource:
                var resPrice = (DictionaryInfo.ResourcePrice)item;
                var resData = DataHelper.GetResource(resPrice.ResourceType);
                if (resData == null) {
                    return true;
                }
                if (resData.Value < resPrice.Value * count) {
                    return true;
                }
                break;
            case PriceType.Material:
                var matPrice = (DictionaryInfo.MaterialPrice)item;

                if (!DataHelper.User.Materials.ContainsKey(matPrice.MaterialType)) {
                    return true;
                }

                var material = DataHelper.User.Materials[matPrice.MaterialType];
                if (!material.Classes.ContainsKey(matPrice.Class)) {
                    return true;
                }

                return material.Classes[matPrice.Class] < matPrice.Value * count;
        }
        return false;
    }

    protected static bool IsProblem (DictionaryInfo.RequirementBase item, int cityId) {
        // Building requirements fail when the city's type differs from the required one or the
        // city lacks a building of that id at the required level. Research requirements fail when
        // the user's level is lower. HeroSkill requirements are always reported as unmet, and any
        // other type never is.
        switch (item.Type) {
            case DictionaryInfo.RequirementType.Building:
                var buildingRequirement = (DictionaryInfo.BuildingRequirement)item;
                var currentCity = DataHelper.GetCity(cityId);
                if (buildingRequirement.CityType != currentCity.Type) {
                    return true;
                }

                // GetBuildingById returns the highest-level building with that id, so one building
                // at a sufficient level satisfies the requirement.
                var data = DataHelper.GetBuildingById(buildingRequirement.BuildingId, cityId);
                // compare levels: do we have any building?
                return data == null || data.Level < buildingRequirement.Level;
            case DictionaryInfo.RequirementType.Research:
                var researchRequirement = (DictionaryInfo.ResearchRequirement)item;
                return DataHelper.GetUserResearchLevel(researchRequirement.ResearchType) < researchRequirement.Level;
            case DictionaryInfo.RequirementType.HeroSkill:
                return true;
        }
        return false;
    }

    /// <remarks>
    /// OBTAIN IS NOT A CONDITION!!!
    /// GET CONDITION FROM OBTAIN.VIRTUAL!
    /// </remarks>
    protected static List<DictionaryInfo.PriceBase> GetPriceProblems (int cityId, DictionaryInfo.Obtains obtains, int count = 1) {
        // Collects each Virtual-condition price that IsProblem flags for count units; an absent
        // price list gives an empty result. obtains.Virtual is read without a null check, so
        // callers must pass obtains with a Virtual condition.
        var result = new List<DictionaryInfo.PriceBase>();

        var condition = obtains.Virtual;

        if (condition.Prices != null) {
            for (int i = 0, n = condition.Prices.Count; i < n; i++) {
                var price = condition.Prices[i];
                if (DataHelper.IsProblem(price, cityId, count)) {
                    result.Add(price);
                }
            }
        }

        return result;
    }

    /// <remarks>
    /// OBTAIN IS NOT A CONDITION!!!
    /// GET CONDITION FROM OBTAIN.VIRTUAL!
    /// </remarks>
    protected static List<DictionaryInfo.RequirementBase> GetRequirementProblems (int cityId, DictionaryInfo.Obtains obtains) {
        // Collects each Virtual-condition requirement that IsProblem flags; an absent requirement
        // list gives an empty result. Requirements do not take count.
        var result = new List<DictionaryInfo.RequirementBase>();

        var condition = obtains.Virtual;

        if (condition.Requirements != null) {
            for (int i = 0, n = condition.Requirements.Count; i < n; i++) {
                var requirement = condition.Requirements[i];
                if (DataHelper.IsProblem(requirement, cityId)) {
                    result.Add(requirement);
                }
            }
        }
        return result;
    }

    #endregion

    /// <remarks>
    /// OBTAIN IS NOT A CONDITION!!!
    /// GET CONDITION FROM OBTAIN.VIRTUAL!
    /// </remarks>
    public static DictionaryInfo.Condition GetUpgradeProblems (int cityId, DictionaryInfo.Obtains obtains, int count = 1) {

        // Null when there is no Virtual condition or it lists neither prices nor requirements.
        // Otherwise a new Condition carrying only the unmet prices and requirements, so a
        // Condition with two empty lists means everything listed is met.
        var condition = obtains.Virtual;
        if (condition == null) {
            return null;
        }

        if (condition.Prices == null && condition.Requirements == null) {
            return null;
        }

        var prices = DataHelper.GetPriceProblems(cityId, obtains, count);
        var requirements = DataHelper.GetRequirementProblems(cityId, obtains);
        return new DictionaryInfo.Condition(0, prices, requirements);
    }

    /// <summary>
    /// Reads the money cost from the Real condition, not the Virtual one: the value of the first
    /// MoneyPrice entry. -1 when obtains, its Real condition or its price list is missing, or when
    /// no money price is listed.
    /// </summary>
    public static int GetUpgradeMoney (DictionaryInfo.Obtains obtains) {
        if (obtains == null) {
            return -1;
        }

        if (obtains.Real == null) {
            return -1;
        }
        if (obtains.Real.Prices == null) {
            return -1;
        }

        foreach (var condition in obtains.Real.Prices) {
            if (condition.Type != PriceType.Money) {
                continue;
            }
            var m = condition as DictionaryInfo.MoneyPrice;
            if (m != null) {
                return m.Value;
            }
        }
        return -1;
    }

    /// <summary>
    /// Reads the Virtual condition and returns the first resource price for the requested type.
    /// Returns -1 when either the price list or the requirement list is null, even if prices are
    /// present, and -1 when no resource price matches.
    /// </summary>
    public static int GetUpgradePrice (DictionaryInfo.Obtains obtains, ResourceType type) {

        var condition = obtains.Virtual;
        if (condition.Prices == null || condition.Requirements == null) {
            return -1;
        }
        foreach (var item in condition.Prices) {
            if (item.Type != PriceType.Resource) {
                continue;
            }
            var r = item as DictionaryInfo.ResourcePrice;
            if (r != null && type != r.ResourceType) {
                continue;
            }

            return r.Value;
        }
        return -1;
    }

    /// <summary>
    /// Time from the Virtual condition; -1 when its price list is null. obtains and its Virtual
    /// condition must be non-null here.
    /// </summary>
    public static int GetUpgradeTime (DictionaryInfo.Obtains obtains) {
        var condition = obtains.Virtual;
        if (condition.Prices == null) {
            return -1;
        }
        return condition.Time;
    }

    protected static int GetUpgradePopulation (DictionaryInfo.Obtains obtains) {
        return -1;
    }
    #endregion
    #region Research

    /// <summary>
    /// Label "Name(typeNumber)", plus " (level N)" once researched: a research named X with type 12
    /// at level 3 gives "X(12) (level 3)". The research must exist in the dictionary.
    /// </summary>
    public static string ResearchNameWithLevel (ResearchType researchType) {
        var research = DataHelper.GetResearch(researchType);
        var level = DataHelper.GetUserResearchLevel(researchType);
        var name = string.Format("{0}({1})", research.Name, (int)researchType);
        if (level > 0) {
            name += string.Format(" (level {0})", level);
        }
        return name;
    }

    /// <summary>
    /// All dictionary research of a class, where None selects every class; null when the dictionary
    /// or its research map is missing.
    /// </summary>
    public static List<DictionaryInfo.Research> GetResearchByClass (ResearchClass researchClass) {
        if (DataHelper.Dictionary == null) {
            return null;
        }
        if (DataHelper.Dictionary.Research == null) {
            return null;
        }

        var l = new List<DictionaryInfo.Research>();
        foreach (var p in DataHelper.Dictionary.Research) {
            if (researchClass != ResearchClass.None) {
                if (researchClass != p.Value.Class) {
                    continue;
                }
            }
            l.Add(p.Value);
        }
        return l;
    }

    /// <summary>
    /// Research types the user has an entry for, filtered by class with None selecting all; entries
    /// absent from the dictionary are skipped. Null when there is no user or research map.
    /// </summary>
    public static List<ResearchType> GetUserResearchByClass (ResearchClass researchClass) {
        if (User == null) {
            return null;
        }
        if (User.Research == null) {
            return null;
        }

        var l = new List<ResearchType>();
        foreach (var p in User.Research) {
            var researchInfo = Core.Game.Dictionary.Research.ContainsKey(p.Key) ? Core.Game.Dictionary.Research[p.Key] : null;
            if (researchInfo == null) {
                continue;
            }

            if (researchClass != ResearchClass.None) {
                if (researchClass != researchInfo.Class) {
                    continue;
                }
            }
            l.Add(p.Key);
        }
        return l;
    }

    /// <summary>
    /// Dictionary research definition, or null when the type is not defined.
    /// </summary>
    public static DictionaryInfo.Research GetResearch (ResearchType type) {
        return DataHelper.Dictionary.Research.ContainsKey(type) ? Core.Game.Dictionary.Research[type] : null;
    }

    /// <summary>
    /// User's research level, 0 when the type has never been researched.
    /// </summary>
    public static int GetUserResearchLevel (ResearchType type) {
        return Core.Game.User.Research.ContainsKey(type) ? Core.Game.User.Research[type] : 0;
    }

    /// <summary>
    /// Value at the user's current level only, not a sum over earlier levels: level 3 returns
    /// Levels[3].Value. Level 0, an undefined research or a missing level entry gives 0.
    /// </summary>
    public static float GetUserResearchValue (ResearchType type) {
        var level = DataHelper.GetUserResearchLevel(type);
        if (level == 0) {
            return 0;
        }

        var data = DataHelper.GetResearch(type);
        if (data == null) {
            return 0;
        }
        return data.Levels.ContainsKey(level) ? data.Levels[level].Value : 0;
    }

    /// <summary>
    /// Research counterpart of the building GetUpgradeObtains: null when the dictionary is missing,
    /// the type is undefined, the level exceeds MaxLevel or is absent.
    /// </summary>
    public static DictionaryInfo.Obtains GetUpgradeObtains (ResearchType type, int level) {
        if (DataHelper.Dictionary == null) {
            return null;
        }

        if (!DataHelper.Dictionary.Research.ContainsKey(type)) {
            return null;
        }
        var research = DataHelper.Dictionary.Research[type];
        if (level > research.MaxLevel) {
            return null;
        }

        if (!research.Levels.ContainsKey(level)) {
            return null;
        }

        return research.Levels[level].Obtains;
    }

    /// <summary>
    /// Research variants below return -1 when the level has no obtains, otherwise defer to the
    /// shared obtains readers.
    /// </summary>
    public static int GetUpgradePrice (ResearchType type, int level, ResourceType resourceType) {
        var obtains = DataHelper.GetUpgradeObtains(type, level);
        if (obtains == null) {
            return -1;
        }
        return DataHelper.GetUpgradePrice(obtains, resourceType);
    }

    public static int GetUpgradeMoney (ResearchType type, int level) {
        var obtains = DataHelper.GetUpgradeObtains(type, level);
        if (obtains == null) {
            return -1;
        }
        return DataHelper.GetUpgradeMoney(obtains);
    }

    public static int GetUpgradeTime (ResearchType type, int level) {
        var obtains = DataHelper.GetUpgradeObtains(type, level);
        if (obtains == null) {
            return -1;
        }
        return DataHelper.GetUpgradeTime(obtains);
    }

    /// <summary>
    /// A negative cityId is replaced with the current city id before checking; null when the level
    /// has no obtains, or when the inner check finds nothing listed.
    /// </summary>
    public static DictionaryInfo.Condition GetUpgradeProblems (ResearchType type, int level, int cityId = -1) {
        var obtains = DataHelper.GetUpgradeObtains(type, level);
        if (obtains == null) {
            return null;
        }
        if (cityId < 0) {
            cityId = DataHelper.User.CurrentCityId;
        }
        return DataHelper.GetUpgradeProblems(cityId, obtains);
    }

    /// <summary>
    /// True means blocked. A level without obtains or without a requirement list counts as blocked.
    /// Only research requirements are checked, each against the user's current level; building and
    /// other requirements are ignored here. The Virtual condition must be non-null.
    /// </summary>
    public static bool GetUpgradeResearchesRequirementProblems (ResearchType type, int level, int cityId = -1) {
        var obtains = DataHelper.GetUpgradeObtains(type, level);
        if (obtains == null) {
            return true;
        }
        var condition = obtains.Virtual;

        if (condition.Requirements == null) {
            return true;
        }

        foreach (var req in condition.Requirements) {
            switch (req.Type) {
                case DictionaryInfo.RequirementType.Research:
                    var research = req as DictionaryInfo.ResearchRequirement;
                    if (DataHelper.GetUserResearchLevel(research.ResearchType) < research.Level) {
                        return true;
                    }
                    break;
            }
        }
        return false;
    }
    #endregion
    #region Resource

    /// <summary>
    /// Integer overload that casts to ResourceType before the lookup.
    /// </summary>
    public static Data.CityResourceData GetResource (int type, int cityId = 0) {
        return DataHelper.GetResource((ResourceType)type, cityId);
    }

    /// <summary>
    /// City resource entry, or null when the city does not track that resource.
    /// </summary>
    public static Data.CityResourceData GetResource (ResourceType type, int cityId = 0) {
        var city = DataHelper.GetCity(cityId);
        return city.Resources.ContainsKey(type) ? city.Resources[type] : null;
    }

    /// <summary>
    /// Resource amount truncated to int, so 1234.9 reads as 1234; 0 when the resource is not
    /// tracked.
    /// </summary>
    public static int GetResourceCount (ResourceType type, int cityId = 0) {
        var data = DataHelper.GetResource(type, cityId);
        return data != null ? (int)data.Value : 0;
    }

    #endregion
    #region Tasks

    /// <summary>
    /// Task by id, or null.
    /// </summary>
    public static TaskData GetTaskData (int taskId) {
        return User.Tasks.ContainsKey(taskId) ? User.Tasks[taskId] : null;
    }

    /// <summary>
    /// Counts come straight from the task and competition managers.
    /// </summary>
    public static int GetCompletedTasksCount () {
        return Core.Game.TaskManager.CompletedTasksCount;
    }

    public static int GetAvailableTasksCount () {
        return Core.Game.TaskManager.AvailableTasksCount;
    }

    public static float GetNotCompletedCompetitions () {
        return Core.Game.CompetitionsManager.GetNotCompletedCompetitions;
    }

    #endregion
    #region Units

    /// <summary>
    /// Serializes units as a JSON array with one object per entry, {"uid": unit id as an integer,
    /// "c": count}, in the map's enumeration order; an empty map gives an empty array.
    /// </summary>
    public static global::SimpleJson.JSONArray CreateUnitsJson (Dictionary<UnitId, int> units) {
        var result = new global::SimpleJson.JSONArray();
        foreach (var p in units) {
            var dict = new global::SimpleJson.JSONClass();
            dict["uid"] = (int)p.Key;
            dict["c"] = p.Value;
            result.Add(dict);
        }
        return result;
    }

    /// <summary>
    /// Unit training-queue entry by queue key, or null.
    /// </summary>
    public static Data.UnitData GetUnitQueueData (int cityId, int queueKey) {
        var city = DataHelper.GetCity(cityId);
        return city.UnitsQueue.ContainsKey(queueKey) ? city.UnitsQueue[queueKey] : null;
    }

    /// <summary>
    /// First queue entry training this unit id, or null.
    /// </summary>
    public static Data.UnitData GetUnitQueueData (int cityId, UnitId id) {
        var city = DataHelper.GetCity(cityId);
        foreach (var p in city.UnitsQueue) {
            if (p.Value.Id == id) {
                return p.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// The recovery queue belongs to the user; returns the first entry whose CityId matches, or
    /// null.
    /// </summary>
    public static Data.RecoveryData GetRecoveryQueueData (int cityId) {
        foreach (var p in Core.Game.User.RecoveryQueue) {
            if (p.Value.CityId == cityId) {
                return p.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Precondition: the city has a recovery entry, since the lookup result is dereferenced
    /// directly. Sums the unit counts in that entry.
    /// </summary>
    public static int GetRecoveryQueueUnitsNumber (int cityId) {
        int result = 0;
        foreach (var p in DataHelper.GetRecoveryQueueData(cityId).Units) {
            result += p.Value;
        }
        return result;
    }

    /// <summary>
    /// Total of all recovery unit counts held by the user, across cities.
    /// </summary>
    public static int GetRecoveryUnitsNumber () {
        int result = 0;
        foreach (var p in Core.Game.User.RecoveryUnits) {
            result += p.Value;
        }
        return result;
    }

    /// <summary>
    /// Counts units in the current city for every unit type defined in the dictionary; units of
    /// types absent from the dictionary are not counted.
    /// </summary>
    public static int GetTotalUnitInCity (int cityId = 0) {
        var city = Core.Game.User.CurrentCity;
        var count = 0;
        foreach (var item in Core.Game.Dictionary.Units) {
            if (city.Units.ContainsKey(item.Key)) {
                count += city.Units[item.Key].Count;
            }
        }
        return count;
    }

    /// <summary>
    /// City unit data by id, or null.
    /// </summary>
    public static Data.UnitData GetUnitById (UnitId id, int cityId = 0) {
        var city = DataHelper.GetCity(cityId);
        return city.Units.ContainsKey(id) ? city.Units[id] : null;
    }

    /// <summary>
    /// Sums Total for this unit id across every own march of the city, so the same unit in two
    /// marches adds up.
    /// </summary>
    public static int GetUnitInMarchNumber (UnitId id, int cityId = 0) {
        var count = 0;
        var city = DataHelper.GetCity(cityId);
        foreach (var march in city.March) {
            foreach (var unit in march.Value.UnitList) {
                if (unit.Id == id) {
                    count += unit.Total;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// True when the city holds at least one unit with a positive count. Attack marches accept only
    /// Attack-class units and raids only Raid-class units; any other march type accepts every unit.
    /// </summary>
    public static bool HasUnits (MarchType type, int cityId = 0) {
        var city = DataHelper.GetCity(cityId);
        foreach (var p in city.Units) {
            Data.UnitData p2 = p.Value;
            if (type == MarchType.Attack && p2.Unit.Class != UnitClass.Attack) {
                continue;
            }

            if (type == MarchType.Raid && p2.Unit.Class != UnitClass.Raid) {
                continue;
            }

            if (p2.Count > 0) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True at the first unit type with a positive count.
    /// </summary>
    public static bool HasAnyUnits (int cityId = 0) {
        var city = DataHelper.GetCity(cityId);
        foreach (var p in city.Units) {
            if (p.Value.Count > 0) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// False as soon as any resource's Gain is negative; a city with no resources gives true.
    /// </summary>
    public static bool CheckUnitResourceGain (int cityId = 0) {
        var city = DataHelper.GetCity(cityId);
        foreach (var p in city.Resources) {
            if (p.Value.Gain < 0) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Unit training uses the unit's Obtains record through the same readers as building upgrades.
    /// </summary>
    public static int GetUpgradePrice (DictionaryInfo.Unit u, ResourceType resource) {
        return DataHelper.GetUpgradePrice(u.Obtains, resource);
    }

    public static int GetTrainTime (DictionaryInfo.Unit u) {
        return DataHelper.GetUpgradeTime(u.Obtains);
    }

    /// <summary>
    /// Hospital variants read the unit's LazaretCosts record instead of Obtains.
    /// </summary>
    public static int GetTrainTimeForHospital (DictionaryInfo.Unit u) {
        return DataHelper.GetUpgradeTime(u.LazaretCosts);
    }

    public static int GetUpgradeMoney (DictionaryInfo.Unit u) {
        return DataHelper.GetUpgradeMoney(u.Obtains);
    }

    public static int GetUpgradeMoneyForHospital (DictionaryInfo.Unit u) {
        return DataHelper.GetUpgradeMoney(u.LazaretCosts);
    }

    /// <summary>
    /// count multiplies each price check, while requirements are checked once.
    /// </summary>
    public static DictionaryInfo.Condition GetUpgradeProblems (int cityId, DictionaryInfo.Unit u, int count) {
        return DataHelper.GetUpgradeProblems(cityId, u.Obtains, count);
    }

    /// <summary>
    /// Load is the sum of each unit's capacity times its total, truncated per unit, then scaled by
    /// the MarchCapacity research percentage and truncated again. Capacities 10 × 50 and 5 × 20
    /// give 600, and 25% research gives 750.
    /// </summary>
    public static int CalculateUnitsLoad (List<Data.UnitData> units) {
        var load = 0;

        for (var i = 0; i < units.Count; i++) {
            var unit = units[i];
            load += (int)(unit.Unit.Capacity * unit.Total);
        }
        return (int)(load * (1.0f + DataHelper.GetUserResearchValue(ResearchType.MarchCapacity) / 100.0f));
    }

    /// <summary>
    /// Same formula as CalculateUnitsLoad, counting only surviving units.
    /// </summary>
    public static int CalculateSurvivedUnitsLoad (List<Data.UnitData> units) {
        var load = 0;

        for (var i = 0; i < units.Count; i++) {
            var unit = units[i];
            load += (int)(unit.Unit.Capacity * unit.Survived);
        }
        return (int)(load * (1.0f + DataHelper.GetUserResearchValue(ResearchType.MarchCapacity) / 100.0f));
    }

    #endregion
    #region VIP

    /// <summary>
    /// Total points across every VIP level in the dictionary.
    /// </summary>
    public static int GetAllLevelsVipPointsNumber () {
        var vipPoints = 0;

        foreach (var p in Core.Game.Dictionary.VipLevels) {
            vipPoints += p.Value.Points;
        }

        return vipPoints;
    }

    /// <summary>
    /// Sums Points for each level up to and including the user's current VIP level, stopping at the
    /// first larger key, so it relies on VipLevels enumerating in ascending key order.
    /// </summary>
    public static int GetVipPointsToCurrentLevel () {
        var vipPoints = 0;

        foreach (var p in Core.Game.Dictionary.VipLevels) {
            if (p.Key > Core.Game.User.VipStatusData.Id) {
                return vipPoints;
            }

            vipPoints += p.Value.Points;
        }

        return vipPoints;
    }

    /// <summary>
    /// Points for the levels above the current one up to id inclusive: at level 2 with id 5, levels
    /// 3, 4 and 5 are summed. Every entry is tested, so order does not matter.
    /// </summary>
    public static int GetVipPointsToLevel (int id) {
        var vipPoints = 0;

        foreach (var p in Core.Game.Dictionary.VipLevels) {
            if (p.Key <= Core.Game.User.VipStatusData.Id) {
                continue;
            }

            if (p.Key > id) {
                continue;
            }

            vipPoints += p.Value.Points;
        }

        return vipPoints;
    }

    /// <summary>
    /// Fraction of all VIP points reached: (user points + points through the current level) /
    /// total. 150 plus 600 over 3000 gives 0.25.
    /// </summary>
    public static float GetPositionOnMainVipSlider () {
        return (float)(Core.Game.User.VipPoints + GetVipPointsToCurrentLevel()) / GetAllLevelsVipPointsNumber();
    }

    /// <summary>
    /// User points over the points of level id, as a float: 50 over 200 gives 0.25. An unknown id
    /// gives 1.0.
    /// </summary>
    public static float GetPositionOnCurrentVipSlider (int id) {
        if (Core.Game.Dictionary.VipLevels.ContainsKey(id)) {
            return (float)Core.Game.User.VipPoints / Core.Game.Dictionary.VipLevels[id].Points;
        }

        return 1.0f;
    }

    /// <summary>
    /// First boost of the matching type in the user's current VIP level, or 0; the current level
    /// must exist in VipLevels.
    /// </summary>
    public static float GetCurrentVipBonus (Braredex.Vikings.Server.API.Dictionary.BoostType type) {
        var state = Core.Game.User.VipStatusData.Id;

        var dict = Core.Game.Dictionary.VipLevels[state].Boosts;
        foreach (var item in dict) {
            if (item.Value.BoostType == type) {
                return item.Value.BoostValue;
            }
        }
        return 0;
    }

    /// <summary>
    /// Active VIP uses the current level's GemsSpeedUp boost, truncated to int; otherwise the
    /// instant speed-up limit constant. 0 when the user or dictionary is missing.
    /// </summary>
    public static int GetFreeSpeedupSeconds () {
        if (Core.Game.User == null || Core.Game.Dictionary == null) {
            return 0;
        }
        return Core.Game.User.VipStatus == VipStatusType.Active
                   ? (int)GetCurrentVipBonus(Braredex.Vikings.Server.API.Dictionary.BoostType.GemsSpeedUp)
                   : Core.Game.Dictionary.GetConstant(CommonConstants.Instant_Speedup_Limit);
    }

    #endregion
    #region Worldmap

    /// <summary>
    /// World location at the point, or null when there is none or no user.
    /// </summary>
    public static Data.WorldLocationData GetLocationData (Point pt) {
        if (Core.Game.User == null) {
            return null;
        }
        Data.WorldLocationData result;
        Core.Game.User.WorldLocations.TryGetValue(pt, out result);
        return result;
    }

    /// <summary>
    /// location and its Data must be non-null.
    /// </summary>
    public static bool IsResourceLocation (Data.WorldLocationData location) {
        return DataHelper.IsResourceLocation(location.Data.Type);
    }

    /// <summary>
    /// Six resource location types count; every other type, including kingdoms and cities, gives
    /// false.
    /// </summary>
    public static bool IsResourceLocation (LocationType type) {
        switch (type) {
            case LocationType.FoodResources:
            case LocationType.HardwoodResources:
            case LocationType.StoneResources:
            case LocationType.IronResources:
            case LocationType.EliteFoodResources:
            case LocationType.EliteHardwoodResources:
                return true;
        }
        return false;
    }

    /// <summary>
    /// A null location, missing data or the Empty type all count as empty.
    /// </summary>
    public static bool IsEmptyLocation (Data.WorldLocationData location) {
        return location == null || location.Data == null || location.Data.Type == LocationType.Empty;
    }

    /// <summary>
    /// False at the first missing link: user's alliance, location, data, owner or owner's alliance.
    /// Otherwise compares alliance ids.
    /// </summary>
    public static bool IsAllianceMember (Data.WorldLocationData location) {
        if (Core.Game.User.Alliance == null) {
            return false;
        }
        if (location == null) {
            return false;
        }

        if (location.Data == null) {
            return false;
        }

        var user = location.Data.User;
        if (user == null) {
            return false;
        }

        var alliance = user.Alliance;
        if (alliance == null) {
            return false;
        }

        return Core.Game.User.Alliance.Id == alliance.Id;
    }

    /// <summary>
    /// Icon for a bookmark. No user gives the empty-location icon; a kingdom bookmark uses the
    /// small icon of the wonder for the kingdom in the point's Z; resource types use the location's
    /// level and all others the owner's city level.
    /// </summary>
    public static string GetLocationIconPath (Data.BookmarkData bookmark) {
        if (bookmark.User == null) {
            return DataHelper.GetLocationIconPath(LocationType.Empty, 0);
        }
        int level;

        switch (bookmark.User.Location.Type) {
            case LocationType.FoodResources:
            case LocationType.HardwoodResources:
            case LocationType.StoneResources:
            case LocationType.IronResources:
            case LocationType.EliteFoodResources:
            case LocationType.EliteHardwoodResources:
                level = bookmark.User.Location.Level;
                break;
            case LocationType.Kingdom:
                var wonder = DataHelper.GetWonderByKingdom(bookmark.Point.Z);
                return wonder.EmailIconSmall;
            default:
                level = bookmark.User.CityLevel;
                break;
        }

        return DataHelper.GetLocationIconPath(bookmark.User.Location.Type, level);
    }

    /// <summary>
    /// Resource locations use their own level and every other type the owner's city level, so a
    /// non-resource, non-empty location must have an owner.
    /// </summary>
    public static string GetLocationIconPath (Data.WorldLocationData location) {
        if (DataHelper.IsEmptyLocation(location) || location.Data.Type == LocationType.Empty) {
            return DataHelper.GetLocationIconPath(LocationType.Empty, 0);
        }
        int level;

        switch (location.Data.Type) {
            case LocationType.FoodResources:
            case LocationType.HardwoodResources:
            case LocationType.StoneResources:
            case LocationType.IronResources:
            case LocationType.EliteFoodResources:
            case LocationType.EliteHardwoodResources:
                level = location.Data.Level;
                break;
            default:
                level = location.Data.User.CityLevel;
                break;
        }

        return DataHelper.GetLocationIconPath(location.Data.Type, level);
    }

    /// <summary>
    /// The location type must exist in the dictionary's Location map. Empty returns its empty icon
    /// with no level. Otherwise the level is clamped to 1..max, where max is the client setting for
    /// resource types and 21 for the rest: city level 25 becomes 21 and 0 becomes 1. A level
    /// missing from the definition gives an empty string.
    /// </summary>
    public static string GetLocationIconPath (LocationType locationType, int locationLevel) {
        var location = DataHelper.Dictionary.Location[locationType];

        if (locationType == LocationType.Empty) {
            return location.EmptyLocationIcon;
        }

        int max;

        switch (locationType) {
            case LocationType.FoodResources:
            case LocationType.HardwoodResources:
            case LocationType.StoneResources:
            case LocationType.IronResources:
            case LocationType.EliteFoodResources:
            case LocationType.EliteHardwoodResources:
                max = Convert.ToInt32(Core.Game.Dictionary.ClientSettings.MaxResiurceLocationLevel);
                break;
            default:
                max = 21;
                break;
        }
        locationLevel = Mathf.Clamp(locationLevel, 1, max);

        if (!location.Levels.ContainsKey(locationLevel)) {
            return string.Empty;
        }

        return location.Levels[locationLevel].Icon;
    }

    #endregion
}
