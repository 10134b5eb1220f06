/*
 * Research level: adds a float read from the value key to the fields the Level base parses.
 */
using SimpleJson;

namespace DictionaryInfo
{
    public class ResearchLevel : Level
    {
        public ResearchLevel(JSONNode data)
            : base(data)
        {
            Value = data["value"].AsFloat;
        }

        public float Value
        {
            get;
            private set;
        }
    }
}
