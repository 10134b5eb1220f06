/*
 * Reads a contact's user id, name, description and photo URL from JSON, each defaulting to 0 or an
 * empty string when absent. ContactEventData collects each entry of a socket event's "cnt" array
 * into a list, which stays empty if the array is missing.
 */
using Data;
using Server;
using System.Collections.Generic;
using SimpleJson;

namespace Data
{
    public class ContactData : BaseData
    {
        public ContactData(JSONNode data)
            : base(data)
        {
        }

        public int Id
        {
            get { return GetCachedInt("uid"); }
        }

        public string Name
        {
            get { return GetCachedString("n"); }
        }

        public string Description
        {
            get { return GetCachedString("d"); }
        }

        public string PhotoUrl
        {
            get { return GetCachedString("ph"); }
        }
    }

    public class ContactEventData
    {
        public readonly List<ContactData> List = new List<ContactData>();

        public ContactEventData(SocketEventData data)
        {
            var array = data.GetArray("cnt");
            if (array == null)
                return;

            foreach (var node in array)
            {
                List.Add(new ContactData(node));
            }
        }
    }
}
