/*
 * Requests a user's statistics with act.stt carrying uid. The usr.stt message is built, from its
 * whole payload, into a UserStatistic and raised on UserStatisticReceivedEvent.
 */
namespace Server
{

    public class EnemyPlugin : BasePlugin
    {
        
        public const string REQUEST_USER_STATISTIC = "act.stt";

        public const string USER_STATISTIC = "usr.stt";

        public EnemyPlugin(ServerController server)
        {
            server.AddServerEventListener(USER_STATISTIC, this.UserStatisticReceived);
        }

        public event ParameterHandler<Data.UserStatistic> UserStatisticReceivedEvent;

        private void UserStatisticReceived(SocketEventData data)
        {
            if(this.UserStatisticReceivedEvent != null)
                this.UserStatisticReceivedEvent(new Data.UserStatistic(data.Data));
        }

        /// <summary>
        /// Nothing is returned here; the statistics arrive only through the usr.stt handler.
        /// </summary>
        public void RequestUserStatistic(int userId)
        {
            this.SendAndWait(RequestBuilder.Build(REQUEST_USER_STATISTIC)
                .AddParam("uid", userId));
        }		

    }
	
}
