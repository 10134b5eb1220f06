/*
 * Turns a JSON array of bonus nodes into a list of BonusData, one per element, in array order.
 */
using System.Collections.Generic;
using SimpleJson;
using Data;

public class BattleBonusesData : BaseData
{
    public readonly List<BonusData> List = new List<BonusData>();

    public BattleBonusesData(JSONNode data) : base(data) {
        JSONArray array = data.AsArray;
        // A node that is not an array leaves List empty rather than failing.
        if (array == null)
            return;
        for (int i = 0; i < array.Count; i++)
        {
            JSONNode n = array[i];
            BonusData t;
            t = new BonusData(n);
            List.Add(t);
        }
    }
}
