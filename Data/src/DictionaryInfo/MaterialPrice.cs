/*
 * Material price: the base reads type and value, then this reads the material type and class as
 * enums for ToString to print.
 */
using SimpleJson;
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
    public class MaterialPrice : PriceBase
    {
        public MaterialPrice(JSONNode data)
            : base(data)
        {
            MaterialType = (MaterialType)data["materialType"].AsInt;
            Class = (MaterialClassType)data["classType"].AsInt;
        }

        public MaterialType MaterialType
        {
            get;
            private set;
        }

        public MaterialClassType Class
        {
            get;
            private set;
        }

        public override string ToString()
        {
            // Placeholder {3}, the dictionary name or "unknown" when the type is missing, comes
            // before {2}. The name therefore appears in parentheses right after the type, and the
            // class comes last.
            return string.Format("{0} materials of {1}({3}), class {2}",
                Value, MaterialType, Class, Core.Game.Dictionary.Materials.ContainsKey(MaterialType) ? Core.Game.Dictionary.Materials[MaterialType].Name : "unknown");
        }
    }
}
