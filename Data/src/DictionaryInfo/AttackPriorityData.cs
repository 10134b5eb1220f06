/*
 * Immutable pair of a unit type, cast from an integer, and an integer priority value.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
    public class AttackPriorityData
    {
        public AttackPriorityData(int type, int value)
        {
            Type = (UnitType) type;
            Value = value;
        }

        public UnitType Type { get; private set; }

        public int Value { get; private set; }
    }
}
