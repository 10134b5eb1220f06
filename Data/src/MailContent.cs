using Data;

/// <summary>
/// One tab of the mailbox: the mail list and, in its place, the dialog of the mail picked from it.
/// While a dialog is open the tab buttons are hidden and Back closes the dialog.
/// </summary>
public abstract class MailContent : DynamicControl, IRequireBack
{
    private readonly TabControl _tab;
    private string _caption;

    protected MailList _list;
    protected MailDialog _dialog;

    protected MailContent(TabControl tab)
        : base("EmptyControlWithBackground")
    {
        _tab = tab;
    }

    public override Point PreferableSize
    {
        get { return new Point(); }
    }

    public bool Back()
    {
        if (_dialog == null)
        {
            return false;
        }

        _dialog.Clean();
        _dialog = null;

        _list.Visible = true;
        _tab.SetTabsVisibility(true);
        PanelCaption = _caption;

        Update();
        return true;
    }

    public override void Clean()
    {
        if (_list != null)
        {
            _list.Clicked -= ListClickedHandler;
        }

        base.Clean();

        _list = null;
        _dialog = null;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        CreateList();
        _list.Clicked += ListClickedHandler;
    }

    protected abstract void CreateList();

    /// <summary>
    /// Shows data in _dialog, which the subclass has created. The list and the tab buttons are
    /// hidden while the dialog is open, and the caption is restored by Back.
    /// </summary>
    protected virtual void CreateDialog(MailData data)
    {
        if (_list.Visible)
        {
            _caption = PanelCaption;
            _list.Visible = false;
            _tab.SetTabsVisibility(false);
        }

        _dialog.MailData = data;
        _dialog.UpdateMail();

        Update();
    }

    private void ListClickedHandler(MailData data)
    {
        CreateDialog(data);
    }
}
