/*
 * Plugin whose constructor takes the server controller yet registers no listeners.
 */
using Braredex.Vikings.Server.API;

namespace Server
{
    public class ArmorPlugin
    {
        public ArmorPlugin(ServerController server)
        {
        }
    }
}
