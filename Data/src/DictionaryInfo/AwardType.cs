using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
    /// <summary>
    /// Kind of an award; the values are those of the present type that the awards are read from.
    /// </summary>
    public enum AwardType
    {
        Undefined = PresentType.Undefined,
        Xp = PresentType.Xp,
        Money = PresentType.Money,
        Item = PresentType.Item,
        Resource = PresentType.Resource,
        Unit = PresentType.Unit,
        Material = PresentType.Material,
        VipPoint = PresentType.VipPoints,
    }
}
