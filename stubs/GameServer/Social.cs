// Plain stand-in for the game's server: another player, contacts and blacklist (client's ContactPlugin,
// BlackListPlugin) and the deletion of a profile (UserPlugin's act.urm). One other player, the neighbour, lives
// in the world so that mail, chat, contacts and the blacklist have someone to point at.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal class SocialLists
    {
        /// <summary>
        /// Other user id → { "uid", "n", "d", "ph" } as ContactData / BlacklistUserData read it.
        /// </summary>
        public readonly Dictionary<int, JsonObject> Contacts = new Dictionary<int, JsonObject>();
        public readonly Dictionary<int, JsonObject> Blacklist = new Dictionary<int, JsonObject>();
    }

    internal static class SocialHandlers
    {
        public const int NeighbourId = 1001;
        private static readonly ConditionalWeakTable<UserState, SocialLists> Lists = new ConditionalWeakTable<UserState, SocialLists>();

        public static void Register(Server s)
        {
            var neighbour = UserState.CreateFresh(s, NeighbourId, "neighbour");
            neighbour.Name = "Sigrid";
            neighbour.CityName = "Birka";
            neighbour.X = 130;
            neighbour.Y = 250;
            s.Users[NeighbourId] = neighbour;

            s.StateWriters.Add((u, now, events) =>
            {
                var lists = Of(u);
                if (lists.Contacts.Count > 0)
                    events.Add(ListEvent("cnt.add", "cnt", lists.Contacts.Values));
                if (lists.Blacklist.Count > 0)
                    events.Add(ListEvent("blk.add", "blk", lists.Blacklist.Values));
            });
            s.On("act.cna", c => Add(c, Of(c.User).Contacts, "cnt"));
            s.On("act.cnu", c => Update(c, Of(c.User).Contacts, "cnt"));
            s.On("act.cnd", c => Delete(c, Of(c.User).Contacts, "cnt"));
            s.On("act.cnl", c => Info(c, "cnt.nfo"));
            s.On("act.bla", c => Add(c, Of(c.User).Blacklist, "blk"));
            s.On("act.blu", c => Update(c, Of(c.User).Blacklist, "blk"));
            s.On("act.bld", c => Delete(c, Of(c.User).Blacklist, "blk"));
            s.On("act.bll", c => Info(c, "blk.nfo"));
            s.On("act.urm", DeleteProfile);
        }

        public static UserState Neighbour(Server s)
        {
            return s.FindUser(NeighbourId);
        }

        /// <summary>
        /// True when 'owner' has 'other' on the blacklist.
        /// </summary>
        public static bool Blocks(UserState owner, UserState other)
        {
            return Of(owner).Blacklist.ContainsKey(other.Id);
        }

        private static SocialLists Of(UserState u)
        {
            return Lists.GetOrCreateValue(u);
        }

        private static JsonObject ListEvent(string e, string key, IEnumerable<JsonObject> items)
        {
            var list = new JsonArray();
            foreach (var item in items)
                list.Add(item.DeepClone());
            return new JsonObject { ["e"] = e, [key] = list };
        }

        /// <summary>
        /// act.cna / act.bla: "uid", "n", "d", "p". An unknown user is UserWarning.UserNotFound (1032), one
        /// already on the list ContactExists (1044) / BlackUserExists (1047).
        /// </summary>
        private static void Add(Context c, Dictionary<int, JsonObject> list, string key)
        {
            var other = c.Server.FindUser(c.Int("uid"));
            if (other == null)
            {
                c.Error(1032);
                return;
            }
            if (list.ContainsKey(other.Id))
            {
                c.Error(key == "cnt" ? 1044 : 1047);
                return;
            }
            var item = World.UserJson(other);
            item["n"] = c.Str("n") ?? other.Name;
            item["d"] = c.Str("d") ?? string.Empty;
            item["ph"] = c.Str("p") ?? other.Photo;
            list[other.Id] = item;
            c.Events.Add(ListEvent(key + ".add", key, new[] { item }));
        }

        /// <summary>
        /// act.cnu / act.blu: "uid" and the new comment "d"; a user not on the list is ContactNotFound (1046) /
        /// BlackUserNotFound (1049).
        /// </summary>
        private static void Update(Context c, Dictionary<int, JsonObject> list, string key)
        {
            JsonObject item;
            if (!list.TryGetValue(c.Int("uid"), out item))
            {
                c.Error(key == "cnt" ? 1046 : 1049);
                return;
            }
            item["d"] = c.Str("d") ?? string.Empty;
            c.Events.Add(ListEvent(key + ".upd", key, new[] { item }));
        }

        /// <summary>
        /// act.cnd / act.bld: the user ids "ckk"; ids not on the list are passed over.
        /// </summary>
        private static void Delete(Context c, Dictionary<int, JsonObject> list, string key)
        {
            var removed = new List<JsonObject>();
            var ids = c.Array("ckk");
            if (ids != null)
            {
                foreach (var node in ids)
                {
                    JsonObject item;
                    if (list.Remove(Context.ToInt(node), out item))
                        removed.Add(item);
                }
            }
            c.Events.Add(ListEvent(key + ".del", key, removed));
        }

        /// <summary>
        /// act.cnl / act.bll: the user "uid" as "usr"; an unknown user is UserNotFound (1032).
        /// </summary>
        private static void Info(Context c, string e)
        {
            var other = c.Server.FindUser(c.Int("uid"));
            if (other == null)
            {
                c.Error(1032);
                return;
            }
            c.Send(e)["usr"] = World.UserJson(other);
        }

        /// <summary>
        /// act.urm: the user's login id is let go, so that its next login makes a fresh user; the command is
        /// echoed, which makes the client start again.
        /// </summary>
        private static void DeleteProfile(Context c)
        {
            c.Server.UsersByLogin.Remove(c.User.LoginId);
        }
    }
}
