// Plain stand-in for the game's server: completed quests "qsc" and closed quests "qsd" [ { "qid" } ] (client's
// QuestPlugin), and the quests' statistics (bit.qps), only taken note of. Which quests are complete is no
// part of this stand-in: the first quest (1) is reported complete at login so that its award can be
// taken, the tutorial's building quest when its first building is done, its research quest when FastWork
// is learned. A completed quest closes when the client asks (its own close, act.cqs, closes any quest),
// giving the quest's presents and experience from the dictionary.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal static class QuestHandlers
    {
        /// <summary>
        /// Quest reported complete while it is not closed.
        /// </summary>
        public const int CompleteQuest = 1;

        /// <summary>
        /// Quest 2 (the tutorial's lumber mill) is complete when a new building 2 reaches level 1.
        /// </summary>
        private const int BuildQuest = 2;
        private const int BuildQuestBuilding = 2;

        /// <summary>
        /// Quest 347 (the tutorial's research) is complete when research 85 (FastWork) reaches level 1.
        /// </summary>
        private const int ResearchQuest = 347;
        private const int ResearchQuestResearch = 85;

        public static void Register(Server s)
        {
            s.StateWriters.Add((u, now, events) =>
            {
                if (!u.ClosedQuests.Contains(CompleteQuest))
                    events.Add(Completed(CompleteQuest));
                foreach (var id in u.CompletedQuests)
                    if (!u.ClosedQuests.Contains(id))
                        events.Add(Completed(id));
                if (u.ClosedQuests.Count == 0)
                    return;
                var list = new JsonArray();
                foreach (var id in u.ClosedQuests)
                    list.Add(new JsonObject { ["qid"] = id });
                events.Add(new JsonObject { ["e"] = "qsd.add", ["qsd"] = list });
            });
            // After the building's own completion (BuildingHandlers registers first): "build" is its job kind.
            var build = s.Completions["build"];
            s.Completions["build"] = (u, job, events) =>
            {
                build(u, job, events);
                if (job.Int("bid") == BuildQuestBuilding && job.Int("l") == 1 && !u.ClosedQuests.Contains(BuildQuest) && u.CompletedQuests.Add(BuildQuest))
                    events.Add(Completed(BuildQuest));
            };
            // After the research's own completion (ResearchHandlers registers first): "research" is its job kind.
            var research = s.Completions["research"];
            s.Completions["research"] = (u, job, events) =>
            {
                research(u, job, events);
                if (job.Int("rid") == ResearchQuestResearch && job.Int("l") == 1 && !u.ClosedQuests.Contains(ResearchQuest) && u.CompletedQuests.Add(ResearchQuest))
                    events.Add(Completed(ResearchQuest));
            };
            s.On("act.qsc", Close);
            s.On("act.cqs", Close);
            s.On("bit.qps", c => { });
        }

        private static JsonObject Completed(int id)
        {
            return new JsonObject { ["e"] = "qsc.add", ["qsc"] = new JsonArray(new JsonObject { ["qid"] = id }) };
        }

        /// <summary>
        /// Closes the quest "qid" and gives its presents (UserError.QuestNotFound, 135, for act.qsc of a quest
        /// not completed).
        /// </summary>
        private static void Close(Context c)
        {
            int id = c.Int("qid");
            if (c.Command == "act.qsc" && (c.User.ClosedQuests.Contains(id) || (id != CompleteQuest && !c.User.CompletedQuests.Contains(id))))
            {
                c.Error(135);
                return;
            }
            if (c.User.ClosedQuests.Add(id))
                DailyBonusHandlers.Give(c, GameDictionary.Find("quests", "_id", id));
            c.Send("qsc.del")["qsc"] = new JsonArray(new JsonObject { ["qid"] = id });
            c.Send("qsd.add")["qsd"] = new JsonArray(new JsonObject { ["qid"] = id });
        }
    }
}
