// Plain stand-in for the game's server: one client connection. A frame on the wire, both ways, is the
// plugin byte, a 4-byte big-endian length and the UTF-8 JSON payload (one object or an array of them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    internal class Connection
    {
        private readonly Server _server;
        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private readonly object _writeLock = new object();
        private readonly object _handleLock = new object();
        private readonly string _name;
        private Timer _ticker;
        private volatile bool _closed;

        public Connection(Server server, TcpClient client)
        {
            _server = server;
            _client = client;
            _stream = client.GetStream();
            _name = client.Client.RemoteEndPoint.ToString();
        }

        /// <summary>
        /// The user after usr.atn; null on a balancer connection.
        /// </summary>
        public UserState User { get; private set; }

        /// <summary>
        /// The plugin byte of the last frame read; answers go back with it.
        /// </summary>
        public byte Plugin { get; private set; }

        public void Start()
        {
            Server.Log(_name + " connected");
            new Thread(ReadLoop) { IsBackground = true, Name = "GameServer." + _name }.Start();
        }

        /// <summary>
        /// Binds the game connection to its user and starts pushing finished timers and a changed power every
        /// half second.
        /// </summary>
        public void Bind(UserState user)
        {
            User = user;
            if (_ticker == null)
                _ticker = new Timer(_ => Tick(), null, 500, 500);
        }

        public void Close()
        {
            if (_closed)
                return;
            _closed = true;
            if (_ticker != null)
                _ticker.Dispose();
            _client.Close();
            _server.Remove(this);
            Server.Log(_name + " disconnected");
        }

        private void ReadLoop()
        {
            try
            {
                var header = new byte[5];
                while (!_closed)
                {
                    if (!ReadExactly(header, 5))
                        break;
                    int length = (header[1] << 24) | (header[2] << 16) | (header[3] << 8) | header[4];
                    var payload = new byte[length];
                    if (!ReadExactly(payload, length))
                        break;
                    Plugin = header[0];
                    Handle(header[0], Encoding.UTF8.GetString(payload));
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            Close();
        }

        private bool ReadExactly(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = _stream.Read(buffer, read, count - read);
                if (n <= 0)
                    return false;
                read += n;
            }
            return true;
        }

        private void Handle(byte plugin, string text)
        {
            var commands = Parse(text);
            if (commands == null)
            {
                Server.Log(_name + " <- (plugin " + plugin + ") unreadable: " + text);
                return;
            }
            foreach (var request in commands)
            {
                var c = new Context(_server, this, request);
                Server.Log(_name + " <- (plugin " + plugin + ") " + request.ToJsonString());
                var user = User;
                lock (_handleLock)
                lock (user != null ? user.Lock : _handleLock)
                {
                    if (user != null)
                        user.CompleteDue(_server, DateTime.UtcNow, c.Events);
                    Handler handler;
                    if (_server.Handlers.TryGetValue(c.Command, out handler))
                    {
                        try
                        {
                            handler(c);
                        }
                        catch (Exception exc)
                        {
                            // A command the handler cannot read is answered as the server's internal
                            // error (CommonError.Internal).
                            Server.Log(_name + " error in " + c.Command + ": " + exc.Message);
                            c.Events.Clear();
                            c.Error(1);
                        }
                    }
                    if (!c.Failed && !_server.NoEcho.Contains(c.Command) && !c.Events.Exists(e => (string)e["e"] == c.Command))
                        c.Send(c.Command);
                    Send(plugin, c.Events);
                }
            }
        }

        /// <summary>
        /// Reads one object or an array of objects. The client's ping is written with single quotes, so text
        /// that does not parse is read again with them turned into double quotes.
        /// </summary>
        private static List<JsonObject> Parse(string text)
        {
            JsonNode node;
            try
            {
                node = JsonNode.Parse(text);
            }
            catch (JsonException)
            {
                try
                {
                    node = JsonNode.Parse(text.Replace('\'', '"'));
                }
                catch (JsonException)
                {
                    return null;
                }
            }
            var result = new List<JsonObject>();
            if (node is JsonArray array)
            {
                foreach (var item in array)
                {
                    if (item is JsonObject o && o["e"] != null)
                        result.Add(o);
                }
            }
            else if (node is JsonObject single && single["e"] != null)
            {
                result.Add(single);
            }
            return result;
        }

        private void Tick()
        {
            var user = User;
            if (user == null || _closed)
                return;
            var events = new List<JsonObject>();
            lock (_handleLock)
            lock (user.Lock)
            {
                user.CompleteDue(_server, DateTime.UtcNow, events);
                user.TellPower(events);
                Send(1, events);
            }
        }

        /// <summary>
        /// Sends the events as one frame holding a JSON array, logging each event on its own line.
        /// </summary>
        public void Send(byte plugin, List<JsonObject> events)
        {
            if (events.Count == 0 || _closed)
                return;
            var array = new JsonArray();
            foreach (var e in events)
            {
                Server.Log(_name + " -> " + e.ToJsonString());
                array.Add(e);
            }
            var payload = Encoding.UTF8.GetBytes(array.ToJsonString());
            var frame = new byte[5 + payload.Length];
            frame[0] = plugin;
            frame[1] = (byte)(payload.Length >> 24);
            frame[2] = (byte)(payload.Length >> 16);
            frame[3] = (byte)(payload.Length >> 8);
            frame[4] = (byte)payload.Length;
            Buffer.BlockCopy(payload, 0, frame, 5, payload.Length);
            lock (_writeLock)
            {
                try
                {
                    _stream.Write(frame, 0, frame.Length);
                }
                catch (IOException)
                {
                    Close();
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }
    }
}
