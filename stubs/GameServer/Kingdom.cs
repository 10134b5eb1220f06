// Plain stand-in for the game's server: the world map requests (client's KingdomPlugin). Locations come
// from the shared World: the users' cities, a few resource locations and the wonder. A user's map watches
// its sectors (act.sca) and hears the changes of the locations there (lcn.upd).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal static class KingdomHandlers
    {
        public static void Register(Server s)
        {
            // The kingdom list comes with the user's state: the world map reads it before asking anything.
            s.StateWriters.Add((u, now, events) => events.Add(KingdomList(s)));
            s.On("act.kns", Sectors);
            s.On("act.klc", Locations);
            s.On("act.ksl", Search);
            s.On("act.knd", Kingdoms);
            s.On("act.sca", Watch);
            s.World.Changed += location => Notify(s, location);
            // The client's UnitPlugin.Unhide sends the same name with its units in "unt".
            s.On("act.wld", c =>
            {
                if (c.Array("unt") != null)
                    UnitHandlers.Unhide(c);
                else
                    Kingdoms(c);
            });
            // Sent without waiting for an answer of the same name.
            s.NoEcho.Add("act.ksl");
            s.NoEcho.Add("act.klc");
        }

        private static JsonArray List(System.Collections.Generic.List<JsonObject> items)
        {
            var list = new JsonArray();
            foreach (var o in items)
                list.Add(o);
            return list;
        }

        /// <summary>
        /// One "wld.upd" per sector of "sec" ([ { "x", "y" } ]) in kingdom "kid": the locations of its 4 columns
        /// and 8 rows.
        /// </summary>
        private static void Sectors(Context c)
        {
            var list = c.Array("sec");
            if (list == null)
                return;
            int kid = c.Int("kid");
            foreach (var node in list)
            {
                int sx = Context.ToInt(node["x"]), sy = Context.ToInt(node["y"]);
                var o = c.Send("wld.upd");
                o["sx"] = sx;
                o["sy"] = sy;
                o["kid"] = kid;
                o["cs"] = List(c.Server.World.In(c.Server, kid, sx * 4, sx * 4 + 3, sy * 8, sy * 8 + 7));
            }
        }

        /// <summary>
        /// The sectors of "sec" ([ { "x", "y", "kid" } ]) are the ones the user watches from now on (none: the
        /// watch ends); answered by the echo.
        /// </summary>
        private static void Watch(Context c)
        {
            var sectors = new HashSet<string>();
            foreach (var node in c.Array("sec") ?? new JsonArray())
                sectors.Add(Context.ToInt(node["x"]) + ":" + Context.ToInt(node["y"]) + ":" + Context.ToInt(node["kid"]));
            lock (c.Server.World.Lock)
                c.Server.World.Watched[c.User.Id] = sectors;
        }

        /// <summary>
        /// "lcn.upd" with the changed location to each user who watches its sector.
        /// </summary>
        internal static void Notify(Server s, JsonObject location)
        {
            var sector = Context.ToInt(location["lx"]) / 4 + ":" + Context.ToInt(location["ly"]) / 8 + ":" + Context.ToInt(location["kid"]);
            var watchers = new List<int>();
            lock (s.World.Lock)
            {
                foreach (var p in s.World.Watched)
                {
                    if (p.Value.Contains(sector))
                        watchers.Add(p.Key);
                }
            }
            foreach (var id in watchers)
                s.Push(id, new List<JsonObject> { new JsonObject { ["e"] = "lcn.upd", ["cs"] = new JsonArray(location.DeepClone()) } });
        }

        /// <summary>
        /// "knd.upd" with the locations in x1..x2, y1..y2 of kingdom "kid".
        /// </summary>
        private static void Locations(Context c)
        {
            int kid = c.Int("kid"), x1 = c.Int("x1"), x2 = c.Int("x2"), y1 = c.Int("y1"), y2 = c.Int("y2");
            var o = c.Send("knd.upd");
            o["kid"] = kid;
            o["x1"] = x1;
            o["x2"] = x2;
            o["y1"] = y1;
            o["y2"] = y2;
            o["cs"] = List(c.Server.World.In(c.Server, kid, x1, x2, y1, y2));
        }

        /// <summary>
        /// "wld.lcn" with the locations of type "lid" whose level is from "i" to "a" (no upper bound when 0),
        /// other users' cities only.
        /// </summary>
        private static void Search(Context c)
        {
            int type = c.Int("lid"), min = c.Int("i"), max = c.Int("a");
            var found = c.Server.World.Find(c.Server, o =>
            {
                int level = Context.ToInt(o["lv"]);
                var usr = o["usr"] as JsonObject;
                return Context.ToInt(o["lid"]) == type && level >= min && (max == 0 || level <= max)
                    && !(type == 3 && usr != null && Context.ToInt(usr["uid"]) == c.User.Id);
            });
            c.Send("wld.lcn")["cs"] = List(found);
        }

        /// <summary>
        /// "wld.knd": the one kingdom of the stand-in.
        /// </summary>
        private static void Kingdoms(Context c)
        {
            c.Events.Add(KingdomList(c.Server));
        }

        private static JsonObject KingdomList(Server s)
        {
            var kingdom = new JsonObject
            {
                ["kid"] = World.Kingdom, ["x"] = 0, ["y"] = 0, ["n"] = "Midgard", ["sid"] = 1, ["wid"] = 1,
                ["cts"] = s.AllUsers().Count, ["r"] = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds
            };
            return new JsonObject { ["e"] = "wld.knd", ["knd"] = new JsonArray(kingdom) };
        }
    }
}
