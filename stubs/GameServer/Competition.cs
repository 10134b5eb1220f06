// Plain stand-in for the game's server: one running solo competition (client's CompetitionsPlugin: "evn"
// events, its rating and members) and the daily login bonus (GamePlugin "dlo"). The user is the only
// member of the rating; points are not counted by this stand-in.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal static class CompetitionHandlers
    {
        public const int CompetitionId = 1;
        public const int CompetitionSeconds = 86400;

        /// <summary>
        /// The day of the login award offered at login: its row of the dictionary's "loginAwards".
        /// </summary>
        public const int LoginBonusId = 0;

        private class State
        {
            public bool LoginBonusTaken;
        }

        private static readonly ConditionalWeakTable<UserState, State> States = new ConditionalWeakTable<UserState, State>();
        private static readonly DateTime Started = DateTime.UtcNow;

        public static void Register(Server s)
        {
            s.StateWriters.Add((u, now, events) =>
            {
                events.Add(new JsonObject { ["e"] = "evn.add", ["evn"] = new JsonArray(Competition(now)) });
                if (!States.GetValue(u, _ => new State()).LoginBonusTaken)
                    events.Add(new JsonObject { ["e"] = "dlo.add", ["bid"] = LoginBonusId });
            });
            s.On("act.evo", Open);
            s.On("act.evr", Rating);
            s.On("act.cmm", Members);
            s.On("act.dlo", LoginBonus);
        }

        private static JsonObject Competition(DateTime now)
        {
            var end = Started.AddSeconds(CompetitionSeconds);
            return new JsonObject
            {
                ["eid"] = CompetitionId, ["tid"] = 1, ["sid"] = 3, ["lid"] = 1, ["p"] = 0, ["pl"] = 1, ["cur"] = 1,
                ["t"] = Math.Max(0, (end - now).TotalSeconds), ["s"] = CompetitionSeconds,
                ["cap"] = new JsonArray(new JsonObject { ["l"] = "en", ["t"] = "Solo competition" }),
                ["dsc"] = new JsonArray(new JsonObject { ["l"] = "en", ["t"] = "Collect points" }),
                ["pnt"] = new JsonArray(CheckPoint(1, 100), CheckPoint(2, 500), CheckPoint(3, 1000)),
                ["rul"] = new JsonArray(new JsonObject { ["rid"] = 1, ["v"] = 1 }),
                ["win"] = new JsonArray(new JsonObject { ["f"] = 1, ["to"] = 1, ["prs"] = new JsonArray(new JsonObject { ["pid"] = 2, ["v"] = 100 }) })
            };
        }

        /// <summary>
        /// A check point of the competition (the client shows three, 1 to 3): points to reach and its money.
        /// </summary>
        private static JsonObject CheckPoint(int id, int points)
        {
            return new JsonObject { ["pid"] = id, ["v"] = points, ["prs"] = new JsonArray(new JsonObject { ["pid"] = 2, ["v"] = id * 10 }) };
        }

        /// <summary>
        /// The competition of "eid"; UserWarning.CompetitionNotExists (1069) for any other.
        /// </summary>
        private static bool Find(Context c)
        {
            if (c.Int("eid") == CompetitionId)
                return true;
            c.Error(1069);
            return false;
        }

        private static JsonArray Member(UserState u)
        {
            return new JsonArray(new JsonObject
            {
                ["pl"] = 1, ["p"] = 0,
                ["usr"] = World.UserJson(u)
            });
        }

        private static void Open(Context c)
        {
            if (Find(c))
                c.Send("evn.opn")["evn"] = Competition(DateTime.UtcNow);
        }

        /// <summary>
        /// The rating of a league (CompetitionLeagueType 1 to 6) from "f": the user alone, first, in the
        /// user's league 1, nobody in the others (UserError.LeagueNotFound, 155, for another league).
        /// </summary>
        private static void Rating(Context c)
        {
            if (!Find(c))
                return;
            int lid = c.Int("lid");
            if (lid < 1 || lid > 6)
            {
                c.Error(155);
                return;
            }
            var rtn = new JsonObject { ["eid"] = CompetitionId, ["lid"] = lid, ["tot"] = lid == 1 ? 1 : 0, ["mem"] = lid != 1 || c.Int("f") > 0 ? new JsonArray() : Member(c.User) };
            c.Send("evn.trn")["rtn"] = rtn;
        }

        private static void Members(Context c)
        {
            if (!Find(c))
                return;
            var o = c.Send("cmp.mem");
            o["eid"] = CompetitionId;
            o["mem"] = Member(c.User);
        }

        /// <summary>
        /// Gives the login award of the day offered once (UserError.DailyLoginBonus, 146, after).
        /// </summary>
        private static void LoginBonus(Context c)
        {
            var st = States.GetValue(c.User, _ => new State());
            if (st.LoginBonusTaken)
            {
                c.Error(146);
                return;
            }
            st.LoginBonusTaken = true;
            DailyBonusHandlers.Give(c, GameDictionary.Find("loginAwards", "_id", LoginBonusId));
        }
    }
}
