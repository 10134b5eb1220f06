/*
 * Adds the material class, cast from "materialClass", to the fields the base Level reads from the
 * same node.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    public class MaterialLevel : Level
    {
        public MaterialLevel(JSONNode data) : base(data)
        {
            Class = (MaterialClassType) data["materialClass"].AsInt;
        }

        public MaterialClassType Class { get; private set; }
    }
}
