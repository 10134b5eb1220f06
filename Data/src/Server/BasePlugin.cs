/*
 * Holds the static queue of pending waiting requests, and RequestBuilder. RequestBuilder assembles
 * one JSON request whose e field holds the command and which is extended through chained AddParam
 * calls.
 */
using System.Collections.Generic;
using Data;
using SimpleJson;
using Server;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
#region GENERATED CODE
using UnityEngine;
#endregion

namespace Server
{
    public partial class BasePlugin
    {
        /// <summary>
        /// Static, so requests queued by any BasePlugin share one first-in, first-out order.
        /// </summary>
        static readonly Queue<RequestBuilder> _queueCommandData = new Queue<RequestBuilder>();

        public class RequestBuilder
        {
            /// <summary>
            /// Null or empty means Send transmits the request at once, without waiting.
            /// </summary>
            public string WaitCommand;
            /// <summary>
            /// When true, Send drops this request if an identical one is being waited on or is
            /// already queued.
            /// </summary>
            public bool SingleInstance;
            public string Command = string.Empty;

            SimpleJson.JSONClass json = new SimpleJson.JSONClass();

            /// <summary>
            /// The constructors are private, so requests are created only through Build.
            /// </summary>
            RequestBuilder()
            {
            }

            RequestBuilder(string command, string waitCommand = null)
            {
                Command = command;
                json["e"] = command;
                WaitCommand = waitCommand;
            }

            public static RequestBuilder Build(string command, string waitCommand = null)
            {
                return new RequestBuilder(command, waitCommand);
            }

            /// <summary>
            /// Each AddParam overwrites an existing key and returns the builder for chaining.
            /// Adding a key named e would replace the command in the JSON but not Command.
            /// </summary>
            public RequestBuilder AddParam(string key, string value)
            {
                json[key] = value;
                return this;
            }

            public RequestBuilder AddParam(string key, int value)
            {
                json[key] = value;
                return this;
            }

            public RequestBuilder AddParam(string key, long value)
            {
                // Cast to int, so values outside the int range wrap; for example, 2147483648
                // becomes -2147483648.
                json[key] = (int)value;
                return this;
            }

            public RequestBuilder AddParam(string key, SimpleJson.JSONArray value)
            {
                json[key] = value;
                return this;
            }

            public RequestBuilder AddParam(string key, SimpleJson.JSONClass value)
            {
                json[key] = value;
                return this;
            }

            /// <summary>
            /// Wire form: the JSON object wrapped in square brackets, as passed to SendGameMessage.
            /// </summary>
            public override string ToString()
            {
                return string.Format("[{0}]", json.ToString());
            }

            /// <summary>
            /// The same bracketed form from the sorted serializer; Send compares these strings to
            /// find duplicates.
            /// </summary>
            public string ToSortedString()
            {
                return string.Format("[{0}]", json.ToSortedString());
            }
        }
    }
}
