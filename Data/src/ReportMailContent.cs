/*
 * Hosts the combat report mail list and one detail dialog, and sends the dialog's previous, next
 * and remove requests back through the list. CreateDialog records the shown mail as the current
 * one and publishes it under the "mail" key before the base class shows it. Each frame, the
 * dialog's navigation buttons are refreshed from the list's neighbours of that mail.
 */
using UnityEngine;

public class ReportMailContent : MailContent
{
    private Data.MailData _current;
    
    public ReportMailContent( TabControl tab ) : base( tab ){}

    protected override void CreateList()
    {
        _list = this.AddChild<ReportMailList>();
    }
    
    protected override void CreateDialog( Data.MailData data )
    {
        if ( data == null )
        {
            return;
        }

        _current = data;
        Data.Set( "mail" , _current );
        
        // The dialog is created and subscribed only once; later calls reuse it, so its handlers
        // are never attached twice.
        if ( _dialog == null )
        {
            _dialog = this.AddChild<ReportMailDialog>();
            _dialog.PrevClicked += PrevClickedHandler;
            _dialog.NextClicked += NextClickedHandler;
            _dialog.RemoveClicked += RemoveClickedHandler;
        }
        
        base.CreateDialog( data );
    }
    
    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        
        if ( _list == null || _dialog == null || _current == null )
        {
            return;
        }
        
        var prev = _list.GetPrev( _current );
        var next = _list.GetNext( _current );
        
        _dialog.UpdateNavigation( prev , next );
    }
    
    private void PrevClickedHandler()
    {
        if ( _list == null || _dialog == null || _current == null )
        {
            return;
        }

        CreateDialog( _list.GetPrev( _current ) );
    }
    
    private void NextClickedHandler()
    {
        if ( _list == null || _dialog == null || _current == null )
        {
            return;
        }

        CreateDialog( _list.GetNext( _current ) );
    }
    
    private void RemoveClickedHandler()
    {
        if ( _list == null || _dialog == null || _current == null )
        {
            return;
        }
        
        // The neighbour is taken before RemoveByKey, so it is found relative to the mail being
        // removed. Previous is preferred, next is used when there is no previous, and with neither
        // the panel goes back.
        var mail = _list.GetPrev( _current ) ?? _list.GetNext( _current );

        _list.RemoveByKey( _current.Key );

        if ( mail == null )
        {
            PanelManager.Back();
        }
        else
        {
            CreateDialog( mail );
        }
    }
}
