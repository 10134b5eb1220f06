/*
 * Holds one user's statistics parsed from a server node. The "stt" array fills a float table by
 * statistic type, "lv" gives the VIP level, and "rtn" fills ratings by rating type. User and hero
 * objects come from the base class's GetCached.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    public class UserStatistic : BaseData
    {
        public readonly Dictionary<StatisticType, float> Statistics = new Dictionary<StatisticType, float>();

        public Dictionary<RatingType, UserRatingData> Ratings = new Dictionary<RatingType, UserRatingData>();

        public UserStatistic(JSONNode data) : base(data)
        {
            var elements = GetJsonNode("stt").AsArray;
            foreach (JSONNode element in elements)
            {
                // Indexer assignment: a repeated statistic id keeps the last value instead of
                // throwing.
                Statistics[(StatisticType)element["sid"].AsInt] = element["c"].AsFloat;
            }

            UserVipLevel = GetJsonNode("lv").AsInt;

            elements = GetJsonNode("rtn").AsArray;
            foreach (JSONNode element in elements)
            {
                UserRatingData rateing = new UserRatingData(element);
                // Same rule for ratings: a repeated rating type overwrites the earlier entry.
                Ratings[rateing.Type] = rateing;
            }
        }

        public UserData User
        {
            get { return GetCached<UserData>("usr"); }
        }

        public HeroData Hero
        {
            get { return GetCached<HeroData>("her"); }
        }

        public int UserVipLevel { get; private set; }
    }
}
