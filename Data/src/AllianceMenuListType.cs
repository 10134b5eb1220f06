/// <summary>
/// Row types of the clan menus shown by AllianceMenuBlockControl; the values are the ids that
/// MyAllianceTabControl (0 to 7) and AllianceManagementTabControl (8 to 15) pass and route on.
/// </summary>
public static class AllianceMenuListType
{
    public const int AllianceWall = 0;

    public const int AllianceStatistic = 1;

    public const int OwnBattles = 2;

    public const int AllianceFoodHelp = 3;

    public const int AllianceStore = 4;

    public const int WarBlock = 5;

    public const int MessageToAll = 6;

    public const int LeaveAlliance = 7;

    public const int EnlistInAlliance = 8;

    public const int RequestForMembership = 9;

    public const int SendedInvitations = 10;

    public const int ChangeName = 11;

    public const int ChangeEmblem = 12;

    public const int ChangeDescription = 13;

    public const int TransferPower = 14;

    public const int RemoveAlliance = 15;
}
