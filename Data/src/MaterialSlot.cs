/// <summary>
/// One of the four material slots of the craft panel, filled in the order One, Two, There, Four.
/// </summary>
public enum MaterialSlot
{
    One,
    Two,
    There,
    Four
}
