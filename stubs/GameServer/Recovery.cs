// Plain stand-in for the game's server: the wounded units of the hospital (lzr) and their recovery queue
// (lrr) (client's RecoveryPlugin). Wounded are { "uid": UnitId, "c": count }; a queue entry is { "lkk",
// "unt": [wounded healed], "t", "s" }. Healed units go back to the city's units (unt). A city heals one group
// at a time, and its queue key is the city's id: the client looks the entry up by either.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal static class RecoveryHandlers
    {
        private const string Recover = "recover";

        /// <summary>
        /// Wounded a fresh user starts with: { unit id, count } (5 Warrior1).
        /// </summary>
        private static readonly int[][] StartWounded = { new[] { 1, 5 } };

        private static readonly ConditionalWeakTable<UserState, Dictionary<int, int>> Wounded = new ConditionalWeakTable<UserState, Dictionary<int, int>>();

        private static Dictionary<int, int> Of(UserState u)
        {
            return Wounded.GetValue(u, _ =>
            {
                var d = new Dictionary<int, int>();
                foreach (var w in StartWounded)
                    d[w[0]] = w[1];
                return d;
            });
        }

        public static void Register(Server s)
        {
            s.StateWriters.Add((u, now, events) =>
            {
                var list = new List<JsonObject>();
                foreach (var p in Of(u))
                    list.Add(UserState.UnitJson(p.Key, p.Value));
                if (list.Count > 0)
                    events.Add(UserState.Event("lzr.add", "unt", list.ToArray()));
                foreach (var job in u.Jobs)
                {
                    if (job.Kind == Recover)
                        events.Add(UserState.Event("lrr.add", "lrr", job.ToJson(now)));
                }
            });
            s.Completions[Recover] = CompleteRecover;
            s.On("act.lzr", Heal);
            s.On("act.lzs", SpeedUp);
            s.On("act.lzn", Cancel);
            s.On("act.lzd", Dismiss);
        }

        /// <summary>
        /// Sets a wounded count and adds lzr.upd, or lzr.del when none are left.
        /// </summary>
        private static void SetWounded(UserState u, int id, int count, List<JsonObject> events)
        {
            var wounded = Of(u);
            if (count > 0)
            {
                wounded[id] = count;
                events.Add(UserState.Event("lzr.upd", "unt", UserState.UnitJson(id, count)));
            }
            else
            {
                wounded.Remove(id);
                events.Add(UserState.Event("lzr.del", "unt", UserState.UnitJson(id, 0)));
            }
        }

        private static void AddUnits(UserState u, JsonArray units, List<JsonObject> events)
        {
            foreach (var node in units)
            {
                int id = Context.ToInt(node["uid"]);
                int have;
                u.Units.TryGetValue(id, out have);
                u.Units[id] = have + Context.ToInt(node["c"]);
                events.Add(UserState.Event("unt.upd", "unt", UserState.UnitJson(id, u.Units[id])));
            }
            events.Add(u.ResourcesEvent(DateTime.UtcNow));
        }

        /// <summary>
        /// Heals the wounded listed in "unt" (CityError.UnitNotEnough, 232, for more than there are), each at
        /// its unit's "lazaretCosts" in the dictionary: at once for money ("oid" 2; the hospital screen's sum of
        /// each unit's money price, none counting 0), else paid in resources (UserWarning.ResourceNotEnough,
        /// 1006) and healed in a queue entry. One recovery at a time (UserWarning.ConstructQueueEmpty, 1002).
        /// </summary>
        private static void Heal(Context c)
        {
            var list = c.Array("unt");
            var wounded = Of(c.User);
            var cost = new Dictionary<int, int>();
            int money = 0;
            double seconds = 0;
            foreach (var node in list)
            {
                int have;
                wounded.TryGetValue(Context.ToInt(node["uid"]), out have);
                if (have < Context.ToInt(node["c"]))
                {
                    c.Error(232);
                    return;
                }
                var unit = GameDictionary.Find("units", "unitId", Context.ToInt(node["uid"]));
                money += Prices.Money(Prices.Obtain(unit, 2, "lazaretCosts")) * Context.ToInt(node["c"]);
                Prices.Resources(Prices.Obtain(unit, 1, "lazaretCosts"), Context.ToInt(node["c"]), cost);
                seconds += Prices.Time(Prices.Obtain(unit, 1, "lazaretCosts")) * Context.ToInt(node["c"]);
            }
            if (c.User.CountJobs(Recover) > 0)
            {
                c.Error(1002);
                return;
            }
            if (c.Int("oid") == 2)
            {
                if (!UserHandlers.PayMoney(c, money))
                    return;
            }
            else
            {
                if (!c.User.CanPay(cost))
                {
                    c.Error(1006);
                    return;
                }
                c.User.Pay(cost, c.Events);
            }
            var units = new JsonArray();
            foreach (var node in list)
            {
                int id = Context.ToInt(node["uid"]);
                SetWounded(c.User, id, wounded[id] - Context.ToInt(node["c"]), c.Events);
                units.Add(UserState.UnitJson(id, Context.ToInt(node["c"])));
            }
            if (c.Int("oid") == 2)
            {
                AddUnits(c.User, units, c.Events);
                return;
            }
            var job = c.User.AddJob(Recover, seconds, cost);
            job.Fields = new JsonObject { ["lkk"] = UserState.CityId, ["unt"] = units };
            c.Events.Add(UserState.Event("lrr.add", "lrr", job.ToJson(job.Start)));
        }

        private static void CompleteRecover(UserState u, Job job, List<JsonObject> events)
        {
            AddUnits(u, (JsonArray)job.Fields["unt"], events);
            events.Add(UserState.Event("lrr.del", "lrr", job.ToJson(job.End)));
        }

        /// <summary>
        /// Takes the time of the item "iid" (bought for its money price when "m" is set) off the recovery; the
        /// echo carries the queue entry.
        /// </summary>
        private static void SpeedUp(Context c)
        {
            var job = c.User.Jobs.Find(j => j.Kind == Recover && j.Int("lkk") == c.Int("lkk"));
            if (job == null)
                return;
            if (!ItemHandlers.Pay(c, c.Int("iid")))
                return;
            if (!ItemHandlers.SpeedUp(c, job))
                c.Events.Add(UserState.Event("lrr.upd", "lrr", job.ToJson(DateTime.UtcNow)));
            c.Events.Add(UserState.Event(c.Command, "lrr", job.ToJson(DateTime.UtcNow)));
        }

        /// <summary>
        /// Ends the recovery: its units are wounded again; the price is not given back (the client's dialog
        /// warns so).
        /// </summary>
        private static void Cancel(Context c)
        {
            var job = c.User.Jobs.Find(j => j.Kind == Recover && j.Int("lkk") == c.Int("lkk"));
            if (job == null)
                return;
            c.User.Jobs.Remove(job);
            foreach (var node in (JsonArray)job.Fields["unt"])
            {
                int id = Context.ToInt(node["uid"]);
                int have;
                Of(c.User).TryGetValue(id, out have);
                SetWounded(c.User, id, have + Context.ToInt(node["c"]), c.Events);
            }
            c.Events.Add(UserState.Event("lrr.del", "lrr", job.ToJson(DateTime.UtcNow)));
        }

        /// <summary>
        /// Dismisses every wounded unit of "uid" (CityError.UnitNotEnough, 232, when there is none).
        /// </summary>
        private static void Dismiss(Context c)
        {
            int id = c.Int("uid");
            if (!Of(c.User).ContainsKey(id))
            {
                c.Error(232);
                return;
            }
            SetWounded(c.User, id, 0, c.Events);
        }
    }
}
