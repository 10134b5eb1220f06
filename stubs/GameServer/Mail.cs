// Plain stand-in for the game's server: mail (client's MailPlugin). Each user has a mailbox kept in memory:
// private dialogs (MailGroup 2) with other users, reports (group 1) and system mail (group 3). A fresh
// mailbox holds a letter from the neighbour (SocialHandlers.NeighbourId), one report of each kind the
// client shows (battle, scout, resources, reinforcement, failed attack) and a system mail with an award,
// which is given when the mail is first read. Indexes of a group run from the oldest (0) to the newest.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal class Dialog
    {
        public int Key;
        public int OtherId;
        public bool Unread;
        public readonly List<JsonObject> Messages = new List<JsonObject>();
    }

    internal class MailBox
    {
        public readonly List<Dialog> Dialogs = new List<Dialog>();
        /// <summary>
        /// Report and system mails as sent in "mal", groups 1 and 3.
        /// </summary>
        public readonly List<JsonObject> Mails = new List<JsonObject>();
        public readonly HashSet<int> Awarded = new HashSet<int>();
    }

    internal static class MailHandlers
    {
        private const int Battle = 1, Private = 2, SystemGroup = 3;
        private static readonly ConditionalWeakTable<UserState, MailBox> Boxes = new ConditionalWeakTable<UserState, MailBox>();

        public static void Register(Server s)
        {
            s.StateWriters.Add((u, now, events) => events.Add(Counters("mlc.add", s, u)));
            s.On("act.mls", Send);
            s.On("act.mpi", List);
            s.On("act.mpl", LoadDialog);
            s.On("act.mps", LoadUserDialog);
            s.On("act.mlr", MarkRead);
            s.On("act.mld", Remove);
            s.On("act.obm", Open);
        }

        public static long Now()
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        public static MailBox Box(Server s, UserState u)
        {
            return Boxes.GetValue(u, owner =>
            {
                var box = new MailBox();
                Seed(s, owner, box);
                return box;
            });
        }

        private static JsonObject Party(UserState u, int units)
        {
            return new JsonObject
            {
                ["pid"] = 1, ["mkk"] = 0, ["usr"] = World.UserJson(u), ["pwr"] = 10, ["xp"] = 5, ["w"] = 0,
                ["bns"] = new JsonArray(), ["bst"] = new JsonArray(), ["prs"] = new JsonArray(),
                ["her"] = new JsonObject { ["hid"] = 1, ["n"] = u.Hero.Name, ["l"] = u.Hero.Level, ["sid"] = u.Hero.SkinId, ["arm"] = new JsonArray(), ["skl"] = new JsonArray() },
                ["unt"] = new JsonArray(new JsonObject { ["uid"] = 1, ["c"] = units, ["d"] = units / 4, ["w"] = 0 })
            };
        }

        private static JsonArray Loot()
        {
            return new JsonArray(new JsonObject { ["rid"] = 1, ["v"] = 300 }, new JsonObject { ["rid"] = 4, ["v"] = 200 });
        }

        private static void Seed(Server s, UserState u, MailBox box)
        {
            var other = SocialHandlers.Neighbour(s);
            if (other == null || other == u)
                return;
            long t = Now() - 600;
            var dialog = new Dialog { Key = u.NextKey(), OtherId = other.Id, Unread = true };
            dialog.Messages.Add(new JsonObject { ["s"] = "Skal, neighbour!", ["did"] = 2, ["tm"] = t });
            box.Dialogs.Add(dialog);

            var me = Party(u, 20);
            var them = Party(other, 12);
            // Battle (MailType 3) won as attacker, then a scout (BattleMailType SpyAttack).
            box.Mails.Add(Mail(u, Battle, 3, t + 1, new JsonObject
            {
                ["bid"] = 1, ["rid"] = 1, ["lcn"] = them["usr"]["lcn"].DeepClone(), ["atc"] = me.DeepClone(), ["def"] = them.DeepClone(),
                ["rss"] = Loot(), ["rnf"] = new JsonArray(), ["ats"] = new JsonArray(), ["usr"] = World.UserJson(other)
            }));
            box.Mails.Add(Mail(u, Battle, 3, t + 2, new JsonObject
            {
                ["bid"] = 3, ["rid"] = 1, ["lcn"] = them["usr"]["lcn"].DeepClone(), ["atc"] = me.DeepClone(), ["def"] = them.DeepClone(),
                ["rss"] = new JsonArray(), ["rnf"] = new JsonArray(), ["ats"] = new JsonArray(), ["usr"] = World.UserJson(other)
            }));
            // Resources received (MailType 5), reinforcement arrived (4), attack failed (8).
            box.Mails.Add(Mail(u, Battle, 5, t + 3, new JsonObject { ["snd"] = World.UserJson(other), ["rcv"] = World.UserJson(u), ["rss"] = Loot() }));
            box.Mails.Add(Mail(u, Battle, 4, t + 4, new JsonObject { ["did"] = 1, ["snd"] = them.DeepClone(), ["rcv"] = me.DeepClone() }));
            box.Mails.Add(Mail(u, Battle, 8, t + 5, new JsonObject { ["fid"] = 1, ["atc"] = me.DeepClone(), ["def"] = them.DeepClone() }));
            // System mail (MailType 1) of SystemMailType.CompetitionRewardedUser (20): 50 money and 500 wood.
            var award = new JsonObject
            {
                ["prs"] = new JsonArray(new JsonObject { ["pid"] = 2, ["v"] = 50 }, new JsonObject { ["pid"] = 4, ["rid"] = 1, ["v"] = 500 }),
                ["cap"] = new JsonArray(), ["pl"] = 1, ["pnt"] = 100
            };
            box.Mails.Add(Mail(u, SystemGroup, 1, t + 6, new JsonObject { ["sid"] = 20, ["ms"] = award.ToJsonString() }));
        }

        private static JsonObject Mail(UserState u, int group, int type, long time, JsonObject fields)
        {
            fields["mkk"] = u.NextKey();
            fields["gid"] = group;
            fields["tid"] = type;
            fields["u"] = true;
            fields["tm"] = time;
            return fields;
        }

        /// <summary>
        /// Puts a system mail (MailType 1) of the SystemMailType "sid" with its fields into the user's mailbox
        /// and adds the events that show it: mal.add and the counters.
        /// </summary>
        public static void AddSystemMail(Server s, UserState u, int sid, JsonObject fields, List<JsonObject> events)
        {
            fields["sid"] = sid;
            var mail = Mail(u, SystemGroup, 1, Now(), fields);
            Box(s, u).Mails.Add(mail);
            events.Add(new JsonObject { ["e"] = "mal.add", ["mal"] = new JsonArray(mail.DeepClone()) });
            events.Add(Counters("mlc.upd", s, u));
        }

        private static int Count(MailBox box, int group, bool unreadOnly)
        {
            if (group == Private)
                return box.Dialogs.FindAll(d => !unreadOnly || d.Unread).Count;
            return box.Mails.FindAll(m => Context.ToInt(m["gid"]) == group && (!unreadOnly || (bool)m["u"])).Count;
        }

        private static JsonObject Counters(string e, Server s, UserState u)
        {
            var box = Box(s, u);
            var list = new JsonArray();
            for (int group = 1; group <= 3; group++)
                list.Add(new JsonObject { ["gid"] = group, ["t"] = Count(box, group, false), ["u"] = Count(box, group, true) });
            return new JsonObject { ["e"] = e, ["mlc"] = list };
        }

        private static long LastTime(Dialog d)
        {
            return d.Messages.Count == 0 ? 0 : (long)d.Messages[d.Messages.Count - 1]["tm"];
        }

        private static JsonObject DialogJson(Server s, Dialog d)
        {
            var other = s.FindUser(d.OtherId);
            return new JsonObject
            {
                ["mkk"] = d.Key, ["gid"] = Private, ["tid"] = Private, ["u"] = d.Unread, ["tm"] = LastTime(d),
                ["usr"] = other != null ? World.UserJson(other) : new JsonObject { ["uid"] = d.OtherId },
                ["mc"] = d.Messages.Count, ["msg"] = d.Messages.Count == 0 ? null : d.Messages[d.Messages.Count - 1].DeepClone()
            };
        }

        private static List<Dialog> SortedDialogs(MailBox box)
        {
            var list = new List<Dialog>(box.Dialogs);
            list.Sort((a, b) => LastTime(a).CompareTo(LastTime(b)));
            return list;
        }

        /// <summary>
        /// Adds the message to the dialog of 'from' with 'to' (made when missing) and returns that dialog.
        /// </summary>
        private static Dialog Deliver(Server s, UserState from, UserState to, string text, int direction, long time, out bool created)
        {
            var box = Box(s, from);
            var dialog = box.Dialogs.Find(d => d.OtherId == to.Id);
            created = dialog == null;
            if (created)
            {
                dialog = new Dialog { Key = from.NextKey(), OtherId = to.Id };
                box.Dialogs.Add(dialog);
            }
            dialog.Messages.Add(new JsonObject { ["s"] = text, ["did"] = direction, ["tm"] = time });
            dialog.Unread = direction == 2;
            return dialog;
        }

        /// <summary>
        /// act.mls: "uid" the receiver, "t" the title, "m" the text. An unknown receiver is
        /// UserWarning.UserNotFound (1032), one who has the sender on the blacklist UserInBlackList (1050).
        /// </summary>
        private static void Send(Context c)
        {
            var to = c.Server.FindUser(c.Int("uid"));
            if (to == null)
            {
                c.Error(1032);
                return;
            }
            if (SocialHandlers.Blocks(to, c.User))
            {
                c.Error(1050);
                return;
            }
            long time = Now();
            var text = c.Str("m") ?? string.Empty;
            bool created;
            var mine = Deliver(c.Server, c.User, to, text, 1, time, out created);
            if (to != c.User)
                Deliver(c.Server, to, c.User, text, 2, time, out _);
            // A new dialog is added to the lists (prv.add); the dialog's update shows its letter (prv.upd).
            if (created)
                c.Send("prv.add")["prv"] = new JsonArray(DialogJson(c.Server, mine));
            c.Send("prv.upd")["prv"] = new JsonArray(DialogJson(c.Server, mine));
            c.Events.Add(Counters("mlc.upd", c.Server, c.User));
        }

        /// <summary>
        /// act.mpi: "gid" the group, "f" the first index, "c" the count; dialogs come as prv.add, other mail as mal.add.
        /// </summary>
        private static void List(Context c)
        {
            var box = Box(c.Server, c.User);
            int group = c.Int("gid"), first = Math.Max(0, c.Int("f")), count = c.Int("c");
            var list = new JsonArray();
            if (group == Private)
            {
                var dialogs = SortedDialogs(box);
                for (int i = first; i < dialogs.Count && i < first + count; i++)
                    list.Add(DialogJson(c.Server, dialogs[i]));
                c.Send("prv.add")["prv"] = list;
                return;
            }
            var mails = box.Mails.FindAll(m => Context.ToInt(m["gid"]) == group);
            mails.Sort((a, b) => ((long)a["tm"]).CompareTo((long)b["tm"]));
            for (int i = first; i < mails.Count && i < first + count; i++)
                list.Add(mails[i].DeepClone());
            c.Send("mal.add")["mal"] = list;
        }

        private static void SendMessages(Context c, Dialog d, int first, int count)
        {
            var list = new JsonArray();
            if (d != null)
            {
                for (int i = Math.Max(0, first); i < d.Messages.Count && i < first + count; i++)
                    list.Add(d.Messages[i].DeepClone());
            }
            var o = c.Send("prv.msg");
            o["mkk"] = d != null ? d.Key : 0;
            o["mc"] = d != null ? d.Messages.Count : 0;
            o["msg"] = list;
        }

        /// <summary>
        /// act.mpl: "mkk" the dialog, "f" and "c" the messages; the dialog is read once loaded. An unknown key
        /// is CommonError.Parameters (4).
        /// </summary>
        private static void LoadDialog(Context c)
        {
            var d = Box(c.Server, c.User).Dialogs.Find(x => x.Key == c.Int("mkk"));
            if (d == null)
            {
                c.Error(4);
                return;
            }
            SendMessages(c, d, c.Int("f"), c.Int("c"));
            if (d.Unread)
            {
                d.Unread = false;
                c.Events.Add(Counters("mlc.upd", c.Server, c.User));
            }
        }

        /// <summary>
        /// act.mps: the last "c" messages of the dialog with user "sid" (none when there is no dialog).
        /// </summary>
        private static void LoadUserDialog(Context c)
        {
            var d = Box(c.Server, c.User).Dialogs.Find(x => x.OtherId == c.Int("sid"));
            int count = c.Int("c");
            SendMessages(c, d, d != null ? d.Messages.Count - count : 0, count);
        }

        private static List<int> Keys(Context c, string key)
        {
            var keys = new List<int>();
            var array = c.Array(key);
            if (array != null)
            {
                foreach (var node in array)
                    keys.Add(Context.ToInt(node));
            }
            return keys;
        }

        /// <summary>
        /// act.mlr: "gid" and the keys "k". A system mail's award ("ms" → "prs": money and resources) is
        /// given the first time it is read.
        /// </summary>
        private static void MarkRead(Context c)
        {
            var box = Box(c.Server, c.User);
            foreach (var key in Keys(c, "k"))
            {
                var d = box.Dialogs.Find(x => x.Key == key);
                if (d != null)
                    d.Unread = false;
                var m = box.Mails.Find(x => Context.ToInt(x["mkk"]) == key);
                if (m == null)
                    continue;
                m["u"] = false;
                if (Context.ToInt(m["gid"]) == SystemGroup && box.Awarded.Add(key))
                    GiveAward(c, JsonNode.Parse((string)m["ms"])["prs"] as JsonArray);
            }
            c.Events.Add(Counters("mlc.upd", c.Server, c.User));
        }

        private static void GiveAward(Context c, JsonArray presents)
        {
            if (presents == null)
                return;
            var resources = new Dictionary<int, int>();
            foreach (var p in presents)
            {
                int type = Context.ToInt(p["pid"]), value = Context.ToInt(p["v"]);
                if (type == 2)
                {
                    c.User.Money += value;
                    c.Events.Add(c.User.MoneyEvent());
                }
                else if (type == 4)
                {
                    resources[Context.ToInt(p["rid"])] = value;
                }
            }
            if (resources.Count > 0)
                c.User.Pay(resources, c.Events, -1);
        }

        /// <summary>
        /// act.mld: "gid" and the keys "mkk"; answered with mal.rmv and the counters.
        /// </summary>
        private static void Remove(Context c)
        {
            var box = Box(c.Server, c.User);
            var removed = new JsonArray();
            foreach (var key in Keys(c, "mkk"))
            {
                if (box.Dialogs.RemoveAll(x => x.Key == key) + box.Mails.RemoveAll(x => Context.ToInt(x["mkk"]) == key) > 0)
                    removed.Add(new JsonObject { ["mkk"] = key, ["gid"] = c.Int("gid") });
            }
            c.Send("mal.rmv")["mal"] = removed;
            c.Events.Add(Counters("mlc.upd", c.Server, c.User));
        }

        /// <summary>
        /// act.obm: the whole mail "mkk" as mal.opn; an unknown key is CommonError.Parameters (4).
        /// </summary>
        private static void Open(Context c)
        {
            var m = Box(c.Server, c.User).Mails.Find(x => Context.ToInt(x["mkk"]) == c.Int("mkk"));
            if (m == null)
            {
                c.Error(4);
                return;
            }
            c.Send("mal.opn")["mal"] = new JsonArray(m.DeepClone());
        }
    }
}
