/*
 * Item payloads from socket events: ItemData reads an item id from "iid" and a count from "c", and
 * ItemEventData builds one ItemData per element of the event's "itm" array, in array order.
 */
using System.Collections.Generic;
using SimpleJson;
using Server;

namespace Data
{
    public class ItemData : BaseData
    {
        public ItemData(JSONNode data) : base(data)
        {
        }

        public int Id
        {
            get
            {
                return GetCachedInt("iid");
            }
        }

        public int Count
        {
            get
            {
                return GetCachedInt("c");
            }
        }
    }

    public class ItemEventData
    {
        public readonly List<ItemData> List = new List<ItemData>();

        public ItemEventData(SocketEventData data)
        {
            JSONArray array = data.GetArray("itm");
            // An event without "itm" leaves List empty.
            if (array == null)
                return;

            foreach (var item in array)
            {
                List.Add(new ItemData(item));
            }
        }
    }
}
