using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Data;

/// <summary>
/// Scrolling list of one mail group, newest first. Mail is asked from the server a page at a time,
/// starting from the newest end of the group's MailCount; a "show more" row asks for the next page.
/// </summary>
public abstract class MailList : DynamicControl
{
    private Scroll _scroll;
    private NoBlock _noMail;
    private MailLoadMore _loadMore;
    private int _loadedMail;
    private bool _isWaiting;

    /// <summary>
    /// A row of the list was clicked.
    /// </summary>
    public event ParameterHandler<MailData> Clicked;

    protected MailList()
        : base(null)
    {
    }

    protected abstract MailGroup MailGroup { get; }

    /// <summary>
    /// Number of mails of the group on the server.
    /// </summary>
    protected abstract int MailCount { get; }

    protected abstract MailListItem CreateItem(MailData data);

    public MailData GetPrev(MailData current)
    {
        MailData res = null;

        foreach (var item in _scroll.GetChilds<MailListItem>())
        {
            if (item.Mail.Key == current.Key)
            {
                return res;
            }

            res = item.Mail;
        }

        return null;
    }

    public MailData GetNext(MailData current)
    {
        var searchNext = false;

        foreach (var item in _scroll.GetChilds<MailListItem>())
        {
            if (searchNext)
            {
                return item.Mail;
            }

            searchNext = item.Mail.Key == current.Key;
        }

        return null;
    }

    /// <summary>
    /// Deletes the mail on the server and drops its row.
    /// </summary>
    public void RemoveByKey(int key)
    {
        var item = FindItem(key);
        if (item == null)
        {
            return;
        }

        Core.Server.Mail.RemoveKeys(MailGroup, new List<int> { key });

        item.MailSelected -= MailSelectedHandler;
        item.Clean();
        _loadedMail--;

        UpdateLoadMore();
    }

    public override void Clean()
    {
        base.Clean();

        _scroll = null;
        _noMail = null;
        _loadMore = null;
    }

    protected override void CreateControls()
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
        base.CreateControls();

        AddChild(new VBorderSpacingControl(6));
        _scroll = AddChild<Scroll>();
        _scroll.IsFlexibleHeight = true;
        AddChild(new VBottomBorderSpacingControl(10));

        RequestMore();
    }

    /// <summary>
    /// Asks the server for the next page of older mail, unless all is loaded or a page is awaited.
    /// </summary>
    protected void RequestMore()
    {
        var rest = MailCount - _loadedMail;

        if (rest > 0 && !_isWaiting)
        {
            var count = rest > MailManager.DIALOG_PAGE ? MailManager.DIALOG_PAGE : rest;

            _isWaiting = true;
            Core.Server.Mail.RequestDialogs(MailGroup, rest - count, count);
        }

        UpdateLoadMore();
    }

    /// <summary>
    /// Adds the mails of this group that the list does not hold yet, each at its place by date.
    /// </summary>
    protected void SortAndAddItems<T>(List<T> list) where T : MailData
    {
        _isWaiting = false;

        list.Sort((x, y) => y.Time.CompareTo(x.Time));

        foreach (var mail in list)
        {
            if (mail.Group != MailGroup || FindItem(mail.Key) != null)
            {
                continue;
            }

            AddItem(mail);
            _loadedMail++;
        }

        UpdateLoadMore();
    }

    /// <summary>
    /// Passes newer copies of mails to the rows that show them.
    /// </summary>
    protected void UpdateItems<T>(List<T> list) where T : MailData
    {
        foreach (var mail in list)
        {
            var item = FindItem(mail.Key);
            if (item != null)
            {
                item.UpdateMail(mail);
            }
        }
    }

    private MailListItem FindItem(int key)
    {
        foreach (var item in _scroll.GetChilds<MailListItem>())
        {
            if (item.Mail.Key == key)
            {
                return item;
            }
        }

        return null;
    }

    private void AddItem(MailData mail)
    {
        var item = CreateItem(mail);
        item.MailSelected += MailSelectedHandler;

        // Goes before the first older row; with none, before the "show more" row, which stays last.
        DynamicControl before = _loadMore;
        foreach (var other in _scroll.GetChilds<MailListItem>())
        {
            if (other.Mail.Time < mail.Time)
            {
                before = other;
                break;
            }
        }

        _scroll.AddChild(item, before);
    }

    /// <summary>
    /// Shows the "show more" row (waiting while a page is awaited) when mail is left to load, and
    /// the empty-list block when there is none at all.
    /// </summary>
    private void UpdateLoadMore()
    {
        if (_scroll == null)
        {
            return;
        }

        if (_isWaiting || _loadedMail < MailCount)
        {
            if (_loadMore == null)
            {
                _loadMore = _scroll.AddChild<MailLoadMore>();
                _loadMore.Clicked += RequestMore;
            }

            _loadMore.IsWaiting = _isWaiting;
        }
        else if (_loadMore != null)
        {
            _loadMore.Clean();
            _loadMore = null;
        }

        var isEmpty = _loadMore == null && _scroll.GetChildsCount<MailListItem>() == 0;
        if (isEmpty && _noMail == null)
        {
            _noMail = AddChild(new NoBlock(Language.Mail_Dialog.NoLetters), _scroll) as NoBlock;
            _noMail.IsFlexibleHeight = true;
        }
        else if (!isEmpty && _noMail != null)
        {
            _noMail.Clean();
            _noMail = null;
        }
        _scroll.Visible = !isEmpty;

        _scroll.Update();
        Update();
    }

    private void MailSelectedHandler(MailData data)
    {
        if (Clicked != null)
        {
            Clicked(data);
        }
    }
}
