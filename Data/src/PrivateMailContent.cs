/*
 * Fills the generic mail screen with the private-mail list and conversation dialog.
 */
using Data;

public class PrivateMailContent : MailContent
{
    public PrivateMailContent(TabControl tab)
        : base(tab)
    {
    }

    protected override void CreateList()
    {
        _list = AddChild<PrivateMailList>();
    }

    protected override void CreateDialog(MailData data)
    {
        // The mail is stored under "mail" before the dialog is created; PrivateMailMessageList
        // reads that key.
        Data.Set("mail", data);
        _dialog = AddChild<PrivateMailDialog>();

        base.CreateDialog(data);
    }
}
