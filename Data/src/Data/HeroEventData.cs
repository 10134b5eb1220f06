using SimpleJson;

namespace Data
{
    /// <summary>
    /// A hero change from the server: the city ("cid") and the hero ("her").
    /// </summary>
    public class HeroEventData : BaseData
    {
        public HeroEventData(JSONNode data) : base(data)
        {
        }

        public int CityId => GetCachedInt("cid");
        public HeroData Hero => GetCached<HeroData>("her");
    }
}
