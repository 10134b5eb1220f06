/*
 * Reads a unit type's attack priorities. Each "advances" entry gives a target unit type (k) and a
 * value (v), stored by target type.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    public class AttackPriority
    {
        public AttackPriority(JSONNode data)
        {
            Type = (UnitType)data["_id"].AsInt;

            // When this check finds no "advances" node, List stays null rather than empty.
            if (data["advances"] != null)
            {
                List = new Dictionary<UnitType, AttackPriorityData>();
                foreach (JSONNode node in data["advances"].AsArray)
                {
                    AttackPriorityData bonus = new AttackPriorityData(node["k"].AsInt, node["v"].AsInt);
                    // Add throws if two entries name the same target type.
                    List.Add(bonus.Type, bonus);
                }
            }
        }

        public UnitType Type { get; private set; }

        public Dictionary<UnitType, AttackPriorityData> List { get; private set; }
    }
}
