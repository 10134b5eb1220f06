// Plain stand-in for the game's server (login balancer and game server on one port, 127.0.0.1 only).
// It keeps each user's state in memory and answers the client's commands with the events its plugins
// listen for; it holds no game rules beyond what lets the client's code run.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// A command handler: reads c.Request, changes c.User, adds events with c.Send or an error with c.Error.
    /// </summary>
    internal delegate void Handler(Context c);

    /// <summary>
    /// Finishes a timed job (building, training, research…) of its kind and adds the events that tell so.
    /// </summary>
    internal delegate void Completion(UserState user, Job job, List<JsonObject> events);

    /// <summary>
    /// Adds the events that tell a freshly logged-in client one area's part of the user's state.
    /// </summary>
    internal delegate void StateWriter(UserState user, DateTime now, List<JsonObject> events);

    public class Server
    {
        private readonly object _lock = new object();
        private readonly List<Connection> _connections = new List<Connection>();
        private TcpListener _listener;
        private Thread _acceptThread;
        private int _nextUserId = 1;

        internal readonly Dictionary<string, Handler> Handlers = new Dictionary<string, Handler>();
        internal readonly Dictionary<string, Completion> Completions = new Dictionary<string, Completion>();
        /// <summary>
        /// Run in order of registration after usr.atn, before gam.stt.
        /// </summary>
        internal readonly List<StateWriter> StateWriters = new List<StateWriter>();
        /// <summary>
        /// Commands the client sends without waiting for an answer of the same name: no echo is added.
        /// </summary>
        internal readonly HashSet<string> NoEcho = new HashSet<string>();
        internal readonly Dictionary<string, UserState> UsersByLogin = new Dictionary<string, UserState>();
        internal readonly Dictionary<int, UserState> Users = new Dictionary<int, UserState>();

        public Server()
        {
            // Each area registers the commands of one client plugin.
            LoginHandlers.Register(this);
            GameHandlers.Register(this);
            UserHandlers.Register(this);
            CityHandlers.Register(this);
            BuildingHandlers.Register(this);
            UnitHandlers.Register(this);
            RecoveryHandlers.Register(this);
            DailyBonusHandlers.Register(this);
            ResearchHandlers.Register(this);
            HeroHandlers.Register(this);
            ForgeHandlers.Register(this);
            ItemHandlers.Register(this);
            QuestHandlers.Register(this);
            ShopHandlers.Register(this);
            TaskHandlers.Register(this);
            CompetitionHandlers.Register(this);
            SocialHandlers.Register(this);
            MailHandlers.Register(this);
            ChatHandlers.Register(this);
            KingdomHandlers.Register(this);
            AllianceHandlers.Register(this);
            MarchHandlers.Register(this);
            AssaultHandlers.Register(this);
            EnemyHandlers.Register(this);
            RateUsHandlers.Register(this);
        }

        /// <summary>
        /// The world map shared by all users: locations, marches between them.
        /// </summary>
        internal readonly World World = new World();

        /// <summary>
        /// The port listened on, after Start.
        /// </summary>
        public int Port { get; private set; }

        /// <summary>
        /// Listens on 127.0.0.1 at the port (0 = any free one) and returns the bound port.
        /// </summary>
        public int Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer.Accept" };
            _acceptThread.Start();
            Log("listening on 127.0.0.1:" + Port);
            return Port;
        }

        /// <summary>
        /// Stops listening and closes every open connection.
        /// </summary>
        public void Stop()
        {
            if (_listener == null)
                return;
            _listener.Stop();
            _listener = null;
            List<Connection> open;
            lock (_lock)
            {
                open = new List<Connection>(_connections);
                _connections.Clear();
            }
            foreach (var connection in open)
                connection.Close();
            _acceptThread.Join(1000);
            Log("stopped");
        }

        internal void On(string command, Handler handler)
        {
            Handlers[command] = handler;
        }

        /// <summary>
        /// The user of a login id, made fresh the first time the id logs in.
        /// </summary>
        internal UserState GetOrCreateUser(string loginId)
        {
            lock (_lock)
            {
                UserState user;
                if (!UsersByLogin.TryGetValue(loginId, out user))
                {
                    user = UserState.CreateFresh(this, _nextUserId++, loginId);
                    UsersByLogin[loginId] = user;
                    Users[user.Id] = user;
                }
                return user;
            }
        }

        internal UserState FindUser(int id)
        {
            lock (_lock)
            {
                UserState user;
                return Users.TryGetValue(id, out user) ? user : null;
            }
        }

        /// <summary>
        /// Sends events to every game connection of the user (other users' marches reaching them).
        /// </summary>
        internal void Push(int userId, List<JsonObject> events)
        {
            List<Connection> open;
            lock (_lock)
                open = _connections.FindAll(c => c.User != null && c.User.Id == userId);
            foreach (var connection in open)
                connection.Send(1, events);
        }

        /// <summary>
        /// Every user known so far.
        /// </summary>
        internal List<UserState> AllUsers()
        {
            lock (_lock)
                return new List<UserState>(Users.Values);
        }

        internal void Remove(Connection connection)
        {
            lock (_lock)
                _connections.Remove(connection);
        }

        internal static void Log(string line)
        {
            Console.WriteLine("[GameServer] " + line);
        }

        private void AcceptLoop()
        {
            var listener = _listener;
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                var connection = new Connection(this, client);
                lock (_lock)
                    _connections.Add(connection);
                connection.Start();
            }
        }
    }
}
