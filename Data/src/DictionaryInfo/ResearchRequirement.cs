/*
 * Requirement on research: after the base reads the requirement type, this reads the research type
 * and level. The research type is written with its full namespace instead of a using directive.
 */
using SimpleJson;

namespace DictionaryInfo
{
    public class ResearchRequirement : RequirementBase
    {
        public ResearchRequirement(JSONNode data)
            : base(data)
        {
            ResearchType = (Braredex.Vikings.Server.API.Dictionary.ResearchType)data["researchType"].AsInt;
            Level = data["level"].AsInt;
        }

        public Braredex.Vikings.Server.API.Dictionary.ResearchType ResearchType
        {
            get;
            private set;
        }

        public int Level
        {
            get;
            private set;
        }
    }
}
