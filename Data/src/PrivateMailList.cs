/*
 * Lists private-mail conversations. It takes its count from the user's private counter and builds
 * PrivateMailListItem rows. New dialogs from the server are sorted in, updates go to existing
 * rows, and a private counter change triggers RequestMore. Handlers are removed in Clean.
 */
using Data;
using Braredex.Vikings.Server.API;

public class PrivateMailList : MailList
{
    public PrivateMailList()
    {
    }

    protected override MailGroup MailGroup { get { return MailGroup.Private; } }
    protected override int MailCount { get { return Core.Game.User.PrivateCount; } }

    protected override MailListItem CreateItem(MailData data)
    {
        return new PrivateMailListItem(data);
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Core.Server.Mail.DialogsAdd += DialogsAddHandler;
        Core.Server.Mail.DialogUpdate += DialogUpdateHandler;
        Core.Game.MailManager.CounterChanged += CounterChangedHandler;
    }

    public override void Clean()
    {
        base.Clean();

        Core.Server.Mail.DialogsAdd -= DialogsAddHandler;
        Core.Server.Mail.DialogUpdate -= DialogUpdateHandler;
        Core.Game.MailManager.CounterChanged -= CounterChangedHandler;
    }

    protected void DialogsAddHandler(MailDialogEventData data)
    {
        SortAndAddItems<DialogMailData>(data.List);
    }

    protected void DialogUpdateHandler(MailDialogEventData data)
    {
        UpdateItems(data.List);
    }

    protected void CounterChangedHandler(MailCounterData data)
    {
        // Counter changes for other mail groups are ignored.
        if (data.Group != MailGroup.Private)
        {
            return;
        }

        RequestMore();
    }
}
