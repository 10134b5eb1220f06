/*
 * No member is 0; Default is an alias of User, 1.
 */
namespace Braredex.Vikings.Server.API
{
    public enum UserRole
    {
        User = 1,
        Support = 2,
        Admin = 3,
        Default = User
    }
}
