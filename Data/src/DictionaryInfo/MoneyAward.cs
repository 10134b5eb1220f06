/*
 * Two award kinds. MoneyAward reads its amount from the money key, while PowerAward is built from
 * a plain integer. Both take their text from Language.Common and their icon from client settings.
 */
using SimpleJson;

namespace DictionaryInfo
{
    public class MoneyAward : AwardBase
    {
        public MoneyAward(JSONNode data)
            : base(data, "money")
        {
        }

        public override string GetLocalizedDescription()
        {
            return Language.Common.Gold;
        }

        public override string GetIconPath()
        {
            return Core.Game.Dictionary.ClientSettings.MoneyIconPath;
        }
    }

    public class PowerAward : AwardBase
    {
        /// <summary>
        /// A null node makes the base skip parsing, so Type keeps its default and only Value is set
        /// here.
        /// </summary>
        public PowerAward(int power)
            : base(null, string.Empty)
        {
            Value = power;
        }

        public override string GetLocalizedDescription()
        {
            return Language.Common.Power;
        }

        public override string GetIconPath()
        {
            return Core.Game.Dictionary.ClientSettings.PowerIconPath;
        }
    }
}
