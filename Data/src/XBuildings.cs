/*
 * Builds three lists of strings from Language.listId, one per property. Each list is assembled the
 * first time its getter runs and is cached in a private field after that. The getters share
 * nothing but the Language.listId lookup and need no call order. The constructor does no work, so
 * every field is null until its property is first read. Each list is a SimpleJson JSONArray of 20
 * entries whose positions are fixed by the order of the Add calls, so an index such as 5 always
 * picks the same key within a list.
 */
using SimpleJson;

/// <summary>
/// Summary description for XBuildings
/// </summary>
public class XBuildings
{
    #region Fields (3)

    /// <summary>
    /// Each field is null until its getter first runs, then holds that getter's array for the
    /// object's lifetime; nothing in the class resets it.
    /// </summary>
    private JSONArray _Description_full, _Description_short, _Name;

    #endregion Fields

    /// <summary>
    /// Does nothing; the arrays are built on demand by the getters.
    /// </summary>
    public XBuildings()
    {
    }

    #region properties (3)

    public JSONArray Description_full
    {
        get
        {
            // A non-null field means the array was already built, so later reads return the same
            // instance without consulting Language.listId again. The texts therefore stay as they
            // were at first read, and any change a caller makes to the array is seen by every
            // later caller.
            if (this._Description_full != null) return this._Description_full;
            else
            {
                // Entries 0 to 17 read the consecutive keys id482 to id499; entry 18 reads id2261
                // and entry 19 reads id6262. Index 5, for example, is id487.
                this._Description_full = new JSONArray();
                this._Description_full.Add(Language.listId["id482"]);
                this._Description_full.Add(Language.listId["id483"]);
                this._Description_full.Add(Language.listId["id484"]);
                this._Description_full.Add(Language.listId["id485"]);
                this._Description_full.Add(Language.listId["id486"]);
                this._Description_full.Add(Language.listId["id487"]);
                this._Description_full.Add(Language.listId["id488"]);
                this._Description_full.Add(Language.listId["id489"]);
                this._Description_full.Add(Language.listId["id490"]);
                this._Description_full.Add(Language.listId["id491"]);
                this._Description_full.Add(Language.listId["id492"]);
                this._Description_full.Add(Language.listId["id493"]);
                this._Description_full.Add(Language.listId["id494"]);
                this._Description_full.Add(Language.listId["id495"]);
                this._Description_full.Add(Language.listId["id496"]);
                this._Description_full.Add(Language.listId["id497"]);
                this._Description_full.Add(Language.listId["id498"]);
                this._Description_full.Add(Language.listId["id499"]);
                this._Description_full.Add(Language.listId["id2261"]);
                this._Description_full.Add(Language.listId["id6262"]);
                return this._Description_full;
            }

        }
    }
    public JSONArray Description_short
    {
        get
        {
            if (this._Description_short != null) return this._Description_short;
            else
            {
                // Follows the same pattern as Description_full: entries 0 to 17 come from id874 to
                // id891, so index 5 is id879, and then id2262 and id6261 follow.
                this._Description_short = new JSONArray();
                this._Description_short.Add(Language.listId["id874"]);
                this._Description_short.Add(Language.listId["id875"]);
                this._Description_short.Add(Language.listId["id876"]);
                this._Description_short.Add(Language.listId["id877"]);
                this._Description_short.Add(Language.listId["id878"]);
                this._Description_short.Add(Language.listId["id879"]);
                this._Description_short.Add(Language.listId["id880"]);
                this._Description_short.Add(Language.listId["id881"]);
                this._Description_short.Add(Language.listId["id882"]);
                this._Description_short.Add(Language.listId["id883"]);
                this._Description_short.Add(Language.listId["id884"]);
                this._Description_short.Add(Language.listId["id885"]);
                this._Description_short.Add(Language.listId["id886"]);
                this._Description_short.Add(Language.listId["id887"]);
                this._Description_short.Add(Language.listId["id888"]);
                this._Description_short.Add(Language.listId["id889"]);
                this._Description_short.Add(Language.listId["id890"]);
                this._Description_short.Add(Language.listId["id891"]);
                this._Description_short.Add(Language.listId["id2262"]);
                this._Description_short.Add(Language.listId["id6261"]);
                return this._Description_short;
            }

        }
    }
    public JSONArray Name
    {
        get
        {
            if (this._Name != null) return this._Name;
            else
            {
                // Entries 0 to 17 come from id54 to id71, so index i below 18 reads id(54 + i);
                // index 5 reads id59. Keys id2242 and id6223 close the list.
                this._Name = new JSONArray();
                this._Name.Add(Language.listId["id54"]);
                this._Name.Add(Language.listId["id55"]);
                this._Name.Add(Language.listId["id56"]);
                this._Name.Add(Language.listId["id57"]);
                this._Name.Add(Language.listId["id58"]);
                this._Name.Add(Language.listId["id59"]);
                this._Name.Add(Language.listId["id60"]);
                this._Name.Add(Language.listId["id61"]);
                this._Name.Add(Language.listId["id62"]);
                this._Name.Add(Language.listId["id63"]);
                this._Name.Add(Language.listId["id64"]);
                this._Name.Add(Language.listId["id65"]);
                this._Name.Add(Language.listId["id66"]);
                this._Name.Add(Language.listId["id67"]);
                this._Name.Add(Language.listId["id68"]);
                this._Name.Add(Language.listId["id69"]);
                this._Name.Add(Language.listId["id70"]);
                this._Name.Add(Language.listId["id71"]);
                // All three arrays hold 20 entries, so adding or removing an entry in one list
                // without the others leaves them different lengths.
                this._Name.Add(Language.listId["id2242"]);
                this._Name.Add(Language.listId["id6223"]);
                return this._Name;
            }

        }
    }
    #endregion properties
}
