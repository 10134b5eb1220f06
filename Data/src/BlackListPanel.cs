/*
 * Captioned panel listing the user's blacklist, with a search box, a check box on each row and a
 * bottom bar for unblocking several users at once. FillData rebuilds the rows from
 * Core.Game.User.BlacklistUsers and shows a placeholder when nothing matches. It runs on creation,
 * on each BlacklistChanged event and on search. Row changes and bottom-bar events come back
 * through OnItemChanged and TotalSelectionChange, which keep the rows and the counter in
 * agreement. A confirmed unblock sends the checked ids to the server, and Clean drops the event
 * subscriptions.
 */
using System.Collections.Generic;
using System.Linq;


public class BlackListPanel : CaptionPanel
{
    private BlackListSearchControl _searchControl;
    private BlackListBottomControl _bottomControl;
    private DynamicControl _noBlock;
    private Scroll _scroll;

    /// <summary>
    /// Controls whether the bottom bar is shown: checking the first row turns it on, and Cancel
    /// turns it off.
    /// </summary>
    private bool _editMode = false;

    private BackgroundControl _back;

    public BlackListPanel() : base(){}

    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.Menu_Dialog.Blacklist;

        AddChild(_back = new BackgroundControl());
        FillData(false);
        Core.Game.BlacklistManager.BlacklistChanged += FillData;
    }

    private void AddControls()
    {
        // Clearing first means repeated calls never duplicate children. The add order below is the
        // layout order inside the background.
        RemoveControls();

        _back.AddChild(new VBottomBorderSpacingControl(6));

        _searchControl = new BlackListSearchControl();
        _searchControl.OnSearch += SearchItems;
        _back.AddChild(_searchControl);

        _back.AddChild(_scroll = new Scroll { IsFlexibleHeight = true });

        _bottomControl = new BlackListBottomControl();
        _bottomControl.OnChange += TotalSelectionChange;
        _bottomControl.OnUnblock += UnblockSelected;
        _bottomControl.OnCancel += CancelEdit;
        _back.AddChild(_bottomControl);

        _back.AddChild(new VBottomBorderSpacingControl(10));
    }

    private void RemoveControls()
    {
        if (_searchControl != null)
        {
            _searchControl.OnSearch -= SearchItems;
        }
        if (_bottomControl != null)
        {
            _bottomControl.OnChange -= TotalSelectionChange;
            _bottomControl.OnUnblock -= UnblockSelected;
            _bottomControl.OnCancel -= CancelEdit;
        }

        // This also removes a placeholder that was added while the list was empty.
        _back.CleanChilds();
        _searchControl = null;
        _scroll = null;
        _bottomControl = null;
    }

    private void CancelEdit()
    {
        _editMode = false;
        DeselectAll();
    }

    private void UnblockSelected()
    {
        PanelManager.OpenAlertDialog(
            Language.Common.DeblockChosen,
            Language.Message.YouSureYouWantToDeblockSelectedContacts,
            UnblockUsersOk,
            Language.Common.Yes,
            PanelManager.Back,
            Language.Common.Noo);
    }

    private void UnblockUsersOk()
    {
        // Ids of all checked rows go to the server in one request.
        var ids = _scroll.GetChilds<BlackListItemControl>()
          .Where(child => child.IsChecked)
          .Select(child => child.UserId).ToList();
        Core.Server.BlackList.RemoveBlackusers(ids);
        // Closes the confirmation alert.
        PanelManager.Back();
    }

    private void FillData(UpdateTypes type, List<int> data)
    {
        // Matches the BlacklistChanged signature. The arguments are ignored and the full list is
        // shown without the search filter.
        FillData(false);
    }

    public override void Clean()
    {
        RemoveControls();
        Core.Game.BlacklistManager.BlacklistChanged -= FillData;
        base.Clean();
    }

    private void SearchItems()
    {
        DeselectAll();
        FillData(true);
    }

    private void TotalSelectionChange()
    {
        if (_scroll == null)
        {
            return;
        }

        foreach (var child in _scroll.GetChilds<BlackListItemControl>())
        {
            // Gives every row the bar's all-checked state: all on after check-all selects
            // everything, all off otherwise. Setting IsChecked directly does not raise the row's
            // OnChange.
            child.IsChecked = _bottomControl.IsAllChecked;
        }
    }

    private void FillData(bool search)
    {
        // A plain refill leaves edit mode, while a search keeps the current mode.
        _editMode = search && _editMode;
        var showedItems = 0;

        if (Core.Game.User.BlacklistUsers.Count == 0)
        {
            // This placeholder is not stored in _noBlock. It goes away with the CleanChilds inside
            // AddControls once users return.
            RemoveControls();

            var noBlock = _back.AddChild(new NoBlock(Language.Blacklist_Dialog.ContactsNotFound));
            noBlock.IsFlexibleHeight = true;
            _back.Update();
        }
        else
        {
            if (_bottomControl == null)
            {
                AddControls();
            }
            // Removes the placeholder left by an earlier search with no matches.
            if (_noBlock != null)
            {
                _back.RemoveChild(_noBlock);
                _noBlock.Clean();
                _noBlock = null;
            }

            BlackListItemControl child;
            if (_scroll == null)
            {
                // The scroll is null after such a search, so it is recreated with the bottom bar
                // passed as AddChild's second argument.
                _back.AddChild(_scroll = new Scroll { IsFlexibleHeight = true }, _bottomControl);
            }
            else
            {
                _scroll.CleanChilds();
            }

            foreach (var user in Core.Game.User.BlacklistUsers)
            {
                // Case-sensitive substring match on the name. A null search text becomes empty,
                // which matches every user.
                if (search && !user.Value.Name.Contains(_searchControl.SearchText ?? string.Empty))
                {
                    continue;
                }

                child = new BlackListItemControl(user.Value);
                _scroll.AddChild(child);
                child.OnChange += OnItemChanged;
                showedItems++;
            }


            // With no matches, the placeholder replaces the scroll and the search box stays, so
            // the query can be changed.
            if (showedItems == 0)
            {
                _back.RemoveChild(_scroll);
                _scroll.Clean();
                _scroll = null;
                _noBlock = _back.AddChild(new NoBlock(Language.Blacklist_Dialog.ContactsNotFound), _bottomControl);
                _noBlock.IsFlexibleHeight = true;
            }
            else
            {
                _scroll.UpdatePosition();
                _scroll.Update();
            }

            _back.Update();

            if (_bottomControl != null)
            {
                _bottomControl.TotalCount = showedItems;
                _bottomControl.IsVisible = _editMode;
            }
            // Always true here, because this branch runs only for a non-empty list.
            _searchControl.IsVisible = Core.Game.User.BlacklistUsers.Count > 0;
        }
    }

    private void DeselectAll()
    {
        if (_bottomControl == null)
        {
            return;
        }

        // After the bar is hidden and the count zeroed, TotalSelectionChange unchecks every row
        // because IsAllChecked is now false.
        _bottomControl.IsAllChecked = false;
        _bottomControl.IsVisible = false;
        _bottomControl.CurrentSelectedCount = 0;
        TotalSelectionChange();
    }

    private void OnItemChanged()
    {
        if (_bottomControl == null)
        {
            return;
        }
        var selectedCount = SelectedCount();
        // Edit mode starts when the first row is checked while the panel is not already in edit
        // mode.
        if (!_editMode && selectedCount == 1)
        {
            _editMode = true;
            _bottomControl.IsVisible = _editMode;
        }
        _bottomControl.CurrentSelectedCount = selectedCount;
    }

    private int SelectedCount()
    {
        // Returns 0 when no scroll exists.
        return _scroll != null
                ? _scroll.GetChilds<BlackListItemControl>()
                    .Count(child => child.IsChecked)
                : 0;
    }
}
