/*
 * Shows the system mail tab as a SystemMailList plus one reusable SystemMailDialog. CreateDialog
 * records the shown mail in _current, stores it under "mail" in Data, and creates and wires the
 * dialog the first time it is called. Every frame the dialog's navigation is refreshed from the
 * list neighbours of _current. The prev, next and remove handlers act only when the list, the
 * dialog and the current mail are all set.
 */
using Data;

public class SystemMailContent : MailContent
{
    private MailData _current;

    public SystemMailContent(TabControl tab) : base(tab)
    {
    }

    protected override void CreateList()
    {
        _list = AddChild<SystemMailList>();
    }

    protected override void CreateDialog(MailData data)
    {
        // When there is no neighbour, GetPrev or GetNext yields null and the dialog keeps showing
        // the current mail.
        if (data == null) return;

        _current = data;
        Data.Set("mail", data);

        // The dialog is created and subscribed once, so later calls reuse it without adding
        // duplicate handlers.
        if (_dialog == null)
        {
            _dialog = AddChild<SystemMailDialog>();
            _dialog.PrevClicked += this.PrevClickedHandler;
            _dialog.NextClicked += this.NextClickedHandler;
            _dialog.RemoveClicked += this.RemoveClickedHandler;
        }

        base.CreateDialog(data);
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // Neighbours are recomputed each frame, so the buttons follow changes to the list, such as
        // newly added mail.
        if (_list == null || _dialog == null || _current == null) return;
        _dialog.UpdateNavigation(_list.GetPrev(_current), _list.GetNext(_current));
    }

    private void PrevClickedHandler()
    {
        if (_list == null || _dialog == null || _current == null) return;
        CreateDialog(_list.GetPrev(_current));
    }

    private void NextClickedHandler()
    {
        if (_list == null || _dialog == null || _current == null) return;
        CreateDialog(_list.GetNext(_current));
    }

    private void RemoveClickedHandler()
    {
        if (_list == null || _dialog == null || _current == null) return;

        // The previous item, or else the next one, is taken before removal; once removed, the
        // current mail has no neighbours.
        var prevItem = _list.GetPrev(_current);
        if (prevItem == null)
        {
            prevItem = _list.GetNext(_current);
        }

        _list.RemoveByKey(_current.Key);

        // With no neighbouring mail the panel closes instead of showing another one.
        if (prevItem == null) PanelManager.Back();
        else CreateDialog(prevItem);
    }
}
