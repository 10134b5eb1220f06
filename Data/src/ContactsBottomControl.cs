/// <summary>
/// Bottom bar of the contacts tab: the blacklist bar, whose action button deletes the selected
/// contacts instead of unblocking them.
/// </summary>
public class ContactsBottomControl : BlackListBottomControl
{
    protected override string ActionButtonText { get { return Language.Common.DeleteContact; } }
}
