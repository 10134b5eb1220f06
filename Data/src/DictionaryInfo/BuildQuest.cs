/*
 * Build quest: after QuestBase reads the shared quest fields, this reads the target building type
 * from the capitalised BuildingType key and the building id from buildingId.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
namespace DictionaryInfo
{
    public class BuildQuest : QuestBase
    {
        public BuildQuest(JSONNode data)
            : base(data)
        {
            Building = (BuildingType)data["BuildingType"].AsInt;
            BuildingId = data["buildingId"].AsInt;
        }

        public BuildingType Building
        {
            get;
            private set;
        }

        public int BuildingId
        {
            get;
            private set;
        }
    }
}
