/// <summary>
/// Builds three ordered lists of strings. Each list is a JSON array filled by looking up fixed keys
/// in the static Language.listId table, and each is handed out through a read-only property. A
/// getter checks its private backing field first and fills a new array in a fixed order only on the
/// first read of that property for this instance. Later reads return that same array object. The
/// three properties share no state, so they can be read in any order, and each instance keeps its
/// own three caches, which start as null.
/// </summary>
public class XItems
{
	/// <summary>
	/// Yields 174 entries whose positions are fixed by the order of the Add calls below. An entry
	/// is reached by its index, so inserting, removing or reordering a line shifts every later
	/// index. The array handed out is the cached object itself, so a caller that adds to or changes
	/// it alters what every later read of this property on the same instance sees.
	/// </summary>
	public SimpleJson.JSONArray Description_tech
	{
		get
		{
			// A non-null field means an earlier read already built the array, and returning it
			// skips every lookup. The key table is therefore consulted only once per instance, and
			// replacing an entry in Language.listId afterwards does not reach an array that is
			// already built.
			if (this._Description_tech != null)
			{
				return this._Description_tech;
			}
			// The new empty array is stored in the field before any lookup runs. If a lookup
			// throws partway through, the field keeps the partly filled array. The null check
			// above then returns that array as it is on the next read instead of building it
			// again.
			this._Description_tech = new SimpleJson.JSONArray();
			// Keys id290 through id385 fill indices 0 to 95 in one unbroken numeric run. For
			// example, id300 lands at index 10 because it is ten keys after id290.
			this._Description_tech.Add(Language.listId["id290"]);
			this._Description_tech.Add(Language.listId["id291"]);
			this._Description_tech.Add(Language.listId["id292"]);
			this._Description_tech.Add(Language.listId["id293"]);
			this._Description_tech.Add(Language.listId["id294"]);
			this._Description_tech.Add(Language.listId["id295"]);
			this._Description_tech.Add(Language.listId["id296"]);
			this._Description_tech.Add(Language.listId["id297"]);
			this._Description_tech.Add(Language.listId["id298"]);
			this._Description_tech.Add(Language.listId["id299"]);
			this._Description_tech.Add(Language.listId["id300"]);
			this._Description_tech.Add(Language.listId["id301"]);
			this._Description_tech.Add(Language.listId["id302"]);
			this._Description_tech.Add(Language.listId["id303"]);
			this._Description_tech.Add(Language.listId["id304"]);
			this._Description_tech.Add(Language.listId["id305"]);
			this._Description_tech.Add(Language.listId["id306"]);
			this._Description_tech.Add(Language.listId["id307"]);
			this._Description_tech.Add(Language.listId["id308"]);
			this._Description_tech.Add(Language.listId["id309"]);
			this._Description_tech.Add(Language.listId["id310"]);
			this._Description_tech.Add(Language.listId["id311"]);
			this._Description_tech.Add(Language.listId["id312"]);
			this._Description_tech.Add(Language.listId["id313"]);
			this._Description_tech.Add(Language.listId["id314"]);
			this._Description_tech.Add(Language.listId["id315"]);
			this._Description_tech.Add(Language.listId["id316"]);
			this._Description_tech.Add(Language.listId["id317"]);
			this._Description_tech.Add(Language.listId["id318"]);
			this._Description_tech.Add(Language.listId["id319"]);
			this._Description_tech.Add(Language.listId["id320"]);
			this._Description_tech.Add(Language.listId["id321"]);
			this._Description_tech.Add(Language.listId["id322"]);
			this._Description_tech.Add(Language.listId["id323"]);
			this._Description_tech.Add(Language.listId["id324"]);
			this._Description_tech.Add(Language.listId["id325"]);
			this._Description_tech.Add(Language.listId["id326"]);
			this._Description_tech.Add(Language.listId["id327"]);
			this._Description_tech.Add(Language.listId["id328"]);
			this._Description_tech.Add(Language.listId["id329"]);
			this._Description_tech.Add(Language.listId["id330"]);
			this._Description_tech.Add(Language.listId["id331"]);
			this._Description_tech.Add(Language.listId["id332"]);
			this._Description_tech.Add(Language.listId["id333"]);
			this._Description_tech.Add(Language.listId["id334"]);
			this._Description_tech.Add(Language.listId["id335"]);
			this._Description_tech.Add(Language.listId["id336"]);
			this._Description_tech.Add(Language.listId["id337"]);
			this._Description_tech.Add(Language.listId["id338"]);
			this._Description_tech.Add(Language.listId["id339"]);
			this._Description_tech.Add(Language.listId["id340"]);
			this._Description_tech.Add(Language.listId["id341"]);
			this._Description_tech.Add(Language.listId["id342"]);
			this._Description_tech.Add(Language.listId["id343"]);
			this._Description_tech.Add(Language.listId["id344"]);
			this._Description_tech.Add(Language.listId["id345"]);
			this._Description_tech.Add(Language.listId["id346"]);
			this._Description_tech.Add(Language.listId["id347"]);
			this._Description_tech.Add(Language.listId["id348"]);
			this._Description_tech.Add(Language.listId["id349"]);
			this._Description_tech.Add(Language.listId["id350"]);
			this._Description_tech.Add(Language.listId["id351"]);
			this._Description_tech.Add(Language.listId["id352"]);
			this._Description_tech.Add(Language.listId["id353"]);
			this._Description_tech.Add(Language.listId["id354"]);
			this._Description_tech.Add(Language.listId["id355"]);
			this._Description_tech.Add(Language.listId["id356"]);
			this._Description_tech.Add(Language.listId["id357"]);
			this._Description_tech.Add(Language.listId["id358"]);
			this._Description_tech.Add(Language.listId["id359"]);
			this._Description_tech.Add(Language.listId["id360"]);
			this._Description_tech.Add(Language.listId["id361"]);
			this._Description_tech.Add(Language.listId["id362"]);
			this._Description_tech.Add(Language.listId["id363"]);
			this._Description_tech.Add(Language.listId["id364"]);
			this._Description_tech.Add(Language.listId["id365"]);
			this._Description_tech.Add(Language.listId["id366"]);
			this._Description_tech.Add(Language.listId["id367"]);
			this._Description_tech.Add(Language.listId["id368"]);
			this._Description_tech.Add(Language.listId["id369"]);
			this._Description_tech.Add(Language.listId["id370"]);
			this._Description_tech.Add(Language.listId["id371"]);
			this._Description_tech.Add(Language.listId["id372"]);
			this._Description_tech.Add(Language.listId["id373"]);
			this._Description_tech.Add(Language.listId["id374"]);
			this._Description_tech.Add(Language.listId["id375"]);
			this._Description_tech.Add(Language.listId["id376"]);
			this._Description_tech.Add(Language.listId["id377"]);
			this._Description_tech.Add(Language.listId["id378"]);
			this._Description_tech.Add(Language.listId["id379"]);
			this._Description_tech.Add(Language.listId["id380"]);
			this._Description_tech.Add(Language.listId["id381"]);
			this._Description_tech.Add(Language.listId["id382"]);
			this._Description_tech.Add(Language.listId["id383"]);
			this._Description_tech.Add(Language.listId["id384"]);
			this._Description_tech.Add(Language.listId["id385"]);
			// After the first run the key numbers stop rising steadily. Index 96 takes id2023 and
			// index 97 takes id2191, two lone keys, so no single numeric loop over key names could
			// produce this array order.
			this._Description_tech.Add(Language.listId["id2023"]);
			this._Description_tech.Add(Language.listId["id2191"]);
			// Indices 98 to 101 hold the short run id2519 through id2522.
			this._Description_tech.Add(Language.listId["id2519"]);
			this._Description_tech.Add(Language.listId["id2520"]);
			this._Description_tech.Add(Language.listId["id2521"]);
			this._Description_tech.Add(Language.listId["id2522"]);
			// Indices 102 to 152 hold the 51 keys id3030 through id3080. For example, id3055 is 25
			// keys into the run that begins at index 102, so it sits at index 127.
			this._Description_tech.Add(Language.listId["id3030"]);
			this._Description_tech.Add(Language.listId["id3031"]);
			this._Description_tech.Add(Language.listId["id3032"]);
			this._Description_tech.Add(Language.listId["id3033"]);
			this._Description_tech.Add(Language.listId["id3034"]);
			this._Description_tech.Add(Language.listId["id3035"]);
			this._Description_tech.Add(Language.listId["id3036"]);
			this._Description_tech.Add(Language.listId["id3037"]);
			this._Description_tech.Add(Language.listId["id3038"]);
			this._Description_tech.Add(Language.listId["id3039"]);
			this._Description_tech.Add(Language.listId["id3040"]);
			this._Description_tech.Add(Language.listId["id3041"]);
			this._Description_tech.Add(Language.listId["id3042"]);
			this._Description_tech.Add(Language.listId["id3043"]);
			this._Description_tech.Add(Language.listId["id3044"]);
			this._Description_tech.Add(Language.listId["id3045"]);
			this._Description_tech.Add(Language.listId["id3046"]);
			this._Description_tech.Add(Language.listId["id3047"]);
			this._Description_tech.Add(Language.listId["id3048"]);
			this._Description_tech.Add(Language.listId["id3049"]);
			this._Description_tech.Add(Language.listId["id3050"]);
			this._Description_tech.Add(Language.listId["id3051"]);
			this._Description_tech.Add(Language.listId["id3052"]);
			this._Description_tech.Add(Language.listId["id3053"]);
			this._Description_tech.Add(Language.listId["id3054"]);
			this._Description_tech.Add(Language.listId["id3055"]);
			this._Description_tech.Add(Language.listId["id3056"]);
			this._Description_tech.Add(Language.listId["id3057"]);
			this._Description_tech.Add(Language.listId["id3058"]);
			this._Description_tech.Add(Language.listId["id3059"]);
			this._Description_tech.Add(Language.listId["id3060"]);
			this._Description_tech.Add(Language.listId["id3061"]);
			this._Description_tech.Add(Language.listId["id3062"]);
			this._Description_tech.Add(Language.listId["id3063"]);
			this._Description_tech.Add(Language.listId["id3064"]);
			this._Description_tech.Add(Language.listId["id3065"]);
			this._Description_tech.Add(Language.listId["id3066"]);
			this._Description_tech.Add(Language.listId["id3067"]);
			this._Description_tech.Add(Language.listId["id3068"]);
			this._Description_tech.Add(Language.listId["id3069"]);
			this._Description_tech.Add(Language.listId["id3070"]);
			this._Description_tech.Add(Language.listId["id3071"]);
			this._Description_tech.Add(Language.listId["id3072"]);
			this._Description_tech.Add(Language.listId["id3073"]);
			this._Description_tech.Add(Language.listId["id3074"]);
			this._Description_tech.Add(Language.listId["id3075"]);
			this._Description_tech.Add(Language.listId["id3076"]);
			this._Description_tech.Add(Language.listId["id3077"]);
			this._Description_tech.Add(Language.listId["id3078"]);
			this._Description_tech.Add(Language.listId["id3079"]);
			this._Description_tech.Add(Language.listId["id3080"]);
			// The key numbers drop back here: indices 153 to 155 take id1724 to id1726, which are
			// lower than keys already added. The line order, not the key number, decides where a
			// string ends up in the array.
			this._Description_tech.Add(Language.listId["id1724"]);
			this._Description_tech.Add(Language.listId["id1725"]);
			this._Description_tech.Add(Language.listId["id1726"]);
			// Indices 156 to 165 hold id1749 through id1758. Keys id1727 to id1748 do not appear
			// in this list, so the jump in numbers leaves no gap in the indices.
			this._Description_tech.Add(Language.listId["id1749"]);
			this._Description_tech.Add(Language.listId["id1750"]);
			this._Description_tech.Add(Language.listId["id1751"]);
			this._Description_tech.Add(Language.listId["id1752"]);
			this._Description_tech.Add(Language.listId["id1753"]);
			this._Description_tech.Add(Language.listId["id1754"]);
			this._Description_tech.Add(Language.listId["id1755"]);
			this._Description_tech.Add(Language.listId["id1756"]);
			this._Description_tech.Add(Language.listId["id1757"]);
			this._Description_tech.Add(Language.listId["id1758"]);
			// Indices 166 to 171 hold the six keys id1833 through id1838.
			this._Description_tech.Add(Language.listId["id1833"]);
			this._Description_tech.Add(Language.listId["id1834"]);
			this._Description_tech.Add(Language.listId["id1835"]);
			this._Description_tech.Add(Language.listId["id1836"]);
			this._Description_tech.Add(Language.listId["id1837"]);
			this._Description_tech.Add(Language.listId["id1838"]);
			// The last two keys put id6129 at index 172 and id6130 at index 173, so the finished
			// array holds 174 entries.
			this._Description_tech.Add(Language.listId["id6129"]);
			this._Description_tech.Add(Language.listId["id6130"]);
			// This line is reached only on the first read, when the array has just been filled.
			// From here on the field is non-null, and the early return above serves every later
			// read of this property on this instance.
			return this._Description_tech;
		}
	}

	/// <summary>
	/// Uses the same lazy build and cache as Description_tech, but with its own field and key list,
	/// giving 172 entries at indices 0 to 171. Reading one property never fills another property's
	/// cache, so each array is built on its own first read.
	/// </summary>
	public SimpleJson.JSONArray Description_art
	{
		get
		{
			// An already built array is returned directly. All callers on this instance share that
			// one object, so any change a caller makes to it stays in the cache for later reads.
			if (this._Description_art != null)
			{
				return this._Description_art;
			}
			// The field is assigned before the lookups start, so a lookup that throws leaves a
			// partly filled array cached and returned on later reads.
			this._Description_art = new SimpleJson.JSONArray();
			// Keys id386 through id481 fill indices 0 to 95. Their numbers continue straight after
			// id385, the last key of the first run in Description_tech. For example, id400 is
			// fourteen keys after id386 and so lands at index 14.
			this._Description_art.Add(Language.listId["id386"]);
			this._Description_art.Add(Language.listId["id387"]);
			this._Description_art.Add(Language.listId["id388"]);
			this._Description_art.Add(Language.listId["id389"]);
			this._Description_art.Add(Language.listId["id390"]);
			this._Description_art.Add(Language.listId["id391"]);
			this._Description_art.Add(Language.listId["id392"]);
			this._Description_art.Add(Language.listId["id393"]);
			this._Description_art.Add(Language.listId["id394"]);
			this._Description_art.Add(Language.listId["id395"]);
			this._Description_art.Add(Language.listId["id396"]);
			this._Description_art.Add(Language.listId["id397"]);
			this._Description_art.Add(Language.listId["id398"]);
			this._Description_art.Add(Language.listId["id399"]);
			this._Description_art.Add(Language.listId["id400"]);
			this._Description_art.Add(Language.listId["id401"]);
			this._Description_art.Add(Language.listId["id402"]);
			this._Description_art.Add(Language.listId["id403"]);
			this._Description_art.Add(Language.listId["id404"]);
			this._Description_art.Add(Language.listId["id405"]);
			this._Description_art.Add(Language.listId["id406"]);
			this._Description_art.Add(Language.listId["id407"]);
			this._Description_art.Add(Language.listId["id408"]);
			this._Description_art.Add(Language.listId["id409"]);
			this._Description_art.Add(Language.listId["id410"]);
			this._Description_art.Add(Language.listId["id411"]);
			this._Description_art.Add(Language.listId["id412"]);
			this._Description_art.Add(Language.listId["id413"]);
			this._Description_art.Add(Language.listId["id414"]);
			this._Description_art.Add(Language.listId["id415"]);
			this._Description_art.Add(Language.listId["id416"]);
			this._Description_art.Add(Language.listId["id417"]);
			this._Description_art.Add(Language.listId["id418"]);
			this._Description_art.Add(Language.listId["id419"]);
			this._Description_art.Add(Language.listId["id420"]);
			this._Description_art.Add(Language.listId["id421"]);
			this._Description_art.Add(Language.listId["id422"]);
			this._Description_art.Add(Language.listId["id423"]);
			this._Description_art.Add(Language.listId["id424"]);
			this._Description_art.Add(Language.listId["id425"]);
			this._Description_art.Add(Language.listId["id426"]);
			this._Description_art.Add(Language.listId["id427"]);
			this._Description_art.Add(Language.listId["id428"]);
			this._Description_art.Add(Language.listId["id429"]);
			this._Description_art.Add(Language.listId["id430"]);
			this._Description_art.Add(Language.listId["id431"]);
			this._Description_art.Add(Language.listId["id432"]);
			this._Description_art.Add(Language.listId["id433"]);
			this._Description_art.Add(Language.listId["id434"]);
			this._Description_art.Add(Language.listId["id435"]);
			this._Description_art.Add(Language.listId["id436"]);
			this._Description_art.Add(Language.listId["id437"]);
			this._Description_art.Add(Language.listId["id438"]);
			this._Description_art.Add(Language.listId["id439"]);
			this._Description_art.Add(Language.listId["id440"]);
			this._Description_art.Add(Language.listId["id441"]);
			this._Description_art.Add(Language.listId["id442"]);
			this._Description_art.Add(Language.listId["id443"]);
			this._Description_art.Add(Language.listId["id444"]);
			this._Description_art.Add(Language.listId["id445"]);
			this._Description_art.Add(Language.listId["id446"]);
			this._Description_art.Add(Language.listId["id447"]);
			this._Description_art.Add(Language.listId["id448"]);
			this._Description_art.Add(Language.listId["id449"]);
			this._Description_art.Add(Language.listId["id450"]);
			this._Description_art.Add(Language.listId["id451"]);
			this._Description_art.Add(Language.listId["id452"]);
			this._Description_art.Add(Language.listId["id453"]);
			this._Description_art.Add(Language.listId["id454"]);
			this._Description_art.Add(Language.listId["id455"]);
			this._Description_art.Add(Language.listId["id456"]);
			this._Description_art.Add(Language.listId["id457"]);
			this._Description_art.Add(Language.listId["id458"]);
			this._Description_art.Add(Language.listId["id459"]);
			this._Description_art.Add(Language.listId["id460"]);
			this._Description_art.Add(Language.listId["id461"]);
			this._Description_art.Add(Language.listId["id462"]);
			this._Description_art.Add(Language.listId["id463"]);
			this._Description_art.Add(Language.listId["id464"]);
			this._Description_art.Add(Language.listId["id465"]);
			this._Description_art.Add(Language.listId["id466"]);
			this._Description_art.Add(Language.listId["id467"]);
			this._Description_art.Add(Language.listId["id468"]);
			this._Description_art.Add(Language.listId["id469"]);
			this._Description_art.Add(Language.listId["id470"]);
			this._Description_art.Add(Language.listId["id471"]);
			this._Description_art.Add(Language.listId["id472"]);
			this._Description_art.Add(Language.listId["id473"]);
			this._Description_art.Add(Language.listId["id474"]);
			this._Description_art.Add(Language.listId["id475"]);
			this._Description_art.Add(Language.listId["id476"]);
			this._Description_art.Add(Language.listId["id477"]);
			this._Description_art.Add(Language.listId["id478"]);
			this._Description_art.Add(Language.listId["id479"]);
			this._Description_art.Add(Language.listId["id480"]);
			this._Description_art.Add(Language.listId["id481"]);
			// Index 96 takes id2021 and index 97 takes id2192. The other two lists also hold two
			// lone keys at these two indices.
			this._Description_art.Add(Language.listId["id2021"]);
			this._Description_art.Add(Language.listId["id2192"]);
			// Indices 98 to 101 hold id2523 through id2526.
			this._Description_art.Add(Language.listId["id2523"]);
			this._Description_art.Add(Language.listId["id2524"]);
			this._Description_art.Add(Language.listId["id2525"]);
			this._Description_art.Add(Language.listId["id2526"]);
			// Indices 102 to 152 hold the 51 keys id3081 through id3131. For example, id3100 is 19
			// keys into the run, so it sits at index 121.
			this._Description_art.Add(Language.listId["id3081"]);
			this._Description_art.Add(Language.listId["id3082"]);
			this._Description_art.Add(Language.listId["id3083"]);
			this._Description_art.Add(Language.listId["id3084"]);
			this._Description_art.Add(Language.listId["id3085"]);
			this._Description_art.Add(Language.listId["id3086"]);
			this._Description_art.Add(Language.listId["id3087"]);
			this._Description_art.Add(Language.listId["id3088"]);
			this._Description_art.Add(Language.listId["id3089"]);
			this._Description_art.Add(Language.listId["id3090"]);
			this._Description_art.Add(Language.listId["id3091"]);
			this._Description_art.Add(Language.listId["id3092"]);
			this._Description_art.Add(Language.listId["id3093"]);
			this._Description_art.Add(Language.listId["id3094"]);
			this._Description_art.Add(Language.listId["id3095"]);
			this._Description_art.Add(Language.listId["id3096"]);
			this._Description_art.Add(Language.listId["id3097"]);
			this._Description_art.Add(Language.listId["id3098"]);
			this._Description_art.Add(Language.listId["id3099"]);
			this._Description_art.Add(Language.listId["id3100"]);
			this._Description_art.Add(Language.listId["id3101"]);
			this._Description_art.Add(Language.listId["id3102"]);
			this._Description_art.Add(Language.listId["id3103"]);
			this._Description_art.Add(Language.listId["id3104"]);
			this._Description_art.Add(Language.listId["id3105"]);
			this._Description_art.Add(Language.listId["id3106"]);
			this._Description_art.Add(Language.listId["id3107"]);
			this._Description_art.Add(Language.listId["id3108"]);
			this._Description_art.Add(Language.listId["id3109"]);
			this._Description_art.Add(Language.listId["id3110"]);
			this._Description_art.Add(Language.listId["id3111"]);
			this._Description_art.Add(Language.listId["id3112"]);
			this._Description_art.Add(Language.listId["id3113"]);
			this._Description_art.Add(Language.listId["id3114"]);
			this._Description_art.Add(Language.listId["id3115"]);
			this._Description_art.Add(Language.listId["id3116"]);
			this._Description_art.Add(Language.listId["id3117"]);
			this._Description_art.Add(Language.listId["id3118"]);
			this._Description_art.Add(Language.listId["id3119"]);
			this._Description_art.Add(Language.listId["id3120"]);
			this._Description_art.Add(Language.listId["id3121"]);
			this._Description_art.Add(Language.listId["id3122"]);
			this._Description_art.Add(Language.listId["id3123"]);
			this._Description_art.Add(Language.listId["id3124"]);
			this._Description_art.Add(Language.listId["id3125"]);
			this._Description_art.Add(Language.listId["id3126"]);
			this._Description_art.Add(Language.listId["id3127"]);
			this._Description_art.Add(Language.listId["id3128"]);
			this._Description_art.Add(Language.listId["id3129"]);
			this._Description_art.Add(Language.listId["id3130"]);
			this._Description_art.Add(Language.listId["id3131"]);
			// Indices 153 to 155 take id1727 to id1729, lower numbers than the keys just added, so
			// the order here follows the lines rather than the numbers.
			this._Description_art.Add(Language.listId["id1727"]);
			this._Description_art.Add(Language.listId["id1728"]);
			this._Description_art.Add(Language.listId["id1729"]);
			// Keys id1730 to id1738 are not used, yet the indices stay contiguous: id1739 lands at
			// index 156, and the run through id1748 ends at index 165.
			this._Description_art.Add(Language.listId["id1739"]);
			this._Description_art.Add(Language.listId["id1740"]);
			this._Description_art.Add(Language.listId["id1741"]);
			this._Description_art.Add(Language.listId["id1742"]);
			this._Description_art.Add(Language.listId["id1743"]);
			this._Description_art.Add(Language.listId["id1744"]);
			this._Description_art.Add(Language.listId["id1745"]);
			this._Description_art.Add(Language.listId["id1746"]);
			this._Description_art.Add(Language.listId["id1747"]);
			this._Description_art.Add(Language.listId["id1748"]);
			// Indices 166 to 171 hold id1839 through id1844, which are the last entries here. This
			// array stops at 172 entries, while Description_tech and Name go on to 174.
			this._Description_art.Add(Language.listId["id1839"]);
			this._Description_art.Add(Language.listId["id1840"]);
			this._Description_art.Add(Language.listId["id1841"]);
			this._Description_art.Add(Language.listId["id1842"]);
			this._Description_art.Add(Language.listId["id1843"]);
			this._Description_art.Add(Language.listId["id1844"]);
			// This line is reached only on the first read. After it, the non-null field makes
			// every later read take the early return above.
			return this._Description_art;
		}
	}

	/// <summary>
	/// Builds and caches 174 entries in the same way as Description_tech, under its own backing
	/// field, independently of the other two properties.
	/// </summary>
	public SimpleJson.JSONArray Name
	{
		get
		{
			// An already built array is returned as the same shared object, so a caller's changes
			// to it persist for later reads on this instance.
			if (this._Name != null)
			{
				return this._Name;
			}
			// As in the other getters, the field holds the new array before the first lookup, so
			// an exception partway leaves a partly filled array in the cache.
			this._Name = new SimpleJson.JSONArray();
			// Indices 0 to 19 hold id34 through id53. For example, id40 is six keys after id34 and
			// so sits at index 6.
			this._Name.Add(Language.listId["id34"]);
			this._Name.Add(Language.listId["id35"]);
			this._Name.Add(Language.listId["id36"]);
			this._Name.Add(Language.listId["id37"]);
			this._Name.Add(Language.listId["id38"]);
			this._Name.Add(Language.listId["id39"]);
			this._Name.Add(Language.listId["id40"]);
			this._Name.Add(Language.listId["id41"]);
			this._Name.Add(Language.listId["id42"]);
			this._Name.Add(Language.listId["id43"]);
			this._Name.Add(Language.listId["id44"]);
			this._Name.Add(Language.listId["id45"]);
			this._Name.Add(Language.listId["id46"]);
			this._Name.Add(Language.listId["id47"]);
			this._Name.Add(Language.listId["id48"]);
			this._Name.Add(Language.listId["id49"]);
			this._Name.Add(Language.listId["id50"]);
			this._Name.Add(Language.listId["id51"]);
			this._Name.Add(Language.listId["id52"]);
			this._Name.Add(Language.listId["id53"]);
			// The keys jump from id53 to id89, skipping id54 to id88, but the indices stay
			// contiguous. id89 lands at index 20, and the run through id164 ends at index 95,
			// giving 96 entries before index 96, as in the other two lists.
			this._Name.Add(Language.listId["id89"]);
			this._Name.Add(Language.listId["id90"]);
			this._Name.Add(Language.listId["id91"]);
			this._Name.Add(Language.listId["id92"]);
			this._Name.Add(Language.listId["id93"]);
			this._Name.Add(Language.listId["id94"]);
			this._Name.Add(Language.listId["id95"]);
			this._Name.Add(Language.listId["id96"]);
			this._Name.Add(Language.listId["id97"]);
			this._Name.Add(Language.listId["id98"]);
			this._Name.Add(Language.listId["id99"]);
			this._Name.Add(Language.listId["id100"]);
			this._Name.Add(Language.listId["id101"]);
			this._Name.Add(Language.listId["id102"]);
			this._Name.Add(Language.listId["id103"]);
			this._Name.Add(Language.listId["id104"]);
			this._Name.Add(Language.listId["id105"]);
			this._Name.Add(Language.listId["id106"]);
			this._Name.Add(Language.listId["id107"]);
			this._Name.Add(Language.listId["id108"]);
			this._Name.Add(Language.listId["id109"]);
			this._Name.Add(Language.listId["id110"]);
			this._Name.Add(Language.listId["id111"]);
			this._Name.Add(Language.listId["id112"]);
			this._Name.Add(Language.listId["id113"]);
			this._Name.Add(Language.listId["id114"]);
			this._Name.Add(Language.listId["id115"]);
			this._Name.Add(Language.listId["id116"]);
			this._Name.Add(Language.listId["id117"]);
			this._Name.Add(Language.listId["id118"]);
			this._Name.Add(Language.listId["id119"]);
			this._Name.Add(Language.listId["id120"]);
			this._Name.Add(Language.listId["id121"]);
			this._Name.Add(Language.listId["id122"]);
			this._Name.Add(Language.listId["id123"]);
			this._Name.Add(Language.listId["id124"]);
			this._Name.Add(Language.listId["id125"]);
			this._Name.Add(Language.listId["id126"]);
			this._Name.Add(Language.listId["id127"]);
			this._Name.Add(Language.listId["id128"]);
			this._Name.Add(Language.listId["id129"]);
			this._Name.Add(Language.listId["id130"]);
			this._Name.Add(Language.listId["id131"]);
			this._Name.Add(Language.listId["id132"]);
			this._Name.Add(Language.listId["id133"]);
			this._Name.Add(Language.listId["id134"]);
			this._Name.Add(Language.listId["id135"]);
			this._Name.Add(Language.listId["id136"]);
			this._Name.Add(Language.listId["id137"]);
			this._Name.Add(Language.listId["id138"]);
			this._Name.Add(Language.listId["id139"]);
			this._Name.Add(Language.listId["id140"]);
			this._Name.Add(Language.listId["id141"]);
			this._Name.Add(Language.listId["id142"]);
			this._Name.Add(Language.listId["id143"]);
			this._Name.Add(Language.listId["id144"]);
			this._Name.Add(Language.listId["id145"]);
			this._Name.Add(Language.listId["id146"]);
			this._Name.Add(Language.listId["id147"]);
			this._Name.Add(Language.listId["id148"]);
			this._Name.Add(Language.listId["id149"]);
			this._Name.Add(Language.listId["id150"]);
			this._Name.Add(Language.listId["id151"]);
			this._Name.Add(Language.listId["id152"]);
			this._Name.Add(Language.listId["id153"]);
			this._Name.Add(Language.listId["id154"]);
			this._Name.Add(Language.listId["id155"]);
			this._Name.Add(Language.listId["id156"]);
			this._Name.Add(Language.listId["id157"]);
			this._Name.Add(Language.listId["id158"]);
			this._Name.Add(Language.listId["id159"]);
			this._Name.Add(Language.listId["id160"]);
			this._Name.Add(Language.listId["id161"]);
			this._Name.Add(Language.listId["id162"]);
			this._Name.Add(Language.listId["id163"]);
			this._Name.Add(Language.listId["id164"]);
			// Index 96 takes id2022 and index 97 takes id2190, two lone keys between the numeric
			// runs.
			this._Name.Add(Language.listId["id2022"]);
			this._Name.Add(Language.listId["id2190"]);
			// Indices 98 to 101 hold id2515 through id2518.
			this._Name.Add(Language.listId["id2515"]);
			this._Name.Add(Language.listId["id2516"]);
			this._Name.Add(Language.listId["id2517"]);
			this._Name.Add(Language.listId["id2518"]);
			// Indices 102 to 152 hold the 51 keys id2979 through id3029. For example, id3000 is 21
			// keys in and so sits at index 123.
			this._Name.Add(Language.listId["id2979"]);
			this._Name.Add(Language.listId["id2980"]);
			this._Name.Add(Language.listId["id2981"]);
			this._Name.Add(Language.listId["id2982"]);
			this._Name.Add(Language.listId["id2983"]);
			this._Name.Add(Language.listId["id2984"]);
			this._Name.Add(Language.listId["id2985"]);
			this._Name.Add(Language.listId["id2986"]);
			this._Name.Add(Language.listId["id2987"]);
			this._Name.Add(Language.listId["id2988"]);
			this._Name.Add(Language.listId["id2989"]);
			this._Name.Add(Language.listId["id2990"]);
			this._Name.Add(Language.listId["id2991"]);
			this._Name.Add(Language.listId["id2992"]);
			this._Name.Add(Language.listId["id2993"]);
			this._Name.Add(Language.listId["id2994"]);
			this._Name.Add(Language.listId["id2995"]);
			this._Name.Add(Language.listId["id2996"]);
			this._Name.Add(Language.listId["id2997"]);
			this._Name.Add(Language.listId["id2998"]);
			this._Name.Add(Language.listId["id2999"]);
			this._Name.Add(Language.listId["id3000"]);
			this._Name.Add(Language.listId["id3001"]);
			this._Name.Add(Language.listId["id3002"]);
			this._Name.Add(Language.listId["id3003"]);
			this._Name.Add(Language.listId["id3004"]);
			this._Name.Add(Language.listId["id3005"]);
			this._Name.Add(Language.listId["id3006"]);
			this._Name.Add(Language.listId["id3007"]);
			this._Name.Add(Language.listId["id3008"]);
			this._Name.Add(Language.listId["id3009"]);
			this._Name.Add(Language.listId["id3010"]);
			this._Name.Add(Language.listId["id3011"]);
			this._Name.Add(Language.listId["id3012"]);
			this._Name.Add(Language.listId["id3013"]);
			this._Name.Add(Language.listId["id3014"]);
			this._Name.Add(Language.listId["id3015"]);
			this._Name.Add(Language.listId["id3016"]);
			this._Name.Add(Language.listId["id3017"]);
			this._Name.Add(Language.listId["id3018"]);
			this._Name.Add(Language.listId["id3019"]);
			this._Name.Add(Language.listId["id3020"]);
			this._Name.Add(Language.listId["id3021"]);
			this._Name.Add(Language.listId["id3022"]);
			this._Name.Add(Language.listId["id3023"]);
			this._Name.Add(Language.listId["id3024"]);
			this._Name.Add(Language.listId["id3025"]);
			this._Name.Add(Language.listId["id3026"]);
			this._Name.Add(Language.listId["id3027"]);
			this._Name.Add(Language.listId["id3028"]);
			this._Name.Add(Language.listId["id3029"]);
			// Indices 153 to 155 take id1721 to id1723. Their numbers are lower than those just
			// added, so only the line order places them here.
			this._Name.Add(Language.listId["id1721"]);
			this._Name.Add(Language.listId["id1722"]);
			this._Name.Add(Language.listId["id1723"]);
			// Keys id1724 to id1758 are not used in this list. Indices 156 to 165 hold id1759
			// through id1768.
			this._Name.Add(Language.listId["id1759"]);
			this._Name.Add(Language.listId["id1760"]);
			this._Name.Add(Language.listId["id1761"]);
			this._Name.Add(Language.listId["id1762"]);
			this._Name.Add(Language.listId["id1763"]);
			this._Name.Add(Language.listId["id1764"]);
			this._Name.Add(Language.listId["id1765"]);
			this._Name.Add(Language.listId["id1766"]);
			this._Name.Add(Language.listId["id1767"]);
			this._Name.Add(Language.listId["id1768"]);
			// Indices 166 to 171 hold id1827 through id1832.
			this._Name.Add(Language.listId["id1827"]);
			this._Name.Add(Language.listId["id1828"]);
			this._Name.Add(Language.listId["id1829"]);
			this._Name.Add(Language.listId["id1830"]);
			this._Name.Add(Language.listId["id1831"]);
			this._Name.Add(Language.listId["id1832"]);
			// id6127 at index 172 and id6128 at index 173 close the list at 174 entries, the same
			// length as Description_tech.
			this._Name.Add(Language.listId["id6127"]);
			this._Name.Add(Language.listId["id6128"]);
			// This line is reached only once per instance. Every later read returns this same
			// array through the early return above.
			return this._Name;
		}
	}

	/// <summary>
	/// The constructor does nothing, so all three backing fields start as null. No lookup into
	/// Language.listId happens until a property is first read, and creating an instance never
	/// touches that table.
	/// </summary>
	public XItems()
	{
	}

	/// <summary>
	/// Cache for Description_tech. It is null until the first read and then holds the one array
	/// that every later read returns.
	/// </summary>
	private SimpleJson.JSONArray _Description_tech;

	/// <summary>
	/// Cache for Description_art. It is null until the first read and is never reset afterwards, so
	/// the array is built at most once per instance.
	/// </summary>
	private SimpleJson.JSONArray _Description_art;

	/// <summary>
	/// Cache for Name. It is filled on the first read of Name and then returned unchanged by every
	/// later read on this instance.
	/// </summary>
	private SimpleJson.JSONArray _Name;
}
