/*
 * Unit award: count becomes Value and unitId becomes Id. The description comes from the language
 * table by unit id. The icon is the RoundUcon path of the matching Unit in the game dictionary.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
namespace DictionaryInfo
{
    public class UnitAward : AwardBase
    {
        public UnitAward(JSONNode data)
            : base(data, "count")
        {
            Id = (UnitId)data["unitId"].AsInt;
        }

        public UnitId Id
        {
            get;
            private set;
        }

        public override string GetLocalizedDescription()
        {
            return (string)Language.Units.Name[(int)Id];
        }

        public override string GetIconPath()
        {
            return Core.Game.Dictionary.Units[Id].RoundUcon;
        }
    }
}
