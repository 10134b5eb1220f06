/// <summary>
/// Whether the user's premium status is running.
/// </summary>
public enum VipStatusType
{
    InActive = 0,
    Active = 1,
}
