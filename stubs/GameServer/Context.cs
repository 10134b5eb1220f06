// Plain stand-in for the game's server: one received command, the events answering it, and readers for
// its parameters (numbers may come as JSON numbers or as strings, flags as 1/0 or "true"/"false").
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal class Context
    {
        public Context(Server server, Connection connection, JsonObject request)
        {
            Server = server;
            Connection = connection;
            Request = request;
            Command = Text(request["e"]);
            User = connection.User;
        }

        public readonly Server Server;
        public readonly Connection Connection;
        public readonly JsonObject Request;
        public readonly string Command;
        public readonly List<JsonObject> Events = new List<JsonObject>();

        /// <summary>
        /// The user of the game connection; null before usr.atn.
        /// </summary>
        public UserState User;

        /// <summary>
        /// Set by Error: the command is then not echoed.
        /// </summary>
        public bool Failed { get; private set; }

        /// <summary>
        /// Adds an event named e and returns it for its fields.
        /// </summary>
        public JsonObject Send(string e)
        {
            var o = new JsonObject { ["e"] = e };
            Events.Add(o);
            return o;
        }

        /// <summary>
        /// Answers act.err with the error id, as the client's ErrorPlugin reads it.
        /// </summary>
        public void Error(int eid)
        {
            Send("act.err")["eid"] = eid;
            Failed = true;
        }

        public int Int(string key)
        {
            return ToInt(Request[key]);
        }

        public string Str(string key)
        {
            return Text(Request[key]);
        }

        public bool Flag(string key)
        {
            var s = Str(key);
            return s == "1" || s == "true" || s == "True";
        }

        public JsonArray Array(string key)
        {
            return Request[key] as JsonArray;
        }

        public static int ToInt(JsonNode node)
        {
            var s = Text(node);
            double d;
            if (s != null && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                return (int)d;
            if (s == "true" || s == "True")
                return 1;
            return 0;
        }

        public static string Text(JsonNode node)
        {
            if (node == null)
                return null;
            var value = node as JsonValue;
            if (value == null)
                return node.ToJsonString();
            string s;
            if (value.TryGetValue(out s))
                return s;
            return value.ToJsonString();
        }
    }
}
