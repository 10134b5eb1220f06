// Socket client replacement: HSServer's connection over real TCP (System.Net.Sockets). A frame on the wire,
// both ways, is the plugin byte, a 4-byte big-endian length and the UTF-8 payload. The callback runs on a
// background thread: CONNECT, then one MESSAGE per frame received (Message = payload), then DISCONNECT once.
using System;
using System.Net.Sockets;
using System.Threading;

namespace HSServer
{
    public enum HSEventType
    {
        CONNECT,
        DISCONNECT,
        ERROR,
        MESSAGE
    }

    public class HSEvent
    {
        public HSEvent(HSEventType type, byte[] message = null, string errorText = null)
        {
            Type = type;
            Message = message;
            ErrorText = errorText;
        }

        public HSEventType Type { get; private set; }

        /// <summary>
        /// The payload of a MESSAGE frame.
        /// </summary>
        public byte[] Message { get; private set; }

        public string ErrorText { get; private set; }
    }

    public class HSConnection : IDisposable
    {
        readonly Action<HSEvent> _callback;
        readonly object _sendLock = new object();
        Socket _socket;

        public HSConnection(Action<HSEvent> callback)
        {
            _callback = callback;
        }

        /// <summary>
        /// True from a successful Connect until either side closes the line.
        /// </summary>
        public bool Connected
        {
            get { return Volatile.Read(ref _socket) != null; }
        }

        /// <summary>
        /// Connects at once and returns whether it worked. A refused connect returns false and
        /// also reports DISCONNECT. noDelay turns off the send delay (Nagle) of the line.
        /// </summary>
        public bool Connect(string ip, int port, bool noDelay)
        {
            var socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
            socket.NoDelay = noDelay;
            try
            {
                socket.Connect(ip, port);
            }
            catch (SocketException)
            {
                socket.Dispose();
                ThreadPool.QueueUserWorkItem(_ => _callback(new HSEvent(HSEventType.DISCONNECT)));
                return false;
            }
            Volatile.Write(ref _socket, socket);
            new Thread(() => Receive(socket)) { IsBackground = true, Name = "HSConnection " + ip + ":" + port }.Start();
            return true;
        }

        public void Send(byte plugin, byte[] body)
        {
            var socket = Volatile.Read(ref _socket);
            if (socket == null)
                return;
            var frame = new byte[5 + body.Length];
            frame[0] = plugin;
            frame[1] = (byte)(body.Length >> 24);
            frame[2] = (byte)(body.Length >> 16);
            frame[3] = (byte)(body.Length >> 8);
            frame[4] = (byte)body.Length;
            Buffer.BlockCopy(body, 0, frame, 5, body.Length);
            try
            {
                lock (_sendLock)
                {
                    for (int sent = 0; sent < frame.Length; )
                        sent += socket.Send(frame, sent, frame.Length - sent, SocketFlags.None);
                }
            }
            catch (Exception exc) when (exc is SocketException || exc is ObjectDisposedException)
            {
                ThreadPool.QueueUserWorkItem(_ => _callback(new HSEvent(HSEventType.ERROR, null, exc.Message)));
            }
        }

        /// <summary>
        /// Closes the line; the receiving thread then reports DISCONNECT. With wait, the line is shut
        /// down in order first, so what was sent still reaches the server. Never blocks on the
        /// receiving thread, which may itself be waiting on the caller's lock.
        /// </summary>
        public void Disconnect(bool wait)
        {
            var socket = Interlocked.Exchange(ref _socket, null);
            if (socket == null)
                return;
            if (wait)
            {
                try
                {
                    socket.Shutdown(SocketShutdown.Both);
                }
                catch (SocketException)
                {
                }
            }
            socket.Close();
        }

        public void Dispose()
        {
            Disconnect(false);
        }

        void Receive(Socket socket)
        {
            _callback(new HSEvent(HSEventType.CONNECT));
            var header = new byte[5];
            try
            {
                while (ReadExactly(socket, header))
                {
                    int length = (header[1] << 24) | (header[2] << 16) | (header[3] << 8) | header[4];
                    var payload = new byte[length];
                    if (!ReadExactly(socket, payload))
                        break;
                    _callback(new HSEvent(HSEventType.MESSAGE, payload));
                }
            }
            catch (Exception exc) when (exc is SocketException || exc is ObjectDisposedException)
            {
            }
            if (Interlocked.CompareExchange(ref _socket, null, socket) == socket)
                socket.Close();
            _callback(new HSEvent(HSEventType.DISCONNECT));
        }

        static bool ReadExactly(Socket socket, byte[] buffer)
        {
            for (int read = 0; read < buffer.Length; )
            {
                int n = socket.Receive(buffer, read, buffer.Length - read, SocketFlags.None);
                if (n == 0)
                    return false;
                read += n;
            }
            return true;
        }
    }
}
