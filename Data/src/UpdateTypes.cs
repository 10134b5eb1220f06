/// <summary>
/// Kind of change reported by the plugins and managers for a piece of data.
/// </summary>
public enum UpdateTypes
{
    Add,
    Insert,
    Update,
    Modify,
    Remove
}
