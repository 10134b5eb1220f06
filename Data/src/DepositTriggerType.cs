/// <summary>
/// What led the player towards the bank: a button, or a purchase the gold did not cover. Sent
/// with the deposit trigger statistics.
/// </summary>
public enum DepositTriggerType
{
    None = 0,
    ClickBankButton = 1,
    ClickFromCity = 2,
    ExitFromPlace = 3,
    BuildingImprove = 4,
    ResearchImprove = 5,
    CraftItemImprove = 6,
    DestroyBuilding = 7,
    BuyItem = 8,
    BuyAndUseItem = 9,
    ChangeTownName = 10,
    ChangeUserName = 11,
    ChangeUserAvatar = 12,
    RenameHero = 13,
    CreateClan = 14,
    MarchCancel = 15,
    MoveCityScreen = 16,
}
