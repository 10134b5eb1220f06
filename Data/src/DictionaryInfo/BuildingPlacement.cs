/*
 * Reads one building placement slot in a city and decides which buildings may be built there.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    public class BuildingPlacement
    {
        public BuildingPlacement(JSONNode data)
        {
            Id = data["placementId"].AsInt;
            CityType = (CityType)data["cityType"].AsInt;
            PlacementType = (PlacementType) data["placementType"].AsInt;
            BuildingId = data["buildingId"].AsInt;
            Enabled = data["enabled"].AsBool;
            // The enum name is stored once as a string.
            PlacementTypeString = PlacementType.ToString();
        }

        public int Id { get; private set; }

        public CityType CityType { get; private set; }

        public PlacementType PlacementType { get; private set; }

        public int BuildingId { get; private set; }

        public bool Enabled { get; private set; }

        public string PlacementTypeString { get; private set; }

        /// <summary>
        /// Checks run in order. A disabled slot accepts nothing, the placement types must match, a
        /// non-Fixed type accepts any building, and a Fixed slot accepts only the building whose id
        /// equals BuildingId.
        /// </summary>
        public bool CanBuild(Building building)
        {
            if(Enabled == false)
                return false;
            // A null building passes any enabled slot.
            if(building == null) return true;
            if(building.PlacementType != PlacementType)
                return false;
            if(building.PlacementType != PlacementType.Fixed)
                return true;
            return building.Id == BuildingId;
        }
    }
}
