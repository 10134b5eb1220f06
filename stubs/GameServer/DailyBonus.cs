// Plain stand-in for the game's server: the daily bonus chest (client's GamePlugin "dlb", act.gda). A bonus
// { "dkk", "cid" (CityType), "aid" (the dictionary's award), "t" (seconds until it may be taken) } is
// offered at once; taking it gives the award and offers the next one a day later. Give pays the presents of
// a dictionary row (an award, a login award, a quest).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal static class DailyBonusHandlers
    {
        private const string Bonus = "dailyBonus";

        /// <summary>
        /// The dictionary's award offered ("awards").
        /// </summary>
        private const int AwardId = 1;
        private const int Seconds = 86400;

        private class State
        {
            public int Key;
            public DateTime Ready;
        }

        private static readonly ConditionalWeakTable<UserState, State> States = new ConditionalWeakTable<UserState, State>();

        private static State Of(UserState u)
        {
            return States.GetValue(u, x => new State { Key = x.NextKey(), Ready = DateTime.UtcNow });
        }

        private static JsonObject Offer(State st, DateTime now)
        {
            var dlb = new JsonObject { ["dkk"] = st.Key, ["cid"] = 1, ["aid"] = AwardId, ["t"] = Math.Max(0, (int)(st.Ready - now).TotalSeconds) };
            return new JsonObject { ["e"] = "dlb.add", ["dlb"] = new JsonArray(dlb) };
        }

        public static void Register(Server s)
        {
            s.StateWriters.Add((u, now, events) => events.Add(Offer(Of(u), now)));
            s.On("act.gda", Take);
        }

        /// <summary>
        /// Takes the bonus "dkk" once its time is up (UserError.DailyBonusNotFound, 131, for another key or
        /// too early).
        /// </summary>
        private static void Take(Context c)
        {
            var st = Of(c.User);
            var now = DateTime.UtcNow;
            if (c.Int("dkk") != st.Key || st.Ready > now.AddSeconds(1))
            {
                c.Error(131);
                return;
            }
            Give(c, GameDictionary.Find("awards", "_id", AwardId));
            c.Send("dlb.del")["dlb"] = new JsonArray(new JsonObject { ["dkk"] = st.Key });
            st.Key = c.User.NextKey();
            st.Ready = now.AddSeconds(Seconds);
            c.Events.Add(Offer(st, now));
        }

        /// <summary>
        /// Gives the "presents" of a dictionary row (none for null) by their PresentType: experience (1) to
        /// the hero, money (2), items (3) and resources (4).
        /// </summary>
        public static void Give(Context c, JsonObject row)
        {
            var presents = row != null ? row["presents"] as JsonArray : null;
            if (presents == null)
                return;
            var resources = new Dictionary<int, int>();
            foreach (var p in presents)
            {
                int type = Context.ToInt(p["presentType"]);
                if (type == 1)
                {
                    HeroHandlers.AddXp(c, Context.ToInt(p["xp"]));
                }
                else if (type == 2)
                {
                    c.User.Money += Context.ToInt(p["money"]);
                    c.Events.Add(c.User.MoneyEvent());
                }
                else if (type == 3)
                {
                    ItemHandlers.Give(c, Context.ToInt(p["itemId"]), Context.ToInt(p["count"]));
                }
                else if (type == 4)
                {
                    resources[Context.ToInt(p["resourceType"])] = Context.ToInt(p["value"]);
                }
            }
            if (resources.Count > 0)
                c.User.Pay(resources, c.Events, -1);
        }
    }
}
