/*
 * Listens for act.err and raises Error with the eid integer from the payload. It does not derive
 * from BasePlugin and sends nothing.
 */
namespace Server
{

    public class ErrorPlugin
    {

        #region Constants

        public const string ErrorKey = "act.err";

        #endregion

        #region Events

        public event ParameterHandler<int> Error;

        #endregion

        #region Constructors

        public ErrorPlugin(ServerController server)
        {
            server.AddServerEventListener(ErrorKey, this.ErrorHandler);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// With no subscriber, the payload is never read.
        /// </summary>
        private void ErrorHandler(SocketEventData data)
        {
            if(this.Error != null)
                this.Error(data.GetInt("eid"));
        }

        #endregion

    }
	
}
