/*
 * Shows a saved contact or a blacklisted user, chosen by the "type" entry of the panel data. For
 * Blacklist the "user" entry is read as BlacklistUserData, and otherwise as ContactData. That
 * entry supplies the id, name and description shown at once. The matching manager is then asked
 * for full user info, and its callback refreshes the info control.
 */
using Data;
using static Language;

public class UserInfoDialog : CompactDialog
{
    UserInfoControl _infoControl;

    UserInfoDialogType _type;

    public UserInfoDialog() : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _type = Data.Get<UserInfoDialogType>("type");

        // Each of these three lines looks up "user" again and reads one field of it.
        int id = _type == UserInfoDialogType.Blacklist ? Data.Get<BlacklistUserData>("user").Id : Data.Get<ContactData>("user").Id;
        string name = _type == UserInfoDialogType.Blacklist ? Data.Get<BlacklistUserData>("user").Name : Data.Get<ContactData>("user").Name;
        string description = _type == UserInfoDialogType.Blacklist ? Data.Get<BlacklistUserData>("user").Description : Data.Get<ContactData>("user").Description;

        _compactSize.X = 570;

        AddCompactControl(AddChild(new DialogCaptionControl(_type == UserInfoDialogType.Blacklist ? Blacklist_Dialog.PlayerIsBlocked : Mail_Dialog.SavedContact, width: 570)));

        DynamicControl bg = AddChild(new ModalBackground());
        AddCompactControl(bg.AddChild(new VBorderSpacingControl(11)));

        // Kept in a field so the user-info callback can update it after the dialog is built.
        _infoControl = new UserInfoControl(id, name);
        AddCompactControl(bg.AddChild(_infoControl));

        AddCompactControl(bg.AddChild(new VBorderSpacingControl(5)));

        AddCompactControl(bg.AddChild(new BlacklisrUserCommentControl(id, description)));

        AddCompactControl(bg.AddChild(new VBottomBorderSpacingControl(25)));

        if (_type == UserInfoDialogType.Blacklist)
        {
            // Until the callback arrives, the info control shows only the id and name passed to
            // its constructor.
            Core.Game.BlacklistManager.GetUserInfo(id, UserInfoRecieved);
        }
        else
        {
            Core.Game.ContactsManager.GetUserInfo(id, UserInfoRecieved);
        }
    }

    private void UserInfoRecieved(UserData obj)
    {
        _infoControl.UpdateData(obj);
    }
}
