/*
 * Connects a city's unit management to the server. Incoming codes fall into three groups, each
 * with its own event: unit codes raise Changed, queue codes raise QueueChanged and wall codes
 * raise HideoutChanged. The speed-up code raises SuccessSpeedUp. Only the queue group has an add
 * code, so units and wall contents are reported only as updates or removals. Six request methods
 * send actions through SendAndWait, and each one puts the city id under "cid" first.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Server
{
    public class UnitPlugin : BasePlugin
    {
        public const string UNITS_UPDATE = "unt.upd";
        public const string UNITS_DELETE = "unt.del";

        public const string UNITS_ADD_QUEUE = "utq.add";
        public const string UNITS_UPDATE_QUEUE = "utq.upd";
        public const string UNITS_DELETE_QUEUE = "utq.del";

        public const string UNITS_WALL_UPDATE = "wll.upd";
        public const string UNITS_WALL_DELETE = "wll.del";

        public const string UNITS_SUCCESS_BUY = "act.uta";
        public const string UNITS_SUCCESS_SPEED_UP = "act.uts";
        public const string UNITS_SUCCESS_DELETE = "act.utd";
        public const string UNITS_SUCCESS_ADD_WALL = "act.wla";
        public const string UNITS_SUCCESS_DELETE_WALL = "act.wld";
        public const string UNITS_REMOVE = "act.und";

        public const string UNITS_ACCESS_UPDATE = "aut.upd";


        public UnitPlugin(ServerController server)
        {
            server.AddServerEventListener(UNITS_UPDATE, UnitsUpdateHandler);
            server.AddServerEventListener(UNITS_DELETE, UnitsDeleteHandler);

            server.AddServerEventListener(UNITS_ADD_QUEUE, UnitsAddQueueHandler);
            server.AddServerEventListener(UNITS_UPDATE_QUEUE, UnitsUpdateQueueHandler);
            server.AddServerEventListener(UNITS_DELETE_QUEUE, UnitsDeleteQueueHandler);

            server.AddServerEventListener(UNITS_WALL_UPDATE, UnitsWallUpdateHandler);
            server.AddServerEventListener(UNITS_WALL_DELETE, UnitsWallDeleteHandler);

            // Only the speed-up action code is listened for; the other action codes are sent but
            // never registered here.
            server.AddServerEventListener(UNITS_SUCCESS_SPEED_UP, UnitsSuccessSpeedUpHandler);
        }

        public event UpdateHandler<UnitEventData> Changed;
        public event UpdateHandler<UnitEventData> SuccessSpeedUp;

        public event UpdateHandler<UnitEventData> QueueChanged;
        public event UpdateHandler<UnitEventData> HideoutChanged;

        /// <summary>
        /// id and obtains go out as enum integers and count goes out unchanged under "c". For
        /// example, buying 5 units in city 12 sends cid 12, uid as the unit's enum value and c 5.
        /// </summary>
        public void Buy(int cityId, UnitId id, int count, ObtainType obtains)
        {
            SendAndWait(RequestBuilder.Build(UNITS_SUCCESS_BUY)
                                      .AddParam("cid", cityId)
                                      .AddParam("uid", (int)id)
                                      .AddParam("c", count)
                                      .AddParam("oid", (int)obtains));
        }

        public void Speedup(int cityId, int queueKey, int itemId, bool money)
        {
            SendAndWait(RequestBuilder.Build(UNITS_SUCCESS_SPEED_UP)
                                      .AddParam("cid", cityId)
                                      .AddParam("tkk", queueKey)
                                      .AddParam("iid", itemId)
                                      .AddParam("m", money?1:0));
        }

        public void DeleteQueue(int cityId, int key)
        {
            SendAndWait(RequestBuilder.Build(UNITS_SUCCESS_DELETE)
                                      .AddParam("cid", cityId)
                                      .AddParam("tkk", key));
        }

        /// <summary>
        /// units maps unit type to count and is serialized by DataHelper.CreateUnitsJson. Unlike
        /// RecoveryPlugin.Recover there is no empty check, so an empty dictionary is still sent.
        /// </summary>
        public void Hide(int cityId, Dictionary<UnitId, int> units)
        {
            SendAndWait(RequestBuilder.Build(UNITS_SUCCESS_ADD_WALL)
                                      .AddParam("cid", cityId)
                                      .AddParam("unt", DataHelper.CreateUnitsJson(units)));
        }

        /// <summary>
        /// Same request shape as Hide, but under the delete-wall code.
        /// </summary>
        public void Unhide(int cityId, Dictionary<UnitId, int> units)
        {
            SendAndWait(RequestBuilder.Build(UNITS_SUCCESS_DELETE_WALL)
                                      .AddParam("cid", cityId)
                                      .AddParam("unt", DataHelper.CreateUnitsJson(units)));
        }

        /// <summary>
        /// Remove names one unit type and a count directly, rather than sending a JSON map.
        /// </summary>
        public void Remove(int cityId, UnitId unitId, int count)
        {
            SendAndWait(RequestBuilder.Build(UNITS_REMOVE)
                        .AddParam("cid", cityId)
                        .AddParam("uid", (int)unitId)
                        .AddParam("c", count));

        }

        void UnitsSuccessSpeedUpHandler(SocketEventData data)
        {
            // Speed-up messages are always reported as UpdateTypes.Update.
            if (SuccessSpeedUp != null)
                SuccessSpeedUp(UpdateTypes.Update, new UnitEventData(data));
        }

        void UnitsUpdateHandler(SocketEventData data)
        {
            // No add handler feeds Changed, so subscribers only ever receive Update or Remove from
            // it.
            if (Changed != null)
                Changed(UpdateTypes.Update, new UnitEventData(data));
        }

        void UnitsDeleteHandler(SocketEventData data)
        {
            if (Changed != null)
                Changed(UpdateTypes.Remove, new UnitEventData(data));
        }

        void UnitsAddQueueHandler(SocketEventData data)
        {
            // The queue handlers are the only unit handlers that report UpdateTypes.Add.
            if (QueueChanged != null)
                QueueChanged(UpdateTypes.Add, new UnitEventData(data));
        }

        void UnitsUpdateQueueHandler(SocketEventData data)
        {
            if (QueueChanged != null)
                QueueChanged(UpdateTypes.Update, new UnitEventData(data));
        }

        void UnitsDeleteQueueHandler(SocketEventData data)
        {
            if (QueueChanged != null)
                QueueChanged(UpdateTypes.Remove, new UnitEventData(data));
        }

        void UnitsWallUpdateHandler(SocketEventData data)
        {
            // Wall messages go to HideoutChanged rather than Changed; as with units, only Update
            // and Remove occur.
            if (HideoutChanged != null)
                HideoutChanged(UpdateTypes.Update, new UnitEventData(data));
        }

        void UnitsWallDeleteHandler(SocketEventData data)
        {
            // Each handler builds its UnitEventData only when the event has a subscriber.
            if (HideoutChanged != null)
                HideoutChanged(UpdateTypes.Remove, new UnitEventData(data));
        }
    }
}
