/*
 * Turns each server message under MAT_EVENT into a MatEvent notification of type Add, building
 * MatData from the message's "evt" array.
 */
using Data;
using SimpleJson;

namespace Server
{
    public class MatPlugin : BasePlugin
    {
        public const string MAT_EVENT = "usr.kms";

        public MatPlugin(ServerController server)
        {
            server.AddServerEventListener(MAT_EVENT, MatEventHandler);
        }

        public event UpdateHandler<MatData> MatEvent;

        void MatEventHandler(SocketEventData data)
        {
            var array = data.GetArray("evt");

            // A message with no "evt" array is dropped, and MatEvent is not raised for it.
            if (array == null)
                return;

            if (MatEvent != null)
                MatEvent(UpdateTypes.Add, new MatData(array));
        }
    }
}
