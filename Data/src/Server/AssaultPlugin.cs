/*
 * Bridges assault messages between the game client and the server. The constructor subscribes
 * private handlers to server event codes. Each handler parses the message JSON into AssaultData or
 * AssaultPartyData and raises the matching public event, while the public methods build requests
 * with RequestBuilder and hand them to SendAndWait. The handlers that build lists or party data
 * return early when nothing is subscribed, so no parsing happens then. The count handler also
 * writes shared state on Core.Game.User before it notifies.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using SimpleJson;
using Braredex.Vikings.Server.API.Dictionary;

namespace Server
{
    public class AssaultPlugin : BasePlugin
    {
        #region Const

        /// <summary>
        /// The act.* codes are requests sent by the public methods below; ASSAULT_CREATE is also
        /// subscribed in the constructor.
        /// </summary>
        public const string ASSAULT_CREATE = "act.aad";
        public const string ASSAULT_LIST = "act.aal";
        public const string ASSAULT_CANCEL = "act.asc";
        public const string ASSAULT_OPEN = "act.aao";
        public const string ASSAULT_JOIN = "act.aaj";
        public const string ASSAULT_EXTEND = "act.aex";
        public const string ASSAULT_REMOVE_PARTY = "act.apc";

        /// <summary>
        /// The ass.* codes arrive from the server, and the constructor routes each of them to one
        /// handler.
        /// </summary>
        public const string ASSAULT_PARTY_ADD = "ass.pas";
        public const string ASSAULT_PARTY_UPDATE = "ass.pup";
        public const string ASSAULT_ADD = "ass.add";
        public const string ASSAULT_UPDATE = "ass.upd";
        public const string ASSAULT_DELETE = "ass.del";
        public const string ASSAULT_COUNT = "ass.cnt";

        #endregion Const

        #region Events

        public event ParameterHandler<AssaultData> AssaultCreate;
        /// <summary>
        /// Raised once per ass.add message with one entry for each element of its ass array.
        /// </summary>
        public event ParameterHandler< List<AssaultData> > AssaultAdd;
        public event ParameterHandler<AssaultData> AssaultUpdate;
        public event ParameterHandler<string> AssaultDelete;
        public event ParameterHandler< List<AssaultPartyData> > AssaultPartyAdd;
        public event ParameterHandler<AssaultPartyData> AssaultPartyUpdate;
        /// <summary>
        /// Carries no data; subscribers read the refreshed Core.Game.User.AssaultCount instead.
        /// </summary>
        public event EmptyHandler AssaultCount;

        #endregion Events
        
        /// <summary>
        /// Listeners are registered only here, so this must be built with the controller that will
        /// dispatch the messages.
        /// </summary>
        public AssaultPlugin(ServerController server)
        {
            server.AddServerEventListener(ASSAULT_CREATE, new ServerController.ServerEventHandler(AssaultCreateHandler));
            server.AddServerEventListener(ASSAULT_ADD, new ServerController.ServerEventHandler(AssaultAddHandler));
            server.AddServerEventListener(ASSAULT_DELETE, new ServerController.ServerEventHandler(AssaultDeleteHandler));
            server.AddServerEventListener(ASSAULT_UPDATE, new ServerController.ServerEventHandler(AssaultUpdateHandler));
            server.AddServerEventListener(ASSAULT_PARTY_ADD, new ServerController.ServerEventHandler(AssaultPartyAddHandler));
            server.AddServerEventListener(ASSAULT_PARTY_UPDATE, new ServerController.ServerEventHandler(AssaultPartyUpdateHandler));
            server.AddServerEventListener(ASSAULT_COUNT, new ServerController.ServerEventHandler(AssaultCountHandler));
        }

        #region Handlers

        private void AssaultPartyUpdateHandler(SocketEventData data)
        {
            if (AssaultPartyUpdate == null)
                return;

            // The assault id comes from the top-level aid field and is passed alongside the party
            // data.
            AssaultPartyUpdate(
                new AssaultPartyData(data.Data, data.ReceiveTime, (string)data.Data["aid"])
            );
        }

        private void AssaultCountHandler(SocketEventData data)
        {
            // Assigned before the event fires so subscribers see the new count; the assignment
            // runs even when nobody listens.
            Core.Game.User.AssaultCount = new Data.AssaultCountData(data.Data);

            if (AssaultCount != null)
                AssaultCount();
        }

        private void AssaultDeleteHandler(SocketEventData data)
        {
            // Subscribers get only the assault id string read from aid, not a parsed assault.
            if (AssaultDelete != null)
                AssaultDelete((string)data.Data["aid"]);
        }

        private void AssaultPartyAddHandler(SocketEventData data)
        {
            if (AssaultPartyAdd == null)
                return;

            var result = new List<AssaultPartyData>();

            // Every entry of the pas array shares the single aid of the enclosing message; an
            // empty array still raises the event with an empty list.
            foreach (JSONNode item in data.Data["pas"].AsArray)
                result.Add(new AssaultPartyData(item, data.ReceiveTime, (string)data.Data["aid"]));

            AssaultPartyAdd(result);
        }

        private void AssaultUpdateHandler(SocketEventData data)
        {
            if (AssaultUpdate != null)
                AssaultUpdate(new AssaultData(data.Data, data.ReceiveTime));
        }

        private void AssaultAddHandler(SocketEventData data)
        {
            if (AssaultAdd == null)
                return;

            var result = new List<AssaultData>();

            // Each element becomes one AssaultData, and all of them share the message's receive
            // time.
            foreach (JSONNode item in data.Data["ass"].AsArray)
                result.Add(new AssaultData(item, data.ReceiveTime));

            AssaultAdd(result);
        }

        private void AssaultCreateHandler(SocketEventData data)
        {
        }

        #endregion Handlers

        #region Public methods

        /// <summary>
        /// sendHero goes out as lowercase text, so true is sent as "true" rather than "True";
        /// DataHelper.CreateUnitsJson serializes the units before they are sent.
        /// </summary>
        public void CreateAssault(int cityId, Point p, Dictionary<UnitId, int> units, bool sendHero, int timerId)
        {
            SendAndWait(RequestBuilder.Build(ASSAULT_CREATE)
                .AddParam("cid", cityId)
                .AddParam("x", p.X)
                .AddParam("y", p.Y)
                .AddParam("h", sendHero.ToString().ToLowerInvariant())
                .AddParam("unt", DataHelper.CreateUnitsJson(units))
                .AddParam("tid", timerId));
        }

        public void RequestAssaultList()
        {
            SendAndWait(RequestBuilder.Build(ASSAULT_LIST));
        }

        public void CancelAssault(string id, int cityId)
        {
            SendAndWait(RequestBuilder.Build(ASSAULT_CANCEL)
                .AddParam("cid", cityId)
                .AddParam("aid", id));
        }

        public void AssaultOpen(string id)
        {
            SendAndWait(RequestBuilder.Build(ASSAULT_OPEN)
                .AddParam("aid", id));
        }

        public void AssaultJoin(string id, int cityId, Dictionary<UnitId, int> units, bool sendHero)
        {
            SendAndWait(RequestBuilder.Build(ASSAULT_JOIN)
                .AddParam("aid", id)
                .AddParam("cid", cityId)
                .AddParam("h", sendHero.ToString().ToLowerInvariant())
                .AddParam("unt", DataHelper.CreateUnitsJson(units)));
        }

        /// <summary>
        /// asid is sent under the same aid key that the other requests use for the assault id.
        /// </summary>
        public void RemoveMember(int cityId, string asid, int uid)
        {
            SendAndWait(RequestBuilder.Build(ASSAULT_REMOVE_PARTY)
                .AddParam("aid", asid)
                .AddParam("cid", cityId)
                .AddParam("uid", uid));
        }

        public void AssaultExtend(string asid, bool money)
        {
            // money is sent as lowercase text under m, so false becomes "false".
            SendAndWait(RequestBuilder.Build(ASSAULT_EXTEND)
                .AddParam("aid", asid)
                .AddParam("m", money.ToString().ToLowerInvariant()));
        }

        #endregion Public methods
    }
}
