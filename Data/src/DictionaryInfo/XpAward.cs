/*
 * Experience award: the xp key becomes Value. The description is the common Experience text and
 * the icon path comes from client settings.
 */
using SimpleJson;

namespace DictionaryInfo
{
    public class XpAward : AwardBase
    {
        public XpAward(JSONNode data)
            : base(data, "xp")
        {
        }

        public override string GetLocalizedDescription()
        {
            return Language.Common.Experience;
        }

        public override string GetIconPath()
        {
            return Core.Game.Dictionary.ClientSettings.XpIconPath;
        }
    }
}
