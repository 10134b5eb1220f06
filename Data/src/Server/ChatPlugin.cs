/*
 * Carries chat between the server and local code. The constructor ties three incoming message
 * names to private handlers that raise C# events, and SendMessage posts to a room under the same
 * name that incoming messages use.
 */
using Braredex.Vikings.Server.API;

namespace Server
{
    public class ChatPlugin : BasePlugin
    {
        #region Const

        public const string CHAT_MESSAGE = "usr.cht";
        public const string CHAT_UPDATE = "cht.upd";

        public const string CHAT_CLEAN = "usr.chc";

        #endregion Const

        public ChatPlugin(ServerController server)
        {
            server.AddServerEventListener(CHAT_MESSAGE, ChatMessageReceived);
            server.AddServerEventListener(CHAT_UPDATE, ChatMessageUserNameUdateReceived);

            server.AddServerEventListener(CHAT_CLEAN, ChatCleanReceived);
        }

        #region Events

        public event ParameterHandler<Data.ChatData> ChatMessageReceivedEvent;
        public event Parameter2Handler<int,string> ChatMessageUserNameUdateEvent;

        public event EmptyHandler ChatCleanEvent;

        #endregion Events

        #region Handlers

        /// <summary>
        /// Nothing is read from the payload, so subscribers receive only the signal.
        /// </summary>
        private void ChatCleanReceived(SocketEventData data)
        {
            if (ChatCleanEvent != null)
                ChatCleanEvent();
        }

        private void ChatMessageUserNameUdateReceived(SocketEventData data)
        {
            // Passes uid, read as an int, and fn from the payload as the two event arguments.
            if (ChatMessageUserNameUdateEvent != null)
                ChatMessageUserNameUdateEvent(data.Data["uid"].AsInt, data.Data["fn"]);
        }

        private void ChatMessageReceived(SocketEventData data)
        {
            // A payload without an m key is ignored before subscribers are checked, so ChatData is
            // built only when that field is present.
            if (data.Data.ContainsKey("m"))
            {
                if (ChatMessageReceivedEvent != null)
                    ChatMessageReceivedEvent(new Data.ChatData(data.Data));
            }
        }

        #endregion Handlers

        #region Public methods

        public void SendMessage(string message, ChatRoomType room, int roomId = 0)
        {
            // Uses Send rather than SendAndWait. The room is sent as its int value under rid, and
            // roomId defaults to 0.
            Send(RequestBuilder.Build(CHAT_MESSAGE)
                .AddParam("rid", (int)room)
                .AddParam("id", roomId)
                .AddParam("m", message));
        }

        #endregion Public methods
    }
}
