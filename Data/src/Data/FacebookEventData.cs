/*
 * Reads a login id from "lid" and a level from "cl" once, when built from a socket event.
 */
using Server;

namespace Data
{
    public class FacebookEventData
    {
        public string LoginId { get; private set; }
        public int Level { get; private set; }

        public FacebookEventData(SocketEventData data)
        {
            LoginId = data.GetString("lid");
            Level = data.GetInt("cl");
        }
    }
}
