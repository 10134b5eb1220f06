/*
 * Handles session-level traffic. The game start signal, daily and daily-login bonuses, session
 * data and a study location point arrive through seven subscribed handlers and are raised as
 * events. Request methods ask for awards and changes. Most requests use RequestBuilder and
 * SendAndWait, but Ping and Authenticate write raw JSON arrays themselves: Ping through
 * Core.Server.SendGameMessage, and Authenticate through Core.Socket.Send with the user id and
 * token read from Core.Game.BalancerData. Authenticate therefore needs BalancerData to be filled
 * in before it is called.
 */
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using Facebook;
using SimpleJson;
using UnityEngine;

namespace Server
{
    public class GamePlugin : BasePlugin
    {

        public const string GAME_START = "gam.stt";

        public const string SERVER_TIME = "srv.tim";

        public const string SUCCESS_CHANGES = "act.gch";

        public const string DAILY_BONUS_ADD = "dlb.add";

        public const string DAILY_BONUS_REMOVE = "dlb.del";

        public const string DAILY_BONUS_UPDATE_TIME = "dlb.ftm";

        public const string DAILY_BONUS_GET_AWARD = "act.gda";

        public const string DAILY_LOGIN_BONUS_GET_AWARD = "act.dlo";

        public const string CHECK_MONEY = "act.pmn";

        public const string TUTORIAL_STEP = "tut.upd";

        public const string TUTORIAL_STEP_ACTION = "act.tut";

        public const string RATING_UPDATE = "rtn.upd";

        public const string RATING_GET_LIST_TOURNAMENT = "act.rtw";

        public const string RATING_GET_LIST_WINNERS = "act.rtn";

        public const string RATING_GET_LIST_TOTAL = "act.rtt";

        public const string RATING_GET_LIST_ALLIANCE = "act.rat";

        public const string RATING_LIST_TOURNAMENT = "rtn.rtw";

        public const string RATING_LIST_WINNERS = "rtn.rtn";

        public const string RATING_LIST_TOTAL = "rtn.rtt";

        public const string RATING_LIST_ALLIANCE = "rtn.alt";

        public const string SHOW_NEWS = "usr.nws";

        public const string NEWS_READ_IDS_BEFORE = "usr.rns";

        public const string NEWS_READ = "act.nws";

        public const string ALLOW_REINFORCE = "act.rcp";

        public const string ALLOW_REINFORCE_UPDATE = "rac.upd";
        
        public const string FACEBOOK_SIGNED_REQUEST = "act.fbp";

        public const string SERVER_PING = "usr.png";

        public const string USER_SESSION = "usr.sid";

        public const string DAILY_LOGIN_BONUS_ADD = "dlo.add";

        public const string STUDY_LOCATION_POINT = "std.pnt";

        /// <summary>
        /// Seven keys are subscribed. DAILY_BONUS_GET_AWARD is both sent by DailyBonusGetAward and
        /// listened for.
        /// </summary>
        public GamePlugin(ServerController server)
        {
            server.AddServerEventListener(GAME_START, this.GameStartedHandler);
            server.AddServerEventListener(DAILY_BONUS_ADD, this.DailyBonusAddHandler);
            server.AddServerEventListener(DAILY_BONUS_REMOVE, this.DailyBonusRemoveHandler);
            server.AddServerEventListener(DAILY_BONUS_GET_AWARD, this.DailyBonusGetAwardHandler);
            server.AddServerEventListener(USER_SESSION, this.UserSessionHandler);
            server.AddServerEventListener(STUDY_LOCATION_POINT, this.StudyLocationPointHandler);
            server.AddServerEventListener(DAILY_LOGIN_BONUS_ADD, this.DailyLoginBonusAddHandler);
        }

        #region Events

        public event EmptyHandler GameStarted;

        public event ParameterHandler<DailyBonusData> DailyBonusAdded;

        public event EmptyHandler DailyBonusRemoved;

        /// <summary>
        /// Subscribers get the raw SocketEventData, not a parsed type.
        /// </summary>
        public event ParameterHandler<SocketEventData> UserSession;

        public event ParameterHandler<Point> StudyLocationPointRecieved;

        public event ParameterHandler<int> DailyLoginBonusAdded;

        #endregion

        #region Event Handlers

        /// <summary>
        /// Reads bid from the payload as an int and passes on only that number.
        /// </summary>
        private void DailyLoginBonusAddHandler(SocketEventData data)
        {
            if(this.DailyLoginBonusAdded != null)
                this.DailyLoginBonusAdded(data.Data["bid"].AsInt);
        }

        private void GameStartedHandler(SocketEventData data)
        {
            if (GameStarted != null)
                this.GameStarted();
        }

        /// <summary>
        /// The whole payload and the receive time go into DailyBonusData.
        /// </summary>
        private void DailyBonusAddHandler(SocketEventData data)
        {
            if(this.DailyBonusAdded != null)
                this.DailyBonusAdded(new DailyBonusData(data.Data, data.ReceiveTime));
        }

        private void DailyBonusRemoveHandler(SocketEventData data)
        {
            if(this.DailyBonusRemoved != null)
                this.DailyBonusRemoved();
        }

        private void DailyBonusGetAwardHandler(SocketEventData data)
        {
        }

        private void UserSessionHandler(SocketEventData data)
        {
            if(this.UserSession != null)
                this.UserSession(data);
        }

        /// <summary>
        /// The third Point component is fixed at 0 here, where the city position handler passes
        /// kid.
        /// </summary>
        private void StudyLocationPointHandler(SocketEventData data)
        {
            if(this.StudyLocationPointRecieved != null)
                this.StudyLocationPointRecieved(new Point(data.Data["x"].AsInt, data.Data["y"].AsInt, 0));
        }

        #endregion

        /// <summary>
        /// The hand-written message names usr.png, the same value as SERVER_PING, as a one-element
        /// array.
        /// </summary>
        public void Ping()
        {
            Core.Server.SendGameMessage("[{'e':'usr.png'}]");
        }

        /// <summary>
        /// The CityType enum is sent under cid as its integer value, with the bonus key as dkk.
        /// </summary>
        public void DailyBonusGetAward(CityType type, int key)
        {
            this.SendAndWait(RequestBuilder.Build(DAILY_BONUS_GET_AWARD)
                .AddParam("cid", (int)type)
                .AddParam("dkk", key));
        }

        /// <summary>
        /// Sends the act.dlo key with no parameters.
        /// </summary>
        public void DailyLognBonusGetAward()
        {
            this.SendAndWait(RequestBuilder.Build(DAILY_LOGIN_BONUS_GET_AWARD));
        }

        public void RequestChanges()
        {
            this.SendAndWait(RequestBuilder.Build(SUCCESS_CHANGES));
        }

        /// <summary>
        /// Builds one JSON object with e set to usr.atn and wraps it in brackets, giving the same
        /// array-of-messages form that Ping uses.
        /// </summary>
        public void Authenticate()
        {
            var args = new JSONClass();
            args["e"] = "usr.atn";
            args["uid"] = Core.Game.BalancerData.UserId;
            args["tn"] = Core.Game.BalancerData.Token;
            Core.Socket.Send(0, "[" + args + "]");
        }
    }
	
}
