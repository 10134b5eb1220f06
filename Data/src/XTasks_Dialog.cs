/*
 * Supplies the task dialog's texts from the Language.listId table. The string properties repeat
 * their lookup on each read and so follow the table's current contents. Task_Types is different:
 * it builds a JSON array of seven labels on its first read and returns that same array afterwards.
 * It therefore keeps whatever the table held at that first read for the life of the instance.
 */
using UnityEngine;
using System;

public class XTasks_Dialog {

    public XTasks_Dialog() {
    }

    public string Tab_Alliance {
        get {
            return (string)Language.listId ["id1149"];
        }
    }

    public string Type {
        get {
            return (string)Language.listId ["id2579"];
        }
    }

    public string Tab_Regular {
        get {
            return (string)Language.listId ["id1150"];
        }
    }

    public string ToPerformThisTaskYouHaveToBuyVIP {
        get {
            return (string)Language.listId ["id1162"];
        }
    }

    public string NoAvailableTasks {
        get {
            return (string)Language.listId ["id2087"];
        }
    }

    public string TimeLeftTillUpdateTaskList {
        get {
            return (string)Language.listId ["id1151"];
        }
    }

    public string Tab_VIP {
        get {
            return (string)Language.listId ["id1148"];
        }
    }

    public string TaskIsDone {
        get {
            return (string)Language.listId ["id2584"];
        }
    }

    public string Reward {
        get {
            return (string)Language.listId ["id1159"];
        }
    }

    public string Time {
        get {
            return (string)Language.listId ["id2580"];
        }
    }

    public string ToPerformThisTaskYouNeedAllianceJoinOneOrCreate {
        get {
            return (string)Language.listId ["id1161"];
        }
    }

    public string Win_Name {
        get {
            return (string)Language.listId ["id1147"];
        }
    }

    public string Performed {
        get {
            return (string)Language.listId ["id1152"];
        }
    }

    public string AllTasksOfThisTypeAreDoneNewTasksWillBeAvailableIn {
        get {
            return (string)Language.listId ["id2581"];
        }
    }

    public string DifficultyTask {
        get {
            return (string)Language.listId ["id2583"];
        }
    }

    public string YouCanRefreshListOfAvailableTasksUsingItemN {
        get {
            return (string)Language.listId ["id7504"];
        }
    }

    /// <summary>
    /// Null until Task_Types is first read; after that it holds the built array.
    /// </summary>
    private SimpleJson.JSONArray _Task_Types;
    public SimpleJson.JSONArray Task_Types {
        get {
            // Returns the cached array, so later reads see neither table changes nor a rebuilt
            // list. Because the same object is returned each time, a caller that modifies it
            // changes it for every later reader.
            if (_Task_Types != null) {
                return _Task_Types;
            }
            _Task_Types = new SimpleJson.JSONArray ();
            // Labels are appended in a fixed order, giving positions 0 to 6. The first six keys
            // run consecutively and the seventh breaks the sequence, so any code reading labels by
            // position depends on this exact order.
            _Task_Types.Add (Language.listId ["id1153"]);
            _Task_Types.Add (Language.listId ["id1154"]);
            _Task_Types.Add (Language.listId ["id1155"]);
            _Task_Types.Add (Language.listId ["id1156"]);
            _Task_Types.Add (Language.listId ["id1157"]);
            _Task_Types.Add (Language.listId ["id1158"]);
            _Task_Types.Add (Language.listId ["id2274"]);
            return _Task_Types;
        }
    }
}
