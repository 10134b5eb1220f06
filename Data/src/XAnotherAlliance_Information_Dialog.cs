/*
 * Supplies the display texts for the alliance information window, with labels for its tabs, clan
 * details and empty-statistics messages. Each property looks up its own key in the shared
 * Language.listId table and returns the value cast to string. Nothing is stored in the class, so
 * every read reflects the current contents of the table.
 */
using UnityEngine;

public class XAnotherAlliance_Information_Dialog
{
    #region Public properties

    /// <summary>
    /// Each getter reads Language.listId again on every access and keeps no copy, so it returns
    /// whatever text the table holds at the time of that read.
    /// </summary>
    public string Participants
    {
        get { return (string)Language.listId["id2210"]; }
    }
    public string Opened
    {
        get { return (string)Language.listId["id2214"]; }
    }
    public string LeaderOfClan
    {
        get { return (string)Language.listId["id2208"]; }
    }
    public string Tab_Info
    {
        get { return (string)Language.listId["id2186"]; }
    }
    public string Tab_ClanMembers
    {
        get { return (string)Language.listId["id2189"]; }
    }
    public string Tab_ClanWall
    {
        get { return (string)Language.listId["id2188"]; }
    }
    public string LanguageOfClan
    {
        get { return (string)Language.listId["id2212"]; }
    }
    public string Power
    {
        get { return (string)Language.listId["id2209"]; }
    }
    public string AtThisMomentClanStatisticsIsAbsent
    {
        get { return (string)Language.listId["id3404"]; }
    }
    public string TypeOfClan
    {
        get { return (string)Language.listId["id2211"]; }
    }
    public string Tab_Statistics
    {
        get { return (string)Language.listId["id2187"]; }
    }
    public string StatisticsIsAbsent
    {
        get { return (string)Language.listId["id3460"]; }
    }
    public string PositionInRating
    {
        get { return (string)Language.listId["id2213"]; }
    }

    #endregion
}
