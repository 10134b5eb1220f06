/*
 * Failed-spying report, adding to the inherited attacker and defender a reason cast from the
 * integer under "fid".
 */
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    public class SpyFailMailData : FailMailData
    {
        public SpyFailMailData(JSONNode data) : base(data)
        {
        }

        public SpyFailReason Reason
        {
            get
            {
                return (SpyFailReason)GetCachedInt("fid");
            }
        }
    }
}
