/*
 * Three element states with fixed values; Draft is 0, the default.
 */
namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum BoElementStatus
    {
        Draft = 0,
        Active = 1,
        Archived = 2
    }

   
}
