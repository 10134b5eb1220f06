using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    public partial class ClientSettings
    {
        /// <summary>
        /// Reads the icon paths and limits from the "clientSettings" node; resource icons come as
        /// a list of resource type and path.
        /// </summary>
        private void ParseClientSettings(JSONNode json)
        {
            MoneyIconPath = json["moneyIcon"].Value;
            VipPointsIconPath = json["vipPointsIcon"].Value;
            MaxResiurceLocationLevel = json["maxResourceLocationLevel"].Value;
            XpIconPath = json["xpIcon"].Value;
            PowerIconPath = json["powerIcon"].Value;

            _resourceIconPaths.Clear();
            foreach (JSONNode node in json["resourceIcons"].AsArray)
                _resourceIconPaths[(ResourceType)node["type"].AsInt] = node["icon"].Value;
        }
    }
}
