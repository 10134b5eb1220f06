/*
 * Upgrade quest: after the shared quest fields, this reads the building type from the lowercase
 * buildingType key.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    public class UpgradeQuest : QuestBase
    {
        public UpgradeQuest(JSONNode data)
            : base(data)
        {
            Building = (BuildingType)data["buildingType"].AsInt;
        }

        public BuildingType Building
        {
            get;
            private set;
        }
    }
}
