/*
 * Holds a banner image URL and a Titles map built at construction from the "ttl" array, mapping
 * each entry's "l" to its "t". A repeated "l" keeps the last value, and a missing array leaves the
 * map empty.
 */
using Data;
using SimpleJson;
using System.Collections.Generic;

public class ProposalBannerData : BaseData
{
    #region Variables

    public readonly Dictionary<int, int> Titles = new Dictionary<int, int>();

    #endregion

    #region Proprieties

    public string ImgUrl
    {
        get { return GetCachedString("i"); }
    }
    #endregion

    #region Functions

    public ProposalBannerData(JSONNode data):base(data)
    {
        var titlesArray = GetJsonNode("ttl").AsArray;
        if (titlesArray != null)
        {
            foreach (JSONNode node in titlesArray)
            {
                Titles[node["l"].AsInt] = node["t"].AsInt;
            }
        }
    }

    #endregion
}
