/*
 * Serves the texts of a Google Play dialog and a list of achievement names. Most members are
 * getters that cast a fixed Language.listId entry to string on every read. Achievements_Name
 * instead builds a SimpleJson.JSONArray from a run of consecutive keys on its first read and
 * returns that same array afterwards.
 */
using UnityEngine;

public class XGooglePlay_Dialog
{
    public string ConnectBtn
    {
        get
        {
            return (string)Language.listId["id7531"];
        }
    }

    public string PlayerConnectToGP_Text
    {
        get
        {
            return (string)Language.listId["id7535"];
        }
    }

    public string NoConnectionStatus
    {
        get
        {
            return (string)Language.listId["id7532"];
        }
    }

    public string MenuNameIcon
    {
        get
        {
            return (string)Language.listId["id7537"];
        }
    }

    public string ConnectToGP_Text
    {
        get
        {
            return (string)Language.listId["id7530"];
        }
    }

    public string PlayerNoConnectedToGP_Text
    {
        get
        {
            return (string)Language.listId["id7534"];
        }
    }

    public string ConnectionStatus
    {
        get
        {
            return (string)Language.listId["id7533"];
        }
    }

    public string WinName
    {
        get
        {
            return (string)Language.listId["id7528"];
        }
    }

    public string PlayerGotAchievment
    {
        get
        {
            return (string)Language.listId["id7529"];
        }
    }

    public string ErrorConnection_Text
    {
        get
        {
            return (string)Language.listId["id7536"];
        }
    }

    public string IfYouDisconnectGPSYouNotBeAbleToShareYourAchievementsWithFriends
    {
        get
        {
            return (string)Language.listId["id7704"];
        }
    }

    /// <summary>
    /// Cache for Achievements_Name; it stays null until the first read fills it.
    /// </summary>
    private SimpleJson.JSONArray _Achievements_Name;
    public SimpleJson.JSONArray Achievements_Name
    {
        get
        {
            // Once filled, the array is reused, so later changes to Language.listId are not picked
            // up, unlike the string properties.
            if (this._Achievements_Name != null)
                return this._Achievements_Name;
            this._Achievements_Name = new SimpleJson.JSONArray();
            // The inclusive bounds give 101 entries, keys id7591 through id7691, added in
            // ascending order, so index 0 holds the text for id7591 and index 100 the text for
            // id7691.
            for (int id = 7591; id <= 7691; id++)
                this._Achievements_Name.Add(Language.listId["id" + id]);
            return this._Achievements_Name;
        }
    }
}
