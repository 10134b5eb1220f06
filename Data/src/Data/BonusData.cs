/*
 * Reads a bonus id and value from JSON and, at construction, looks up its category in the game
 * dictionary.
 */
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    public class BonusData : BaseData
    {
        public BonusData(JSONNode data) : base(data)
        {
            // An unknown id only logs a warning, leaving Category at its default value.
            if (!Core.Game.Dictionary.Bonuses.ContainsKey(Id))
            {
                Core.LogWarning("Can't find bonus in dictionary with id: " + Id);
                return;
            }

            Category = Core.Game.Dictionary.Bonuses[Id];
        }

        public BonusType Id
        {
            get { return (BonusType) GetCachedInt("bid"); }
        }

        public BonusCategory Category { get; private set; }

        public int Value
        {
            get { return GetCachedInt("v"); }
        }
    }
}
