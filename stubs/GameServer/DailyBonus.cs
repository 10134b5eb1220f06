// Plain stand-in for the game's server: the daily bonus chest (client's GamePlugin "dlb", act.gda). A bonus
// { "dkk", "cid" (CityType), "aid" (the dictionary's award), "t" (seconds until it may be taken) } is
// offered at once; taking it gives the award and offers the next one a day later.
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
        /// The dictionary's award 1: item 24 and 5 money.
        /// </summary>
        private const int AwardId = 1;
        private const int AwardItem = 24;
        private const int AwardMoney = 5;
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
            int have;
            c.User.Items.TryGetValue(AwardItem, out have);
            c.User.Items[AwardItem] = have + 1;
            c.Send(have == 0 ? "itm.add" : "itm.upd")["itm"] = new JsonArray(new JsonObject { ["iid"] = AwardItem, ["c"] = have + 1 });
            c.User.Money += AwardMoney;
            c.Events.Add(c.User.MoneyEvent());
            c.Send("dlb.del")["dlb"] = new JsonArray(new JsonObject { ["dkk"] = st.Key });
            st.Key = c.User.NextKey();
            st.Ready = now.AddSeconds(Seconds);
            c.Events.Add(Offer(st, now));
        }
    }
}
