/*
 * Reads a city entry: its id and one Builder per element of the "builders" array, kept in array
 * order.
 */
using System.Collections.Generic;
using SimpleJson;

namespace DictionaryInfo
{
    public class City
    {
        public readonly List<Builder> Builders = new List<Builder>();

        public City(JSONNode data)
        {
            Id = data["id"].AsInt;

            JSONArray builders = data["builders"].AsArray;
            foreach (JSONNode node in builders)
            {
                Builder builder = new Builder(node);
                Builders.Add(builder);
            }
        }

        public int Id { get; private set; }
    }
}
