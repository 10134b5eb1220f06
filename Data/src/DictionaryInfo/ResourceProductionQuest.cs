/*
 * Resource production quest: after the shared quest fields, this reads the resource type from
 * resourceType as an enum.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    public class ResourceProductionQuest : QuestBase
    {
        public ResourceProductionQuest(JSONNode data)
            : base(data)
        {
            Resource = (ResourceType)data["resourceType"].AsInt;
        }

        public ResourceType Resource
        {
            get;
            private set;
        }
    }
}
