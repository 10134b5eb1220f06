/// <summary>
/// Kind of a quest change that QuestManager reports.
/// </summary>
public enum QuestChangedType
{
    Progress = 0,
    CompletedAdded = 1,
    CompletedDeleted = 2,
    ClosedAdded = 3,
}
