/*
 * Forwards every POPUP_ADD server message to Popup subscribers, wrapping the whole message in
 * PopupEventData; it sends nothing to the server.
 */
namespace Server
{
    public class PopupPlugin
    {
        public const string POPUP_ADD = "pop.add";

        public PopupPlugin(ServerController server)
        {
            server.AddServerEventListener(POPUP_ADD, PopupAddHandler);
        }

        public event ParameterHandler<PopupEventData> Popup;

        public void PopupAddHandler(SocketEventData data)
        {
            if (Popup != null)
                Popup(new PopupEventData(data));
        }
    }
}
