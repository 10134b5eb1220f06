using Data;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using System;
using System.Collections.Generic;

public class AssaultData : TimerData
{
    #region Variables

    private List<int> _removeUsersID;

    #endregion

    #region Proprieties

    /// <summary>
    /// Method is work with not valid data (keys)
    /// </summary>
    public string Id
    {
        // Messages may carry the assault id under either "asid" or "aid"; "asid" wins when both
        // are present, and a message with neither yields an empty string.
        get { return GetCachedString(_data.ContainsKey("asid") ? "asid" : "aid"); }
    }

    /// <summary>
    /// Current assault key
    /// </summary>
    public int Key
    {
        get { return this.GetCachedInt("mkk"); }
    }

    /// <summary>
    /// Gets the data about user which create this assault
    /// </summary>
    public UserData UserCreator
    {
        get { return this.GetCached<UserData>("crt"); }
    }

    /// <summary>
    /// Gets the data about user to which this assault goes
    /// </summary>
    public UserData UserDestination
    {
        get { return this.GetCached<UserData>("dst"); }
    }

    /// <summary>
    /// Gets he maximum units while sending to assault
    /// </summary>
    public int MaxUnits
    {
        get { return this.GetCachedInt("mu"); }
    }

    /// <summary>
    /// Gets the current number of units on assault
    /// </summary>
    public int CurrentUnits
    {
        get { return this.GetCachedInt("cu"); }
    }

    /// <summary>
    /// Gets the maximum number of party are possible in this assault
    /// </summary>
    public int MaxMarches
    {
        get { return this.GetCachedInt("mm"); }
    }

    /// <summary>
    /// Gets the current number of active marches
    /// </summary>
    public int CurrentMarches
    {
        get { return this.GetCachedInt("cm"); }
    }

    /// <summary>
    /// Gets the time id
    /// </summary>
    public int TimeId
    {
        get { return this.GetCachedInt("tid"); }
    }

    /// <summary>
    /// Gets the current assault status
    /// </summary>
    public AssaultStatus Status
    {
        // The raw integer is cast without a range check, so a status the enum does not define
        // passes through as an unnamed value.
        get { return (AssaultStatus) this.GetCachedInt("sid"); }
    }

    /// <summary>
    /// Gets the absolute value of server time of status change
    /// </summary>
    public string ChangeStatusTimeAbs
    {
        get { return GetCachedString("ft"); }
    }

    /// <summary>
    /// Gets the absolute value of start server time
    /// </summary>
    public string CreateTimeAbs
    {
        get { return GetCachedString("ct"); }
    }

    /// <summary>
    /// Gets the end  unix time
    /// </summary>
    public int ChangeStatusTimeUnx
    {
        get { return this.GetCachedInt("fts"); }
    }

    /// <summary>
    /// Gets the start  unix time
    /// </summary>
    public int CreateTimeUnx
    {
        get { return this.GetCachedInt("cts"); }
    }

    /// <summary>
    /// Gets the list of remove users id
    /// </summary>
    public List<int> RemoveUsersId
    {
        get { return _removeUsersID; }
    }

    public override float Time
    {
        // Seconds left until the status change, measured against the server's current time in
        // "cus"; for example fts 1000 and cus 940 gives 60.
        get { return ChangeStatusTimeUnx - GetCachedInt("cus"); }
    }

    public override float TotalTime
    {
        // Full span of the current status; for example fts 1000 and cts 700 gives 300.
        get { return ChangeStatusTimeUnx - CreateTimeUnx; }
    }

    #endregion

    #region Functions

    /// <summary>
    /// Reads the ids under "rid" into RemoveUsersId, keeping order and duplicates.
    /// </summary>
    public AssaultData(JSONNode data, DateTime receiveTime)
        : base(data, receiveTime)
    {
        _removeUsersID = new List<int>();
        // A missing "rid" key gives an empty loop here, so RemoveUsersId is never null after
        // construction.
        var users = _data["rid"].AsArray;
        foreach (JSONNode node in users)
        {
            _removeUsersID.Add(node["uid"].AsInt);
        }
    }

    #endregion
}
