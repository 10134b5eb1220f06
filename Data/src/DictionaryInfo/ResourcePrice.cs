/*
 * Resource price: the base reads type and value, then this reads resourceType as an enum.
 * RecoveryUnitObtainsData reads it through ResourceType, and ToString prints amount and type.
 */
using SimpleJson;
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
    public class ResourcePrice : PriceBase
    {
        public ResourcePrice(JSONNode data)
            : base(data)
        {
            ResourceType = (ResourceType)data["resourceType"].AsInt;
        }

        public ResourceType ResourceType
        {
            get;
            private set;
        }

        public override string ToString()
        {
            return string.Format("{0} resourse of {1}", Value, ResourceType);
        }
    }
}
