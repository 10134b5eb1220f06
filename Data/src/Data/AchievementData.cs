using SimpleJson;

namespace Data
{
    /// <summary>
    /// Progress of an achievement: the steps the server counts, the steps last reported to the
    /// sign-in service and the achievement's id there.
    /// </summary>
    public class AchievementData : BaseData
    {
        public AchievementData(JSONNode data) : base(data)
        {
        }

        public int Id => GetCachedInt("aid");
        public string GoogleAchievementID => GetCachedString("gid");
        public int ServerSteps => GetCachedInt("ss");
        public int ClientSteps => GetCachedInt("cs");
        public int Value => GetCachedInt("v");
    }
}
