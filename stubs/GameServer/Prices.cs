// Plain stand-in for the game's server: prices and times of the game dictionary's obtains (a building's or a
// research's level, a unit, an armour; a unit's "lazaretCosts"), read as the client's DictionaryInfo.Obtains
// reads them: the first obtain of each ObtainType (1 resources, 2 money).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal static class Prices
    {
        /// <summary>
        /// The first obtain of the type in row[container]["obtains"], or null.
        /// </summary>
        public static JsonObject Obtain(JsonNode row, int obtainType, string container = "obtainsContainer")
        {
            if (row?[container]?["obtains"] is JsonArray obtains)
            {
                foreach (var o in obtains)
                {
                    if (Context.ToInt(o["obtainType"]) == obtainType)
                        return (JsonObject)o;
                }
            }
            return null;
        }

        /// <summary>
        /// The level of a row that has "levels" (a building, a research), or null.
        /// </summary>
        public static JsonObject Level(JsonNode row, int level)
        {
            if (row?["levels"] is JsonArray levels)
            {
                foreach (var l in levels)
                {
                    if (Context.ToInt(l["id"]) == level)
                        return (JsonObject)l;
                }
            }
            return null;
        }

        /// <summary>
        /// The obtain's money price (its first price of PriceType.Money, 2); 0 without one, as the client shows it.
        /// </summary>
        public static int Money(JsonObject obtain)
        {
            foreach (var p in Of(obtain))
            {
                if (Context.ToInt(p["type"]) == 2)
                    return Context.ToInt(p["value"]);
            }
            return 0;
        }

        /// <summary>
        /// Adds count times the obtain's resource prices (PriceType.Resource, 3) to 'to' (a new one when null):
        /// { resource id (ResourceType), value }.
        /// </summary>
        public static Dictionary<int, int> Resources(JsonObject obtain, int count = 1, Dictionary<int, int> to = null)
        {
            to = to ?? new Dictionary<int, int>();
            foreach (var p in Of(obtain))
            {
                if (Context.ToInt(p["type"]) != 3)
                    continue;
                int have;
                to.TryGetValue(Context.ToInt(p["resourceType"]), out have);
                to[Context.ToInt(p["resourceType"])] = have + count * Context.ToInt(p["value"]);
            }
            return to;
        }

        /// <summary>
        /// The obtain's time in seconds; 0 without an obtain.
        /// </summary>
        public static int Time(JsonObject obtain)
        {
            return Context.ToInt(obtain?["time"]);
        }

        private static JsonArray Of(JsonObject obtain)
        {
            return obtain?["prices"] as JsonArray ?? new JsonArray();
        }
    }
}
