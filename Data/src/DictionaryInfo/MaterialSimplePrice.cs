/*
 * Price for a single material: unlike MaterialPrice it reads no class, and it fixes the amount at
 * one.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
namespace DictionaryInfo
{
    public class MaterialSimplePrice : PriceBase
    {
        public MaterialSimplePrice(JSONNode data)
            : base(data)
        {
            // This overwrites what the base constructor read, so any value key in the JSON has no
            // effect.
            Value = 1;
            MaterialType = (MaterialType)data["materialType"].AsInt;
        }

        public MaterialType MaterialType
        {
            get;
            private set;
        }

        public override string ToString()
        {
            return string.Format("{0} materials of {1}({2})",
                Value, MaterialType, Core.Game.Dictionary.Materials.ContainsKey(MaterialType) ? Core.Game.Dictionary.Materials[MaterialType].Name : "unknown");
        }
    }
}
