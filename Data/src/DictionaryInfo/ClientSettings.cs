/*
 * Part of a partial class for client display settings. Parse passes the "clientSettings" node to
 * ParseClientSettings and exposes icon paths as properties and through a lookup by resource type.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    public partial class ClientSettings
    {
        /// <summary>
        /// Icon paths by resource type. In this part of the class they are read only through
        /// GetResourceIconPath.
        /// </summary>
        private readonly Dictionary<ResourceType, string> _resourceIconPaths = new Dictionary<ResourceType, string>();

        #region Methods
        public void Parse(JSONNode json)
        {
            JSONNode clientSettingsNode = json["clientSettings"];
            ParseClientSettings(clientSettingsNode);
        }
        #endregion

        #region Properties
        public string MoneyIconPath { get; private set; }

        public string VipPointsIconPath { get; private set; }

        public string MaxResiurceLocationLevel { get; private set; }

        public string XpIconPath { get; private set; }

        public string PowerIconPath { get; private set; }

        #endregion

        #region ClientSettings
        public string GetResourceIconPath(ResourceType resourceType)
        {
            string path;
            // On a miss, TryGetValue sets path to null, so an unknown resource type returns null.
            _resourceIconPaths.TryGetValue(resourceType, out path);
            return path;
        }
        #endregion
    }
}
