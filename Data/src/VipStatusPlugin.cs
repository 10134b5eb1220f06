/*
 * Relays VIP status changes from the server to subscribers of Changed, tagging each with add,
 * update or remove, and sends the activation request. The constructor registers its three handlers
 * with the ServerController, so the plugin must exist before matching messages arrive.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJson;
using Server;

public class VipStatusPlugin : BasePlugin
{
    #region message constants
	public const string VIP_STATUS_ADD      = "vps.add";
	public const string VIP_STATUS_DELETE   = "vps.del";
	public const string VIP_STATUS_UPDATE   = "vps.upd";
	public const string ADD_VIP_STATUS      = "act.vps";

    #endregion

    #region Event handling
    public event UpdateHandler<VipStatusEventData> Changed;

    #endregion

    #region Constroctors
    public VipStatusPlugin(ServerController server)
    {
        server.AddServerEventListener(VIP_STATUS_ADD,    VipStatusAddHandler);
        server.AddServerEventListener(VIP_STATUS_UPDATE, VipStatusUpdateHandler);
        server.AddServerEventListener(VIP_STATUS_DELETE, VipStatusRemoveHandler);
    }
    #endregion

    #region Event handlers
    /// <summary>
    /// Sends the activation request for the given id through SendAndWait.
    /// </summary>
    public void ActivateVip(int id)
    {
        SendAndWait(RequestBuilder.Build(ADD_VIP_STATUS).AddParam("id", id));
    }

    /// <summary>
    /// add VIP
    /// </summary>
    private void VipStatusAddHandler(SocketEventData data)
    {
        if (Changed != null)
            Changed(UpdateTypes.Add, new VipStatusEventData(data));
    }

    private void VipStatusUpdateHandler(SocketEventData data)
    {
        if (Changed != null)
            Changed(UpdateTypes.Update, new VipStatusEventData(data));
    }

    private void VipStatusRemoveHandler(SocketEventData data)
    {
        // Removal passes null instead of event data, so subscribers must not read the payload for
        // Remove.
        if (Changed != null)
            Changed(UpdateTypes.Remove, null);
    }

    #endregion
}
