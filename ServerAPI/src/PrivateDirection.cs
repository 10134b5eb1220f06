/*
 * Two directions, Sent 1 and Recieved 2, after Undefined at 0.
 */
namespace Braredex.Vikings.Server.API
{
    public enum PrivateDirection
    {
        Undefined,
        Sent,
        Recieved
    }
}
