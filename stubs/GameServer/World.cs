// Plain stand-in for the game's server: the world map shared by all users. It holds the users' cities
// (read from their state, with the title each holds), a few fixed resource locations and the wonder of each
// kingdom (free, then held by the Ravens once the alliances are made and by the alliance of each attack that
// reaches it, as AllianceHandlers.WonderState says); a gathering march puts its user on a resource location
// while it stays there, and the users watching its sector hear of it.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal class World
    {
        public const int Kingdom = 1;
        public const int WonderX = 256;
        public const int WonderY = 512;

        /// <summary>
        /// { location type (LocationType), x, y, level }: wood, food, stone and metal beside the first
        /// cities, two more a sector further.
        /// </summary>
        private static readonly int[][] Fixed =
        {
            new[] { 4, 121, 244, 1 },
            new[] { 7, 122, 244, 2 },
            new[] { 5, 123, 246, 3 },
            new[] { 6, 120, 246, 1 },
            new[] { 4, 125, 250, 2 },
            new[] { 7, 118, 236, 3 },
        };

        public readonly object Lock = new object();

        /// <summary>
        /// Every march under way, by its key (unique over all users).
        /// </summary>
        public readonly Dictionary<int, March> Marches = new Dictionary<int, March>();
        public int NextMarchKey = 5000;

        /// <summary>
        /// Fixed locations by "x:y:kid", with the user of a gathering march while it stays.
        /// </summary>
        private readonly Dictionary<string, JsonObject> _locations = new Dictionary<string, JsonObject>();

        /// <summary>
        /// User id -> the sectors ("sx:sy:kid", 4 columns by 8 rows) the user's map watches (act.sca).
        /// </summary>
        public readonly Dictionary<int, HashSet<string>> Watched = new Dictionary<int, HashSet<string>>();

        /// <summary>
        /// Raised, outside the lock, with a fixed location that a march took or left.
        /// </summary>
        public event Action<JsonObject> Changed;

        public World()
        {
            int key = 1;
            foreach (var f in Fixed)
            {
                _locations[Id(f[1], f[2], Kingdom)] = new JsonObject
                {
                    ["lkk"] = key++, ["lid"] = f[0], ["lx"] = f[1], ["ly"] = f[2], ["kid"] = Kingdom, ["lv"] = f[3],
                    ["rq"] = 10000 * f[3], ["ms"] = 1.0, ["md"] = 0
                };
            }
            _locations[Id(WonderX, WonderY, Kingdom)] = new JsonObject
            {
                ["lkk"] = key, ["lid"] = 10, ["lx"] = WonderX, ["ly"] = WonderY, ["kid"] = Kingdom, ["lv"] = 1, ["sid"] = 1,
                ["sts"] = 0, ["ln"] = "Wonder"
            };
        }

        private static string Id(int x, int y, int kid)
        {
            return x + ":" + y + ":" + kid;
        }

        /// <summary>
        /// The user as other users see it ("usr" of a location, a march or a statistic).
        /// </summary>
        public static JsonObject UserJson(UserState u)
        {
            var castle = u.FindBuilding(StartData.CastleId);
            return new JsonObject
            {
                ["uid"] = u.Id, ["fn"] = u.Name, ["ph"] = u.Photo, ["ul"] = u.Level, ["cl"] = castle != null ? castle.Level : 1,
                ["pwr"] = u.Power, ["vl"] = 0,
                // An empty alliance, as the location screens read its name (a map location gets the owner's).
                ["aln"] = new JsonObject { ["aid"] = 0, ["n"] = string.Empty, ["tg"] = string.Empty },
                ["lcn"] = new JsonObject
                {
                    ["lid"] = 3, ["lx"] = u.X, ["ly"] = u.Y, ["kid"] = u.KingdomId, ["cid"] = UserState.CityId, ["ln"] = u.CityName
                }
            };
        }

        /// <summary>
        /// The city of a user as a map location.
        /// </summary>
        public static JsonObject CityJson(UserState u)
        {
            var castle = u.FindBuilding(StartData.CastleId);
            return new JsonObject
            {
                ["lkk"] = 1000 + u.Id, ["lid"] = 3, ["lx"] = u.X, ["ly"] = u.Y, ["kid"] = u.KingdomId,
                ["lv"] = castle != null ? castle.Level : 1, ["cid"] = UserState.CityId, ["ln"] = u.CityName, ["csi"] = u.SkinId,
                ["usr"] = UserJson(u), ["bst"] = new JsonArray()
            };
        }

        /// <summary>
        /// Every location in x1..x2, y1..y2 (inclusive) of the kingdom.
        /// </summary>
        public List<JsonObject> In(Server s, int kid, int x1, int x2, int y1, int y2)
        {
            return Find(s, o =>
            {
                int x = Context.ToInt(o["lx"]), y = Context.ToInt(o["ly"]);
                return Context.ToInt(o["kid"]) == kid && x >= x1 && x <= x2 && y >= y1 && y <= y2;
            });
        }

        /// <summary>
        /// Copies of the locations that match, cities first.
        /// </summary>
        public List<JsonObject> Find(Server s, Predicate<JsonObject> match)
        {
            var result = new List<JsonObject>();
            foreach (var u in s.AllUsers())
            {
                var city = CityJson(u);
                // The owner's alliance, as the location screens show it and the onslaught asks for it.
                var al = AllianceHandlers.AllianceOf(s, u);
                if (al != null)
                    city["usr"]["aln"] = new JsonObject { ["aid"] = al.Id, ["n"] = al.Name, ["tg"] = al.Tag, ["g"] = al.Gerb };
                AllianceHandlers.AddTitle(s, u, city);
                if (match(city))
                    result.Add(city);
            }
            var holder = AllianceHandlers.WonderHolder(s);
            lock (Lock)
            {
                var wonder = _locations[Id(WonderX, WonderY, Kingdom)];
                if (holder != null)
                    wonder["usr"] = holder;
                else
                    wonder.Remove("usr");
                wonder["sid"] = holder != null ? 4 : 1;
                foreach (var o in _locations.Values)
                {
                    if (match(o))
                        result.Add((JsonObject)o.DeepClone());
                }
            }
            return result;
        }

        /// <summary>
        /// The location at a point: a user's city, a fixed location, or an empty one (type 1).
        /// </summary>
        public JsonObject At(Server s, int x, int y, int kid)
        {
            var found = In(s, kid, x, x, y, y);
            if (found.Count > 0)
                return found[0];
            return new JsonObject { ["lid"] = 1, ["lx"] = x, ["ly"] = y, ["kid"] = kid };
        }

        /// <summary>
        /// The user whose city is at the point, or null.
        /// </summary>
        public static UserState CityOwner(Server s, int x, int y, int kid)
        {
            foreach (var u in s.AllUsers())
            {
                if (u.X == x && u.Y == y && u.KingdomId == kid)
                    return u;
            }
            return null;
        }

        /// <summary>
        /// Puts a user's march on a fixed location (null: frees it) and returns the location as it is now.
        /// </summary>
        public JsonObject Occupy(int x, int y, int kid, UserState user, int marchKey)
        {
            JsonObject o;
            lock (Lock)
            {
                if (!_locations.TryGetValue(Id(x, y, kid), out o))
                    return null;
                if (user != null)
                {
                    o["usr"] = UserJson(user);
                    o["mkk"] = marchKey;
                    o["mt"] = DateTime.UtcNow.ToString("o");
                }
                else
                {
                    o.Remove("usr");
                    o.Remove("mkk");
                    o.Remove("mt");
                }
                o = (JsonObject)o.DeepClone();
            }
            if (Changed != null)
                Changed(o);
            return o;
        }
    }
}
