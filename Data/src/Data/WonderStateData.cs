/*
 * Reads a wonder location's state, its state time from "sts" and the owning alliance id, each 0
 * when the key is missing.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using SimpleJson;

namespace Data
{
    public class WonderStateData : BaseData
    {
        public WonderStateData(JSONNode data) :
            base(data)
        {
        }

        public WonderLocationState State
        {
            get { return (WonderLocationState)GetCachedInt("sid"); }
        }

        public int StateTime
        {
            get { return GetCachedInt("sts"); }
        }

        public int AllianceId
        {
            get { return GetCachedInt("aid"); }
        }
    }
}
