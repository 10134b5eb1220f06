/*
 * March outcomes numbered implicitly: Undefined 0, Success 1, Lost 2, Fail 3.
 */
namespace Braredex.Vikings.Server.API
{
    public enum MarchResultType
    {
        Undefined,
        Success,
        Lost,
        Fail
    }
}
