// Plain stand-in for the game's server: the balancer log-in (scl.atn, client's BalancerPlugin) and the game
// log-in (usr.atn, client's GamePlugin.Authenticate) that sends the session, the user's state and gam.stt.
using System;

namespace GameServer
{
    internal static class LoginHandlers
    {
        public static void Register(Server s)
        {
            s.On("scl.atn", Balancer);
            s.On("usr.atn", Authenticate);
            s.NoEcho.Add("usr.atn");
        }

        /// <summary>
        /// Answers with the user id, a token, the server id and a server list that points back here.
        /// </summary>
        private static void Balancer(Context c)
        {
            var user = c.Server.GetOrCreateUser(c.Str("lid") ?? string.Empty);
            lock (user.Lock)
                user.Token = Guid.NewGuid().ToString("N");
            var o = c.Send("scl.atn");
            o["uid"] = user.Id;
            o["sid"] = 1;
            o["tn"] = user.Token;
            o["av"] = false;
            o["fb"] = string.Empty;
            o["sct"] = new System.Text.Json.Nodes.JsonArray(
                new System.Text.Json.Nodes.JsonObject { ["id"] = 1, ["host"] = "127.0.0.1", ["port"] = c.Server.Port });
        }

        /// <summary>
        /// Checks the token given by the balancer (CommonError.Token = 3 otherwise), then sends usr.sid,
        /// every area's state and gam.stt last.
        /// </summary>
        private static void Authenticate(Context c)
        {
            var user = c.Server.FindUser(c.Int("uid"));
            if (user == null || user.Token == null || user.Token != c.Str("tn"))
            {
                c.Error(3);
                return;
            }
            lock (user.Lock)
            {
                c.Connection.Bind(user);
                c.User = user;
                user.Session = Guid.NewGuid().ToString("N");
                c.Send("usr.sid")["sid"] = user.Session;
                var now = DateTime.UtcNow;
                user.CompleteDue(c.Server, now, new System.Collections.Generic.List<System.Text.Json.Nodes.JsonObject>());
                foreach (var writer in c.Server.StateWriters)
                    writer(user, now, c.Events);
                c.Send("gam.stt");
            }
        }
    }
}
