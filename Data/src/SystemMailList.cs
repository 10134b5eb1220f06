/*
 * Lists only System group mail, with its count taken from the user's SystemCount, and builds each
 * row as a SystemMailListItem from ReportMailData. CreateControls subscribes to the server's
 * MailAdd event and Clean unsubscribes, so each batch of new mail arriving in between is sorted
 * into the list.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Data;

public class SystemMailList : MailList
{
    public SystemMailList()
    {
    }

    protected override MailGroup MailGroup
    {
        get
        {
            return MailGroup.System;
        }
    }

    protected override int MailCount
    {
        get
        {
            return Core.Game.User.SystemCount;
        }
    }

    protected override MailListItem CreateItem(MailData data)
    {
        var mail = data as ReportMailData;
        return new SystemMailListItem(mail);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Core.Server.Mail.MailAdd += MailAddHandler;
    }

    public override void Clean()
    {
        base.Clean();
        Core.Server.Mail.MailAdd -= MailAddHandler;
    }

    private void MailAddHandler(MailReportEventData data)
    {
        // The whole batch is passed in one call, so sorting and insertion happen together.
        SortAndAddItems(data.List);
    }
}
