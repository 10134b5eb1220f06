/*
 * Plugin whose constructor takes the server controller but subscribes to nothing.
 */
using Braredex.Vikings.Server.API;

namespace Server
{
    public class BlackMarketPlugin
    {
        public BlackMarketPlugin(ServerController server)
        {
        }
    }
}
