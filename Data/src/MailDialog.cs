using Data;

/// <summary>
/// Base of a mailbox detail view: holds the mail it shows and raises the navigation clicks of its
/// previous, next and remove buttons for the owner.
/// </summary>
public class MailDialog : DynamicControl
{
    public event EmptyHandler PrevClicked;
    public event EmptyHandler NextClicked;
    public event EmptyHandler RemoveClicked;

    public MailDialog(string prefabName)
        : base(prefabName)
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
    }

    public MailData MailData { get; set; }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The owner stores the mail under "mail" in Data before it creates the dialog.
        MailData = GetData<MailData>("mail");
    }

    /// <summary>
    /// Shows MailData; called by the owner each time the dialog is given a mail.
    /// </summary>
    public virtual void UpdateMail()
    {
    }

    /// <summary>
    /// Neighbours of the shown mail in the list; null where there is none.
    /// </summary>
    public virtual void UpdateNavigation(MailData prev, MailData next)
    {
    }

    protected void FirePrevClicked()
    {
        if (PrevClicked != null)
        {
            PrevClicked();
        }
    }

    protected void FireNextClicked()
    {
        if (NextClicked != null)
        {
            NextClicked();
        }
    }

    protected void FireRemoveClicked()
    {
        if (RemoveClicked != null)
        {
            RemoveClicked();
        }
    }
}
