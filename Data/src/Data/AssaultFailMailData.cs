/*
 * Failed-assault report: the inherited attacker and defender plus a reason cast from the integer
 * under "fid".
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
    public class AssaultFailMailData : FailMailData
    {
        public AssaultFailMailData(JSONNode data) : base(data)
        {
        }

        public AssaultFailReason Reason
        {
            get
            {
                return (AssaultFailReason)GetCachedInt("fid");
            }
        }
    }
}
