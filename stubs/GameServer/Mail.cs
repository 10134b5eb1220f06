// Plain stand-in for the game's server: mail (client's MailPlugin). There are no other players, so every
// mail group (MailGroup: 1 battle, 2 private, 3 system) is empty.
using System.Text.Json.Nodes;

namespace GameServer
{
    internal static class MailHandlers
    {
        public static void Register(Server s)
        {
            s.StateWriters.Add((u, now, events) =>
            {
                var list = new JsonArray();
                for (int group = 1; group <= 3; group++)
                    list.Add(new JsonObject { ["gid"] = group, ["t"] = 0, ["u"] = 0 });
                events.Add(new JsonObject { ["e"] = "mlc.add", ["mlc"] = list });
            });
        }
    }
}
