using SimpleJson;

namespace Data
{
    /// <summary>
    /// How many joint assaults the user has joined.
    /// </summary>
    public class AssaultCountData : BaseData
    {
        public AssaultCountData(JSONNode data) : base(data)
        {
        }

        public int JoinCount => GetCachedInt("jc");
    }
}
