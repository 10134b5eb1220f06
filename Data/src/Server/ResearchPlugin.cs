/*
 * Connects the research feature to the server. Incoming codes for research entries go to Changed,
 * codes for the research queue go to QueueChanged, and the speed-up code goes to SuccessSpeedUp.
 * Each add, update or delete code sets the matching UpdateTypes value. Five request methods send
 * actions through SendAndWait. Learn and Upgrade address a research by its ResearchType, while
 * SpeedUp, Cancel and Complete address an existing entry by its key, sent as "ekk". Unlike the
 * unit and recovery plugins, no request here carries a city id.
 */
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using SimpleJson;

namespace Server
{
    public class ResearchPlugin : BasePlugin
    {
        public const string RESEARCH_ADD = "rsc.add";
        public const string RESEARCH_UPDATE = "rsc.upd";
        public const string RESEARCH_DELETE = "rsc.del";

        public const string RESEARCH_ADD_QUEUE = "rsq.add";
        public const string RESEARCH_UPDATE_QUEUE = "rsq.upd";
        public const string RESEARCH_DELETE_QUEUE = "rsq.del";

        /// <summary>
        /// Of these action codes, only RESEARCH_SUCCESS_SPEED_UP is also listened for; the other
        /// four are only sent.
        /// </summary>
        public const string RESEARCH_SUCCESS_ADD = "act.rsa";
        public const string RESEARCH_SUCCESS_UPGRADE = "act.rsu";
        public const string RESEARCH_SUCCESS_SPEED_UP = "act.rss";
        public const string RESEARCH_SUCCESS_CANCEL = "act.rsc";
        public const string RESEARCH_SUCCESS_COMPLETE = "act.rsm";

        public ResearchPlugin(ServerController server)
        {
            server.AddServerEventListener(RESEARCH_ADD, ResearchAddHandler);
            server.AddServerEventListener(RESEARCH_UPDATE, ResearchUpdateHandler);
            server.AddServerEventListener(RESEARCH_DELETE, ResearchDeleteHandler);

            server.AddServerEventListener(RESEARCH_ADD_QUEUE, ResearchAddQueueHandler);
            server.AddServerEventListener(RESEARCH_UPDATE_QUEUE, ResearchUpdateQueueHandler);
            server.AddServerEventListener(RESEARCH_DELETE_QUEUE, ResearchDeleteQueueHandler);

            server.AddServerEventListener(RESEARCH_SUCCESS_SPEED_UP, ResearchSuccessSpeedUpHandler);
        }

        public event UpdateHandler<ResearchEventData> Changed;
        public event UpdateHandler<ResearchEventData> QueueChanged;

        public event UpdateHandler<ResearchEventData> SuccessSpeedUp;

        /// <summary>
        /// Learn and Upgrade send identical parameters and differ only in the action code; id and
        /// obtain go out as their enum integer values.
        /// </summary>
        public void Learn(ResearchType id, ObtainType obtain)
        {
            SendAndWait(RequestBuilder.Build(RESEARCH_SUCCESS_ADD)
                                      .AddParam("rid", (int)id)
                                      .AddParam("oid", (int)obtain));
        }

        public void Upgrade(ResearchType id, ObtainType obtain)
        {
            SendAndWait(RequestBuilder.Build(RESEARCH_SUCCESS_UPGRADE)
                                      .AddParam("rid", (int)id)
                                      .AddParam("oid", (int)obtain));
        }

        public void SpeedUp(int key, int itemId, bool money)
        {
            SendAndWait(RequestBuilder.Build(RESEARCH_SUCCESS_SPEED_UP)
                                      .AddParam("ekk", key)
                                      .AddParam("iid", itemId)
                                      .AddParam("m", money?1:0));
        }

        /// <summary>
        /// Cancel and Complete both need only the entry key; their requests differ only in the
        /// action code.
        /// </summary>
        public void Cancel(int key)
        {
            SendAndWait(RequestBuilder.Build(RESEARCH_SUCCESS_CANCEL)
                                      .AddParam("ekk", key));
        }

        public void Complete(int key)
        {
            SendAndWait(RequestBuilder.Build(RESEARCH_SUCCESS_COMPLETE)
                            .AddParam("ekk", key));

        }

        /// <summary>
        /// Speed-up messages are always reported as UpdateTypes.Update.
        /// </summary>
        void ResearchSuccessSpeedUpHandler(SocketEventData data)
        {
            if (SuccessSpeedUp != null)
                SuccessSpeedUp(UpdateTypes.Update, new ResearchEventData(data));
        }

        void ResearchAddHandler(SocketEventData data)
        {
            // The payload is built only when someone is subscribed; otherwise the message is
            // dropped.
            if (Changed != null)
                Changed(UpdateTypes.Add, new ResearchEventData(data));
        }

        void ResearchUpdateHandler(SocketEventData data)
        {
            if (Changed != null)
                Changed(UpdateTypes.Update, new ResearchEventData(data));
        }

        void ResearchDeleteHandler(SocketEventData data)
        {
            if (Changed != null)
                Changed(UpdateTypes.Remove, new ResearchEventData(data));
        }

        /// <summary>
        /// Queue messages go to QueueChanged rather than Changed, so a subscriber to one event
        /// never receives the other's messages.
        /// </summary>
        void ResearchAddQueueHandler(SocketEventData data)
        {
            if (QueueChanged != null)
                QueueChanged(UpdateTypes.Add, new ResearchEventData(data));
        }

        void ResearchUpdateQueueHandler(SocketEventData data)
        {
            if (QueueChanged != null)
                QueueChanged(UpdateTypes.Update, new ResearchEventData(data));
        }

        void ResearchDeleteQueueHandler(SocketEventData data)
        {
            if (QueueChanged != null)
                QueueChanged(UpdateTypes.Remove, new ResearchEventData(data));
        }
    }
}
