/*
 * An empty plugin whose constructor ignores the server and registers nothing.
 */
namespace Server
{
    public class RunePlugin
    {
        public RunePlugin(ServerController server)
        {
        }
    }
}
