/*
 * Links quest messages between server and client. The constructor subscribes three handlers to
 * incoming codes, and each handler re-raises its message as a QuestEventData event. Three methods
 * send quest requests through SendAndWait. Completed and closed quests differ only in the boolean
 * passed to QuestEventData: false for the two completed-quest handlers and true for closed quests.
 */
using Data;

namespace Server
{
    public class QuestPlugin : BasePlugin
    {
        public const string QUEST_COMPLETED_ADD = "qsc.add";
        public const string QUEST_COMPLETED_DELETE = "qsc.del";

        public const string QUEST_CLOSED_ADD = "qsd.add";

        /// <summary>
        /// The act and bit codes below are only sent as requests; the constructor registers none of
        /// them as a listener.
        /// </summary>
        public const string QUEST_CLOSE = "act.qsc";
        public const string CLIENT_QUEST_CLOSE = "act.cqs";
        public const string QUEST_STATISTICS = "bit.qps";

        public QuestPlugin(ServerController server)
        {
            server.AddServerEventListener(QUEST_COMPLETED_ADD, QuestCompletedAdd);
            server.AddServerEventListener(QUEST_COMPLETED_DELETE, QuestCompletedDelete);

            server.AddServerEventListener(QUEST_CLOSED_ADD, QuestClosedAdd);
        }

        public event ParameterHandler<QuestEventData> CompletedQuestsAdded;
        public event ParameterHandler<QuestEventData> CompletedQuestsDeleted;

        public event ParameterHandler<QuestEventData> ClosedQuestsAdded;

        void QuestCompletedAdd(SocketEventData data)
        {
            // With no subscriber, the payload object is never built and the message is dropped.
            if (CompletedQuestsAdded != null)
                CompletedQuestsAdded(new QuestEventData(data, false));
        }

        void QuestCompletedDelete(SocketEventData data)
        {
            if (CompletedQuestsDeleted != null)
                CompletedQuestsDeleted(new QuestEventData(data, false));
        }

        void QuestClosedAdd(SocketEventData data)
        {
            if (ClosedQuestsAdded != null)
                ClosedQuestsAdded(new QuestEventData(data, true));
        }

        public void Close(int questId)
        {
            SendAndWait(RequestBuilder.Build(QUEST_CLOSE)
                                      .AddParam("qid", questId));
        }

        public void ClientClose(int questId)
        {
            // Sends the same request as Close, but under CLIENT_QUEST_CLOSE and with an extra "v"
            // parameter fixed at 1.
            SendAndWait(RequestBuilder.Build(CLIENT_QUEST_CLOSE)
                                      .AddParam("qid", questId)
                                      .AddParam("v", 1));
        }

        public void QuestStatictics(int questId, int categoryType, int progressType)
        {
            SendAndWait(RequestBuilder.Build(QUEST_STATISTICS)
                                      .AddParam("qid", questId)
                                      .AddParam("qct", categoryType)
                                      .AddParam("qpt", progressType));
        }
    }
}
