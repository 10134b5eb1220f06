/*
 * Exposes the speed-up process dialog's texts as read-only string properties. Each property looks
 * up its own fixed key in the Language.listId table and casts the result to string. Nothing is
 * cached, so every read repeats the lookup and returns whatever the table holds at that moment.
 */
using UnityEngine;

public class XSpeedUpProcess_Dialog {

    /// <summary>
    /// Holds no state, so any number of instances behave the same, since all of them read the
    /// shared Language table.
    /// </summary>
    public XSpeedUpProcess_Dialog() {
    }

    /// <summary>
    /// Every key in this class is distinct. Adding a text means adding a property with a new key,
    /// because the key is the only link between a property and its text.
    /// </summary>
    public string HeroSkillIsImprovedUpToLevel {
        get {
            return (string)Language.listId ["id2680"];
        }
    }

    public string TrainingWarriorInProgress {
        get {
            return (string)Language.listId ["id2675"];
        }
    }

    public string CreatingItemInProgress {
        get {
            return (string)Language.listId ["id2677"];
        }
    }

    public string PlayerHas {
        get {
            return (string)Language.listId ["id2219"];
        }
    }

    public string ConstructionOfBuildingInProgress {
        get {
            return (string)Language.listId ["id2674"];
        }
    }

    public string ProgressOfPerformance {
        get {
            return (string)Language.listId ["id2220"];
        }
    }

    public string YourTroopCapturedLocation {
        get {
            return (string)Language.listId ["id2860"];
        }
    }

    public string BuildingIsImprovedUpToLevel {
        get {
            return (string)Language.listId ["id2678"];
        }
    }

    public string Win_Name {
        get {
            return (string)Language.listId ["id2218"];
        }
    }

    public string RecoveringWarriorInProgress {
        get {
            return (string)Language.listId ["id2676"];
        }
    }

    public string CompletingTaskInProgress {
        get {
            return (string)Language.listId ["id2918"];
        }
    }

    public string ResearchIsImprovedUpToLevel {
        get {
            return (string)Language.listId ["id2679"];
        }
    }

    public string CollectingResourcesInProgress {
        get {
            return (string)Language.listId ["id2861"];
        }
    }
}
