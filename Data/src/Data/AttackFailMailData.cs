/*
 * Failed-attack report, adding to the inherited attacker and defender a reason cast from the
 * integer under "fid".
 */
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    public class AttackFailMailData : FailMailData
    {
        public AttackFailReason Reason
        {
            get
            {
                return (AttackFailReason)GetCachedInt("fid");
            }
        }

        public AttackFailMailData(JSONNode data) : base(data)
        {
        }
    }
}
