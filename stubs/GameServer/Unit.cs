// Plain stand-in for the game's server: the city's units, the training queue (utq) and the hidden units
// (wll) (client's UnitPlugin). Units are { "uid": UnitId, "c": count }, queue entries add "qkk" (the queue key
// that the commands send as "tkk"), "t", "s". The units in the city eat food: rss.upd follows each change.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal static class UnitHandlers
    {
        private const string Train = "train";

        /// <summary>
        /// BuildingType of the manor.
        /// </summary>
        private const int Manor = 15;

        public static void Register(Server s)
        {
            s.StateWriters.Add((u, now, events) =>
            {
                events.Add(UserState.Event("unt.upd", "unt", List(u.Units)));
                if (u.HiddenUnits.Count > 0)
                    events.Add(UserState.Event("wll.upd", "unt", List(u.HiddenUnits)));
                foreach (var job in u.Jobs)
                {
                    if (job.Kind == Train)
                        events.Add(UserState.Event("utq.add", "utq", job.ToJson(now)));
                }
            });
            s.Completions[Train] = CompleteTrain;
            s.On("act.uta", Buy);
            s.On("act.uts", SpeedUp);
            s.On("act.utd", DeleteQueue);
            s.On("act.und", Remove);
            s.On("act.wla", c => Move(c, c.User.Units, c.User.HiddenUnits, "unt", "wll"));
            s.On("act.wld", Unhide);
        }

        private static JsonObject[] List(Dictionary<int, int> units)
        {
            var list = new List<JsonObject>();
            foreach (var p in units)
                list.Add(UserState.UnitJson(p.Key, p.Value));
            return list.ToArray();
        }

        /// <summary>
        /// "c" units of "uid", each at the unit's price in the dictionary: at once for money ("oid" 2), else
        /// paid in resources and trained in a queue entry that ends after the unit's time per unit.
        /// </summary>
        private static void Buy(Context c)
        {
            int id = c.Int("uid");
            int count = System.Math.Max(1, c.Int("c"));
            var unit = GameDictionary.Find("units", "unitId", id);
            if (c.Int("oid") == 2)
            {
                if (!UserHandlers.PayMoney(c, Prices.Money(Prices.Obtain(unit, 2)) * count))
                    return;
                Add(c.User, id, count, c.Events);
                return;
            }
            var cost = Prices.Resources(Prices.Obtain(unit, 1), count);
            if (!c.User.CanPay(cost))
            {
                c.Error(1006);
                return;
            }
            c.User.Pay(cost, c.Events);
            // The manor's training speed-up (its level's "trainRate", in percent) shortens the time, as the
            // barracks' training block shows it.
            var job = c.User.AddJob(Train, Prices.Time(Prices.Obtain(unit, 1)) * count / (1 + c.User.Sum(Manor, "trainRate") / 100), cost);
            job.Fields = new JsonObject { ["qkk"] = job.Key, ["uid"] = id, ["c"] = count };
            c.Events.Add(UserState.Event("utq.add", "utq", job.ToJson(job.Start)));
        }

        private static void Add(UserState u, int id, int count, List<JsonObject> events)
        {
            int have;
            u.Units.TryGetValue(id, out have);
            u.Units[id] = have + count;
            events.Add(UserState.Event("unt.upd", "unt", UserState.UnitJson(id, have + count)));
            events.Add(u.ResourcesEvent(System.DateTime.UtcNow));
        }

        private static void CompleteTrain(UserState u, Job job, List<JsonObject> events)
        {
            Add(u, job.Int("uid"), job.Int("c"), events);
            events.Add(UserState.Event("utq.del", "utq", (JsonObject)job.Fields.DeepClone()));
        }

        private static void SpeedUp(Context c)
        {
            var job = c.User.FindJob(Train, c.Int("tkk"));
            if (job == null)
                return;
            if (!ItemHandlers.Pay(c, c.Int("iid")))
                return;
            if (!ItemHandlers.SpeedUp(c, job))
                c.Events.Add(UserState.Event("utq.upd", "utq", job.ToJson(System.DateTime.UtcNow)));
            c.Events.Add(UserState.Event(c.Command, "utq", job.ToJson(System.DateTime.UtcNow)));
        }

        private static void DeleteQueue(Context c)
        {
            var job = c.User.FindJob(Train, c.Int("tkk"));
            if (job == null)
                return;
            c.User.Jobs.Remove(job);
            c.User.Pay(job.Paid, c.Events, -1);
            c.Events.Add(UserState.Event("utq.del", "utq", (JsonObject)job.Fields.DeepClone()));
        }

        /// <summary>
        /// Dismisses "c" units of "uid" (CityError.UnitNotEnough, 232, when there are fewer).
        /// </summary>
        private static void Remove(Context c)
        {
            int id = c.Int("uid");
            int have;
            c.User.Units.TryGetValue(id, out have);
            if (have < c.Int("c"))
            {
                c.Error(232);
                return;
            }
            Set(c, c.User.Units, id, have - c.Int("c"), "unt");
            c.Events.Add(c.User.ResourcesEvent(System.DateTime.UtcNow));
        }

        /// <summary>
        /// act.wld with "unt": the hidden units back to the city. KingdomPlugin's kingdom list has the same
        /// name (Kingdom.cs tells the two apart).
        /// </summary>
        public static void Unhide(Context c)
        {
            Move(c, c.User.HiddenUnits, c.User.Units, "wll", "unt");
        }

        /// <summary>
        /// Moves the units listed in "unt" between the city and the hideout.
        /// </summary>
        private static void Move(Context c, Dictionary<int, int> from, Dictionary<int, int> to, string fromEvent, string toEvent)
        {
            var list = c.Array("unt");
            if (list == null)
                return;
            foreach (var node in list)
            {
                int id = Context.ToInt(node["uid"]);
                int count = Context.ToInt(node["c"]);
                int have, there;
                from.TryGetValue(id, out have);
                to.TryGetValue(id, out there);
                count = System.Math.Min(count, have);
                Set(c, from, id, have - count, fromEvent);
                Set(c, to, id, there + count, toEvent);
            }
            c.Events.Add(c.User.ResourcesEvent(System.DateTime.UtcNow));
        }

        /// <summary>
        /// Sets a count and adds "unt.upd"/"wll.upd", or "…del" when none are left.
        /// </summary>
        private static void Set(Context c, Dictionary<int, int> units, int id, int count, string eventPrefix)
        {
            if (count > 0)
            {
                units[id] = count;
                c.Events.Add(UserState.Event(eventPrefix + ".upd", "unt", UserState.UnitJson(id, count)));
            }
            else
            {
                units.Remove(id);
                c.Events.Add(UserState.Event(eventPrefix + ".del", "unt", UserState.UnitJson(id, 0)));
            }
        }
    }
}
