/*
 * Access levels for console commands; members after None take 1, 2 and 3.
 */
namespace Braredex.Vikings.Server.API.Security
{
public enum ConsoleCommandAccessLevel
{
None = 0,
User,
Support,
Admin
}
}
