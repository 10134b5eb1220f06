/*
 * Exposes a VIP status's id, points and status number as integers, read through the base class's
 * GetCachedInt with the keys "id", "p" and "sid".
 */
using System;
using Data;
using SimpleJson;

public class VipStatusData : TimerData
{
    public VipStatusData(JSONNode data, DateTime receiveTime) : base(data, receiveTime)
    {
    }

    public int Id
    {
        get { return GetCachedInt("id"); }
    }

    public int Points
    {
        get { return GetCachedInt("p"); }
    }

    public int Status
    {
        get { return GetCachedInt("sid"); }
    }
}
