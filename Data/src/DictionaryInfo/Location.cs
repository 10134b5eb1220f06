/*
 * Builds a world location kind from one dictionary JSON node: the _id read as the LocationType,
 * the empty-location icon, then each entry of the levels array parsed as a plain Level and keyed
 * by its id.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    /// <summary>
    /// World location kind with the look of each of its levels.
    /// </summary>
    public class Location
    {
        public readonly Dictionary<int, Level> Levels = new Dictionary<int, Level>();

        public Location(JSONNode data)
        {
            Type = (LocationType)data["_id"].AsInt;
            EmptyLocationIcon = data["emptyIcon"].Value;

            foreach (JSONNode node in data["levels"].AsArray)
            {
                Level level = new Level(node);
                // A repeated level id keeps the last level.
                Levels[level.Id] = level;
            }
        }

        public LocationType Type { get; private set; }

        public string EmptyLocationIcon { get; private set; }
    }
}
