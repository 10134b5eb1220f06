/*
 * Relays competition traffic between the server and the client. Three request methods send the
 * competition id as eid through SendAndWait, and the rating request also carries league and paging
 * values. Seven private handlers, subscribed in the constructor, turn incoming payloads into
 * CompetitionData or CompetitionEventData and raise the matching public event. Every
 * CompetitionData carries the message's ReceiveTime with the payload. Some handlers pass a nested
 * object and others pass the whole payload.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace Server
{
    public class CompetitionsPlugin : BasePlugin
    {
        public const string COMPETITION_ADD = "evn.add";
        public const string COMPETITION_OPEN = "evn.opn";
        public const string COMPETITION_RATING = "evn.trn";
        public const string COMPETITION_DELETE = "evn.del";
        public const string COMPETITION_UPDATE_POINTS = "evn.upp";
        public const string COMPETITION_UPDATE_STATUS = "evn.ups";
        public const string COMPETITION_ALLIANCE_MEMBERS = "cmp.mem";

        public const string COMPETITION_GET_OPEN_INFO = "act.evo";
        public const string COMPETITION_GET_RATING_INFO = "act.evr";
        public const string COMPETITION_GET_ALLIANCE_MEMBERS = "act.cmm";

        public event ParameterHandler<Data.CompetitionEventData> EventAdd;
        public event ParameterHandler<CompetitionData> EventOpen;
        public event ParameterHandler<CompetitionData> EventRating;
        public event ParameterHandler<CompetitionData> EventDelete;
        public event ParameterHandler<CompetitionData> EventUpdatePoints;
        public event ParameterHandler<CompetitionData> EventUpdateStatus;
        public event ParameterHandler<CompetitionData> CompetitionAllianceMembers;

        /// <summary>
        /// Seven keys are subscribed, one handler each; the act.* request keys are sent but not
        /// subscribed here.
        /// </summary>
        public CompetitionsPlugin(ServerController server)
        {
            server.AddServerEventListener(COMPETITION_ADD, this.CompetitionAddHandler);
            server.AddServerEventListener(COMPETITION_RATING, this.CompetitionRatingHandler);
            server.AddServerEventListener(COMPETITION_OPEN, this.CompetitionOpenHandler);
            server.AddServerEventListener(COMPETITION_DELETE, this.CompetitionDeleteHandler);
            server.AddServerEventListener(COMPETITION_UPDATE_POINTS, this.CompetitionUpdatePointsHandler);
            server.AddServerEventListener(COMPETITION_UPDATE_STATUS, this.CompetitionUpdateStatusHandler);
            server.AddServerEventListener(COMPETITION_ALLIANCE_MEMBERS, this.CompetitionAllianceMembersHandler);
        }

        /// <summary>
        /// The parameter is named timerId but is sent under eid, the same key that GetRatingInfo
        /// and GetAllianceMembers use.
        /// </summary>
        public void GetOpenInfo(int timerId)
        {
            this.SendAndWait(RequestBuilder.Build(COMPETITION_GET_OPEN_INFO).AddParam("eid", timerId));
        }

        /// <summary>
        /// The league enum is sent as its integer value, and winners is sent as 1 or 0. from and
        /// count pass through unchecked: from 20 and count 10 send f=20 and c=10.
        /// </summary>
        public void GetRatingInfo(int timerId, CompetitionLeagueType leagueId, int from, int count, bool winners = false)
        {
            this.SendAndWait(RequestBuilder.Build(COMPETITION_GET_RATING_INFO)
                .AddParam("eid", timerId)
                .AddParam("lid", (int) leagueId)
                .AddParam("f", from)
                .AddParam("c", count)
                .AddParam("w", winners ? 1 : 0));
        }

        public void GetAllianceMembers(int timerId)
        {
            this.SendAndWait(RequestBuilder.Build(COMPETITION_GET_ALLIANCE_MEMBERS).AddParam("eid", timerId));
        }

        /// <summary>
        /// EventAdd is the only event that builds CompetitionEventData, and it does so from the
        /// whole SocketEventData rather than from Data.
        /// </summary>
        private void CompetitionAddHandler(SocketEventData data)
        {
            if (this.EventAdd != null)
                this.EventAdd(new Data.CompetitionEventData(data));
        }

        /// <summary>
        /// Reads only the nested rtn object of the payload and attaches the receive time.
        /// </summary>
        private void CompetitionRatingHandler(SocketEventData data)
        {
            if (this.EventRating != null)
                this.EventRating(new CompetitionData(data.Data["rtn"], data.ReceiveTime));
        }

        /// <summary>
        /// Same shape as the rating handler, but it reads the nested evn object.
        /// </summary>
        private void CompetitionOpenHandler(SocketEventData data)
        {
            if (this.EventOpen != null)
                this.EventOpen(new CompetitionData(data.Data["evn"], data.ReceiveTime));
        }

        /// <summary>
        /// From here down, the handlers wrap the whole payload rather than a nested object, still
        /// paired with ReceiveTime.
        /// </summary>
        private void CompetitionDeleteHandler(SocketEventData data)
        {
            if (this.EventDelete != null)
                this.EventDelete(new CompetitionData(data.Data, data.ReceiveTime));
        }

        private void CompetitionUpdatePointsHandler(SocketEventData data)
        {
            if (this.EventUpdatePoints != null)
                this.EventUpdatePoints(new CompetitionData(data.Data, data.ReceiveTime));
        }

        private void CompetitionUpdateStatusHandler(SocketEventData data)
        {
            if (this.EventUpdateStatus != null)
                this.EventUpdateStatus(new CompetitionData(data.Data, data.ReceiveTime));
        }

        private void CompetitionAllianceMembersHandler(SocketEventData data)
        {
            if (this.CompetitionAllianceMembers != null)
                this.CompetitionAllianceMembers(new CompetitionData(data.Data, data.ReceiveTime));
        }
    }
}
