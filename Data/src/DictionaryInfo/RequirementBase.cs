/*
 * Base for requirements: stores the requirement type read from the type key, and subclasses read
 * the rest.
 */
using SimpleJson;

namespace DictionaryInfo
{
    public class RequirementBase
    {
        protected RequirementBase(JSONNode data)
        {
            Type = (RequirementType)data["type"].AsInt;
        }

        public RequirementType Type
        {
            get;
            private set;
        }
    }
}
