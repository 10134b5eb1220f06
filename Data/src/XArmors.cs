/// <summary>
/// Builds three lists of localized strings on demand: 201 armor names, 7 armor type labels and 201
/// armor descriptions. Each list is made by looking up fixed keys in Language.listId and appending
/// the results to a SimpleJson.JSONArray. Each property follows the same pattern: on its first read
/// it creates its array, stores it in the matching private field, fills it in a fixed order and
/// returns it. Every later read returns that stored array without any lookup. The three properties
/// share no state and can be read in any order, and nothing is looked up at construction, so
/// Language.listId only needs to hold the keys by the time a property is first read.
/// </summary>
public class XArmors
{
    /// <summary>
    /// Cache for Armors_Name; it stays null until that property is first read, then holds the same
    /// array for the life of this instance.
    /// </summary>
    private SimpleJson.JSONArray _Armors_Name;
    /// <summary>
    /// Cache for Armors_Types, null until that getter first runs; after that the getter returns
    /// this array as it is.
    /// </summary>
    private SimpleJson.JSONArray _Armors_Types;
    /// <summary>
    /// Cache for Armors_Description, filled on the first read of that property; the fields are
    /// instance members, so two XArmors objects each build and keep their own arrays.
    /// </summary>
    private SimpleJson.JSONArray _Armors_Description;
    /// <summary>
    /// Does no work, because the property getters build all three arrays on demand; creating an
    /// instance performs no Language.listId lookups.
    /// </summary>
    public XArmors()
    {
    }
    /// <summary>
    /// Returns the armor name strings as an array of 201 entries, indices 0 to 200, the same count
    /// as Armors_Description; the order of the Add calls below fixes each entry's index.
    /// </summary>
    public SimpleJson.JSONArray Armors_Name
    {
        get
        {
            // A non-null field means the list was already built, so this read skips every lookup.
            // The returned reference is the cached array itself, so anything a caller adds to it
            // or removes from it is seen by every later read from this instance.
            if (_Armors_Name != null)
            {
                return _Armors_Name;
            }

            // The new array is stored in the field before it is filled, and the lines below fill
            // that same stored instance.
            _Armors_Name = new SimpleJson.JSONArray();

            _Armors_Name.Add(Language.listId["id1170"]);
            _Armors_Name.Add(Language.listId["id1171"]);
            _Armors_Name.Add(Language.listId["id1172"]);
            _Armors_Name.Add(Language.listId["id1173"]);
            // The keys id3361 through id3397 fill indices 4 to 40, so the list holds 41 entries
            // before the next run of keys starts.
            _Armors_Name.Add(Language.listId["id3361"]);
            _Armors_Name.Add(Language.listId["id3362"]);
            _Armors_Name.Add(Language.listId["id3363"]);
            _Armors_Name.Add(Language.listId["id3364"]);
            _Armors_Name.Add(Language.listId["id3365"]);
            _Armors_Name.Add(Language.listId["id3366"]);
            _Armors_Name.Add(Language.listId["id3367"]);
            _Armors_Name.Add(Language.listId["id3368"]);
            _Armors_Name.Add(Language.listId["id3369"]);
            _Armors_Name.Add(Language.listId["id3370"]);
            _Armors_Name.Add(Language.listId["id3371"]);
            _Armors_Name.Add(Language.listId["id3372"]);
            _Armors_Name.Add(Language.listId["id3373"]);
            _Armors_Name.Add(Language.listId["id3374"]);
            _Armors_Name.Add(Language.listId["id3375"]);
            _Armors_Name.Add(Language.listId["id3376"]);
            _Armors_Name.Add(Language.listId["id3377"]);
            _Armors_Name.Add(Language.listId["id3378"]);
            _Armors_Name.Add(Language.listId["id3379"]);
            _Armors_Name.Add(Language.listId["id3380"]);
            _Armors_Name.Add(Language.listId["id3381"]);
            _Armors_Name.Add(Language.listId["id3382"]);
            _Armors_Name.Add(Language.listId["id3383"]);
            _Armors_Name.Add(Language.listId["id3384"]);
            _Armors_Name.Add(Language.listId["id3385"]);
            _Armors_Name.Add(Language.listId["id3386"]);
            _Armors_Name.Add(Language.listId["id3387"]);
            _Armors_Name.Add(Language.listId["id3388"]);
            _Armors_Name.Add(Language.listId["id3389"]);
            _Armors_Name.Add(Language.listId["id3390"]);
            _Armors_Name.Add(Language.listId["id3391"]);
            _Armors_Name.Add(Language.listId["id3392"]);
            _Armors_Name.Add(Language.listId["id3393"]);
            _Armors_Name.Add(Language.listId["id3394"]);
            _Armors_Name.Add(Language.listId["id3395"]);
            _Armors_Name.Add(Language.listId["id3396"]);
            _Armors_Name.Add(Language.listId["id3397"]);
            // The keys id1855 through id1898 fill indices 41 to 84; Armors_Description also
            // switches to a different run of keys at index 41.
            _Armors_Name.Add(Language.listId["id1855"]);
            _Armors_Name.Add(Language.listId["id1856"]);
            _Armors_Name.Add(Language.listId["id1857"]);
            _Armors_Name.Add(Language.listId["id1858"]);
            _Armors_Name.Add(Language.listId["id1859"]);
            _Armors_Name.Add(Language.listId["id1860"]);
            _Armors_Name.Add(Language.listId["id1861"]);
            _Armors_Name.Add(Language.listId["id1862"]);
            _Armors_Name.Add(Language.listId["id1863"]);
            _Armors_Name.Add(Language.listId["id1864"]);
            _Armors_Name.Add(Language.listId["id1865"]);
            _Armors_Name.Add(Language.listId["id1866"]);
            _Armors_Name.Add(Language.listId["id1867"]);
            _Armors_Name.Add(Language.listId["id1868"]);
            _Armors_Name.Add(Language.listId["id1869"]);
            _Armors_Name.Add(Language.listId["id1870"]);
            _Armors_Name.Add(Language.listId["id1871"]);
            _Armors_Name.Add(Language.listId["id1872"]);
            _Armors_Name.Add(Language.listId["id1873"]);
            _Armors_Name.Add(Language.listId["id1874"]);
            _Armors_Name.Add(Language.listId["id1875"]);
            _Armors_Name.Add(Language.listId["id1876"]);
            _Armors_Name.Add(Language.listId["id1877"]);
            _Armors_Name.Add(Language.listId["id1878"]);
            _Armors_Name.Add(Language.listId["id1879"]);
            _Armors_Name.Add(Language.listId["id1880"]);
            _Armors_Name.Add(Language.listId["id1881"]);
            _Armors_Name.Add(Language.listId["id1882"]);
            _Armors_Name.Add(Language.listId["id1883"]);
            _Armors_Name.Add(Language.listId["id1884"]);
            _Armors_Name.Add(Language.listId["id1885"]);
            _Armors_Name.Add(Language.listId["id1886"]);
            _Armors_Name.Add(Language.listId["id1887"]);
            _Armors_Name.Add(Language.listId["id1888"]);
            _Armors_Name.Add(Language.listId["id1889"]);
            _Armors_Name.Add(Language.listId["id1890"]);
            _Armors_Name.Add(Language.listId["id1891"]);
            _Armors_Name.Add(Language.listId["id1892"]);
            _Armors_Name.Add(Language.listId["id1893"]);
            _Armors_Name.Add(Language.listId["id1894"]);
            _Armors_Name.Add(Language.listId["id1895"]);
            _Armors_Name.Add(Language.listId["id1896"]);
            _Armors_Name.Add(Language.listId["id1897"]);
            _Armors_Name.Add(Language.listId["id1898"]);
            // These two single keys sit at indices 85 and 86; Armors_Description likewise switches
            // to a different run of keys at index 85.
            _Armors_Name.Add(Language.listId["id2229"]);
            _Armors_Name.Add(Language.listId["id5572"]);
            // The keys id5689 through id5802 fill indices 87 to 200, the 114 entries that end the
            // list. Inserting or removing any Add line above shifts every later index by one and
            // leaves this list a different length from Armors_Description.
            _Armors_Name.Add(Language.listId["id5689"]);
            _Armors_Name.Add(Language.listId["id5690"]);
            _Armors_Name.Add(Language.listId["id5691"]);
            _Armors_Name.Add(Language.listId["id5692"]);
            _Armors_Name.Add(Language.listId["id5693"]);
            _Armors_Name.Add(Language.listId["id5694"]);
            _Armors_Name.Add(Language.listId["id5695"]);
            _Armors_Name.Add(Language.listId["id5696"]);
            _Armors_Name.Add(Language.listId["id5697"]);
            _Armors_Name.Add(Language.listId["id5698"]);
            _Armors_Name.Add(Language.listId["id5699"]);
            _Armors_Name.Add(Language.listId["id5700"]);
            _Armors_Name.Add(Language.listId["id5701"]);
            _Armors_Name.Add(Language.listId["id5702"]);
            _Armors_Name.Add(Language.listId["id5703"]);
            _Armors_Name.Add(Language.listId["id5704"]);
            _Armors_Name.Add(Language.listId["id5705"]);
            _Armors_Name.Add(Language.listId["id5706"]);
            _Armors_Name.Add(Language.listId["id5707"]);
            _Armors_Name.Add(Language.listId["id5708"]);
            _Armors_Name.Add(Language.listId["id5709"]);
            _Armors_Name.Add(Language.listId["id5710"]);
            _Armors_Name.Add(Language.listId["id5711"]);
            _Armors_Name.Add(Language.listId["id5712"]);
            _Armors_Name.Add(Language.listId["id5713"]);
            _Armors_Name.Add(Language.listId["id5714"]);
            _Armors_Name.Add(Language.listId["id5715"]);
            _Armors_Name.Add(Language.listId["id5716"]);
            _Armors_Name.Add(Language.listId["id5717"]);
            _Armors_Name.Add(Language.listId["id5718"]);
            _Armors_Name.Add(Language.listId["id5719"]);
            _Armors_Name.Add(Language.listId["id5720"]);
            _Armors_Name.Add(Language.listId["id5721"]);
            _Armors_Name.Add(Language.listId["id5722"]);
            _Armors_Name.Add(Language.listId["id5723"]);
            _Armors_Name.Add(Language.listId["id5724"]);
            _Armors_Name.Add(Language.listId["id5725"]);
            _Armors_Name.Add(Language.listId["id5726"]);
            _Armors_Name.Add(Language.listId["id5727"]);
            _Armors_Name.Add(Language.listId["id5728"]);
            _Armors_Name.Add(Language.listId["id5729"]);
            _Armors_Name.Add(Language.listId["id5730"]);
            _Armors_Name.Add(Language.listId["id5731"]);
            _Armors_Name.Add(Language.listId["id5732"]);
            _Armors_Name.Add(Language.listId["id5733"]);
            _Armors_Name.Add(Language.listId["id5734"]);
            _Armors_Name.Add(Language.listId["id5735"]);
            _Armors_Name.Add(Language.listId["id5736"]);
            _Armors_Name.Add(Language.listId["id5737"]);
            _Armors_Name.Add(Language.listId["id5738"]);
            _Armors_Name.Add(Language.listId["id5739"]);
            _Armors_Name.Add(Language.listId["id5740"]);
            _Armors_Name.Add(Language.listId["id5741"]);
            _Armors_Name.Add(Language.listId["id5742"]);
            _Armors_Name.Add(Language.listId["id5743"]);
            _Armors_Name.Add(Language.listId["id5744"]);
            _Armors_Name.Add(Language.listId["id5745"]);
            _Armors_Name.Add(Language.listId["id5746"]);
            _Armors_Name.Add(Language.listId["id5747"]);
            _Armors_Name.Add(Language.listId["id5748"]);
            _Armors_Name.Add(Language.listId["id5749"]);
            _Armors_Name.Add(Language.listId["id5750"]);
            _Armors_Name.Add(Language.listId["id5751"]);
            _Armors_Name.Add(Language.listId["id5752"]);
            _Armors_Name.Add(Language.listId["id5753"]);
            _Armors_Name.Add(Language.listId["id5754"]);
            _Armors_Name.Add(Language.listId["id5755"]);
            _Armors_Name.Add(Language.listId["id5756"]);
            _Armors_Name.Add(Language.listId["id5757"]);
            _Armors_Name.Add(Language.listId["id5758"]);
            _Armors_Name.Add(Language.listId["id5759"]);
            _Armors_Name.Add(Language.listId["id5760"]);
            _Armors_Name.Add(Language.listId["id5761"]);
            _Armors_Name.Add(Language.listId["id5762"]);
            _Armors_Name.Add(Language.listId["id5763"]);
            _Armors_Name.Add(Language.listId["id5764"]);
            _Armors_Name.Add(Language.listId["id5765"]);
            _Armors_Name.Add(Language.listId["id5766"]);
            _Armors_Name.Add(Language.listId["id5767"]);
            _Armors_Name.Add(Language.listId["id5768"]);
            _Armors_Name.Add(Language.listId["id5769"]);
            _Armors_Name.Add(Language.listId["id5770"]);
            _Armors_Name.Add(Language.listId["id5771"]);
            _Armors_Name.Add(Language.listId["id5772"]);
            _Armors_Name.Add(Language.listId["id5773"]);
            _Armors_Name.Add(Language.listId["id5774"]);
            _Armors_Name.Add(Language.listId["id5775"]);
            _Armors_Name.Add(Language.listId["id5776"]);
            _Armors_Name.Add(Language.listId["id5777"]);
            _Armors_Name.Add(Language.listId["id5778"]);
            _Armors_Name.Add(Language.listId["id5779"]);
            _Armors_Name.Add(Language.listId["id5780"]);
            _Armors_Name.Add(Language.listId["id5781"]);
            _Armors_Name.Add(Language.listId["id5782"]);
            _Armors_Name.Add(Language.listId["id5783"]);
            _Armors_Name.Add(Language.listId["id5784"]);
            _Armors_Name.Add(Language.listId["id5785"]);
            _Armors_Name.Add(Language.listId["id5786"]);
            _Armors_Name.Add(Language.listId["id5787"]);
            _Armors_Name.Add(Language.listId["id5788"]);
            _Armors_Name.Add(Language.listId["id5789"]);
            _Armors_Name.Add(Language.listId["id5790"]);
            _Armors_Name.Add(Language.listId["id5791"]);
            _Armors_Name.Add(Language.listId["id5792"]);
            _Armors_Name.Add(Language.listId["id5793"]);
            _Armors_Name.Add(Language.listId["id5794"]);
            _Armors_Name.Add(Language.listId["id5795"]);
            _Armors_Name.Add(Language.listId["id5796"]);
            _Armors_Name.Add(Language.listId["id5797"]);
            _Armors_Name.Add(Language.listId["id5798"]);
            _Armors_Name.Add(Language.listId["id5799"]);
            _Armors_Name.Add(Language.listId["id5800"]);
            _Armors_Name.Add(Language.listId["id5801"]);
            // This is index 200, the final name entry; the next read of the property returns the
            // array ending here.
            _Armors_Name.Add(Language.listId["id5802"]);

            // Reached only on the first read; on later reads the check at the top returns the
            // stored array before any lookup runs.
            return _Armors_Name;
        }
    }
    /// <summary>
    /// Returns the 7 armor type strings, indices 0 to 6, built once on first read like the other
    /// two lists.
    /// </summary>
    public SimpleJson.JSONArray Armors_Types
    {
        get
        {
            // Same cache check as Armors_Name: once built, this array is returned as it is and the
            // keys below are not looked up again for this instance.
            if (_Armors_Types != null)
            {
                return _Armors_Types;
            }

            // Uses the same create, store and fill sequence as Armors_Name; because the field is
            // set here, the array is built at most once per instance.
            _Armors_Types = new SimpleJson.JSONArray();

            // The keys id1972 through id1977 fill indices 0 to 5 in ascending key order.
            _Armors_Types.Add(Language.listId["id1972"]);
            _Armors_Types.Add(Language.listId["id1973"]);
            _Armors_Types.Add(Language.listId["id1974"]);
            _Armors_Types.Add(Language.listId["id1975"]);
            _Armors_Types.Add(Language.listId["id1976"]);
            _Armors_Types.Add(Language.listId["id1977"]);
            // The last entry, index 6, comes from id2440, which is outside the run of keys above,
            // so the list has 7 entries in total.
            _Armors_Types.Add(Language.listId["id2440"]);
            return _Armors_Types;
        }
    }
    /// <summary>
    /// Returns the armor description strings as an array of 201 entries, indices 0 to 200, the same
    /// length as Armors_Name; the order of the Add calls again fixes each index.
    /// </summary>
    public SimpleJson.JSONArray Armors_Description
    {
        get
        {
            // Once this array is built it is returned unchanged and Language.listId is not
            // consulted again, so entries replaced in Language.listId afterwards do not reach this
            // instance's list.
            if (_Armors_Description != null)
            {
                return _Armors_Description;
            }

            // Stored in the field before filling, as in the other getters, so the lines below add
            // to the cached instance.
            _Armors_Description = new SimpleJson.JSONArray();

            // The keys id2441 through id2481 fill indices 0 to 40, the same 41 indices that the
            // first two runs of keys cover in Armors_Name.
            _Armors_Description.Add(Language.listId["id2441"]);
            _Armors_Description.Add(Language.listId["id2442"]);
            _Armors_Description.Add(Language.listId["id2443"]);
            _Armors_Description.Add(Language.listId["id2444"]);
            _Armors_Description.Add(Language.listId["id2445"]);
            _Armors_Description.Add(Language.listId["id2446"]);
            _Armors_Description.Add(Language.listId["id2447"]);
            _Armors_Description.Add(Language.listId["id2448"]);
            _Armors_Description.Add(Language.listId["id2449"]);
            _Armors_Description.Add(Language.listId["id2450"]);
            _Armors_Description.Add(Language.listId["id2451"]);
            _Armors_Description.Add(Language.listId["id2452"]);
            _Armors_Description.Add(Language.listId["id2453"]);
            _Armors_Description.Add(Language.listId["id2454"]);
            _Armors_Description.Add(Language.listId["id2455"]);
            _Armors_Description.Add(Language.listId["id2456"]);
            _Armors_Description.Add(Language.listId["id2457"]);
            _Armors_Description.Add(Language.listId["id2458"]);
            _Armors_Description.Add(Language.listId["id2459"]);
            _Armors_Description.Add(Language.listId["id2460"]);
            _Armors_Description.Add(Language.listId["id2461"]);
            _Armors_Description.Add(Language.listId["id2462"]);
            _Armors_Description.Add(Language.listId["id2463"]);
            _Armors_Description.Add(Language.listId["id2464"]);
            _Armors_Description.Add(Language.listId["id2465"]);
            _Armors_Description.Add(Language.listId["id2466"]);
            _Armors_Description.Add(Language.listId["id2467"]);
            _Armors_Description.Add(Language.listId["id2468"]);
            _Armors_Description.Add(Language.listId["id2469"]);
            _Armors_Description.Add(Language.listId["id2470"]);
            _Armors_Description.Add(Language.listId["id2471"]);
            _Armors_Description.Add(Language.listId["id2472"]);
            _Armors_Description.Add(Language.listId["id2473"]);
            _Armors_Description.Add(Language.listId["id2474"]);
            _Armors_Description.Add(Language.listId["id2475"]);
            _Armors_Description.Add(Language.listId["id2476"]);
            _Armors_Description.Add(Language.listId["id2477"]);
            _Armors_Description.Add(Language.listId["id2478"]);
            _Armors_Description.Add(Language.listId["id2479"]);
            _Armors_Description.Add(Language.listId["id2480"]);
            _Armors_Description.Add(Language.listId["id2481"]);
            // The keys id1899 through id1912 fill indices 41 to 54, so this list changes key runs
            // at index 41, as Armors_Name does.
            _Armors_Description.Add(Language.listId["id1899"]);
            _Armors_Description.Add(Language.listId["id1900"]);
            _Armors_Description.Add(Language.listId["id1901"]);
            _Armors_Description.Add(Language.listId["id1902"]);
            _Armors_Description.Add(Language.listId["id1903"]);
            _Armors_Description.Add(Language.listId["id1904"]);
            _Armors_Description.Add(Language.listId["id1905"]);
            _Armors_Description.Add(Language.listId["id1906"]);
            _Armors_Description.Add(Language.listId["id1907"]);
            _Armors_Description.Add(Language.listId["id1908"]);
            _Armors_Description.Add(Language.listId["id1909"]);
            _Armors_Description.Add(Language.listId["id1910"]);
            _Armors_Description.Add(Language.listId["id1911"]);
            _Armors_Description.Add(Language.listId["id1912"]);
            // The keys id5517 through id5546 fill indices 55 to 84. Together with the run above,
            // this covers the same 44 indices, 41 to 84, that id1855 through id1898 cover in
            // Armors_Name.
            _Armors_Description.Add(Language.listId["id5517"]);
            _Armors_Description.Add(Language.listId["id5518"]);
            _Armors_Description.Add(Language.listId["id5519"]);
            _Armors_Description.Add(Language.listId["id5520"]);
            _Armors_Description.Add(Language.listId["id5521"]);
            _Armors_Description.Add(Language.listId["id5522"]);
            _Armors_Description.Add(Language.listId["id5523"]);
            _Armors_Description.Add(Language.listId["id5524"]);
            _Armors_Description.Add(Language.listId["id5525"]);
            _Armors_Description.Add(Language.listId["id5526"]);
            _Armors_Description.Add(Language.listId["id5527"]);
            _Armors_Description.Add(Language.listId["id5528"]);
            _Armors_Description.Add(Language.listId["id5529"]);
            _Armors_Description.Add(Language.listId["id5530"]);
            _Armors_Description.Add(Language.listId["id5531"]);
            _Armors_Description.Add(Language.listId["id5532"]);
            _Armors_Description.Add(Language.listId["id5533"]);
            _Armors_Description.Add(Language.listId["id5534"]);
            _Armors_Description.Add(Language.listId["id5535"]);
            _Armors_Description.Add(Language.listId["id5536"]);
            _Armors_Description.Add(Language.listId["id5537"]);
            _Armors_Description.Add(Language.listId["id5538"]);
            _Armors_Description.Add(Language.listId["id5539"]);
            _Armors_Description.Add(Language.listId["id5540"]);
            _Armors_Description.Add(Language.listId["id5541"]);
            _Armors_Description.Add(Language.listId["id5542"]);
            _Armors_Description.Add(Language.listId["id5543"]);
            _Armors_Description.Add(Language.listId["id5544"]);
            _Armors_Description.Add(Language.listId["id5545"]);
            _Armors_Description.Add(Language.listId["id5546"]);
            // The keys id5887 through id6002 fill indices 85 to 200, 116 entries. That is the same
            // span that id2229, id5572 and id5689 through id5802 cover in Armors_Name.
            _Armors_Description.Add(Language.listId["id5887"]);
            _Armors_Description.Add(Language.listId["id5888"]);
            _Armors_Description.Add(Language.listId["id5889"]);
            _Armors_Description.Add(Language.listId["id5890"]);
            _Armors_Description.Add(Language.listId["id5891"]);
            _Armors_Description.Add(Language.listId["id5892"]);
            _Armors_Description.Add(Language.listId["id5893"]);
            _Armors_Description.Add(Language.listId["id5894"]);
            _Armors_Description.Add(Language.listId["id5895"]);
            _Armors_Description.Add(Language.listId["id5896"]);
            _Armors_Description.Add(Language.listId["id5897"]);
            _Armors_Description.Add(Language.listId["id5898"]);
            _Armors_Description.Add(Language.listId["id5899"]);
            _Armors_Description.Add(Language.listId["id5900"]);
            _Armors_Description.Add(Language.listId["id5901"]);
            _Armors_Description.Add(Language.listId["id5902"]);
            _Armors_Description.Add(Language.listId["id5903"]);
            _Armors_Description.Add(Language.listId["id5904"]);
            _Armors_Description.Add(Language.listId["id5905"]);
            _Armors_Description.Add(Language.listId["id5906"]);
            _Armors_Description.Add(Language.listId["id5907"]);
            _Armors_Description.Add(Language.listId["id5908"]);
            _Armors_Description.Add(Language.listId["id5909"]);
            _Armors_Description.Add(Language.listId["id5910"]);
            _Armors_Description.Add(Language.listId["id5911"]);
            _Armors_Description.Add(Language.listId["id5912"]);
            _Armors_Description.Add(Language.listId["id5913"]);
            _Armors_Description.Add(Language.listId["id5914"]);
            _Armors_Description.Add(Language.listId["id5915"]);
            _Armors_Description.Add(Language.listId["id5916"]);
            _Armors_Description.Add(Language.listId["id5917"]);
            _Armors_Description.Add(Language.listId["id5918"]);
            _Armors_Description.Add(Language.listId["id5919"]);
            _Armors_Description.Add(Language.listId["id5920"]);
            _Armors_Description.Add(Language.listId["id5921"]);
            _Armors_Description.Add(Language.listId["id5922"]);
            _Armors_Description.Add(Language.listId["id5923"]);
            _Armors_Description.Add(Language.listId["id5924"]);
            _Armors_Description.Add(Language.listId["id5925"]);
            _Armors_Description.Add(Language.listId["id5926"]);
            _Armors_Description.Add(Language.listId["id5927"]);
            _Armors_Description.Add(Language.listId["id5928"]);
            _Armors_Description.Add(Language.listId["id5929"]);
            _Armors_Description.Add(Language.listId["id5930"]);
            _Armors_Description.Add(Language.listId["id5931"]);
            _Armors_Description.Add(Language.listId["id5932"]);
            _Armors_Description.Add(Language.listId["id5933"]);
            _Armors_Description.Add(Language.listId["id5934"]);
            _Armors_Description.Add(Language.listId["id5935"]);
            _Armors_Description.Add(Language.listId["id5936"]);
            _Armors_Description.Add(Language.listId["id5937"]);
            _Armors_Description.Add(Language.listId["id5938"]);
            _Armors_Description.Add(Language.listId["id5939"]);
            _Armors_Description.Add(Language.listId["id5940"]);
            _Armors_Description.Add(Language.listId["id5941"]);
            _Armors_Description.Add(Language.listId["id5942"]);
            _Armors_Description.Add(Language.listId["id5943"]);
            _Armors_Description.Add(Language.listId["id5944"]);
            _Armors_Description.Add(Language.listId["id5945"]);
            _Armors_Description.Add(Language.listId["id5946"]);
            _Armors_Description.Add(Language.listId["id5947"]);
            _Armors_Description.Add(Language.listId["id5948"]);
            _Armors_Description.Add(Language.listId["id5949"]);
            _Armors_Description.Add(Language.listId["id5950"]);
            _Armors_Description.Add(Language.listId["id5951"]);
            _Armors_Description.Add(Language.listId["id5952"]);
            _Armors_Description.Add(Language.listId["id5953"]);
            _Armors_Description.Add(Language.listId["id5954"]);
            _Armors_Description.Add(Language.listId["id5955"]);
            _Armors_Description.Add(Language.listId["id5956"]);
            _Armors_Description.Add(Language.listId["id5957"]);
            _Armors_Description.Add(Language.listId["id5958"]);
            _Armors_Description.Add(Language.listId["id5959"]);
            _Armors_Description.Add(Language.listId["id5960"]);
            _Armors_Description.Add(Language.listId["id5961"]);
            _Armors_Description.Add(Language.listId["id5962"]);
            _Armors_Description.Add(Language.listId["id5963"]);
            _Armors_Description.Add(Language.listId["id5964"]);
            _Armors_Description.Add(Language.listId["id5965"]);
            _Armors_Description.Add(Language.listId["id5966"]);
            _Armors_Description.Add(Language.listId["id5967"]);
            _Armors_Description.Add(Language.listId["id5968"]);
            _Armors_Description.Add(Language.listId["id5969"]);
            _Armors_Description.Add(Language.listId["id5970"]);
            _Armors_Description.Add(Language.listId["id5971"]);
            _Armors_Description.Add(Language.listId["id5972"]);
            _Armors_Description.Add(Language.listId["id5973"]);
            _Armors_Description.Add(Language.listId["id5974"]);
            _Armors_Description.Add(Language.listId["id5975"]);
            _Armors_Description.Add(Language.listId["id5976"]);
            _Armors_Description.Add(Language.listId["id5977"]);
            _Armors_Description.Add(Language.listId["id5978"]);
            _Armors_Description.Add(Language.listId["id5979"]);
            _Armors_Description.Add(Language.listId["id5980"]);
            _Armors_Description.Add(Language.listId["id5981"]);
            _Armors_Description.Add(Language.listId["id5982"]);
            _Armors_Description.Add(Language.listId["id5983"]);
            _Armors_Description.Add(Language.listId["id5984"]);
            _Armors_Description.Add(Language.listId["id5985"]);
            _Armors_Description.Add(Language.listId["id5986"]);
            _Armors_Description.Add(Language.listId["id5987"]);
            _Armors_Description.Add(Language.listId["id5988"]);
            _Armors_Description.Add(Language.listId["id5989"]);
            _Armors_Description.Add(Language.listId["id5990"]);
            _Armors_Description.Add(Language.listId["id5991"]);
            _Armors_Description.Add(Language.listId["id5992"]);
            _Armors_Description.Add(Language.listId["id5993"]);
            _Armors_Description.Add(Language.listId["id5994"]);
            _Armors_Description.Add(Language.listId["id5995"]);
            _Armors_Description.Add(Language.listId["id5996"]);
            _Armors_Description.Add(Language.listId["id5997"]);
            _Armors_Description.Add(Language.listId["id5998"]);
            _Armors_Description.Add(Language.listId["id5999"]);
            _Armors_Description.Add(Language.listId["id6000"]);
            _Armors_Description.Add(Language.listId["id6001"]);
            // This is index 200, the final description entry, so both 201-entry lists end at the
            // same index.
            _Armors_Description.Add(Language.listId["id6002"]);

            // Reached only on the first read of Armors_Description; every later read returns from
            // the check at the top of the getter.
            return _Armors_Description;
        }
    }
}
