using Braredex.Vikings.Server.API;
using SimpleJson;

namespace DictionaryInfo
{
    /// <summary>
    /// A look the hero can take: its portrait, model and sex.
    /// </summary>
    public class HeroSkin
    {
        public HeroSkin(JSONNode data)
        {
            Id = data["_id"].AsInt;
            Sex = (HeroSexType)data["sex"].AsInt;
            Icon = data["icon"].Value;
            Model = data["model"].Value;
        }

        public int Id { get; private set; }

        public HeroSexType Sex { get; private set; }

        public string Icon { get; private set; }

        public string Model { get; private set; }
    }
}
