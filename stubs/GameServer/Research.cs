// Plain stand-in for the game's server: research levels (rsc) and the research queue (rsq) (client's
// ResearchPlugin). Entries are { "rid": ResearchType, "l": level }, queue entries add "ekk", "t", "s". The
// second researcher item (ItemType.FreeResearcher) gives the boost ExploreQuantityIncrease (bst), which
// lets two researches run at once.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal static class ResearchHandlers
    {
        private const string Research = "research";

        /// <summary>
        /// Item id of the dictionary's second researcher and BoostType.ExploreQuantityIncrease.
        /// </summary>
        private const int ResearcherItem = 51;
        private const int ResearcherBoost = 36;
        private const int ResearcherSeconds = 86400;

        /// <summary>
        /// When each user's second researcher ends.
        /// </summary>
        private static readonly ConditionalWeakTable<UserState, object> Researchers = new ConditionalWeakTable<UserState, object>();

        public static void Register(Server s)
        {
            s.StateWriters.Add((u, now, events) =>
            {
                var list = new List<JsonObject>();
                foreach (var p in u.Research)
                    list.Add(new JsonObject { ["rid"] = p.Key, ["l"] = p.Value });
                if (list.Count > 0)
                    events.Add(new JsonObject { ["e"] = "rsc.add", ["rsc"] = new JsonArray(list.ToArray()) });
                foreach (var job in u.Jobs)
                {
                    if (job.Kind == Research)
                        events.Add(new JsonObject { ["e"] = "rsq.add", ["rsq"] = new JsonArray(job.ToJson(now)) });
                }
                object end;
                if (Researchers.TryGetValue(u, out end) && (DateTime)end > now)
                    events.Add(Boost((DateTime)end, now));
            });
            s.Completions[Research] = CompleteResearch;
            s.On("act.rsa", Learn);
            s.On("act.rsu", Learn);
            s.On("act.rss", SpeedUp);
            s.On("act.rsc", Cancel);
            s.On("act.rsm", Complete);
        }

        private static JsonObject Boost(DateTime end, DateTime now)
        {
            var bst = new JsonObject { ["bid"] = ResearcherBoost, ["v"] = 1, ["iid"] = ResearcherItem, ["t"] = (end - now).TotalSeconds, ["s"] = ResearcherSeconds };
            return new JsonObject { ["e"] = "bst.add", ["bst"] = new JsonArray(bst) };
        }

        /// <summary>
        /// Called after an item is used: the second researcher item starts the boost.
        /// </summary>
        public static void ItemUsed(Context c, int itemId)
        {
            if (itemId != ResearcherItem)
                return;
            var now = DateTime.UtcNow;
            Researchers.AddOrUpdate(c.User, now.AddSeconds(ResearcherSeconds));
            c.Events.Add(Boost(now.AddSeconds(ResearcherSeconds), now));
        }

        /// <summary>
        /// The next level of "rid" at that level's price in the dictionary: at once for money ("oid" 2), else
        /// paid in resources and queued for its time; one research at a time, two with the second researcher
        /// (UserWarning.ExploreQueueEmpty, 1003).
        /// </summary>
        private static void Learn(Context c)
        {
            object end;
            int researchers = Researchers.TryGetValue(c.User, out end) && (DateTime)end > DateTime.UtcNow ? 2 : 1;
            if (c.User.CountJobs(Research) >= researchers)
            {
                c.Error(1003);
                return;
            }
            int id = c.Int("rid");
            int level;
            c.User.Research.TryGetValue(id, out level);
            level++;
            var row = Prices.Level(GameDictionary.Find("researches", "researchType", id), level);
            if (c.Int("oid") == 2)
            {
                if (!UserHandlers.PayMoney(c, Prices.Money(Prices.Obtain(row, 2))))
                    return;
                c.User.Research[id] = level;
                c.Events.Add(Levels(id, level));
                return;
            }
            var cost = Prices.Resources(Prices.Obtain(row, 1));
            if (!c.User.CanPay(cost))
            {
                c.Error(1006);
                return;
            }
            c.User.Pay(cost, c.Events);
            var job = c.User.AddJob(Research, Prices.Time(Prices.Obtain(row, 1)), cost);
            job.Fields = new JsonObject { ["ekk"] = job.Key, ["rid"] = id, ["l"] = level };
            c.Events.Add(new JsonObject { ["e"] = "rsq.add", ["rsq"] = new JsonArray(job.ToJson(job.Start)) });
        }

        private static JsonObject Levels(int id, int level)
        {
            return new JsonObject { ["e"] = level == 1 ? "rsc.add" : "rsc.upd", ["rsc"] = new JsonArray(new JsonObject { ["rid"] = id, ["l"] = level }) };
        }

        private static void CompleteResearch(UserState u, Job job, List<JsonObject> events)
        {
            u.Research[job.Int("rid")] = job.Int("l");
            events.Add(Levels(job.Int("rid"), job.Int("l")));
            events.Add(new JsonObject { ["e"] = "rsq.del", ["rsq"] = new JsonArray(job.Fields.DeepClone()) });
        }

        private static void SpeedUp(Context c)
        {
            var job = c.User.FindJob(Research, c.Int("ekk"));
            if (job == null)
                return;
            if (!ItemHandlers.Pay(c, c.Int("iid")))
                return;
            if (!ItemHandlers.SpeedUp(c, job))
                c.Events.Add(new JsonObject { ["e"] = "rsq.upd", ["rsq"] = new JsonArray(job.ToJson(DateTime.UtcNow)) });
            c.Send(c.Command)["rsq"] = new JsonArray(job.ToJson(DateTime.UtcNow));
        }

        private static void Cancel(Context c)
        {
            var job = c.User.FindJob(Research, c.Int("ekk"));
            if (job == null)
                return;
            c.User.Jobs.Remove(job);
            c.User.Pay(job.Paid, c.Events, -1);
            c.Events.Add(new JsonObject { ["e"] = "rsq.del", ["rsq"] = new JsonArray(job.Fields.DeepClone()) });
        }

        private static void Complete(Context c)
        {
            var job = c.User.FindJob(Research, c.Int("ekk"));
            if (job != null)
                c.User.Complete(c.Server, job, c.Events);
        }
    }
}
