/*
 * Links the client to the server's unit recovery feature. Six incoming codes map onto two events:
 * three raise RecoveryChanged and three raise RecoveryQueueChanged. The add, update or delete
 * suffix of each code sets the UpdateTypes value. Four request methods send actions for one city,
 * given by cityId, through SendAndWait. SPEED_UP_RECOVER is the one code used in both directions:
 * Speedup sends it, and a message arriving under it raises SuccessSpeedUp.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using SimpleJson;

namespace Server
{
    public class RecoveryPlugin : BasePlugin
    {
        public const string UNITS_ADD = "lzr.add";
        public const string UNITS_UPDATE = "lzr.upd";
        public const string UNITS_REMOVE = "lzr.del";

        public const string ADD_RECOVER_QUEUE = "lrr.add";
        public const string UPDATE_RECOVER_QUEUE = "lrr.upd";
        public const string REMOVE_RECOVER_QUEUE = "lrr.del";

        public const string RECOVER_UNITS = "act.lzr";
        public const string REMOVE_UNIT = "act.lzd";
        public const string SPEED_UP_RECOVER = "act.lzs";
        public const string CANCEL_RECOVER = "act.lzn";

        public RecoveryPlugin(ServerController server)
        {
            server.AddServerEventListener(UNITS_ADD, UnitsAddHandler);
            server.AddServerEventListener(UNITS_UPDATE, UnitsUpdateHandler);
            server.AddServerEventListener(UNITS_REMOVE, UnitsRemoveHandler);

            server.AddServerEventListener(ADD_RECOVER_QUEUE, AddQueueHandler);
            server.AddServerEventListener(UPDATE_RECOVER_QUEUE, UpdateQueueHandler);
            server.AddServerEventListener(REMOVE_RECOVER_QUEUE, RemoveQueueHandler);

            // This registers the same code that Speedup sends, so any incoming message under it is
            // reported as SuccessSpeedUp rather than through the queue events.
            server.AddServerEventListener(SPEED_UP_RECOVER, RecoverySuccessSpeedUpHandler);
        }

        public event UpdateHandler<RecoveryEventData> RecoveryChanged;
        public event UpdateHandler<RecoveryEventData> RecoveryQueueChanged;

        public event UpdateHandler<RecoveryEventData> SuccessSpeedUp;

        public void Recover(int cityId, Dictionary<UnitId, int> units, ObtainType obtainType)
        {
            // An empty units dictionary returns at once, so no request is sent at all.
            if (units.Count == 0) return;

            SendAndWait(RequestBuilder.Build(RECOVER_UNITS)
                        .AddParam("cid", cityId)
                        .AddParam("unt", DataHelper.CreateUnitsJson(units))
                        .AddParam("oid", (int)obtainType));
        }

        public void RemoveUnit(int cityId, UnitId unitId)
        {
            SendAndWait(RequestBuilder.Build(REMOVE_UNIT)
                        .AddParam("cid", cityId)
                        .AddParam("uid", (int)unitId));
        }

        public void Speedup(int cityId, int queueKey, int itemId, bool money)
        {
            SendAndWait(RequestBuilder.Build(SPEED_UP_RECOVER)
                        .AddParam("cid", cityId)
                        .AddParam("lkk", queueKey)
                        .AddParam("iid", itemId)
                        .AddParam("m", money?1:0));
        }

        public void CancelRecover(int cityId, int queueKey)
        {
            SendAndWait(RequestBuilder.Build(CANCEL_RECOVER)
                        .AddParam("cid", cityId)
                        .AddParam("lkk", queueKey));            
        }

        void RecoverySuccessSpeedUpHandler(SocketEventData data)
        {
            // Always reported as UpdateTypes.Update, whatever the message holds.
            if (SuccessSpeedUp != null)
                SuccessSpeedUp(UpdateTypes.Update, new RecoveryEventData(data));
        }

        void UnitsAddHandler(SocketEventData data)
        {
            if (RecoveryChanged != null)
                RecoveryChanged(UpdateTypes.Add, new RecoveryEventData(data));
        }

        void UnitsUpdateHandler(SocketEventData data)
        {
            if (RecoveryChanged != null)
                RecoveryChanged(UpdateTypes.Update, new RecoveryEventData(data));
        }

        void UnitsRemoveHandler(SocketEventData data)
        {
            // Each handler wraps the entire message in a new RecoveryEventData. When no one is
            // subscribed, nothing is built and the message is dropped.
            if (RecoveryChanged != null)
                RecoveryChanged(UpdateTypes.Remove, new RecoveryEventData(data));
        }

        void AddQueueHandler(SocketEventData data)
        {
            if (RecoveryQueueChanged != null)
                RecoveryQueueChanged(UpdateTypes.Add, new RecoveryEventData(data));
        }

        void UpdateQueueHandler(SocketEventData data)
        {
            if (RecoveryQueueChanged != null)
                RecoveryQueueChanged(UpdateTypes.Update, new RecoveryEventData(data));
        }

        void RemoveQueueHandler(SocketEventData data)
        {
            if (RecoveryQueueChanged != null)
                RecoveryQueueChanged(UpdateTypes.Remove, new RecoveryEventData(data));
        }

    }
}
