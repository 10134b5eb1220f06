/*
 * Represents one conversation row: avatar, name, last message, timestamp and unread flag. Incoming
 * updates are merged into the stored mail.
 */
using Data;

public class PrivateMailListItem : MailListItem
{
    public PrivateMailListItem(MailData mail)
        : base(mail, "Mail/Private/ListItem")
    {
    }

    public DialogMailData DialogMail { get { return Mail as DialogMailData; } }

    protected override void CreateControls()
    {
        base.CreateControls();
        
        InitAvatar(Mail.User.Photo);
    }

    public override void UpdateMail(MailData mail)
    {
        var manager = Core.Game.MailManager;
        // If this conversation is the one currently open, the new mail is treated as already read.
        if (manager.OpenedDialogGroup == Braredex.Vikings.Server.API.MailGroup.Private &&
            manager.OpenedDialogKey == Mail.Key)
        {
            mail.Unread = false;
        }
        (mail as DialogMailData).MessageCount = DialogMail.MessageCount + 1;

        Mail.Update(mail);
        base.UpdateMail(mail);
    }

    protected override void UpdateData()
    {
        Nickname = DataHelper.GetUserName(Mail.User);
        // Inside the editor the user id is appended, for example "Name (42)".
        if (UnityEngine.Application.isEditor)
        {
            Nickname += " (" + Mail.User.Id + ")";
        }
        IsInMessage = DialogMail.Message.Direction == MailDirection.In;
        LastMessage = DialogMail.Message.Message;
        DateTimeText = string.Format("{0:HH}:{0:mm} {0:dd}/{0:MM}/{0:yyyy}", Mail.Date.ToLocalTime());
        Unread = Mail.Unread;
    }

    public void AvatarClick()
    {
    }
}
