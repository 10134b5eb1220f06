/*
 * Sends requests to the game server, either at once or one at a time when a request names a
 * command to wait for. While a wait is active, further waiting requests are queued, and StopWait
 * sends them later. A single-instance request identical to the one being waited on, or to one
 * already queued, is dropped.
 */
using System.Linq;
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
        /// Waits for a reply event with the same name as the sent command.
        /// </summary>
        protected void SendAndWait(RequestBuilder request)
        {
            request.WaitCommand = request.Command;
            Send(request);
        }

        protected void Send(RequestBuilder request)
        {
            // Without a connected socket the request is logged and dropped, not queued.
            if (Core.Socket == null || !Core.Socket.IsGameConnected)
            {
                Core.LogWarning("Sending message '{2}' while socket not exist or not connected.\nSocket '{0}', game connected '{1}'", Core.Socket, Core.Socket != null && Core.Socket.IsGameConnected, request.ToString());
                return;
            }

            // Duplicates are found by comparing ToSortedString output.
            if (request.SingleInstance && IsWaitCommand && string.IsNullOrEmpty(WaitingCommandData) == false &&
                WaitingCommandData == request.ToSortedString())
            {
                Core.LogWarning("Duplicate send of single instance command: '{0}'", request.Command);
                return;
            }

            if (request.SingleInstance && _queueCommandData.Any(req => req.ToSortedString() == request.ToSortedString()))
            {
                Core.LogWarning("Duplicate send of single instance command: '{0}'", request.Command);
                return;
            }

            if (string.IsNullOrEmpty(request.WaitCommand) == false)
            {
                // Only one wait can be active; later waiting requests queue in order.
                if (IsWaitCommand)
                {
                    _queueCommandData.Enqueue(request);
                }
                else
                {
                    // Sends first, then starts the wait and records the request data that the
                    // duplicate check above compares against.
                    Core.Server.SendGameMessage(request.ToString());
                    WaitCommand(request.WaitCommand);
                    WaitingCommandData = request.ToSortedString();
                }
            }
            else
            {
                Core.Server.SendGameMessage(request.ToString());
            }
        }
    }
}
