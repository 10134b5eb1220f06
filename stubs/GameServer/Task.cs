// Plain stand-in for the game's server: the user's tasks (client's TaskPlugin). Each class (TaskClass) has
// a few tasks: activated one at a time (status TaskStatus 1 inactive, 2 active, 3 completed), done when
// their time is up or sped up, closed for their present ("prs": money), told
// by a pop-up (PopupMessageType.PresentsRecieve).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal class TaskState
    {
        public int Id;
        public int Class;
        public int Status = 1;
        public int Money;
    }

    internal static class TaskHandlers
    {
        public const int TaskSeconds = 60;

        /// <summary>
        /// { task id, class, money given }: two simple tasks and a VIP one.
        /// </summary>
        private static readonly int[][] StartTasks =
        {
            new[] { 1, 1, 10 },
            new[] { 2, 1, 20 },
            new[] { 3, 3, 30 },
        };

        private static readonly ConditionalWeakTable<UserState, Dictionary<int, TaskState>> States =
            new ConditionalWeakTable<UserState, Dictionary<int, TaskState>>();

        private static Dictionary<int, TaskState> Of(UserState u)
        {
            return States.GetValue(u, _ =>
            {
                var tasks = new Dictionary<int, TaskState>();
                foreach (var t in StartTasks)
                    tasks[t[0]] = new TaskState { Id = t[0], Class = t[1], Money = t[2] };
                return tasks;
            });
        }

        public static void Register(Server s)
        {
            s.StateWriters.Add((u, now, events) =>
            {
                foreach (var cls in new[] { 1, 2, 3 })
                {
                    var list = new JsonArray();
                    foreach (var t in Of(u).Values)
                    {
                        if (t.Class == cls)
                            list.Add(Json(u, t, now));
                    }
                    events.Add(new JsonObject { ["e"] = "tcc.add", ["cid"] = cls, ["tsc"] = list });
                }
            });
            s.Completions["task"] = (u, job, events) =>
            {
                TaskState t;
                if (!Of(u).TryGetValue(job.Int("tid"), out t))
                    return;
                t.Status = 3;
                events.Add(Event("tsc.upd", u, t));
            };
            s.On("act.tsa", Activate);
            s.On("act.tsc", TakeAward);
            s.On("act.tss", Speedup);
        }

        private static JsonObject Json(UserState u, TaskState t, DateTime now)
        {
            var job = Job(u, t.Id);
            var o = job != null ? job.ToJson(now) : new JsonObject { ["t"] = 0, ["s"] = 0 };
            o["tid"] = t.Id;
            o["tt"] = 1;
            o["sid"] = t.Status;
            o["tx"] = t.Id;
            o["prs"] = new JsonArray(new JsonObject { ["pid"] = 2, ["v"] = t.Money });
            return o;
        }

        private static Job Job(UserState u, int taskId)
        {
            return u.Jobs.Find(j => j.Kind == "task" && j.Int("tid") == taskId);
        }

        private static JsonObject Event(string e, UserState u, TaskState t)
        {
            return new JsonObject { ["e"] = e, ["cid"] = t.Class, ["tsc"] = new JsonArray(Json(u, t, DateTime.UtcNow)) };
        }

        /// <summary>
        /// The task of "tid" (UserWarning.TaskNotFound, 1077, when there is none).
        /// </summary>
        private static TaskState Find(Context c)
        {
            TaskState t;
            if (!Of(c.User).TryGetValue(c.Int("tid"), out t))
                c.Error(1077);
            return t;
        }

        /// <summary>
        /// Starts an inactive task; UserWarning.TaskNotActive (1034) while another of its class runs.
        /// </summary>
        private static void Activate(Context c)
        {
            var t = Find(c);
            if (t == null)
                return;
            if (t.Status != 1 || Of(c.User).Values.Any(o => o.Class == t.Class && o.Status == 2))
            {
                c.Error(1034);
                return;
            }
            t.Status = 2;
            c.User.AddJob("task", TaskSeconds, new Dictionary<int, int>()).Fields["tid"] = t.Id;
            c.Events.Add(Event("tsc.upd", c.User, t));
        }

        /// <summary>
        /// Gives the present of a completed task and removes it; UserError.TryGetPresentsForNotCompletedTask
        /// (141) before it is completed.
        /// </summary>
        private static void TakeAward(Context c)
        {
            var t = Find(c);
            if (t == null)
                return;
            if (t.Status != 3)
            {
                c.Error(141);
                return;
            }
            Of(c.User).Remove(t.Id);
            c.User.Money += t.Money;
            c.Events.Add(c.User.MoneyEvent());
            c.Events.Add(Event("tsc.rmv", c.User, t));
            var popup = c.Send("pop.add");
            popup["t"] = 9;
            popup["prs"] = new JsonArray(new JsonObject { ["pid"] = 2, ["v"] = t.Money });
        }

        /// <summary>
        /// Takes the time of the item "iid" (bought for its money price when "m" is set) off an active task,
        /// answering act.tss with it.
        /// </summary>
        private static void Speedup(Context c)
        {
            var t = Find(c);
            if (t == null)
                return;
            var job = Job(c.User, t.Id);
            if (job == null)
            {
                c.Error(1077);
                return;
            }
            if (!ItemHandlers.Pay(c, c.Int("iid")))
                return;
            if (!ItemHandlers.SpeedUp(c, job))
                c.Events.Add(Event("tsc.upd", c.User, t));
            c.Events.Add(Event("act.tss", c.User, t));
        }
    }
}
