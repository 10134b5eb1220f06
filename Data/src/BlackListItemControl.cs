/*
 * Row for one blacklisted user, showing name, description and avatar from the BlacklistUserData
 * passed in, with an open button and a check box. CreateControls reads these values through
 * virtual properties, so a subclass can fill the row from other data by overriding them. Toggling
 * the check box raises OnChange so the owner can recount the selection.
 */
using Data;
using EZData;

public class BlackListItemControl : ControlWithAvatar
{
    private readonly Property<string> _privateOpenBtnLabelProperty = new Property<string>();
    private readonly Property<string> _privateUserNameProperty = new Property<string>();
    private readonly Property<string> _privateCommentProperty = new Property<string>();
    private readonly Property<bool> _privateIsCheckedProperty = new Property<bool>();

    private BlacklistUserData _userData;
    
    public BlackListItemControl(BlacklistUserData data) : base("BlackListPannel/BlackListItem")
    {
        // Width does not stretch; the row's preferred size is 740 by 98.
        IsFlexibleWidth = false;
        _userData = data;
    }

    public Property<string> OpenBtnLabelProperty
    {
        get { return _privateOpenBtnLabelProperty; }
    }

    public string OpenBtnLabel
    {
        get { return OpenBtnLabelProperty.GetValue(); }
        set { OpenBtnLabelProperty.SetValue(value); }
    }

    public Property<string> UserNameProperty
    {
        get { return _privateUserNameProperty; }
    }

    public string UserName
    {
        get { return UserNameProperty.GetValue(); }
        set { UserNameProperty.SetValue(value); }
    }

    public Property<string> CommentProperty
    {
        get { return _privateCommentProperty; }
    }

    public string Comment
    {
        get { return CommentProperty.GetValue(); }
        set { CommentProperty.SetValue(value); }
    }

    public Property<bool> IsCheckedProperty
    {
        get { return _privateIsCheckedProperty; }
    }

    public bool IsChecked
    {
        get { return IsCheckedProperty.GetValue(); }
        set { IsCheckedProperty.SetValue(value); }
    }

    public override Point PreferableSize { get { return new Point(740, 98); } }

    protected override void CreateControls()
    {
        base.CreateControls();

        UserName = DataUserName;
        Comment = DataUserDescription;
        OpenBtnLabel = ButtonText;
        InitAvatar(DataUserPhoto);
    }

    public virtual void MoreBtnClick()
    {
        // Opens the user info dialog for the data given to the constructor.
        PanelManager.OpenUserInfoDialog(_userData);
    }

    public void CheckClick()
    {
        // The flag flips before OnChange fires, so a handler reading IsChecked sees the new value.
        IsChecked = !IsChecked;
        if (OnChange != null)
        {
            OnChange();
        }
    }

    public event EmptyHandler OnChange;

    /// <summary>
    /// The owning panel collects these ids from the checked rows when unblocking.
    /// </summary>
    public virtual int UserId { get { return _userData.Id; } }
    protected virtual string DataUserName { get { return _userData.Name; } }
    protected virtual string DataUserDescription { get { return _userData.Description; } }
    protected virtual string DataUserPhoto { get { return _userData.Photo; } }
    protected string ButtonText { get { return Language.Common.Open; } }
}
