// Plain stand-in for the game's server: closed quests, "qsd" [ { "qid" } ] (client's QuestPlugin). Which
// quests are complete is no part of this stand-in: a quest closes when the client asks.
using System.Text.Json.Nodes;

namespace GameServer
{
    internal static class QuestHandlers
    {
        public static void Register(Server s)
        {
            s.StateWriters.Add((u, now, events) =>
            {
                if (u.ClosedQuests.Count == 0)
                    return;
                var list = new JsonArray();
                foreach (var id in u.ClosedQuests)
                    list.Add(new JsonObject { ["qid"] = id });
                events.Add(new JsonObject { ["e"] = "qsd.add", ["qsd"] = list });
            });
            s.On("act.qsc", Close);
            s.On("act.cqs", Close);
        }

        private static void Close(Context c)
        {
            int id = c.Int("qid");
            c.User.ClosedQuests.Add(id);
            c.Send("qsc.del")["qsc"] = new JsonArray(new JsonObject { ["qid"] = id });
            c.Send("qsd.add")["qsd"] = new JsonArray(new JsonObject { ["qid"] = id });
        }
    }
}
