/*
 * Material award: count becomes Value, and materialType and classType are read as enums. The
 * description and icon are looked up by material type alone, so the class changes neither.
 */
using SimpleJson;
using Braredex.Vikings.Server.API.Dictionary;
namespace DictionaryInfo
{
    public class MaterialAward : AwardBase
    {
        public MaterialAward(JSONNode data)
            : base(data, "count")
        {
            Material = (MaterialType)data["materialType"].AsInt;
            MaterialClass = (MaterialClassType)data["classType"].AsInt;
        }

        public MaterialType Material
        {
            get;
            private set;
        }

        public MaterialClassType MaterialClass
        {
            get;
            private set;
        }

        public override string GetLocalizedDescription()
        {
            // The language table is indexed by the enum's integer value.
            return (string)Language.Materials.Name[(int)Material];
        }

        public override string GetIconPath()
        {
            return Core.Game.Dictionary.Materials[Material].Icon;
        }
    }
}
