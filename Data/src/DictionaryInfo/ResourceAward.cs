/*
 * Resource award: the value key becomes Value and resourceType selects the resource. The
 * description maps each resource to a Language.Common string, and the icon path comes from client
 * settings by resource type.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
namespace DictionaryInfo
{
    public class ResourceAward : AwardBase
    {
        public ResourceAward(JSONNode data)
            : base(data, "value")
        {
            Resource = (ResourceType)data["resourceType"].AsInt;
        }

        public ResourceType Resource
        {
            get;
            private set;
        }

        public override string GetLocalizedDescription()
        {
            switch (Resource)
            {
                case ResourceType.Wood:
                    return Language.Common.Wood;
                case ResourceType.Stone:
                    return Language.Common.Stone;
                case ResourceType.Iron:
                    // Iron is shown with the Metal text.
                    return Language.Common.Metal;
                case ResourceType.Food:
                    return Language.Common.Food;
                case ResourceType.Silver:
                    return Language.Common.Silver;
                // Any other resource type gets an empty description rather than an error.
                default:
                    return string.Empty;
            }
        }

        public override string GetIconPath()
        {
            return Core.Game.Dictionary.ClientSettings.GetResourceIconPath(Resource);
        }
    }
}
