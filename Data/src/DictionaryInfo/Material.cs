/*
 * Reads a material type with its name, icon, and levels keyed by level id.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    public class Material
    {
        public Dictionary<int, MaterialLevel> Levels = new Dictionary<int, MaterialLevel>();

        public Material(JSONNode data)
        {
            Type = (MaterialType) data["_id"].AsInt;
            Name = data["name"].Value;
            Icon = data["icon"].Value;

            JSONArray levels = data["levels"].AsArray;
            // A missing "levels" array leaves Levels empty.
            if(levels == null)
                return;
            foreach (JSONNode levelNode in levels)
            {
                MaterialLevel level = new MaterialLevel(levelNode);
                // Indexer assignment: a repeated level id keeps the last entry.
                Levels[level.Id] = level;
            }
        }

        public MaterialType Type { get; private set; }

        public string Icon { get; private set; }

        public string Name { get; private set; }
    }
}
