/*
 * Copies each chat message field out of JSON into properties once, in the constructor, so a later
 * Update of the underlying data does not change them. Only the first name can change afterwards,
 * through UpdateName, which notifies NameUpdateEvent subscribers.
 */
using Braredex.Vikings.Server.API;
using SimpleJson;
using System;

namespace Data
{
    public class ChatData : BaseData
    {
        public event EmptyHandler NameUpdateEvent;

        public ChatData(JSONNode data) : base(data)
        {
            RoomType = (ChatRoomType) data["rid"].AsInt;
            RoomId = data["id"].AsInt;
            UserId = data["uid"].AsInt;
            FirstName = data["fn"].Value;
            LastName = data["ln"].Value;
            Photo = data["ph"].Value;
            Message = data["m"].Value;
            AlianceId = data["aid"].AsInt;
            IsVip = data["v"].AsBool;
            VipLevel = data["vl"].AsInt;
            KingdomId = data["kid"].AsInt;
            // "t" is Unix seconds. The epoch DateTime has unspecified kind, which ToLocalTime
            // treats as UTC, so t = 60 gives one minute past the UTC epoch, shifted into the local
            // zone.
            Time = new DateTime(1970, 1, 1).AddSeconds(data["t"].AsDouble).ToLocalTime();
        }

        public DateTime Time { get; private set; }

        public int UserId { get; private set; }

        public string FirstName { get; private set; }

        public string LastName { get; private set; }

        public string Photo { get; private set; }

        public int AlianceId { get; private set; }

        public ChatRoomType RoomType { get; private set; }

        public int RoomId { get; private set; }

        public string Message { get; private set; }

        public bool IsVip { get; private set; }

        public int VipLevel { get; private set; }

        public int KingdomId { get; private set; }

        public string ChatId { get; private set; }

        public void UpdateName(string name)
        {
            FirstName = name;
            if (NameUpdateEvent != null)
                NameUpdateEvent();
        }
    }
}
