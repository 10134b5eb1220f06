/*
 * Training quest: after the shared quest fields, this reads the unit id from unitId as an enum.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    public class TrainQuest : QuestBase
    {
        public TrainQuest(JSONNode data)
            : base(data)
        {
            Unit = (UnitId)data["unitId"].AsInt;
        }

        public UnitId Unit
        {
            get;
            private set;
        }
    }
}
