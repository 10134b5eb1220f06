using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// A member of an alliance: the user and the role held.
    /// </summary>
    public class AllianceMemberData : BaseData
    {
        public AllianceMemberData(JSONNode data) : base(data)
        {
        }

        public UserData User => GetCached<UserData>("usr");
        public AllianceMemberRoleType Role => (AllianceMemberRoleType)GetCachedInt("r");
    }
}
