/*
 * The only member, LandNotFound, is 0, so an unset WorldError reads as it.
 */
namespace Braredex.Vikings.Server.API
{
    public enum WorldError
    {
        LandNotFound = 0
    }
}
