using Data;
using EZData;

/// <summary>
/// Row of a mail list: name or title, last message, date and unread mark, filled by the subclass
/// in UpdateData. A click reports the row's mail through MailSelected.
/// </summary>
public abstract class MailListItem : ControlWithAvatar
{
    private readonly Property<string> _privateNicknameProperty = new Property<string>();
    private readonly Property<string> _privateLastMessageProperty = new Property<string>();
    private readonly Property<string> _privateDateTimeTextProperty = new Property<string>();
    private readonly Property<bool> _privateUnreadProperty = new Property<bool>();
    private readonly Property<bool> _privateIsInMessageProperty = new Property<bool>();

    public event ParameterHandler<MailData> MailSelected;

    protected MailListItem(MailData mail, string prefabName)
        : base(prefabName)
    {
        Mail = mail;
    }

    public MailData Mail { get; set; }

    public Property<string> NicknameProperty { get { return _privateNicknameProperty; } }
    public string Nickname { get { return NicknameProperty.GetValue(); } set { NicknameProperty.SetValue(value); } }

    public Property<string> LastMessageProperty { get { return _privateLastMessageProperty; } }
    public string LastMessage { get { return LastMessageProperty.GetValue(); } set { LastMessageProperty.SetValue(value); } }

    public Property<string> DateTimeTextProperty { get { return _privateDateTimeTextProperty; } }
    public string DateTimeText { get { return DateTimeTextProperty.GetValue(); } set { DateTimeTextProperty.SetValue(value); } }

    public Property<bool> UnreadProperty { get { return _privateUnreadProperty; } }
    public bool Unread { get { return UnreadProperty.GetValue(); } set { UnreadProperty.SetValue(value); } }

    public Property<bool> IsInMessageProperty { get { return _privateIsInMessageProperty; } }
    public bool IsInMessage { get { return IsInMessageProperty.GetValue(); } set { IsInMessageProperty.SetValue(value); } }

    /// <summary>
    /// Called with a newer copy of the row's mail; the subclass merges what it needs into Mail
    /// first, then the row is filled again.
    /// </summary>
    public virtual void UpdateMail(MailData mail)
    {
        UpdateData();
    }

    public void Click()
    {
        if (MailSelected != null)
        {
            MailSelected(Mail);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        UpdateData();
    }

    protected abstract void UpdateData();
}
