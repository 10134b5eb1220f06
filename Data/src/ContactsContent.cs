/*
 * Shows the player's contact list with a case-sensitive name filter, per-row check boxes and a
 * bottom bar for deleting the checked contacts. FillData is the single rebuild path. It runs at
 * creation, on every ContactsChanged event and on each search, and it switches the layout between
 * the filter, scroll and bottom bar on one side and a "not found" placeholder on the other. Edit
 * mode is shared state. Checking the first row turns it on and shows the bottom bar, and the
 * bottom bar's cancel turns it off again.
 */
using System.Collections.Generic;
using System.Linq;

using Data;

public class ContactsContent : DynamicControl
{
    private BlackListSearchControl _filter;
    private Scroll _scroll;
    private ContactsBottomControl _mailControl;
    private DynamicControl _noBlock;
    private bool _editMode;

    public ContactsContent(TabControl tab)
        : base("EmptyControlWithBackground")
    {
    }

    public override Point PreferableSize
    {
        get { return new Point(); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        FillData(false);

        Core.Game.ContactsManager.ContactsChanged += ContactsChangedHandler;
    }

    public override void Clean()
    {
        Core.Game.ContactsManager.ContactsChanged -= ContactsChangedHandler;
        RemoveControls();
        base.Clean();
    }

    private void AddControls()
    {
        // Unhooks any earlier filter and bottom-bar handlers first, so a rebuild never subscribes
        // the same handler twice.
        RemoveControls();

        AddChild(new VBorderSpacingControl(6));
        _filter = AddChild<BlackListSearchControl>();
        _filter.OnSearch += FilterSearchHandler;
        AddChild(new VBorderSpacingControl(4));
        _scroll = AddChild<Scroll>();
        _mailControl = AddChild<ContactsBottomControl>();
        _mailControl.OnUnblock += RemoveHandler;
        _mailControl.OnCancel += CancelEdit;
        _mailControl.OnChange += TotalSelectionChange;
        AddChild(new VBottomBorderSpacingControl(10));
    }

    /// <summary>
    /// Only unhooks events and drops the references; the child controls themselves are not removed
    /// here, which is why FillData cleans them before calling this.
    /// </summary>
    private void RemoveControls()
    {
        if (_filter != null)
        {
            _filter.OnSearch -= FilterSearchHandler;
        }

        if (_mailControl != null)
        {
            _mailControl.OnChange -= TotalSelectionChange;
            _mailControl.OnUnblock -= RemoveHandler;
            _mailControl.OnCancel -= CancelEdit;
        }

        _filter = null;
        _scroll = null;
        _mailControl = null;
    }
    protected void RemoveHandler()
    {
        PanelManager.OpenAlertDialog(
            Language.Common.DeleteContact,
            Language.Message.YouSureYouWantToDeleteSelectedContacts,
            DoRemove,
            Language.Common.Yes,
            PanelManager.Back,
            Language.Common.Noo);
    }
    /// <summary>
    /// Collects the ids of all checked rows and asks the server to delete them. The list itself is
    /// not edited here; it is rebuilt only through FillData.
    /// </summary>
    private void DoRemove()
    {
        var users = _scroll.GetChilds<ContactsItem>()
            .Where(child => child.IsChecked)
            .Select(child => child.UserId)
            .ToList();

        Core.Server.Contacts.DeleteContacts(users);
        PanelManager.Back();
    }

    private void FilterSearchHandler()
    {
        DeselectAll();
        FillData(true);
    }

    private void FillData(bool search)
    {
        // A non-search refill always leaves edit mode, while a search keeps the current mode.
        _editMode = search && _editMode;
        var childsCount = 0;
        // With no contacts at all, the filter, list and bottom bar are torn down and only the
        // placeholder remains. The placeholder is added once, even if this branch runs repeatedly.
        if (Core.Game.User.Contacts.Count == 0)
        {
            if (_filter != null)
            {
                _filter.Clean();
            }
            if (_scroll != null)
            {
                _scroll.Clean();
            }
            if (_mailControl != null)
            {
                _mailControl.Clean();
            }
            RemoveControls();
            if (_noBlock == null)
            {
                _noBlock = AddChild(new NoBlock(Language.Blacklist_Dialog.ContactsNotFound));
                _noBlock.IsFlexibleHeight = true;
            }
            Update();

            return;
        }

        // A null bottom bar means the controls were torn down or never built. AddControls
        // recreates all of them, including a fresh Scroll.
        if (_mailControl == null)
        {
            AddControls();
        }

        if (_noBlock != null)
        {
            RemoveChild(_noBlock);
            _noBlock.Clean();
            _noBlock = null;
        }

        // The scroll is null only after an earlier search matched nothing. It is then recreated
        // and placed relative to the bottom bar instead of being appended.
        if (_scroll == null)
        {
            _scroll = new Scroll { IsFlexibleHeight = true };
            AddChild(_scroll, _mailControl);
        }
        else
        {
            _scroll.CleanChilds();
        }

        foreach (var contact in Core.Game.User.Contacts)
        {
            // Case-sensitive substring match: a filter of "an" keeps "Ivan" but drops "Anna". A
            // null search text matches every name.
            if (search && !contact.Value.Name.Contains(_filter.SearchText ?? string.Empty))
            {
                continue;
            }

            var child = new ContactsItem(contact.Value);
            _scroll.AddChild(child);
            child.OnChange += OnItemChanged;
            childsCount++;
        }

        // Every contact was filtered out, so the scroll is replaced by the placeholder. The filter
        // stays visible so the search can be changed.
        if (childsCount == 0)
        {
            RemoveChild(_scroll);
            _scroll.Clean();
            _scroll = null;
            _noBlock = AddChild(new NoBlock(Language.Blacklist_Dialog.ContactsNotFound), _mailControl);
            _noBlock.IsFlexibleHeight = true;
        }
        else
        {
            _scroll.UpdatePosition();
            _scroll.Update();
        }

        Update();
        _mailControl.TotalCount = childsCount;
        _mailControl.IsVisible = _editMode;
        _filter.IsVisible = Core.Game.User.Contacts.Count > 0;
    }

    private void OnItemChanged()
    {
        var selectedCount = SelectedCount();
        // Only the first check (count going to 1) enters edit mode. Unchecking back to 0 does not
        // leave it; only CancelEdit or a non-search refill does.
        if (!_editMode && selectedCount == 1)
        {
            _editMode = true;
            _mailControl.IsVisible = _editMode;
        }

        _mailControl.CurrentSelectedCount = selectedCount;
    }

    private int SelectedCount()
    {
        return _scroll != null ? _scroll.GetChilds<ContactsItem>().Count(child => child.IsChecked) : 0;
    }
    /// <summary>
    /// Ignores the change type and keys and rebuilds everything without applying the filter text.
    /// </summary>
    private void ContactsChangedHandler(UpdateTypes type, List<int> keys)
    {
        FillData(false);
    }

    /// <summary>
    /// Clearing IsAllChecked and then calling TotalSelectionChange unchecks every row, not only the
    /// header box.
    /// </summary>
    private void DeselectAll()
    {
        _mailControl.IsAllChecked = false;
        _mailControl.IsVisible = false;
        _mailControl.CurrentSelectedCount = 0;
        TotalSelectionChange();
    }

    private void CancelEdit()
    {
        _editMode = false;
        DeselectAll();
    }

    /// <summary>
    /// Copies the bottom bar's select-all state onto every row. The scroll is null while the
    /// placeholder is shown.
    /// </summary>
    private void TotalSelectionChange()
    {
        if (_scroll == null)
        {
            return;
        }

        foreach (var info in _scroll.GetChilds<BlackListItemControl>())
        {
            info.IsChecked = _mailControl.IsAllChecked;
        }
    }
}
