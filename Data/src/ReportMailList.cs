/*
 * Combat-group mail list that builds a ReportMailListItem for each report and takes its MailCount
 * from the user's BattleCount. Mails pushed by the server's MailAdd event are merged in through
 * SortAndAddItems; that subscription is made in CreateControls and removed in Clean.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;

public class ReportMailList : MailList
{
    public ReportMailList(){}

    protected override MailGroup MailGroup { get { return MailGroup.Combat; } }
    protected override int MailCount { get { return Core.Game.User.BattleCount; } }

	protected override MailListItem CreateItem( Data.MailData data )
    {
        var mail = data as Data.ReportMailData;
        return new ReportMailListItem( mail );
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
    
    private void MailAddHandler( Data.MailReportEventData data )
    {
        SortAndAddItems( data.List );
    }
}
