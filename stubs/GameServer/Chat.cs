// Plain stand-in for the game's server: chat (client's ChatPlugin). A message is sent back to its sender
// as the room's message; there are no other players.
using System;

namespace GameServer
{
    internal static class ChatHandlers
    {
        public static void Register(Server s)
        {
            s.On("usr.cht", Message);
        }

        private static void Message(Context c)
        {
            var o = c.Send("usr.cht");
            o["rid"] = c.Int("rid");
            o["id"] = 0;
            o["m"] = c.Str("m") ?? string.Empty;
            o["uid"] = c.User.Id;
            o["fn"] = c.User.Name;
            o["ln"] = string.Empty;
            o["ph"] = c.User.Photo;
            o["aid"] = 0;
            o["v"] = false;
            o["vl"] = 0;
            o["kid"] = c.User.KingdomId;
            o["t"] = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        }
    }
}
