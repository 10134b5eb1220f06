/*
 * Describes a store proposal read from JSON, with its pricing, timing and presents. The
 * constructor fills the title, description and banner collections once from "ttl", "dsc" and
 * "bnr", while the numeric fields are read live from the data. Proposal matches ProductId against
 * the user's bank products to get a USD price, and Time and TotalTime come from the "ds" and "de"
 * timestamps.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Globalization;

public class ProposalData : TimerData
{
    #region Variables

    /// <summary>
    /// Set from FinishTime in ProcessTime and returned by Time.
    /// </summary>
    private float _time;

    /// <summary>
    /// Keyed by the lowercased "l" string, so "EN" and "en" in the data land on the same entry.
    /// </summary>
    public readonly Dictionary<string, string> Titles = new Dictionary<string, string>();
    public readonly Dictionary<int, int> Descriptions = new Dictionary<int, int>();
    public readonly List<ProposalBannerData> Banners = new List<ProposalBannerData>();

    #endregion

    #region Proprieties

    public int ProposalId
    {
        get { return GetCachedInt("ppi"); }
    }
    public string ProductId
    {
        get { return GetCachedString("pid"); }
    }

    public ProposalType Type
    {
        get { return (ProposalType)GetCachedInt("tid"); }
    }

    public ProposalIconId IconId
    {
        get { return (ProposalIconId)GetCachedInt("iid"); }
    }

    public float Money
    {
        get { return GetCachedFloat("m"); }
    }

    /// <summary>
    /// Gets the additional money
    /// </summary>
    public float AdditionalMoney
    {
        get { return GetCachedFloat("am"); }
    }

    /// <summary>
    /// Gets the additional percentage
    /// </summary>
    public float AdditionalPercentage
    {
        get { return GetCachedFloat("p"); }
    }

    /// <summary>
    /// Bonus amount for percentages
    /// </summary>
    public float AdditionalPercentageMoney
    {
        get { return GetCachedFloat("pg"); }
    }

    /// <summary>
    /// Discount price per item, shp
    /// </summary>
    public float ProposalPrice
    {
        get { return GetCachedFloat("shp"); }
    }

    /// <summary>
    /// Gets the old product id
    /// </summary>
    public int OldProductId
    {
        get { return GetCachedInt("oid"); }
    }

    /// <summary>
    /// Gets the pictures url
    /// </summary>
    public string ImgUrl
    {
        get { return GetCachedString("i"); }
    }

    /// <summary>
    /// Gets the start time
    /// </summary>
    public uint InitialTime
    {
        get { return GetCachedUInt("ds"); }
    }

    /// <summary>
    /// Gets the start time proposal
    /// </summary>
    public DateTime DateStart
    {
        get { return Helper.UnixTimeToLocal(InitialTime); }
    }

    /// <summary>
    /// Gets the end time
    /// </summary>
    public float FinishTime
    {
        get { return GetCachedFloat("de"); }
    }

    /// <summary>
    /// Gets the presents list
    /// </summary>
    public ArrayData<PresentData> Presents
    {
        get { return this.GetCached<ArrayData<PresentData>>("prs"); }
    }

    public override float Time
    {
        get { return _time; }
    }

    /// <summary>
    /// Truncated to whole seconds: "de" = 1500.7 and "ds" = 1000 give 500.
    /// </summary>
    public override float TotalTime
    {
        get { return (int)(FinishTime - InitialTime); }
    }

    /// <summary>
    /// Base money plus the additional amount; for example, 10 + 2.5 = 12.5.
    /// </summary>
    public float FullMoney
    {
        get { return Money + AdditionalMoney; }
    }
    #endregion

    #region Functions

    public ProposalData(JSONNode data, DateTime receiveTime)
        : base(data, receiveTime)
    {
        var titlesArray = GetJsonNode("ttl").AsArray;
        if (titlesArray != null)
        {
            for (int i = 0; i < titlesArray.Count; i++)
            {
                var node = titlesArray[i];
                // Lowercasing with the invariant culture keeps key matching independent of the
                // device locale.
                string key = node["l"].Value.ToLowerInvariant();

                Titles[key] = node["t"];
            }
        }
        var descArray = GetJsonNode("dsc").AsArray;
        if (descArray != null)
        {
            for (int i = 0; i < descArray.Count; i++)
            {
                var node = descArray[i];
                Descriptions[node["l"].AsInt] = node["t"].AsInt;
            }
        }
        // Each banner entry becomes its own ProposalBannerData, in array order.
        var banners = GetJsonNode("bnr").AsArray;
        if(banners!=null)
        {
            for (int i = 0; i < banners.Count; i++)
            {
                Banners.Add(new ProposalBannerData(banners[i]));
            }
        }
    }

    protected override void ProcessTime(DateTime receiveTime)
    {
        // _time is assigned before the base call, so if the base processing reads Time it already
        // sees FinishTime.
        _time = FinishTime;
        base.ProcessTime(receiveTime);
    }

    public float Proposal
    {
        get
        {
            var list = Core.Game.User.BankProduct;
            for (int i = 0; i < list.Count; i++)
            {
                var product = list[i];
                if (product.ProductId != ProductId)
                    continue;

                float price;
                // The en-US culture makes "4.99" parse with a dot as the decimal separator on any
                // device; a string that fails to parse gives 0.
                float.TryParse(product.ProductPriceUsd, NumberStyles.Any, new CultureInfo("en-US"), out price);
                return price;
            }
            // When no bank product has a matching id, the result is also 0.
            return 0F;
        }
    }

    #endregion
}
