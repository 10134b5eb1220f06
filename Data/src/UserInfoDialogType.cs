/// <summary>
/// Kind of user that UserInfoDialog shows, stored under "type" in its panel data; it tells whether
/// "user" holds a BlacklistUserData or a ContactData.
/// </summary>
public enum UserInfoDialogType
{
    Blacklist,
    Contact
}
