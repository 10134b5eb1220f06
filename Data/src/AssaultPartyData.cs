using Data;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using System;
using System.Collections.Generic;

public class AssaultPartyData : TimerData
{
    #region Variables

    private int _totalTime;
    private int _finishTime;
    private int _createTime;
    private int _currentTime;
    private string _aid;

    #endregion

    #region Proprieties

    /// <summary>
    /// Gets the current index in assault
    /// </summary>
    public int Index { get; private set; }

    /// <summary>
    /// Current assault party key
    /// </summary>
    public string Id
    {
        get { return GetCachedString("mid"); }
    }

    /// <summary>
    /// Current assault key
    /// </summary>
    public string AssauiltId
    {
        // The assault id comes from the constructor, not from the party's own JSON.
        get { return _aid; }
    }

    /// <summary>
    /// Gets the data about user which is owner of this party
    /// </summary>
    public UserData User
    {
        get { return this.GetCached<UserData>("usr"); }
    }

    /// <summary>
    /// Gets the data about all party units
    /// </summary>
    public ArrayData<UnitData> Units
    {
        get { return this.GetCached<ArrayData<UnitData>>("unt"); }
    }

    /// <summary>
    /// Gets the party unit list
    /// </summary>
    public List<UnitData> UnitList
    {
        // Throws when "unt" is missing, because Units is then null.
        get { return Units.List; }
    }

    /// <summary>
    /// Gets the data about hero
    /// </summary>
    public HeroData Hero
    {
        get { return this.GetCached<HeroData>("her"); }
    }

    /// <summary>
    /// Gets the end time unx
    /// </summary>
    public int ChangeStatusTimeUnx
    {
        get { return this.GetCachedInt("fts"); }
    }

    /// <summary>
    /// Gets the start time unx
    /// </summary>
    public int CreateTimeUnx
    {
        get { return this.GetCachedInt("cts"); }
    }

    public override float Time
    {
        // Same countdown as the assault: end time minus the server's current time in "cus".
        get { return ChangeStatusTimeUnx - GetCachedInt("cus"); }
    }

    public override float TotalTime
    {
        get { return ChangeStatusTimeUnx - CreateTimeUnx; }
    }

    /// <summary>
    /// Gets the units count in this party
    /// </summary>
    public int UnitCount
    {
        get
        {
            int count = 0;
            // Sums Total over all unit entries, so two stacks of 5 and 3 count as 8.
            UnitList.ForEach((u) => { count += u.Total; });

            return count;
        }
    }

    #endregion

    #region Functions

    /// <summary>
    /// aid ties the party to its assault, because the party JSON is not read for it.
    /// </summary>
    public AssaultPartyData(JSONNode data, DateTime receiveTime, string aid)
        : base(data, receiveTime)
    {
        _aid = aid;
    }
    #endregion
}
