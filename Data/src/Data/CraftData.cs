/*
 * Wraps server JSON for crafting: ArmorData reads an armor item's integer fields, CraftData is a
 * timer entry keyed by its craft key, and CraftEventData turns a socket event's "cft" array into
 * CraftData objects. Each CraftData is built from one array element plus the event's receive time.
 */
using Braredex.Vikings.Server.API.Dictionary;
using Server;
using SimpleJson;
using System;

namespace Data
{
    public class ArmorData : BaseData
    {
        public ArmorData(JSONNode data) : base(data)
        {
        }

        public int Key
        {
            get { return GetCachedInt("akk"); }
        }

        public int Id
        {
            get { return GetCachedInt("aid"); }
        }

        public int SlotId
        {
            get { return GetCachedInt("sid"); }
        }

        public MaterialClassType ClassType
        {
            // "qid" is read as the material class of this item.
            get { return (MaterialClassType) GetCachedInt("qid"); }
        }
    }

    public class CraftData : TimerData
    {
        public CraftData(JSONNode data, DateTime receiveTime) : base(data, receiveTime)
        {
        }

        public int Key
        {
            get { return GetCachedInt("ckk"); }
        }

        /// <summary>
        /// Reads the same "aid" field name that ArmorData.Id reads.
        /// </summary>
        public int Id
        {
            get { return GetCachedInt("aid"); }
        }

        /// <summary>
        /// Craft timers are identified by the craft key "ckk".
        /// </summary>
        public override int TimerKey
        {
            get { return Key; }
        }
    }

    public class CraftEventData
    {
        public readonly System.Collections.Generic.List<CraftData> List = new System.Collections.Generic.List<CraftData>();

        public CraftEventData(SocketEventData data)
        {
            // An absent "cft" array gives an empty list.
            var array = data.GetArray("cft");
            if (array == null)
                return;

            // Entries are added in array order, and duplicates are kept rather than merged by key.
            foreach (var node in array)
            {
                // Every entry gets the receive time of the whole event, not a time of its own.
                List.Add(new CraftData(node, data.ReceiveTime));
            }
        }
    }
}
