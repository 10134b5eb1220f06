/*
 * Multi-upgrade quest: after the shared quest fields, this reads a building id and a building
 * level from their own keys.
 */
using SimpleJson;

namespace DictionaryInfo
{
    public class MultiUpgrade : QuestBase
    {
        public MultiUpgrade(JSONNode data)
            : base(data)
        {
            BuildingId = data["buildingId"].AsInt;
            BuildingLevel = data["buildingLevel"].AsInt;
        }

        public int BuildingId
        {
            get;
            private set;
        }

        public int BuildingLevel
        {
            get;
            private set;
        }
    }
}
