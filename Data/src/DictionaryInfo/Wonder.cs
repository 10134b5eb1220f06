/*
 * Wonder entry: reads an integer id and five art paths from JSON. The string properties are
 * assigned straight from nodes through the node type's conversion to string.
 */
using SimpleJson;

namespace DictionaryInfo
{
    public class Wonder
    {
        public Wonder(JSONNode data)
        {
            Id = data["_id"].AsInt;
            Model = data["model"];
            Icon = data["icon"];
            EmailIcon = data["emailIcon"];
            EmailIconSmall = data["emailIconSmall"];
            WonderMapIcon = data["wonderMapIcon"];
        }

        public int Id { get; private set; }
        public string Model { get; private set; }
        public string Icon { get; private set; }
        public string EmailIcon { get; private set; }
        public string EmailIconSmall { get; private set; }
        public string WonderMapIcon { get; private set; }
    }
}
