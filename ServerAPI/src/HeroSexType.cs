/*
 * Hero sex, with Undefined at 0, Male 1, Female 2.
 */
namespace Braredex.Vikings.Server.API
{
    public enum HeroSexType
    {
        Undefined,
        Male,
        Female
    }
}
