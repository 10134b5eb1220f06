// Plain stand-in for the game's server: another user's info and statistics (client's EnemyPlugin). The
// stand-in counts no battles (each is 0): it tells the units the user has (StatisticType.TrainUnits), one
// day in the game, the quests closed, and its power with its place among the users (RatingType.Power).
using System.Text.Json.Nodes;

namespace GameServer
{
    internal static class EnemyHandlers
    {
        /// <summary>
        /// StatisticType ids of the battles, trades and news the player screen lists; none happen here.
        /// </summary>
        private static readonly int[] Battles = { 176, 72, 73, 169, 171, 170, 172, 173, 1, 183, 174, 175, 40, 181, 182, 178, 177 };

        public static void Register(Server s)
        {
            s.On("act.stt", Statistic);
        }

        /// <summary>
        /// "usr.stt" for user "uid"; UserWarning.UserNotFound (1032) for an unknown id.
        /// </summary>
        private static void Statistic(Context c)
        {
            var u = c.Server.FindUser(c.Int("uid"));
            if (u == null)
            {
                c.Error(1032);
                return;
            }
            int units = 0, place = 1;
            foreach (var n in u.Units.Values)
                units += n;
            foreach (var other in c.Server.AllUsers())
            {
                if (other.Power > u.Power)
                    place++;
            }
            var o = c.Send("usr.stt");
            o["usr"] = World.UserJson(u);
            o["her"] = new JsonObject { ["n"] = u.Hero.Name, ["l"] = u.Hero.Level, ["xp"] = u.Hero.Xp, ["sid"] = u.Hero.SkinId };
            o["lv"] = 0;
            var stt = new JsonArray(new JsonObject { ["sid"] = 3, ["c"] = units }, new JsonObject { ["sid"] = 30, ["c"] = 1 },
                new JsonObject { ["sid"] = 180, ["c"] = u.ClosedQuests.Count });
            foreach (var id in Battles)
                stt.Add(new JsonObject { ["sid"] = id, ["c"] = 0 });
            o["stt"] = stt;
            o["rtn"] = new JsonArray(new JsonObject { ["rid"] = 1, ["c"] = u.Power, ["p"] = place });
        }
    }
}
