// Plain stand-in for the game's server: the world map requests (client's KingdomPlugin). The world holds
// nothing: every sector asked for comes back empty.
using System.Text.Json.Nodes;

namespace GameServer
{
    internal static class KingdomHandlers
    {
        public static void Register(Server s)
        {
            s.On("act.kns", Sectors);
            s.On("act.ksl", c => c.Send("wld.lcn")["cs"] = new JsonArray());
            // Sent without waiting for an answer of the same name.
            s.NoEcho.Add("act.ksl");
            s.NoEcho.Add("act.klc");
        }

        /// <summary>
        /// One empty "wld.upd" per sector of "sec" ([ { "x", "y" } ]) in kingdom "kid".
        /// </summary>
        private static void Sectors(Context c)
        {
            var list = c.Array("sec");
            if (list == null)
                return;
            foreach (var node in list)
            {
                var o = c.Send("wld.upd");
                o["sx"] = Context.ToInt(node["x"]);
                o["sy"] = Context.ToInt(node["y"]);
                o["kid"] = c.Int("kid");
                o["cs"] = new JsonArray();
            }
        }
    }
}
