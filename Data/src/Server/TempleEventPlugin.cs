/*
 * Holds no state, registers no listeners and sends no requests.
 */
namespace Server
{
    public class TempleEventPlugin
    {
        public TempleEventPlugin(ServerController server)
        {
        }
    }
}
