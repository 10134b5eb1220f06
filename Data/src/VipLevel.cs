/*
 * Parses one VIP level: its id, its points and a dictionary of boosts keyed by boost type. Each
 * boost is built as VipLevelBoostData from its name, type, value and sort order.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
public class VipLevel
{
    public VipLevel(JSONNode data)
    {
        Id = data["id"].AsInt;
        Points = data["points"].AsInt;

        Boosts = new Dictionary<BoostType, VipLevelBoostData>();
        foreach (JSONNode boost in data["boosts"].AsArray)
        {
            var vipLvlBoostData = new VipLevelBoostData(boost);
            // Dictionary.Add throws ArgumentException when two boosts share a boost type, so each
            // type may appear only once per level.
            Boosts.Add(vipLvlBoostData.BoostType, vipLvlBoostData);
        }
    }

    public int Id { get; private set; }
    public int Points { get; private set; }

    public Dictionary<BoostType, VipLevelBoostData> Boosts { get; set; }
}

public class VipLevelBoostData
{
    public VipLevelBoostData(JSONNode boost)
    {
        Name = boost["name"];
        BoostType = (BoostType) boost["boostType"].AsInt;
        BoostValue = boost["boostValue"].AsFloat;
        SortId = boost["sortId"].AsInt;
    }

    public string Name { get; private set; }
    public BoostType BoostType { get; private set; }
    public float BoostValue { get; private set; }
    public int SortId { get; private set; }
}
