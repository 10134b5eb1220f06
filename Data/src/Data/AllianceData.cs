using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// An alliance as the server sends it ("aln"): name, tag, crest, leader, members and rating.
    /// </summary>
    public class AllianceData : BaseData
    {
        public AllianceData(JSONNode data) : base(data)
        {
        }

        public int Id => GetCachedInt("aid");
        public string Name => GetCachedString("n");
        public string Tag => GetCachedString("tg");
        public string Description => GetCachedString("d");
        public string Language => GetCachedString("lng");
        /// <summary>
        /// The crest as the crest controls read it: icon, form, colour and icon colour indexes.
        /// </summary>
        public string Gerb => GetCachedString("g");
        public UserData Leader => GetCached<UserData>("ld");
        public AllianceMemberRoleType MemberRole => (AllianceMemberRoleType)GetCachedInt("mr");
        public AllianceStatusType AllianceStatus => (AllianceStatusType)GetCachedInt("st");
        public int MembersCount => GetCachedInt("mc");
        public int MaxMembers => GetCachedInt("mm");
        public int Power => GetCachedInt("pwr");
        public int RatingPlace => GetCachedInt("rp");
        public AllianceMemberEventData Members => GetCached<AllianceMemberEventData>("mmb");
    }
}
