/*
 * VIP points award: the vipPoints key becomes Value. The text comes from the bank dialog language
 * table and the icon from client settings.
 */
using SimpleJson;

public class VipAward : DictionaryInfo.AwardBase
{
    public VipAward(JSONNode data)
        : base(data, "vipPoints")
    {
    }

    public override string GetLocalizedDescription()
    {
        return Language.Bank_Dialog.VipPoints;
    }

    public override string GetIconPath()
    {
        return Core.Game.Dictionary.ClientSettings.VipPointsIconPath;
    }
}
