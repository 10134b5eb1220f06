// Plain stand-in for the game's server: assaults (client's AssaultPlugin). The creator's troops wait in
// their city for the chosen timer, other users join with theirs; when the timer ends every party marches
// on the target and turns back, as a march does. Joining is open to every other user (no alliances here).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal class Assault
    {
        public string Id;
        public UserState Creator;
        public UserState Target;
        public int TimerId;
        public int Status = 1;
        public int MaxMarches = Context.ToInt(GameDictionary.Find("commons", "_id", 13)?["value"]);
        public DateTime Created;
        public DateTime Ends;
        public readonly List<March> Parties = new List<March>();
        public readonly List<int> Removed = new List<int>();
    }

    internal static class AssaultHandlers
    {
        public const int MaxUnits = 1000;

        // MarchType and MarchDirection values.
        private const int CreatorType = 5;
        private const int JoinType = 6;
        private const int Waiting = 5;

        private static readonly Dictionary<Server, Dictionary<string, Assault>> All = new Dictionary<Server, Dictionary<string, Assault>>();

        public static void Register(Server s)
        {
            lock (All)
                All[s] = new Dictionary<string, Assault>();
            s.On("act.aad", Create);
            s.On("act.aal", List);
            s.On("act.aao", Open);
            s.On("act.aaj", Join);
            s.On("act.asc", Cancel);
            s.On("act.apc", RemoveMember);
            s.On("act.aex", Extend);
        }

        private static Dictionary<string, Assault> Of(Server s)
        {
            lock (All)
                return All[s];
        }

        private static long Unix(DateTime t)
        {
            return (long)(t - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        public static JsonObject Json(Assault a)
        {
            int units = 0;
            foreach (var m in a.Parties)
            {
                foreach (var n in m.Units.Values)
                    units += n;
            }
            var removed = new JsonArray();
            foreach (var id in a.Removed)
                removed.Add(new JsonObject { ["uid"] = id });
            return new JsonObject
            {
                ["asid"] = a.Id, ["mkk"] = a.Parties.Count > 0 ? a.Parties[0].Key : 0, ["crt"] = World.UserJson(a.Creator),
                ["dst"] = World.UserJson(a.Target), ["mu"] = MaxUnits, ["cu"] = units, ["mm"] = a.MaxMarches, ["cm"] = a.Parties.Count,
                ["tid"] = a.TimerId, ["sid"] = a.Status, ["ft"] = a.Ends.ToString("o"), ["ct"] = a.Created.ToString("o"),
                ["fts"] = Unix(a.Ends), ["cts"] = Unix(a.Created), ["cus"] = Unix(DateTime.UtcNow), ["rid"] = removed
            };
        }

        private static JsonObject Party(Assault a, March m)
        {
            var o = new JsonObject
            {
                ["mid"] = m.Key.ToString(), ["usr"] = World.UserJson(m.Owner), ["fts"] = Unix(a.Ends), ["cts"] = Unix(a.Created),
                ["cus"] = Unix(DateTime.UtcNow)
            };
            var units = new JsonArray();
            foreach (var p in m.Units)
                units.Add(new JsonObject { ["uid"] = p.Key, ["c"] = p.Value, ["tt"] = p.Value });
            o["unt"] = units;
            return o;
        }

        private static JsonObject Event(string e, Assault a)
        {
            var o = Json(a);
            o["e"] = e;
            o["aid"] = a.Id;
            return o;
        }

        /// <summary>
        /// Tells every party but the one handling the command (its events go in c.Events).
        /// </summary>
        private static void Tell(Context c, Assault a, JsonObject e)
        {
            c.Events.Add(e);
            foreach (var m in a.Parties)
            {
                if (m.Owner != c.User)
                    c.Server.Push(m.Owner.Id, new List<JsonObject> { (JsonObject)e.DeepClone() });
            }
        }

        private static Assault Find(Context c)
        {
            Assault a;
            lock (All)
                Of(c.Server).TryGetValue(c.Str("aid") ?? string.Empty, out a);
            if (a == null)
                c.Error(1016);
            return a;
        }

        /// <summary>
        /// "cid", "x", "y", "h", "unt", "tid" (assault timer): the target must be another user's city
        /// (UserWarning.LocationNotCity, 1015), one assault of one's own at a time (MarchMaxMarches, 1079).
        /// </summary>
        private static void Create(Context c)
        {
            int x = c.Int("x"), y = c.Int("y"), timer = c.Int("tid");
            var target = World.CityOwner(c.Server, x, y, c.User.KingdomId);
            if (target == null || target == c.User)
            {
                c.Error(1015);
                return;
            }
            lock (All)
            {
                foreach (var other in Of(c.Server).Values)
                {
                    if (other.Creator == c.User)
                    {
                        c.Error(1079);
                        return;
                    }
                }
            }
            var units = MarchHandlers.ReadUnits(c);
            if (!MarchHandlers.TakeUnits(c, units))
                return;
            var now = DateTime.UtcNow;
            var a = new Assault
            {
                Id = Guid.NewGuid().ToString(), Creator = c.User, Target = target, TimerId = timer, Created = now,
                Ends = now.AddSeconds(Context.ToInt(GameDictionary.Find("assaultTimers", "_id", timer)?["time"]))
            };
            AddParty(c, a, CreatorType, units);
            lock (All)
                Of(c.Server)[a.Id] = a;
            c.Send("ass.add")["ass"] = new JsonArray(Json(a));
        }

        /// <summary>
        /// A waiting march of the user in the assault, until the assault's end.
        /// </summary>
        private static void AddParty(Context c, Assault a, int type, Dictionary<int, int> units)
        {
            var m = MarchHandlers.Start(c, type, a.Target.X, a.Target.Y, units, c.Flag("h"), a.Id, Waiting, (a.Ends - DateTime.UtcNow).TotalSeconds);
            a.Parties.Add(m);
        }

        /// <summary>
        /// "ass.add" with the assaults still gathering.
        /// </summary>
        private static void List(Context c)
        {
            var list = new JsonArray();
            lock (All)
            {
                foreach (var a in Of(c.Server).Values)
                {
                    if (a.Status == 1)
                        list.Add(Json(a));
                }
            }
            c.Send("ass.add")["ass"] = list;
        }

        /// <summary>
        /// "ass.pas" with the parties of assault "aid".
        /// </summary>
        private static void Open(Context c)
        {
            var a = Find(c);
            if (a == null)
                return;
            var list = new JsonArray();
            foreach (var m in a.Parties)
                list.Add(Party(a, m));
            var o = c.Send("ass.pas");
            o["aid"] = a.Id;
            o["pas"] = list;
        }

        /// <summary>
        /// "aid", "cid", "h", "unt": a user not yet in it, while it gathers and has a free place
        /// (UserWarning.MarchMaxMarches, 1079), never the attacked user (MarchDirection, 1013).
        /// </summary>
        private static void Join(Context c)
        {
            var a = Find(c);
            if (a == null)
                return;
            if (a.Target == c.User || a.Parties.Exists(m => m.Owner == c.User) || a.Status != 1)
            {
                c.Error(1013);
                return;
            }
            if (a.Parties.Count >= a.MaxMarches)
            {
                c.Error(1079);
                return;
            }
            var units = MarchHandlers.ReadUnits(c);
            if (!MarchHandlers.TakeUnits(c, units))
                return;
            AddParty(c, a, JoinType, units);
            var pas = new JsonObject { ["e"] = "ass.pas", ["aid"] = a.Id, ["pas"] = new JsonArray(Party(a, a.Parties[a.Parties.Count - 1])) };
            Tell(c, a, pas);
            Tell(c, a, Event("ass.upd", a));
        }

        /// <summary>
        /// The creator ends the assault ("cid", "aid"): every party goes home.
        /// </summary>
        private static void Cancel(Context c)
        {
            var a = Find(c);
            if (a == null)
                return;
            if (a.Creator != c.User)
            {
                c.Error(1013);
                return;
            }
            lock (All)
                Of(c.Server).Remove(a.Id);
            Tell(c, a, new JsonObject { ["e"] = "ass.del", ["aid"] = a.Id });
            foreach (var m in a.Parties.ToArray())
                SendHome(c, m);
            a.Parties.Clear();
        }

        /// <summary>
        /// The creator sends a member ("uid") home.
        /// </summary>
        private static void RemoveMember(Context c)
        {
            var a = Find(c);
            if (a == null)
                return;
            var m = a.Parties.Find(p => p.Owner.Id == c.Int("uid"));
            if (a.Creator != c.User || m == null || m.Owner == c.User)
            {
                c.Error(1013);
                return;
            }
            a.Parties.Remove(m);
            a.Removed.Add(m.Owner.Id);
            SendHome(c, m);
            c.Server.Push(m.Owner.Id, new List<JsonObject> { new JsonObject { ["e"] = "ass.del", ["aid"] = a.Id } });
            Tell(c, a, Event("ass.upd", a));
        }

        /// <summary>
        /// One more place in the assault, for money ("m") or an assault slot item (53).
        /// </summary>
        private static void Extend(Context c)
        {
            var a = Find(c);
            if (a == null)
                return;
            if (!ItemHandlers.Pay(c, 53))
                return;
            a.MaxMarches++;
            Tell(c, a, Event("ass.upd", a));
        }

        /// <summary>
        /// A party's waiting march goes back at once (its owner is told by push when not the one asking).
        /// </summary>
        private static void SendHome(Context c, March m)
        {
            var events = m.Owner == c.User ? c.Events : new List<JsonObject>();
            lock (m.Owner.Lock)
                MarchHandlers.Recall(m, events);
            if (m.Owner != c.User)
                c.Server.Push(m.Owner.Id, events);
        }

        /// <summary>
        /// The assault's timer is over for this party: it attacks and turns back; the assault ends.
        /// </summary>
        public static void Arrived(Server s, March m, List<JsonObject> events)
        {
            lock (All)
            {
                foreach (var a in Of(s).Values)
                {
                    if (a.Id == m.AssaultId)
                    {
                        a.Status = 2;
                        Of(s).Remove(a.Id);
                        break;
                    }
                }
            }
            m.AssaultId = null;
            MarchHandlers.Recall(m, events);
        }
    }
}
