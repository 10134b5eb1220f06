/*
 * Supplies the texts of the VIP purchase window from the shared Language.listId table. The plain
 * string properties look up one key on every read. DaysList and VIP_Type instead build a JSONArray
 * of several entries once and keep it in a private field. Because of that caching, those two lists
 * keep the text present at their first read, while the single strings follow later changes to the
 * table.
 */
using UnityEngine;

public class XVIP_Purchase_Dialog
{
    #region Private members

    /// <summary>
    /// Backing caches for DaysList and VIP_Type. Null means the array is not built yet, and once
    /// set, this class never resets them.
    /// </summary>
    private SimpleJson.JSONArray _DaysList;
    private SimpleJson.JSONArray _VIP_Type;

    #endregion

    #region Public properties

    public string YouCanImproveStatusUpToGoldenForRemainingTimeFor
    {
        get { return (string)Language.listId["id1959"]; }
    }
    public string ChooseGreaterNumberOfDaysAndGetADiscount
    {
        get { return (string)Language.listId["id1953"]; }
    }
    public string IncreaseOfProtectionOfForces
    {
        get { return (string)Language.listId["id1938"]; }
    }
    public string DiscountForTheNumberOfDays
    {
        get { return (string)Language.listId["id1951"]; }
    }
    public string Purchase
    {
        get { return (string)Language.listId["id1944"]; }
    }
    public string YouCantActivateLowerClassAccount
    {
        get { return (string)Language.listId["id1956"]; }
    }
    public string ReductionOfFoodConsumptionByForces
    {
        get { return (string)Language.listId["id1943"]; }
    }
    public string ForcesAutomaticallyTransferAfterTrainingInStorage
    {
        get { return (string)Language.listId["id1934"]; }
    }
    public string YouCanImproveStatusUpToSilverForRemainingTimeFor
    {
        get { return (string)Language.listId["id2013"]; }
    }
    public string VipStatusIconDisplayInChat
    {
        get { return (string)Language.listId["id1932"]; }
    }
    public string YouCanImproveAccountUsingVipPoints
    {
        get { return (string)Language.listId["id1931"]; }
    }
    public string IncreaseOfProductionOfAllResources
    {
        get { return (string)Language.listId["id1935"]; }
    }
    public string PriceWithDiscount
    {
        get { return (string)Language.listId["id1952"]; }
    }
    public string Win_Name
    {
        get { return (string)Language.listId["id1930"]; }
    }
    public string IncreaseOfAttackPowerOfForces
    {
        get { return (string)Language.listId["id1937"]; }
    }
    public string TimeLeft
    {
        get { return (string)Language.listId["id1957"]; }
    }
    public string SpeedUpOfForcesMovementOnMarch
    {
        get { return (string)Language.listId["id1936"]; }
    }
    public string DisplayOfRestoreTimeOfWildLands
    {
        get { return (string)Language.listId["id1933"]; }
    }
    public string IncreaseOfDropChanceOfMaterials
    {
        get { return (string)Language.listId["id1954"]; }
    }
    public string ChooseNumberOfDaysForWhichYouWantToImproveYourAccount
    {
        get { return (string)Language.listId["id1945"]; }
    }
    /// <summary>
    /// After the first read this returns the same array instance every time, so a caller that adds
    /// to or edits it changes what every later caller sees.
    /// </summary>
    public SimpleJson.JSONArray DaysList
    {
        get
        {
            if (_DaysList != null)
            {
                return _DaysList;
            }
            // Entries are added in a fixed order, so position 0 through 4 in the array always
            // holds the value of the same key, from id1946 up to id1950.
            _DaysList = new SimpleJson.JSONArray();
            // Values go into the array as stored in the table, without the string cast that the
            // single-text properties apply.
            _DaysList.Add(Language.listId["id1946"]);
            _DaysList.Add(Language.listId["id1947"]);
            _DaysList.Add(Language.listId["id1948"]);
            _DaysList.Add(Language.listId["id1949"]);
            _DaysList.Add(Language.listId["id1950"]);
            return _DaysList;
        }

    }
    /// <summary>
    /// Built the same way as DaysList, lazily and once, with four entries whose positions 0 to 3
    /// follow the order of the Add calls below.
    /// </summary>
    public SimpleJson.JSONArray VIP_Type
    {
        get
        {
            if (_VIP_Type != null)
            {
                return _VIP_Type;
            }
            _VIP_Type = new SimpleJson.JSONArray();
            _VIP_Type.Add(Language.listId["id1939"]);
            _VIP_Type.Add(Language.listId["id1940"]);
            _VIP_Type.Add(Language.listId["id1941"]);
            _VIP_Type.Add(Language.listId["id1942"]);
            return _VIP_Type;
        }
    }

    #endregion
}
