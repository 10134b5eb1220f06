// Plain stand-in for the game's server: the game dictionary it answers from, the same file the client
// reads (Data/Resources/bundles/dictionary, copied beside the program as dictionary.json).
using System;
using System.IO;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal static class GameDictionary
    {
        public static readonly JsonObject Root =
            (JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "dictionary.json")));

        /// <summary>
        /// The row of the section (e.g. "items") whose key (e.g. "_id") is id, or null.
        /// </summary>
        public static JsonObject Find(string section, string key, int id)
        {
            var rows = Root[section] as JsonArray;
            if (rows == null)
                return null;
            foreach (var row in rows)
                if (row is JsonObject o && Context.ToInt(o[key]) == id)
                    return o;
            return null;
        }
    }
}
