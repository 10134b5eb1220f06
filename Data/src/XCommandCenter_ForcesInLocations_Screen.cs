/*
 * Supplies display text for one screen: each property reads a fixed key from the shared
 * Language.listId table on every access, with no caching, and casts the entry to string. Its Hero
 * key differs from XCommon.Hero's key.
 */
using UnityEngine;

public class XCommandCenter_ForcesInLocations_Screen {
    public string Hero {
        get {
            return (string)Language.listId["id2754"];
        }
    }
    
    public string SentReinforcement {
        get {
            return (string)Language.listId["id2752"];
        }
    }
    
    public string CollectionOfResources {
        get {
            return (string)Language.listId["id2751"];
        }
    }
    
    public string Available {
        get {
            return (string)Language.listId["id2753"];
        }
    }
    
    public string Forces {
        get {
            return (string)Language.listId["id2755"];
        }
    }
    
    public string HeroIsMissing {
        get {
            return (string)Language.listId["id2756"];
        }
    }
}
