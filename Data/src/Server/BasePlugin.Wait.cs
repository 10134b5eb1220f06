/*
 * Tracks the one command the client is waiting on, in static state shared by every BasePlugin.
 * WaitCommand hooks the server event stream and its act.err errors. StopWait unhooks them, clears
 * the state, raises Waiting, and after a normal stop sends the next queued request. The file also
 * builds JSON arrays for request parameters.
 */
using System.Collections.Generic;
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
        public static bool IsWaitCommand
        {
            get { return string.IsNullOrEmpty(WaitingCommand) == false; }
        }

        public static string WaitingCommand { get; private set; }

        public static string WaitingCommandData { get; private set; }

        /// <summary>
        /// Raised with Start when a wait begins, Stop when the matching event arrives, or Error
        /// with the server's error code.
        /// </summary>
        public static event Parameter3Handler<string, CommandWaitingType, int> Waiting;

        /// <summary>
        /// Will not start while another wait is active or for an empty command; it logs an error
        /// instead.
        /// </summary>
        void WaitCommand(string command)
        {
            if (string.IsNullOrEmpty(WaitingCommand) == false)
            {
                Core.LogError("Already wait command: executed '{0}', waiting '{1}'", command, WaitingCommand);
                return;
            }

            if (string.IsNullOrEmpty(command))
            {
                Core.LogError("Wait empty command");
                return;
            }

            WaitingCommand = command;
            Core.Server.Event += EventHandler;
            Core.Server.AddServerEventListener("act.err", ErrorHandler);

            var handler = Waiting;
            if (handler != null)
                handler(WaitingCommand, CommandWaitingType.Start, 0);
        }

        /// <summary>
        /// Does nothing when no command is being waited on, so repeated calls have no further
        /// effect.
        /// </summary>
        void StopWait(bool error = false, int errorCode = 0)
        {
            if (string.IsNullOrEmpty(WaitingCommand)) return;

            Core.Server.Event -= EventHandler;
            Core.Server.RemoveServerEventListener("act.err", ErrorHandler);

            var command = WaitingCommand;
            WaitingCommand = null;
            WaitingCommandData = null;

            // The state is cleared before listeners run, so IsWaitCommand is already false inside
            // Waiting handlers.
            var handler = Waiting;
            if (handler != null)
                handler(command, error ? CommandWaitingType.Error : CommandWaitingType.Stop, errorCode);

            // After an error, queued requests stay in the queue. Only a normal stop sends the next
            // one, and that request may start a new wait.
            if (error) return;
            if (_queueCommandData.Count == 0) return;

            Send(_queueCommandData.Dequeue());
        }

        /// <summary>
        /// Drops every queued request, then ends any active wait as an error, so listeners see
        /// Error.
        /// </summary>
        public void Cleanup()
        {
            _queueCommandData.Clear();
            StopWait(true);
        }

        void ErrorHandler(SocketEventData data)
        {
            // Any act.err event ends the current wait, whichever command caused it.
            StopWait(true, data.GetInt("eid"));
        }

        void EventHandler(SocketEventData data)
        {
            string Event = data.GetString("e");

            // The event name is compared case-insensitively using the current culture;
            // non-matching events leave the wait running.
            if (string.Compare(Event, WaitingCommand, System.StringComparison.CurrentCultureIgnoreCase) != 0) return;

            StopWait();
        }

        protected SimpleJson.JSONArray GetKeysArray(List<int> keys)
        {
            SimpleJson.JSONArray keysData = new SimpleJson.JSONArray();
            foreach (var key in keys)
                keysData.Add(key);
            return keysData;
        }

        protected SimpleJson.JSONArray GetResourceArray(Dictionary<ResourceType, int> resource)
        {
            var result = new JSONArray();

            foreach (var pair in resource)
            {
                JSONClass resourceData = new SimpleJson.JSONClass();
                // Each entry becomes an object with the enum's integer value as rid and the amount
                // as v.
                resourceData["rid"] = (int) pair.Key;
                resourceData["v"] = pair.Value;
                result.Add(resourceData);
            }

            return result;
        }
    }
}
