/*
 * Failed-reinforcement report: the inherited attacker and defender plus a reason cast from the
 * integer under "fid".
 */
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    public class ReinforceFailMailData : FailMailData
    {
        public ReinforceFailMailData(JSONNode data) : base(data)
        {
        }

        public ReinforceFailReason Reason
        {
            get
            {
                return (ReinforceFailReason)GetCachedInt("fid");
            }
        }
    }
}
