namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Free is 1 and Attack 2. An unset state reads as Undefined.
    /// </summary>
    public enum HeroStateType
    {
        Undefined,
        Free,       // Свободен
        Attack,  	// Героя послали в поход который КОГДА ТО ЕЩЕ НЕ ЗАКОНЧИЛСЯ
        // Names the client uses, added after the existing values: an alias shares the value of
        // the member it names, a new name takes a value after the highest existing one.
        Active = Free,
        MarchToNeutral = Attack,
    }
}
