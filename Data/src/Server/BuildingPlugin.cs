/*
 * Bridges building actions in a city between the game server and local code. Each public method
 * builds one request named by an action constant, adds the city id and the keys for that action,
 * and passes it to SendAndWait. The constructor subscribes nine incoming server message names to
 * private handlers. Each handler wraps the raw payload in a BuildingEventData and raises one of
 * four C# events, tagged Add, Update or Remove according to which message arrived.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Server
{
    public class BuildingPlugin : BasePlugin
    {
        #region Const

        /// <summary>
        /// Names of incoming server messages: the bld, blq and drq groups feed Changed,
        /// QueueChanged and DestroyChanged, and the add, upd and del suffixes select Add, Update
        /// and Remove.
        /// </summary>
        public const string BUILDING_ADD = "bld.add";
        public const string BUILDING_UPDATE = "bld.upd";
        public const string BUILDING_DELETE = "bld.del";

        public const string BUILDING_ADD_QUEUE = "blq.add";
        public const string BUILDING_UPDATE_QUEUE = "blq.upd";
        public const string BUILDING_DELETE_QUEUE = "blq.del";

        public const string BUILDING_DESTROY_ADD = "drq.add";
        public const string BUILDING_DESTROY_UPDATE = "drq.upd";
        public const string BUILDING_DESTROY_DELETE = "drq.del";

        /// <summary>
        /// Request names sent by the public methods. Only BUILDING_SUCCESS_SPEED_UP is also
        /// subscribed in the constructor, so that one name goes out as a request and also comes
        /// back as the SuccessSpeedUp event.
        /// </summary>
        public const string BUILDING_DESTROY_CANCEL = "act.dsc";
        public const string BUILDING_DESTROY_SPEED_UP = "act.dss";

        public const string BUILDING_SUCCESS_ADD = "act.bda";
        public const string BUILDING_SUCCESS_UPGRADE = "act.bdu";
        public const string BUILDING_SUCCESS_DELETE = "act.bdd";
        public const string BUILDING_SUCCESS_MOVE = "act.bdm";
        public const string BUILDING_SUCCESS_SPEED_UP = "act.bds";
        public const string BUILDING_SUCCESS_CANCEL = "act.bdn";
        public const string BUILDING_SUCCESS_CHANGE = "act.bmr";

        public const string BUILDING_SUCCESS_COMPLETE = "act.bdc";

        public const string BUILDING_SUCCESS_COMPLETE_DELETE = "act.dcp";
        #endregion Const

        /// <summary>
        /// Nothing else in the class subscribes to server messages, so a new message name needs
        /// both a constant and a line here before it can reach an event.
        /// </summary>
        public BuildingPlugin(ServerController server)
        {
            server.AddServerEventListener(BUILDING_ADD, BuildingAddHandler);
            server.AddServerEventListener(BUILDING_UPDATE, BuildingUpdateHandler);
            server.AddServerEventListener(BUILDING_DELETE, BuildingDeleteHandler);

            server.AddServerEventListener(BUILDING_ADD_QUEUE, BuildingAddQueueHandler);
            server.AddServerEventListener(BUILDING_UPDATE_QUEUE, BuildingUpdateQueueHandler);
            server.AddServerEventListener(BUILDING_DELETE_QUEUE, BuildingDeleteQueueHandler);

            server.AddServerEventListener(BUILDING_DESTROY_ADD, BuildingDestroyAddHandler);
            server.AddServerEventListener(BUILDING_DESTROY_UPDATE, BuildingDestroyUpdateHandler);
            server.AddServerEventListener(BUILDING_DESTROY_DELETE, BuildingDestroyDeleteHandler);

            server.AddServerEventListener(BUILDING_SUCCESS_SPEED_UP, BuildingSuccessSpeedUpHandler);
        }

        #region Events

        /// <summary>
        /// Raised for the bld messages; the UpdateTypes argument tells subscribers whether to add,
        /// update or remove the building described by the event data.
        /// </summary>
        public event UpdateHandler<Data.BuildingEventData> Changed;
        public event UpdateHandler<Data.BuildingEventData> QueueChanged;
        public event UpdateHandler<Data.BuildingEventData> DestroyChanged;
        public event UpdateHandler<Data.BuildingEventData> SuccessSpeedUp;

        #endregion Events

        #region Public methods

        /// <summary>
        /// Sends the building id, placement id and rotation, plus the obtain type as its int value
        /// under oid.
        /// </summary>
        public void Build(int cityId, int id, int placementId, int rotation, ObtainType obtains)
        {
            SendAndWait( RequestBuilder.Build(BUILDING_SUCCESS_ADD)
                .AddParam("cid", cityId)
                .AddParam("bid", id)
                .AddParam("pid", placementId)
                .AddParam("r", rotation)
                .AddParam("oid", (int)obtains) );
        }

        /// <summary>
        /// The building being upgraded is already placed, so it is identified by its key under bkk
        /// rather than by building id and placement.
        /// </summary>
        public void Upgrade(int cityId, int key, ObtainType obtains)
        {
            SendAndWait(RequestBuilder.Build(BUILDING_SUCCESS_UPGRADE)
                .AddParam("cid", cityId)
                .AddParam("bkk", key)
                .AddParam("oid", (int)obtains));
        }

        /// <summary>
        /// Both flags are sent as lowercase text: true.ToString() gives True, which is lowered to
        /// true. SpeedUp instead encodes its money flag as 1 or 0.
        /// </summary>
        public void Delete(int cityId, int key, bool useItem, bool useMoney)
        {
            SendAndWait(RequestBuilder.Build(BUILDING_SUCCESS_DELETE)
                .AddParam("cid", cityId)
                .AddParam("bkk", key)
                .AddParam("it", useItem.ToString().ToLowerInvariant())
                .AddParam("m", useMoney.ToString().ToLowerInvariant()));
        }

        public void Cancel(int cityId, int queueKey)
        {
            SendAndWait(RequestBuilder.Build(BUILDING_SUCCESS_CANCEL)
                .AddParam("cid", cityId)
                .AddParam("ckk", queueKey));
        }

        /// <summary>
        /// Targets a queue entry by its key under ckk. The item id goes under iid, and money is
        /// sent as 1 for true and 0 for false.
        /// </summary>
        public void SpeedUp(int cityId, int queueKey, int item, bool money)
        {
            SendAndWait(RequestBuilder.Build(BUILDING_SUCCESS_SPEED_UP)
                .AddParam("cid", cityId)
                .AddParam("ckk", queueKey)
                .AddParam("iid", item)
                .AddParam("m", money ? 1 : 0));
        }

        public void Complete(int cityId, int queueKey)
        {
            SendAndWait(RequestBuilder.Build(BUILDING_SUCCESS_COMPLETE)
                .AddParam("cid", cityId)
                .AddParam("ckk", queueKey));
        }

        /// <summary>
        /// Destroy requests identify their entry under dkk instead of ckk.
        /// </summary>
        public void DestroyCancel(int cityId, int destroyKey)
        {
            SendAndWait(RequestBuilder.Build(BUILDING_DESTROY_CANCEL)
                .AddParam("cid", cityId)
                .AddParam("dkk", destroyKey));
        }

        public void DestroySpeedUp(int cityId, int destroyKey, int item, bool money)
        {
            SendAndWait(RequestBuilder.Build(BUILDING_DESTROY_SPEED_UP)
                .AddParam("cid", cityId)
                .AddParam("dkk", destroyKey)
                .AddParam("iid", item)
                .AddParam("m", money ? 1 : 0));
        }

        /// <summary>
        /// Uses its own request name, BUILDING_SUCCESS_COMPLETE_DELETE, not
        /// BUILDING_SUCCESS_COMPLETE.
        /// </summary>
        public void DestroyComplete(int cityId, int destroyKey)
        {
            SendAndWait(RequestBuilder.Build(BUILDING_SUCCESS_COMPLETE_DELETE)
                .AddParam("cid", cityId)
                .AddParam("dkk", destroyKey));
        }
        #endregion Public methods

        #region Handlers

        /// <summary>
        /// Each handler checks for subscribers first, so when none are attached the message is
        /// dropped and no BuildingEventData is built. A speed-up is always raised as Update.
        /// </summary>
        private void BuildingSuccessSpeedUpHandler(SocketEventData data)
        {
            if (SuccessSpeedUp != null)
                SuccessSpeedUp(UpdateTypes.Update, new Data.BuildingEventData(data));
        }

        /// <summary>
        /// The three bld handlers differ only in the UpdateTypes value they pass.
        /// </summary>
        private void BuildingAddHandler(SocketEventData data)
        {
            if (Changed != null)
                Changed(UpdateTypes.Add, new Data.BuildingEventData(data));
        }

        private void BuildingUpdateHandler(SocketEventData data)
        {
            if (Changed != null)
                Changed(UpdateTypes.Update, new Data.BuildingEventData(data));
        }

        private void BuildingDeleteHandler(SocketEventData data)
        {
            if (Changed != null)
                Changed(UpdateTypes.Remove, new Data.BuildingEventData(data));
        }

        /// <summary>
        /// The blq handlers follow the same pattern and feed QueueChanged.
        /// </summary>
        private void BuildingAddQueueHandler(SocketEventData data)
        {
            if (QueueChanged != null)
                QueueChanged(UpdateTypes.Add, new Data.BuildingEventData(data));
        }

        private void BuildingUpdateQueueHandler(SocketEventData data)
        {
            if (QueueChanged != null)
                QueueChanged(UpdateTypes.Update, new Data.BuildingEventData(data));
        }

        private void BuildingDeleteQueueHandler(SocketEventData data)
        {
            if (QueueChanged != null)
                QueueChanged(UpdateTypes.Remove, new Data.BuildingEventData(data));
        }

        /// <summary>
        /// The drq handlers feed DestroyChanged, again choosing the UpdateTypes value by message
        /// name.
        /// </summary>
        private void BuildingDestroyAddHandler(SocketEventData data)
        {
            if (DestroyChanged != null)
                DestroyChanged(UpdateTypes.Add, new Data.BuildingEventData(data));
        }

        private void BuildingDestroyUpdateHandler(SocketEventData data)
        {
            if (DestroyChanged != null)
                DestroyChanged(UpdateTypes.Update, new Data.BuildingEventData(data));
        }

        private void BuildingDestroyDeleteHandler(SocketEventData data)
        {
            if (DestroyChanged != null)
                DestroyChanged(UpdateTypes.Remove, new Data.BuildingEventData(data));
        }
        #endregion Handlers
    }
}
