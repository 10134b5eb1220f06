/*
 * Holds text for one dialog in two ways. The string properties look up a fixed Language.listId key
 * and cast it on every read. The three array properties build a SimpleJson.JSONArray of table
 * entries on first read, store it in a private field and return that same array afterwards. The
 * string labels therefore follow later changes to listId, while each array keeps the entries it
 * read first. Array positions are fixed by the order of the Add calls, so callers pick an entry by
 * index.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class XResearches_Dialog { 
    /// <summary>
    /// Backing stores for the three lazily built arrays. Each stays null until its property is
    /// first read, and the getter's null check is the only thing that decides whether to build it.
    /// </summary>
    SimpleJson.JSONArray _BonusesFromResearches;
    SimpleJson.JSONArray _ResearchClassName;
    SimpleJson.JSONArray _ResearchClassDescription;

    public string Level {
        get {
            return (string)Language.listId["id951"];
        }
    }
    
    public string SaveOnTimeAndResources {
        get {
            return (string)Language.listId["id918"];
        }
    }
    
    public string CostOfResearch {
        get {
            return (string)Language.listId["id916"];
        }
    }
    
    public string Learned {
        get {
            return (string)Language.listId["id6085"];
        }
    }
    
    public string Tab_Info {
        get {
            return (string)Language.listId["id662"];
        }
    }
    
    public string LearnForResources {
        get {
            return (string)Language.listId["id917"];
        }
    }
    
    public string Window_Name {
        get {
            return (string)Language.listId["id661"];
        }
    }
    
    public string ResearchCancel {
        get {
            return (string)Language.listId["id871"];
        }
    }
    
    public string YouCantResearchNowAnotherOneIsInProgress {
        get {
            return (string)Language.listId["id1032"];
        }
    }
    
    /// <summary>
    /// Reads id1066, not the id5516 that XCommon.Power uses, so the dialog can word power
    /// differently from the shared label.
    /// </summary>
    public string Power {
        get {
            return (string)Language.listId["id1066"];
        }
    }
    
    public string YouSureYouWantCancelResearch {
        get {
            return (string)Language.listId["id922"];
        }
    }
    
    public string Tab_Research {
        get {
            return (string)Language.listId["id663"];
        }
    }
    
    public string Research {
        get {
            return (string)Language.listId["id923"];
        }
    }
    
    public string RequirementsForResearch {
        get {
            return (string)Language.listId["id920"];
        }
    }
    
    public string Value {
        get {
            return (string)Language.listId["id1067"];
        }
    }
    
    public string ResearchInProgress {
        get {
            return (string)Language.listId["id919"];
        }
    }
    
    public string LearnedOf {
        get {
            return (string)Language.listId["id667"];
        }
    }
    
    public string RewardForImprove {
        get {
            return (string)Language.listId["id915"];
        }
    }
    
    /// <summary>
    /// Reads id215. XCommon.Bonuses reads id2597, so this is a separate entry.
    /// </summary>
    public string Bonuses {
        get {
            return (string)Language.listId["id215"];
        }
    }
    
    public string NOfN {
        get {
            return (string)Language.listId["id6086"];
        }
    }
    
    /// <summary>
    /// Reads id1065, separate from XCommon.Experience at id1140.
    /// </summary>
    public string Experience {
        get {
            return (string)Language.listId["id1065"];
        }
    }
    
    public string SkillLevel {
        get {
            return (string)Language.listId["id914"];
        }
    }
    
    /// <summary>
    /// Holds 75 entries: keys id3157 through id3219 fill indexes 0 to 62, and id6272 through id6283
    /// fill indexes 63 to 74. For example, index 62 holds id3219's entry and index 63 holds
    /// id6272's entry. Any new key has to go at the position callers expect.
    /// </summary>
    public SimpleJson.JSONArray BonusesFromResearches {
        get {
            // After the first read this returns the stored array itself, so later reads skip the
            // lookups. Any change a caller makes to the returned array is visible to every later
            // reader.
            if (_BonusesFromResearches != null) {
                return _BonusesFromResearches;
            }
            
            // The field is assigned before the entries are added. From this point the null check
            // treats the array as built, even while it is still being filled.
            _BonusesFromResearches = new SimpleJson.JSONArray();
            // The entries are added as Language.listId returns them, with no string cast, so the
            // array holds table entries. A caller converts an element when it reads it.
            _BonusesFromResearches.Add(Language.listId["id3157"]);
            _BonusesFromResearches.Add(Language.listId["id3158"]);
            _BonusesFromResearches.Add(Language.listId["id3159"]);
            _BonusesFromResearches.Add(Language.listId["id3160"]);
            _BonusesFromResearches.Add(Language.listId["id3161"]);
            _BonusesFromResearches.Add(Language.listId["id3162"]);
            _BonusesFromResearches.Add(Language.listId["id3163"]);
            _BonusesFromResearches.Add(Language.listId["id3164"]);
            _BonusesFromResearches.Add(Language.listId["id3165"]);
            _BonusesFromResearches.Add(Language.listId["id3166"]);
            _BonusesFromResearches.Add(Language.listId["id3167"]);
            _BonusesFromResearches.Add(Language.listId["id3168"]);
            _BonusesFromResearches.Add(Language.listId["id3169"]);
            _BonusesFromResearches.Add(Language.listId["id3170"]);
            _BonusesFromResearches.Add(Language.listId["id3171"]);
            _BonusesFromResearches.Add(Language.listId["id3172"]);
            _BonusesFromResearches.Add(Language.listId["id3173"]);
            _BonusesFromResearches.Add(Language.listId["id3174"]);
            _BonusesFromResearches.Add(Language.listId["id3175"]);
            _BonusesFromResearches.Add(Language.listId["id3176"]);
            _BonusesFromResearches.Add(Language.listId["id3177"]);
            _BonusesFromResearches.Add(Language.listId["id3178"]);
            _BonusesFromResearches.Add(Language.listId["id3179"]);
            _BonusesFromResearches.Add(Language.listId["id3180"]);
            _BonusesFromResearches.Add(Language.listId["id3181"]);
            _BonusesFromResearches.Add(Language.listId["id3182"]);
            _BonusesFromResearches.Add(Language.listId["id3183"]);
            _BonusesFromResearches.Add(Language.listId["id3184"]);
            _BonusesFromResearches.Add(Language.listId["id3185"]);
            _BonusesFromResearches.Add(Language.listId["id3186"]);
            _BonusesFromResearches.Add(Language.listId["id3187"]);
            _BonusesFromResearches.Add(Language.listId["id3188"]);
            _BonusesFromResearches.Add(Language.listId["id3189"]);
            _BonusesFromResearches.Add(Language.listId["id3190"]);
            _BonusesFromResearches.Add(Language.listId["id3191"]);
            _BonusesFromResearches.Add(Language.listId["id3192"]);
            _BonusesFromResearches.Add(Language.listId["id3193"]);
            _BonusesFromResearches.Add(Language.listId["id3194"]);
            _BonusesFromResearches.Add(Language.listId["id3195"]);
            _BonusesFromResearches.Add(Language.listId["id3196"]);
            _BonusesFromResearches.Add(Language.listId["id3197"]);
            _BonusesFromResearches.Add(Language.listId["id3198"]);
            _BonusesFromResearches.Add(Language.listId["id3199"]);
            _BonusesFromResearches.Add(Language.listId["id3200"]);
            _BonusesFromResearches.Add(Language.listId["id3201"]);
            _BonusesFromResearches.Add(Language.listId["id3202"]);
            _BonusesFromResearches.Add(Language.listId["id3203"]);
            _BonusesFromResearches.Add(Language.listId["id3204"]);
            _BonusesFromResearches.Add(Language.listId["id3205"]);
            _BonusesFromResearches.Add(Language.listId["id3206"]);
            _BonusesFromResearches.Add(Language.listId["id3207"]);
            _BonusesFromResearches.Add(Language.listId["id3208"]);
            _BonusesFromResearches.Add(Language.listId["id3209"]);
            _BonusesFromResearches.Add(Language.listId["id3210"]);
            _BonusesFromResearches.Add(Language.listId["id3211"]);
            _BonusesFromResearches.Add(Language.listId["id3212"]);
            _BonusesFromResearches.Add(Language.listId["id3213"]);
            _BonusesFromResearches.Add(Language.listId["id3214"]);
            _BonusesFromResearches.Add(Language.listId["id3215"]);
            _BonusesFromResearches.Add(Language.listId["id3216"]);
            _BonusesFromResearches.Add(Language.listId["id3217"]);
            _BonusesFromResearches.Add(Language.listId["id3218"]);
            _BonusesFromResearches.Add(Language.listId["id3219"]);
            // The key numbering jumps here from id3219 to id6272, but positions continue without a
            // gap, so index 63 follows index 62 directly.
            _BonusesFromResearches.Add(Language.listId["id6272"]);
            _BonusesFromResearches.Add(Language.listId["id6273"]);
            _BonusesFromResearches.Add(Language.listId["id6274"]);
            _BonusesFromResearches.Add(Language.listId["id6275"]);
            _BonusesFromResearches.Add(Language.listId["id6276"]);
            _BonusesFromResearches.Add(Language.listId["id6277"]);
            _BonusesFromResearches.Add(Language.listId["id6278"]);
            _BonusesFromResearches.Add(Language.listId["id6279"]);
            _BonusesFromResearches.Add(Language.listId["id6280"]);
            _BonusesFromResearches.Add(Language.listId["id6281"]);
            _BonusesFromResearches.Add(Language.listId["id6282"]);
            _BonusesFromResearches.Add(Language.listId["id6283"]);
            // Returns the same array that later reads will get, with entries fixed as they were
            // read now.
            return _BonusesFromResearches;
        }
    }
    
    /// <summary>
    /// Five names at indexes 0 to 4, from keys id664, id665, id666, id1277 and id1278.
    /// ResearchClassDescription uses the same index for the matching description, so the order of
    /// the two lists must stay aligned.
    /// </summary>
    public SimpleJson.JSONArray ResearchClassName {
        get {
            if (_ResearchClassName != null) {
                return _ResearchClassName;
            }
            
            // Built once and reused like the bonus array, so the entries are taken from listId
            // only on the first read.
            _ResearchClassName = new SimpleJson.JSONArray();
            _ResearchClassName.Add(Language.listId["id664"]);
            _ResearchClassName.Add(Language.listId["id665"]);
            _ResearchClassName.Add(Language.listId["id666"]);
            _ResearchClassName.Add(Language.listId["id1277"]);
            _ResearchClassName.Add(Language.listId["id1278"]);
            return _ResearchClassName;
        }
    }
    
    /// <summary>
    /// Five descriptions indexed like ResearchClassName, so index 0 pairs id664 with id668 and
    /// index 4 pairs id1278 with id1276.
    /// </summary>
    public SimpleJson.JSONArray ResearchClassDescription {
        get {
            if (_ResearchClassDescription != null) {
                return _ResearchClassDescription;
            }
            
            _ResearchClassDescription = new SimpleJson.JSONArray();
            _ResearchClassDescription.Add(Language.listId["id668"]);
            _ResearchClassDescription.Add(Language.listId["id669"]);
            _ResearchClassDescription.Add(Language.listId["id670"]);
            // Positions 3 and 4 read id1275 and id1276, which are lower keys than the names'
            // id1277 and id1278. Pairing follows the Add order, not the key numbers.
            _ResearchClassDescription.Add(Language.listId["id1275"]);
            _ResearchClassDescription.Add(Language.listId["id1276"]);
            return _ResearchClassDescription;
        }
    }
}
