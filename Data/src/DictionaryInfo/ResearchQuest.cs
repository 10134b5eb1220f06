/*
 * Research quest: after the shared quest fields, this reads the research type from researchType as
 * an enum.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
namespace DictionaryInfo
{
    public class ResearchQuest : QuestBase
    {
        public ResearchQuest(JSONNode data)
            : base(data)
        {
            Research = (ResearchType)data["researchType"].AsInt;
        }

        public ResearchType Research
        {
            get;
            private set;
        }
    }
}
