// Plain stand-in for the game's server: chat (client's ChatPlugin). The server keeps the last messages of
// the public room (ChatRoomType.Public, 1), starting with a greeting from the neighbour, and sends them to
// a user who logs in. A message is added to its room's history and sent back to its sender; a user's
// change of name is told with cht.upd.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal static class ChatHandlers
    {
        private const int PublicRoom = 1;
        private const int Kept = 50;
        private static readonly ConditionalWeakTable<Server, List<JsonObject>> Histories = new ConditionalWeakTable<Server, List<JsonObject>>();

        public static void Register(Server s)
        {
            var history = Histories.GetOrCreateValue(s);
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
            });
            s.On("usr.cht", c =>
            {
                var o = Message(c.User, c.Int("rid"), c.Str("m") ?? string.Empty);
                if (c.Int("rid") == PublicRoom)
                {
                    lock (history)
                    {
                        history.Add((JsonObject)o.DeepClone());
                        if (history.Count > Kept)
                            history.RemoveAt(0);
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
            var e = c.Send("cht.upd");
            e["uid"] = c.User.Id;
            e["fn"] = c.User.Name;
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
