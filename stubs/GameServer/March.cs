// Plain stand-in for the game's server: marches (client's MarchPlugin). A march goes out in one leg of
// MarchSeconds; an attack or a scout turns back on arrival (an attack on the wonder takes it for its owner's
// alliance), a march on a resource location gathers for GatherSeconds, a reinforcement stays in the other
// city until it is sent back, resources are handed over. No battles. The user attacked sees the march in
// "min.*", a reinforced user in "def.*", the sender in "rnf.*".
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal class March
    {
        public Server Server;
        public UserState Owner;
        public UserState Target;
        public int Key;
        public int Type;
        public int Direction;
        public int X, Y, Kid;
        public bool Hero;
        public string AssaultId;
        public Dictionary<int, int> Units = new Dictionary<int, int>();
        public Dictionary<int, int> Resources = new Dictionary<int, int>();
        /// <summary>
        /// The current leg (null while staying).
        /// </summary>
        public Job Leg;
        /// <summary>
        /// True while the attacked user is shown this march in the watch tower.
        /// </summary>
        public bool Watched;
    }

    internal static class MarchHandlers
    {
        public const string Kind = "march";
        public const double MarchSeconds = 10;
        public const double GatherSeconds = 30;

        /// <summary>
        /// The dictionary's item that calls a march back (the client's Constants.MarchReturnItemId).
        /// </summary>
        public const int ReturnItem = 92;

        // MarchDirection values: out, gathering, back, staying as reinforcement.
        public const int Out = 1;
        public const int Back = 4;
        public const int Gathering = 3;
        public const int Staying = 26;

        // MarchType values.
        public const int Attack = 1;
        public const int Spy = 2;
        public const int Reinforce = 3;
        public const int Support = 4;

        public static void Register(Server s)
        {
            s.Completions[Kind] = (u, job, events) => Arrive(s, Find(s, job.Key), events);
            s.StateWriters.Add((u, now, events) =>
            {
                foreach (var m in All(s, m => m.Owner == u))
                {
                    events.Add(Queue("mrq.add", m));
                    if (m.Direction == Staying)
                        events.Add(Reinforcement("rnf.add", "rnf", "rkk", m, m.Target));
                }
                foreach (var m in All(s, m => m.Target == u && m.Direction == Staying))
                    events.Add(Reinforcement("def.add", "def", "dkk", m, m.Owner));
                var watched = All(s, m => m.Target == u && m.Watched);
                if (watched.Count > 0)
                    events.Add(Enemy("min.add", watched));
            });
            s.On("act.mra", Send);
            s.On("act.msa", SendSupport);
            s.On("act.mrc", Cancel);
            s.On("act.mrr", c => Return(c, c.Int("mkk"), true));
            s.On("act.dfr", c => Return(c, c.Int("dkk"), false));
            s.On("act.rnr", c => Return(c, c.Int("rkk"), true));
            s.On("act.mrs", SpeedUp);
        }

        public static March Find(Server s, int key)
        {
            lock (s.World.Lock)
            {
                March m;
                return s.World.Marches.TryGetValue(key, out m) ? m : null;
            }
        }

        public static List<March> All(Server s, Predicate<March> match)
        {
            lock (s.World.Lock)
                return new List<March>(s.World.Marches.Values).FindAll(match);
        }

        /// <summary>
        /// Units as a march carries them: count, total and survivors.
        /// </summary>
        public static JsonArray UnitList(Dictionary<int, int> units)
        {
            var list = new JsonArray();
            foreach (var p in units)
                list.Add(new JsonObject { ["uid"] = p.Key, ["c"] = p.Value, ["tt"] = p.Value, ["sv"] = p.Value });
            return list;
        }

        /// <summary>
        /// One entry of "mrq": its target under "usr" (the user there, or only its location).
        /// </summary>
        public static JsonObject Entry(March m, DateTime now)
        {
            var target = m.Server.World.At(m.Server, m.X, m.Y, m.Kid);
            var usr = m.Target != null ? World.UserJson(m.Target) : new JsonObject { ["lcn"] = target };
            var rss = new JsonArray();
            foreach (var p in m.Resources)
                rss.Add(new JsonObject { ["rid"] = p.Key, ["v"] = p.Value });
            var o = new JsonObject
            {
                ["mkk"] = m.Key, ["mid"] = m.Type, ["did"] = m.Direction, ["h"] = m.Hero, ["unt"] = UnitList(m.Units),
                ["usr"] = usr, ["rss"] = rss, ["t"] = 0, ["s"] = 0
            };
            if (m.AssaultId != null)
                o["asid"] = m.AssaultId;
            if (m.Leg != null)
            {
                o["t"] = Math.Max(0, (m.Leg.End - now).TotalSeconds);
                o["s"] = (m.Leg.End - m.Leg.Start).TotalSeconds;
            }
            return o;
        }

        public static JsonObject Queue(string e, March m)
        {
            return UserState.Event(e, "mrq", Entry(m, DateTime.UtcNow));
        }

        private static JsonObject Reinforcement(string e, string listKey, string keyName, March m, UserState other)
        {
            var o = new JsonObject
            {
                [keyName] = m.Key, ["rid"] = m.Key.ToString(), ["usr"] = World.UserJson(other), ["unt"] = UnitList(m.Units), ["h"] = m.Hero
            };
            var ev = UserState.Event(e, listKey, o);
            ev["dfl"] = new JsonObject();
            return ev;
        }

        /// <summary>
        /// The watch tower's view of marches coming at the user ("min").
        /// </summary>
        private static JsonObject Enemy(string e, List<March> marches)
        {
            var list = new JsonArray();
            foreach (var m in marches)
                list.Add(EnemyEntry(m));
            return new JsonObject { ["e"] = e, ["min"] = list };
        }

        private static JsonObject EnemyEntry(March m)
        {
            var now = DateTime.UtcNow;
            return new JsonObject
            {
                ["mid"] = m.Key.ToString(), ["kid"] = m.Kid, ["xf"] = m.Owner.X, ["yf"] = m.Owner.Y, ["xt"] = m.X, ["yt"] = m.Y,
                ["lif"] = 3, ["lit"] = 3, ["tid"] = m.Type, ["did"] = m.Direction, ["usr"] = World.UserJson(m.Owner),
                ["t"] = m.Leg != null ? Math.Max(0, (m.Leg.End - now).TotalSeconds) : 0,
                ["s"] = m.Leg != null ? (m.Leg.End - m.Leg.Start).TotalSeconds : 0
            };
        }

        private static void Push(Server s, UserState user, JsonObject e)
        {
            s.Push(user.Id, new List<JsonObject> { e });
        }

        /// <summary>
        /// Starts the march's next leg of the given seconds in the given direction.
        /// </summary>
        private static void StartLeg(March m, int direction, double seconds)
        {
            var now = DateTime.UtcNow;
            m.Direction = direction;
            if (m.Leg != null)
                m.Owner.Jobs.Remove(m.Leg);
            m.Leg = new Job { Kind = Kind, Key = m.Key, Start = now, End = now.AddSeconds(Math.Max(1, seconds)) };
            m.Owner.Jobs.Add(m.Leg);
        }

        /// <summary>
        /// Takes the units off the city (UserWarning.UnitNotEnough, 1014, when there are fewer or none).
        /// </summary>
        public static bool TakeUnits(Context c, Dictionary<int, int> units)
        {
            if (units.Count == 0)
            {
                c.Error(1014);
                return false;
            }
            foreach (var p in units)
            {
                int have;
                c.User.Units.TryGetValue(p.Key, out have);
                if (p.Value <= 0 || have < p.Value)
                {
                    c.Error(1014);
                    return false;
                }
            }
            foreach (var p in units)
                SetUnits(c.User, p.Key, c.User.Units[p.Key] - p.Value, c.Events);
            return true;
        }

        private static void SetUnits(UserState u, int id, int count, List<JsonObject> events)
        {
            if (count > 0)
            {
                u.Units[id] = count;
                events.Add(UserState.Event("unt.upd", "unt", UserState.UnitJson(id, count)));
            }
            else
            {
                u.Units.Remove(id);
                events.Add(UserState.Event("unt.del", "unt", UserState.UnitJson(id, 0)));
            }
        }

        public static Dictionary<int, int> ReadUnits(Context c)
        {
            var units = new Dictionary<int, int>();
            var list = c.Array("unt");
            if (list == null)
                return units;
            foreach (var node in list)
            {
                int id = Context.ToInt(node["uid"]);
                int have;
                units.TryGetValue(id, out have);
                units[id] = have + Context.ToInt(node["c"]);
            }
            return units;
        }

        /// <summary>
        /// A new march of the user from its city to x, y; added to the world and told in "mrq.add".
        /// </summary>
        public static March Start(Context c, int type, int x, int y, Dictionary<int, int> units, bool hero,
            string assaultId = null, int direction = Out, double seconds = MarchSeconds, Dictionary<int, int> resources = null)
        {
            var m = new March
            {
                Server = c.Server, Owner = c.User, Type = type, X = x, Y = y, Kid = c.User.KingdomId, Units = units, Hero = hero,
                Target = World.CityOwner(c.Server, x, y, c.User.KingdomId), AssaultId = assaultId,
                Resources = resources ?? new Dictionary<int, int>()
            };
            lock (c.Server.World.Lock)
            {
                m.Key = c.Server.World.NextMarchKey++;
                c.Server.World.Marches[m.Key] = m;
            }
            StartLeg(m, direction, seconds);
            c.Events.Add(Queue("mrq.add", m));
            if (m.Target != null && (type == Attack || type == Spy))
            {
                m.Watched = true;
                Push(c.Server, m.Target, Enemy("min.add", new List<March> { m }));
            }
            return m;
        }

        /// <summary>
        /// "cid", "mid" (MarchType), "x", "y", "h", "unt". An own city is UserWarning.MarchDirection (1013), a
        /// reinforcement of no city LocationNotCity (1015).
        /// </summary>
        private static void Send(Context c)
        {
            int type = c.Int("mid"), x = c.Int("x"), y = c.Int("y");
            var target = World.CityOwner(c.Server, x, y, c.User.KingdomId);
            if (target == c.User || (type == Reinforce && target == null))
            {
                c.Error(target == null ? 1015 : 1013);
                return;
            }
            var units = ReadUnits(c);
            if (!TakeUnits(c, units))
                return;
            Start(c, type, x, y, units, c.Flag("h"));
        }

        /// <summary>
        /// "cid", "x", "y", "rss" ([ { "rid", "v" } ]) to another user's city; too few resources is
        /// UserWarning.ResourceNotEnough (1006).
        /// </summary>
        private static void SendSupport(Context c)
        {
            int x = c.Int("x"), y = c.Int("y");
            var target = World.CityOwner(c.Server, x, y, c.User.KingdomId);
            if (target == null || target == c.User)
            {
                c.Error(target == null ? 1015 : 1013);
                return;
            }
            var cost = new Dictionary<int, int>();
            var list = c.Array("rss");
            if (list != null)
            {
                foreach (var node in list)
                {
                    if (Context.ToInt(node["v"]) > 0)
                        cost[Context.ToInt(node["rid"])] = Context.ToInt(node["v"]);
                }
            }
            if (cost.Count == 0 || !c.User.CanPay(cost))
            {
                c.Error(1006);
                return;
            }
            c.User.Pay(cost, c.Events);
            Start(c, Support, x, y, new Dictionary<int, int>(), false, resources: cost);
        }

        /// <summary>
        /// Finishes the current leg: arrival, end of gathering, or home again.
        /// </summary>
        private static void Arrive(Server s, March m, List<JsonObject> events)
        {
            if (m == null)
                return;
            m.Leg = null;
            if (m.Watched)
            {
                m.Watched = false;
                Push(s, m.Target, EnemyEntry(m).Also(o => o["e"] = "min.del"));
            }
            if (m.Direction == Back)
            {
                Home(s, m, events);
                return;
            }
            if (m.Direction == Gathering)
            {
                var location = s.World.Occupy(m.X, m.Y, m.Kid, null, 0);
                int resource = ResourceOf(Context.ToInt(location["lid"]));
                if (resource > 0)
                    m.Resources[resource] = 100 * Context.ToInt(location["lv"]);
                events.Add(new JsonObject { ["e"] = "lcn.upd", ["cs"] = new JsonArray(location) });
                GoBack(m, MarchSeconds, events);
                return;
            }
            if (m.AssaultId != null)
            {
                AssaultHandlers.Arrived(s, m, events);
                return;
            }
            var at = s.World.At(s, m.X, m.Y, m.Kid);
            int lid = Context.ToInt(at["lid"]);
            if (m.Type == Reinforce && m.Target != null)
            {
                m.Direction = Staying;
                events.Add(Queue("mrq.upd", m));
                events.Add(Reinforcement("rnf.add", "rnf", "rkk", m, m.Target));
                Push(s, m.Target, Reinforcement("def.add", "def", "dkk", m, m.Owner));
                return;
            }
            if (m.Type == Support && m.Target != null)
            {
                var target = m.Target;
                lock (target.Lock)
                {
                    target.Pay(m.Resources, new List<JsonObject>(), -1);
                    Push(s, target, target.ResourcesEvent(DateTime.UtcNow));
                }
                m.Resources = new Dictionary<int, int>();
                GoBack(m, MarchSeconds, events);
                return;
            }
            if (m.Type == Attack && ResourceOf(lid) > 0 && at["usr"] == null)
            {
                var location = s.World.Occupy(m.X, m.Y, m.Kid, m.Owner, m.Key);
                StartLeg(m, Gathering, GatherSeconds);
                events.Add(Queue("mrq.upd", m));
                events.Add(new JsonObject { ["e"] = "lcn.upd", ["cs"] = new JsonArray(location) });
                return;
            }
            // LocationType.WorldWonder: those who watch it see its new holder.
            if (m.Type == Attack && lid == 10 && AllianceHandlers.TakeWonder(s, m.Owner))
                KingdomHandlers.Notify(s, s.World.At(s, m.X, m.Y, m.Kid));
            GoBack(m, MarchSeconds, events);
        }

        private static JsonObject Also(this JsonObject o, Action<JsonObject> change)
        {
            change(o);
            return o;
        }

        /// <summary>
        /// ResourceType of a resource location type (wood 4 → 1, stone 5 → 2, metal 6 → 3, food 7 → 4); 0 for others.
        /// </summary>
        private static int ResourceOf(int locationType)
        {
            return locationType >= 4 && locationType <= 7 ? locationType - 3 : 0;
        }

        /// <summary>
        /// Turns the march back home now.
        /// </summary>
        public static void Recall(March m, List<JsonObject> events)
        {
            GoBack(m, 1, events);
        }

        private static void GoBack(March m, double seconds, List<JsonObject> events)
        {
            StartLeg(m, Back, seconds);
            events.Add(Queue("mrq.upd", m));
        }

        /// <summary>
        /// Units and carried resources back in the city, the march gone.
        /// </summary>
        private static void Home(Server s, March m, List<JsonObject> events)
        {
            lock (s.World.Lock)
                s.World.Marches.Remove(m.Key);
            foreach (var p in m.Units)
            {
                int have;
                m.Owner.Units.TryGetValue(p.Key, out have);
                SetUnits(m.Owner, p.Key, have + p.Value, events);
            }
            if (m.Resources.Count > 0)
                m.Owner.Pay(m.Resources, events, -1);
            events.Add(Queue("mrq.del", m));
        }

        private static March Own(Context c, int key)
        {
            var m = Find(c.Server, key);
            if (m == null || m.Owner != c.User)
            {
                c.Error(1016);
                return null;
            }
            return m;
        }

        /// <summary>
        /// "mkk" of a march on its way out turns back, taking as long as it was out ("m": paid in money).
        /// Any other march is UserWarning.MarchDirection (1013).
        /// </summary>
        private static void Cancel(Context c)
        {
            var m = Own(c, c.Int("mkk"));
            if (m == null)
                return;
            if (m.Direction != Out)
            {
                c.Error(1013);
                return;
            }
            if (c.Flag("m") && !UserHandlers.PayMoney(c, ItemHandlers.Price(ReturnItem)))
                return;
            if (m.Watched)
            {
                m.Watched = false;
                Push(c.Server, m.Target, EnemyEntry(m).Also(o => o["e"] = "min.del"));
            }
            GoBack(m, (DateTime.UtcNow - m.Leg.Start).TotalSeconds, c.Events);
        }

        /// <summary>
        /// A gathering or staying march goes home: by its owner ("mkk"/"rkk") or by the user it reinforces
        /// ("dkk"). Anything else is UserWarning.MarchQueueKey (1016) or MarchDirection (1013).
        /// </summary>
        private static void Return(Context c, int key, bool byOwner)
        {
            var m = Find(c.Server, key);
            if (m == null || (byOwner ? m.Owner : m.Target) != c.User)
            {
                c.Error(1016);
                return;
            }
            if (m.Direction != Gathering && m.Direction != Staying)
            {
                c.Error(1013);
                return;
            }
            var ownerEvents = byOwner ? c.Events : new List<JsonObject>();
            if (m.Direction == Gathering)
            {
                var location = c.Server.World.Occupy(m.X, m.Y, m.Kid, null, 0);
                ownerEvents.Add(new JsonObject { ["e"] = "lcn.upd", ["cs"] = new JsonArray(location) });
            }
            else
            {
                var def = Reinforcement("def.del", "def", "dkk", m, m.Owner);
                var rnf = Reinforcement("rnf.del", "rnf", "rkk", m, m.Target);
                ownerEvents.Add(rnf);
                if (byOwner)
                    Push(c.Server, m.Target, def);
                else
                    c.Events.Add(def);
            }
            lock (byOwner ? c.User.Lock : m.Owner.Lock)
                GoBack(m, MarchSeconds, ownerEvents);
            if (!byOwner)
                c.Server.Push(m.Owner.Id, ownerEvents);
        }

        /// <summary>
        /// The speed-up item "iid" (bought for its price when "m" is set) takes its time off the current leg of
        /// "mkk", which ends when nothing is left; answered as "act.mrs" with the march.
        /// </summary>
        private static void SpeedUp(Context c)
        {
            var m = Own(c, c.Int("mkk"));
            if (m == null)
                return;
            if (m.Leg == null)
            {
                c.Error(1013);
                return;
            }
            if (!ItemHandlers.Pay(c, c.Int("iid")))
                return;
            if (!ItemHandlers.SpeedUp(c, m.Leg))
                c.Events.Add(Queue("mrq.upd", m));
            c.Events.Add(Queue("act.mrs", m));
        }
    }
}
