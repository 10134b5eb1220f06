/*
 * Serves the texts of the chest reward window: each property reads its own key from
 * Language.listId on every access and returns the stored value as a string, with no caching.
 */
using UnityEngine;

public class XChest_Dialog
{
    #region Public properties

    public string YouFoundHiddenGift
    {
        get { return (string)Language.listId["id1164"]; }
    }
    public string Congratulations
    {
        get { return (string)Language.listId["id1163"]; }
    }
    public string Reward
    {
        get { return (string)Language.listId["id1816"]; }
    }
    public string ChestCanBeOpenedIn
    {
        get { return (string)Language.listId["id1815"]; }
    }
    public string Win_Name
    {
        get { return (string)Language.listId["id1814"]; }
    }

    #endregion
}
