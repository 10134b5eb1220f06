/*
 * Takes the server controller but subscribes to nothing and holds no state.
 */
namespace Server
{

    public class GlobalEventPlugin
    {
        public GlobalEventPlugin(ServerController server) { }
    }
	
}
