/*
 * Describes one building type from dictionary JSON: placement and city type, category, flags, sort
 * order, store icon, and its levels keyed by level id. MaxLevel is worked out from the levels
 * rather than kept from the JSON field.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    public class Building
    {
        public readonly Dictionary<int, BuildingLevel> Levels = new Dictionary<int, BuildingLevel>();

        public Building(JSONNode data)
        {
            Id = data["id"].AsInt;
            Name = data["name"].Value;
            PlacementType = (PlacementType)data["placementType"].AsInt;
            CityType = (CityType)data["cityType"].AsInt;
            // This value is overwritten below once the levels are read.
            MaxLevel = data["maxLevel"].AsInt;
            Category = (BuildingCategory)data["category"].AsInt;
            Movable = data["movable"].AsBool;
            Removable = data["removable"].AsBool;
            Singleton = data["singleton"].AsBool;
            SortId = data["sortId"].AsInt;
            Type = (BuildingType)data["buildingType"].AsInt;
            StoreIcon = data["store_icon"];

            JSONArray levels = data["levels"].AsArray;
            // Reset so the loop leaves MaxLevel at the highest level id. For example, levels 1, 2
            // and 5 give 5, and an empty array gives 0.
            MaxLevel = 0;
            for (int i = 0; i < levels.Count; i++)
            {
                JSONNode levelData = levels[i];
                BuildingLevel level = new BuildingLevel(levelData);
                // Add throws on a repeated level id.
                Levels.Add(level.Id, level);
                if (level.Id > MaxLevel)
                    MaxLevel = level.Id;
            }
        }

        public int Id { get; private set; }

        public string Name { get; private set; }

        public PlacementType PlacementType { get; private set; }

        public CityType CityType { get; private set; }

        public int MaxLevel { get; private set; }

        public BuildingCategory Category { get; private set; }

        public bool Movable { get; private set; }

        public bool Removable { get; private set; }

        public bool Singleton { get; private set; }

        public int SortId { get; private set; }

        public string StoreIcon { get; private set; }

        public BuildingType Type { get; private set; }
    }
}
