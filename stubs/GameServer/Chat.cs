// Plain stand-in for the game's server: chat (client's ChatPlugin). The server keeps the last messages of
// the public room (ChatRoomType.Public, 1), starting with a greeting from the neighbour, and of each
// alliance's room (ChatRoomType.Alliance, 2), and sends a user who logs in the public room's and his
// alliance's. A message is added to its room's history and sent back to its sender (an alliance's to its
// members online; none without an alliance); a user's change of name is told with cht.upd.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal static class ChatHandlers
    {
        private const int PublicRoom = 1;
        private const int AllianceRoom = 2;
        private const int Kept = 50;
        private static readonly ConditionalWeakTable<Server, List<JsonObject>> Histories = new ConditionalWeakTable<Server, List<JsonObject>>();
        /// <summary>
        /// Alliance id -> its room's last messages.
        /// </summary>
        private static readonly ConditionalWeakTable<Server, Dictionary<int, List<JsonObject>>> AllianceHistories = new ConditionalWeakTable<Server, Dictionary<int, List<JsonObject>>>();

        public static void Register(Server s)
        {
            var history = Histories.GetOrCreateValue(s);
            var alliances = AllianceHistories.GetOrCreateValue(s);
            var neighbour = SocialHandlers.Neighbour(s);
            if (neighbour != null)
                history.Add(Message(neighbour, PublicRoom, "Hail, vikings of the kingdom!"));
            s.StateWriters.Add((u, now, events) =>
            {
                lock (history)
                {
                    foreach (var o in history)
                        events.Add((JsonObject)o.DeepClone());
                }
                var al = AllianceHandlers.AllianceOf(s, u);
                lock (alliances)
                {
                    List<JsonObject> room;
                    if (al != null && alliances.TryGetValue(al.Id, out room))
                    {
                        foreach (var o in room)
                            events.Add((JsonObject)o.DeepClone());
                    }
                }
            });
            s.On("usr.cht", c =>
            {
                var o = Message(c.User, c.Int("rid"), c.Str("m") ?? string.Empty);
                o["id"] = c.Int("id");
                if (c.Int("rid") == PublicRoom)
                {
                    lock (history)
                        Keep(history, o);
                }
                else if (c.Int("rid") == AllianceRoom)
                {
                    var al = AllianceHandlers.AllianceOf(s, c.User);
                    if (al == null)
                        return;
                    o["aid"] = al.Id;
                    lock (alliances)
                    {
                        if (!alliances.ContainsKey(al.Id))
                            alliances[al.Id] = new List<JsonObject>();
                        Keep(alliances[al.Id], o);
                    }
                    foreach (int member in new List<int>(al.Roles.Keys))
                    {
                        if (member != c.User.Id)
                            s.Push(member, new List<JsonObject> { (JsonObject)o.DeepClone() });
                    }
                }
                c.Events.Add(o);
            });
        }

        /// <summary>
        /// After a change of name: the user's messages in the history take it, and cht.upd tells the client.
        /// </summary>
        public static void Renamed(Context c)
        {
            List<JsonObject> history;
            if (Histories.TryGetValue(c.Server, out history))
            {
                lock (history)
                {
                    foreach (var o in history)
                    {
                        if (Context.ToInt(o["uid"]) == c.User.Id)
                            o["fn"] = c.User.Name;
                    }
                }
            }
            Dictionary<int, List<JsonObject>> alliances;
            if (AllianceHistories.TryGetValue(c.Server, out alliances))
            {
                lock (alliances)
                {
                    foreach (var room in alliances.Values)
                    {
                        foreach (var o in room)
                        {
                            if (Context.ToInt(o["uid"]) == c.User.Id)
                                o["fn"] = c.User.Name;
                        }
                    }
                }
            }
            var e = c.Send("cht.upd");
            e["uid"] = c.User.Id;
            e["fn"] = c.User.Name;
        }

        private static void Keep(List<JsonObject> room, JsonObject o)
        {
            room.Add((JsonObject)o.DeepClone());
            if (room.Count > Kept)
                room.RemoveAt(0);
        }

        private static JsonObject Message(UserState u, int room, string text)
        {
            return new JsonObject
            {
                ["e"] = "usr.cht", ["rid"] = room, ["id"] = 0, ["m"] = text, ["uid"] = u.Id, ["fn"] = u.Name, ["ln"] = string.Empty,
                ["ph"] = u.Photo, ["aid"] = 0, ["v"] = false, ["vl"] = 0, ["kid"] = u.KingdomId,
                ["t"] = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds
            };
        }
    }
}
