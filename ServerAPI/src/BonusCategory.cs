/*
 * Sorts bonuses into four kinds; Undefined is zero, the default.
 */
namespace Braredex.Vikings.Server.API
{
    public enum BonusCategory
    {
        Undefined,
        Boost,
        Research,
        Vip,
        Dignity
    }
}
