/*
 * Shows one combat-group report, titled from the report's type and result. If the report is not
 * yet full, it requests the full report and shows a waiting load-more block in place of the
 * navigation bar. The server's MailOpen event swaps in the matching full mail, marks it full and
 * runs UpdateMail again, which then renders the report blocks into the scroll area. Navigation
 * clicks are passed up unchanged as the dialog's own events.
 */
using UnityEngine;

public class ReportMailDialog : MailDialog
{
    private Scroll _scroll;
    private MailLoadMore _moreBlock;
    private ReportMailNavigationBlock _nav;
    private ReportMailDetailsInformation _detailsInformation;

    public ReportMailDialog() : base( "EmptyControl" ) { }
    
    /// <summary>
    /// Typed view over the base MailData; the cast yields null if the held mail is not a report.
    /// </summary>
    private Data.ReportMailData Mail
    {
        get { return MailData as Data.ReportMailData; }
        set { MailData = value; }
    }
    
    public override void UpdateMail()
    {
        UpdateCaption();
        
        LockUpdate( true );
        
        // A mail that is not full triggers LoadMail, and the reply arrives through
        // MailOpenHandler. That handler calls this method again with IsFull set, so the else
        // branch runs on the second pass.
        if ( !Mail.IsFull )
        {
            Core.Server.Mail.LoadMail( Mail.Key , Braredex.Vikings.Server.API.MailGroup.Combat );
            
            _moreBlock.Visible = true;
            _nav.Visible = false;
            
            // Unread mail is marked read when its full body is requested, so this happens on the
            // first pass only.
            if ( Mail.Unread )
            {
                Core.Server.Mail.MarkRead( Braredex.Vikings.Server.API.MailGroup.Combat , Mail.Key );
            }
        }
        else
        {
            _moreBlock.Visible = false;
            _nav.Visible = true;
            
            AddBlocks();
        }
        
        LockUpdate( false );
    }
    
    /// <summary>
    /// Each arrow is enabled only when the list has a neighbour on that side; ReportMailContent
    /// calls this every frame.
    /// </summary>
    public override void UpdateNavigation( Data.MailData prev , Data.MailData next )
    {
        _nav.IsPrevEnabled = prev != null;
        _nav.IsNextEnabled = next != null;
    }
    
    public override void Clean()
    {
        base.Clean();
        
        Core.Server.Mail.MailOpen -= MailOpenHandler;
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();

        AddChild( new VBorderSpacingControl( 14 ) );
        
        _scroll = this.AddChild<Scroll>();
        
        _nav = this.AddChild<ReportMailNavigationBlock>();
        _nav.PrevClicked += PrevClickedHandler;
        _nav.NextClicked += NextClickedHandler;
        _nav.RemoveClicked += RemoveClickedHandler;
        
        AddChild( new VBottomBorderSpacingControl( 12 ) );
        
        // The load-more block sits inside the scroll and starts in the waiting state, filling the
        // area the report blocks later take.
        _moreBlock = _scroll.AddChild<MailLoadMore>();
        _moreBlock.IsWaiting = true;
        
        Core.Server.Mail.MailOpen += MailOpenHandler;
    }
    
    private void AddBlocks()
    {
        // The scroll returns to its start before a report is drawn, so moving to another report
        // does not keep the old offset.
        _scroll.ResetPosition();

        // ShowMailReport may return null; then no details switcher is wired and
        // _detailsInformation keeps its earlier value.
        var result = PanelManager.ShowMailReport( _scroll , Mail );
        if ( result == null )
        {
            return;
        }

        result.DetailsSwitcher.StateChanged += DetailsChangedHandler;
        _detailsInformation = result.Details;
    }
    
    /// <summary>
    /// Types not listed here leave the previous caption in place. For example, a SpyEvent battle
    /// whose result is not Victory gets UnsuccessfulEspionage.
    /// </summary>
    private void UpdateCaption()
    {
        switch ( Mail.Type )
        {
            case Braredex.Vikings.Server.API.MailType.CombatReport:
                bool success = Mail.Battle.ResultType == Braredex.Vikings.Server.API.BattleResultType.Victory;
                switch ( Mail.Battle.Type )
                {
                    case Braredex.Vikings.Server.API.BattleMailType.AttackUser:
                        PanelCaption = success ? Language.Mail_Dialog.SuccessfulAttack : Language.Mail_Dialog.UnsuccessfulAttack;
                        break;
                    case Braredex.Vikings.Server.API.BattleMailType.DefenseUser:
                    case Braredex.Vikings.Server.API.BattleMailType.AttackResource:
                        PanelCaption = success ? Language.Mail_Dialog.SuccessfulDefense : Language.Mail_Dialog.UnsuccessfulDefense;
                        break;
                    case Braredex.Vikings.Server.API.BattleMailType.SpyEvent:
                        PanelCaption = success ? Language.Mail_Dialog.SuccessfulEspionage : Language.Mail_Dialog.UnsuccessfulEspionage;
                        break;
                    case Braredex.Vikings.Server.API.BattleMailType.DefenseEspionage:
                        PanelCaption = success ? Language.Mail_Dialog.YouExposedEspionage : Language.Mail_Dialog.EnemySuccessfullyConductedEspionage;
                        break;
                    case Braredex.Vikings.Server.API.BattleMailType.SponsorshipAttack:
                        PanelCaption = Language.Mail_Dialog.SuccessfulCollectionOfResources;
                        break;
                    case Braredex.Vikings.Server.API.BattleMailType.PillageCapital:
                        PanelCaption = success ? Language.Mail_Dialog.SuccessfulOnslaught : Language.Mail_Dialog.UnsuccessfulOnslaught;
                        break;
                    default:
                        break;
                }
                break;
            case Braredex.Vikings.Server.API.MailType.ReinforceReport:
                PanelCaption = Mail.Reinforce.Direction == Braredex.Vikings.Server.API.ReinforceDirection.In ? Language.Mail_Dialog.ArrivedReinforcements : Language.Mail_Dialog.YouHaveBeenLeftByReinforcements;
                break;
            case Braredex.Vikings.Server.API.MailType.SelfCombatSponsorship:
                PanelCaption = Language.Mail_Dialog.SuccessfulCollectionOfResources;
                break;
            case Braredex.Vikings.Server.API.MailType.ResourceIncome:
                PanelCaption = Language.Mail_Dialog.ResourcesReceived;
                break;
            case Braredex.Vikings.Server.API.MailType.AttackFail:
            case Braredex.Vikings.Server.API.MailType.SpyFail:
            case Braredex.Vikings.Server.API.MailType.ReinforceOutFail:
                PanelCaption = Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted;
                break;
            case Braredex.Vikings.Server.API.MailType.AssaultFail:
                PanelCaption = Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Locks updates only when no outer lock is held, so it never unlocks in the middle of an
    /// UpdateMail pass. The scroll is reset when the details switch to the non-forward state.
    /// </summary>
    private void DetailsChangedHandler( bool visible )
    {
        bool locked = IsUpdateLocked;
        if ( !locked )
        {
            LockUpdate( true );
        }

        _detailsInformation.Toggle();
        if ( !_detailsInformation.Forward )
        {
            _scroll.ResetPosition();
        }

        if ( !locked )
        {
            LockUpdate( false );
        }
    }
    
    private void PrevClickedHandler()
    {
        FirePrevClicked();
    }
    
    private void NextClickedHandler()
    {
        FireNextClicked();
    }
    
    private void RemoveClickedHandler()
    {
        FireRemoveClicked();
    }
    
    private void MailOpenHandler( Data.MailReportEventData data )
    {
        for ( int i = 0; i < data.List.Count; i++ )
        {
            var mail = data.List[ i ];
            
            if ( mail.Key != Mail.Key )
            {
                continue;
            }
            
            // The server copy replaces the held mail and is flagged full, so the following
            // UpdateMail renders it instead of requesting it again.
            Mail = mail;
            Mail.IsFull = true;

            UpdateMail();
        }
    }
}
