/*
 * Wraps a socket event's "vps" object in a VipStatusData stamped with the event's receive time.
 */
using Server;
using SimpleJson;

public class VipStatusEventData
{
    public readonly VipStatusData VipStatusData;

    public VipStatusEventData(SocketEventData data)
    {
        JSONClass o = data.Data["vps"].AsObject;
        // If the event has no such object, VipStatusData stays null.
        if(o != null)
        {
            VipStatusData = new VipStatusData(o, data.ReceiveTime);
        }
    }
}
