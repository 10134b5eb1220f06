/*
 * A market plugin that accepts a server controller and registers no listeners.
 */
namespace Server
{
    public class MarketPlugin
    {
        public MarketPlugin(ServerController server)
        {
        }
    }
}
