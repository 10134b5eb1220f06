/*
 * Bridges two socket connections, one to a balancer and one to the game server, onto Unity's main
 * thread. Each connection reports through its own callback, which only turns the socket event into
 * a SocketEventData and enqueues it under a lock. Incoming payloads are first split into one event
 * per JSON object that carries a non-empty "e" field. Update then drains the queue each frame, and
 * ProcessEvent raises the matching public event, with messages going out through ProcessMessage.
 * Connections are created on first connect and cleared on disconnect, so sends and status checks
 * must cope with a null socket.
 */
namespace Server
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using HSServer;
    using SimpleJson;
    using UnityEngine;

    /// <summary>
    /// This class communicate with socket server.
    /// </summary>
    public class SocketConnection : MonoBehaviour
    {
        #region private field

        /// <summary>
        /// Shared between the connection callbacks, which enqueue, and Update, which dequeues;
        /// every access takes a lock on this queue itself.
        /// </summary>
        private readonly Queue<SocketEventData> _queue = new Queue<SocketEventData>();

        #endregion

        #region events fields

        /// <summary>
        /// Occurs when connect to balancer.
        /// </summary>
        public event EmptyHandler BalancerConnected;

        /// <summary>
        /// Occurs when disconnect from balancer.
        /// </summary>
        public event EmptyHandler BalancerDisconnected;

        /// <summary>
        /// Occurs when got error while communiating with balancer.
        /// </summary>
        public event ParameterHandler<HSErrorEventArgs> BalancerError;

        /// <summary>
        /// Occurs when connect to game.
        /// </summary>
        public event EmptyHandler GameConnected;

        /// <summary>
        /// Occurs when disconnect from game.
        /// </summary>
        public event EmptyHandler GameDisconnected;

        /// <summary>
        /// Occurs when got error while communiating with game.
        /// </summary>
        public event ParameterHandler<HSErrorEventArgs> GameError;

        /// <summary>
        /// Occurs when got message from socket server.
        /// </summary>
        public event ParameterHandler<SocketMessageEventArgs> ProcessMessage;

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="SocketConnection"/> class.
        /// </summary>
        public SocketConnection()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Null until BalanserConnect first runs and again after DisconnectBalancer, so readers
        /// must check for null.
        /// </summary>
        public HSConnection BalanserSocket { get; private set; }

        public HSConnection GameSocket { get; private set; }

        /// <summary>
        /// False both when no connection object exists and when one exists but is not connected;
        /// ProcessEvent uses this to drop balancer messages that are processed after the link is
        /// gone.
        /// </summary>
        public bool IsBalancerConnected
        {
            get { return IsConnected(BalanserSocket); }
        }

        public bool IsGameConnected
        {
            get { return IsConnected(GameSocket); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Reuses an existing connection object and returns true at once if it is already
        /// connected; otherwise it returns whatever Connect reports.
        /// </summary>
        public bool BalanserConnect(string ip, int port)
        {
            Core.Log("SocketConnection.BalanserConnect: ip:port={0}:{1}, is connection exists {2}, is connected {3}", ip, port, BalanserSocket != null, BalanserSocket != null ? BalanserSocket.Connected : false);
            if (BalanserSocket == null)
            {
                BalanserSocket =  new HSConnection(BalanserCallback);
            }
            Core.LogVerbose("SocketConnection.BalanserConnect: connection created");
            if (BalanserSocket.Connected)
            {
                return true;
            }
            return BalanserSocket.Connect(ip, port, true);
        }

        /// <summary>
        /// Unlike BalanserConnect this reports no result; a failed Connect is only logged, and the
        /// outcome reaches callers later through the GameConnected or GameError events.
        /// </summary>
        public void GameConnect(string ip, int port)
        {
            Core.Log("SocketConnection.GameConnect: {0}:{1}", ip, port);
            if (GameSocket == null)
            {
                GameSocket = new HSConnection(GameCallback);
            }
            Core.LogVerbose("SocketConnection.GameConnect: connection created");
            if (!GameSocket.Connect(ip, port, true))
            {
                Core.Log("Problem with connection to server");
            }
            Core.LogVerbose("SocketConnection.GameConnect.end");
        }

        /// <summary>
        /// Does nothing when there is no game connection, for example after DisconnectGame; the
        /// plugin id is sent as one byte (PLUGIN_GAME 1 goes out as byte 1) and the text as UTF-8.
        /// </summary>
        public void Send(int plugin, string data)
        {
            if (GameSocket == null) return;

            if (Core.Params.IsDebug)
            {
                // Messages starting with these two prefixes are logged under a short label rather
                // than with their full payload.
                if (data.StartsWith("[{\"e\":\"act.kns"))
                    Core.Log("Send(" + plugin + "): KingdomPlugin.RQ_KINGDOM_SECTORS");
                else
                if (data.StartsWith("[{\"e\":\"act.sca"))
                    Core.Log("Send(" + plugin + "): KingdomPlugin.SECTORS_ADD_WATCH");
                else
                    Core.Log("Send(" + plugin + "): " + data);
            }

            byte[] message = Encoding.UTF8.GetBytes(data);
            GameSocket.Send((byte)plugin, message);
        }

        /// <summary>
        /// Same as Send, but over the balancer connection and with every payload logged in debug
        /// mode.
        /// </summary>
        public void SendBalanser(int plugin, string data)
        {
            if (BalanserSocket == null) return;

            if (Core.Params.IsDebug)
            {
                Core.Log("SendBalanser(" + plugin + "): " + data);
            }

            byte[] message = Encoding.UTF8.GetBytes(data);
            BalanserSocket.Send((byte)plugin, message);
        }

        public void Disconnect()
        {
            DisconnectGame();
            DisconnectBalancer();
        }

        /// <summary>
        /// Clearing the property after Disconnect makes IsGameConnected false, so game messages
        /// still in the queue are dropped by ProcessEvent, and a later GameConnect builds a fresh
        /// connection.
        /// </summary>
        public void DisconnectGame(bool wait = true)
        {
            if (GameSocket == null) return;

            GameSocket.Disconnect(wait);
            GameSocket = null;
        }

        public void DisconnectBalancer(bool wait = true)
        {
            if (BalanserSocket == null) return;

            BalanserSocket.Disconnect(wait);
            BalanserSocket = null;
        }

        #endregion

        #region Socket's callbacks

        /// <summary>
        /// Never raises events itself; it only queues them for Update. Messages are parsed here
        /// before queuing, and event types other than the four listed are ignored.
        /// </summary>
        private void BalanserCallback(HSEvent e)
        {
            var newEvent = new SocketEventData();
            switch (e.Type)
            {
                case HSEventType.MESSAGE:
                    ParseServerMessage(SocketEventType.BalancerMessage, e.Message);
                    return;

                case HSEventType.CONNECT:
                    newEvent.Type = SocketEventType.BalancerConnected;
                    break;
                case HSEventType.DISCONNECT:
                    newEvent.Type = SocketEventType.BalancerDisconnected;
                    break;
                case HSEventType.ERROR:
                    newEvent.Type = SocketEventType.BalancerError;
                    // The error text is wrapped as JSON data so it fits the same queue item shape;
                    // ProcessEvent reads it back through Data.Value.
                    newEvent.Data = new JSONData(e.ErrorText);
                    break;
                default:
                    return;
            }
            lock (_queue)
                _queue.Enqueue(newEvent);
        }

        /// <summary>
        /// Mirror of BalanserCallback for the game connection, tagging events with the Game types.
        /// </summary>
        private void GameCallback(HSEvent e)
        {
            var newEvent = new SocketEventData();
            switch (e.Type)
            {
                case HSEventType.MESSAGE:
                    ParseServerMessage(SocketEventType.GameMessage, e.Message);
                    return;

                case HSEventType.CONNECT:
                    newEvent.Type = SocketEventType.GameConnected;
                    break;
                case HSEventType.DISCONNECT:
                    newEvent.Type = SocketEventType.GameDisconnected;
                    break;
                case HSEventType.ERROR:
                    newEvent.Type = SocketEventType.GameError;
                    newEvent.Data = new JSONData(e.ErrorText);
                    break;
                default:
                    return;
            }
            lock (_queue)
                _queue.Enqueue(newEvent);
        }

        /// <summary>
        /// Turns one raw payload into zero or more queued events of the given type.
        /// </summary>
        private void ParseServerMessage(SocketEventType type, byte[] message)
        {
            if (message == null) return;
            // A two-byte payload with exactly these byte values is dropped before any decoding.
            if (message.Length == 2 && message[0] == 91 && message[1] == 93) return;

            string serverMessage = Encoding.UTF8.GetString(message);
            if (string.IsNullOrEmpty(serverMessage)) return;

            // JSON that fails to parse yields no events.
            var parsed = JSON.Parse(serverMessage);
            if (parsed == null)
                return;

            var results = new List<JSONNode>();
            // A top-level array is split so each element becomes its own event; any other node is
            // treated as a single message. For example, an array of three objects where only two
            // have a non-empty "e" field queues two events.
            JSONArray array = parsed.AsArray;
            if (array != null)
            {
                foreach (var node in array)
                {
                    results.Add(node);
                }
            }
            else
            {
                results.Add(parsed);
            }

            foreach (JSONNode result in results)
            {
                // Nodes without an "e" key, or with an empty value for it, are skipped, so only
                // items carrying that field reach the handlers.
                if (!result.ContainsKey("e"))
                    continue;

                var e = result["e"].Value;

                if (string.IsNullOrEmpty(e))
                    continue;

                var newEvent = new SocketEventData();
                newEvent.Type = type;
                newEvent.Data = result;
                // Each item is enqueued separately and in array order, so handlers see them in the
                // order the server sent them.
                lock (_queue)
                    _queue.Enqueue(newEvent);
            }
        }

        #endregion

        #region Eevent handlers


        /// <summary>
        /// Called every frame, if the MonoBehaviour is enabled.
        /// </summary>
        private void Update()
        {
            // The whole backlog is drained in one frame. The lock is held only while taking each
            // event, so handlers run without it and socket threads can keep enqueuing.
            while (true)
            {
                SocketEventData next;
                lock (_queue)
                {
                    if (_queue.Count == 0)
                        break;
                    next = _queue.Dequeue();
                }
                ProcessEvent(next);
            }
        }

        /// <summary>
        /// Processes the event.
        /// </summary>
        /// <param name="data">The data.</param>
        private void ProcessEvent(SocketEventData data)
        {
            // Connection state is checked when the event is processed, not when it was queued, so
            // a message is discarded if its connection is no longer connected or has been cleared
            // by the time the frame runs.
            switch (data.Type)
            {
                case SocketEventType.BalancerMessage:
                    if (IsBalancerConnected)
                    {
                        ProcessMessageItem(data);
                    }
                break;
                case SocketEventType.GameMessage:
                // SpaceMessage items are gated by the game connection as well.
                case SocketEventType.SpaceMessage:
                    if (IsGameConnected)
                    {
                        ProcessMessageItem(data);
                    }
                break;

                case SocketEventType.BalancerConnected:
                    if (Core.Params.IsDebug)
                        Core.Log("SocketConnection.ProcessEvent: Connected to Balancer");
                    if (BalancerConnected != null)
                        BalancerConnected();
                    break;

                case SocketEventType.BalancerDisconnected:
                    if (Core.Params.IsDebug)
                        Core.Log("SocketConnection.ProcessEvent: Disconnected from Balancer");
                    if (BalancerDisconnected != null)
                        BalancerDisconnected();
                    break;

                // Error events carry the text stored by the callback in Data.
                case SocketEventType.BalancerError:
                    if (Core.Params.IsDebug)
                        Core.LogWarning("SocketConnection.ProcessEvent: balancer error: " + data.Data.Value);
                    if (BalancerError != null)
                        BalancerError(new HSErrorEventArgs(data.Data.Value));
                    break;

                case SocketEventType.GameConnected:
                    if (Core.Params.IsDebug)
                        Core.Log("SocketConnection.ProcessEvent: Connection to GameServer");
                    if (GameConnected != null)
                        GameConnected();
                    break;

                case SocketEventType.GameDisconnected:
                    if (Core.Params.IsDebug)
                        Core.Log("SocketConnection.ProcessEvent: Disconnected from Game");
                    if (GameDisconnected != null)
                        GameDisconnected();
                    break;

                case SocketEventType.GameError:
                    if (Core.Params.IsDebug)
                        Core.LogWarning("SocketConnection.ProcessEvent: game error: " + data.Data.Value);
                    if (GameError != null)
                        GameError(new HSErrorEventArgs(data.Data.Value));
                    break;
            }
        }

        /// <summary>
        /// Hands one message to ProcessMessage subscribers. SpaceMessage items are logged whenever
        /// verbose debugging is on; other messages are logged unless their action field is one of
        /// the two listed values.
        /// </summary>
        private void ProcessMessageItem(SocketEventData data)
        {
            if (data.Type == SocketEventType.SpaceMessage)
            {
                if (Core.Params.IsDebugVerbose)
                    Core.LogVerbose("SocketConnection.ProcessEvent: {0}", data.Data.ToString());
            }
            else
            if (Core.Params.IsDebugVerbose
                && data.ActionField != "wld.upd"
                && data.ActionField != "wld.lcn")
                Core.LogVerbose("SocketConnection.ProcessEvent: {0}", data.Data.ToString());
            // Any exception thrown by a subscriber is logged and swallowed, so Update keeps
            // draining the remaining queued events in the same frame.
            try
            {
                ProcessMessage(new SocketMessageEventArgs(data));
            }
            catch (Exception exc)
            {
                UnityEngine.Debug.LogException(exc);
            }
        }

        #endregion

        #region Utilities
        /// <summary>
        /// Called when the application is quiting.
        /// </summary>
        private void OnApplicationQuit()
        {
            // Disposes both connections on quit; the properties are not cleared here.
            if (BalanserSocket != null)
                BalanserSocket.Dispose();

            if (GameSocket != null)
                GameSocket.Dispose();
        }

        /// <summary>
        /// Shared null-safe check behind both connection status properties.
        /// </summary>
        private bool IsConnected(HSConnection connection)
        {
            return connection != null && connection.Connected;
        }
        #endregion
    }
}
