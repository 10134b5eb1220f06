/*
 * Scrollable list control that wraps the UIListBox found at view/content in its prefab. It mirrors
 * its own child list into that component's item list and keeps both in one order on add, remove,
 * sort and move. The scrollbar found under scrollBar is resized on every rect or content change,
 * and the thumb height is proportional to the visible height over the total height. On user
 * scrolls the thumb is moved, then faded in and out by a coroutine run on PanelManager. The
 * control can also report each child's visibility through ItemVisibleChanged and save or restore
 * its scroll position in Data.
 */
using System.Collections;
using UnityEngine;

public class ListBox : DynamicControl
{
    private UIListBox _uiList;
    private UIPanel _scrollBar;
    private UIWidget _scrollBarWidget;
    private UIWidget _scrollBarBackground;
    private UIWidget _scrollBarThumb;
    /// <summary>
    /// Vertical inset of the scrollbar background; set by UpdateScrollBarSize and read when placing
    /// the thumb.
    /// </summary>
    private int _scrollOffset;
    /// <summary>
    /// The running fade coroutine, kept so that a new scroll restarts it and Clean can stop it.
    /// </summary>
    private IEnumerator _thumbCoroutine;
    private bool _sticked = true;
    private bool _disableInvisibleItems;
    /// <summary>
    /// Fraction of the list height by which the visibility window extends above and below the view.
    /// </summary>
    private float _disableInvisibleItemsOffset = 0.1f;
    private HorizontalAnchor _anchor;

    public event Parameter2Handler<DynamicControl, bool> ItemVisibleChanged;

    public event Parameter2Handler<bool, ListBox> ScrollPositionChanged;

    public ListBox() : this("ListBox") { }

    public ListBox(string prefabName) : base(prefabName)
    {
        ShowScrollBar = true;
        ScrollBarXOffset = 0;
    }

    protected override Transform ContentTransform
    {
        get { return _uiList ? _uiList.transform : null; }
    }
    
    public HorizontalAnchor Anchor
    {
        get { return _anchor; }

        set
        {
            // An unchanged value returns early, which is why CreateControls also calls
            // UpdateListAnchors directly.
            if (_anchor == value)
                return;
            _anchor = value;
            UpdateListAnchors();
        }
    }

    /// <summary>
    /// AllowScroll and DragEnabled both read and write the same UIListBox flag.
    /// </summary>
    public bool AllowScroll
    {
        get { return _uiList.DragEnabled; }
        set { _uiList.DragEnabled = value; }
    }

    public int LeftMargin
    {
        get { return _uiList.LeftMargin; }

        set
        {
            _uiList.LeftMargin = value;
            // A positions rebuild is requested so that the new margin is applied to the items.
            _uiList.RequestPositionsRebuild();
        }
    }

    public int ScrollAbsolutePosition
    {
        get { return _uiList.ScrollAbsolutePosition; }
    }

    public int MaxScrollAbsolutePosition
    {
        get { return _uiList.MaxScrollPosition; }
    }

    public float DecelerationAmount
    {
        get { return _uiList.DecelerationAmount; }
        set { _uiList.DecelerationAmount = value; }
    }

    public override Point PreferableSize
    {
        // Returns a default Point rather than measuring the children.
        get { return new Point(); }
    }

    public UIListBox.ListDirection ListDirection
    {
        get { return _uiList.Direction; }
        set { _uiList.Direction = value; }
    }

    public bool ShowScrollBar { get; set; }
    
    public bool DisableInvisibleItems
    {
        get { return _disableInvisibleItems; }
        set
        {
            // Turning this off runs one pass that reports every child as visible; turning it on
            // reports each child by its position.
            if (_disableInvisibleItems == value)
                return;

            _disableInvisibleItems = value;
            UpdateDisableInvisibleItems();
        }
    }

    public float DisableInvisibleItemsOffset
    {
        get { return _disableInvisibleItemsOffset; }
        set
        {
            // Example: a value of 0.1 with a list height of 500 widens the window by 50 above and
            // 50 below.
            _disableInvisibleItemsOffset = value;

            if (DisableInvisibleItems)
                UpdateDisableInvisibleItems();
        }
    }

    public bool AllowAnyScrollPosition
    {
        get { return _uiList.AllowAnyScrollPosition; }
        set { _uiList.AllowAnyScrollPosition = value; }
    }

    public bool DragEnabled
    {
        get { return _uiList.DragEnabled; }
        set { _uiList.DragEnabled = value; }
    }

    public bool Sticked
    {
        get { return _sticked; }

        set
        {
            _sticked = value;
            // Before CreateControls the list is null, so the value is only stored here and is
            // copied over in FindComponents.
            if (_uiList != null)
                _uiList.Sticked = _sticked;
        }
    }

    public int ScrollBarXOffset { get; set; }

    /// <summary>
    /// Returns null without adding anything when the UIListBox is missing. The child goes into the
    /// UIListBox at the same beforePosition as in the base list, so both orders match. A child
    /// without a widget gets no drag handlers and triggers a warning instead.
    /// </summary>
    public override DynamicControl AddChild(DynamicControl control, int beforePosition = -1)
    {
        if (!_uiList)
            return null;

        var child = base.AddChild(control, beforePosition);
        if (!child.UIWidget)
            Core.LogWarning("Add ListBox to parent, and after add childs to it");
        else
            AttachDragScrollView(child.UIWidget);

        _uiList.AddItem(child, beforePosition);
        return child;
    }
    
    /// <summary>
    /// Adds a UIDragScrollView to each descendant widget that has a box collider and lacks one, so
    /// a drag that starts on an item scrolls the list; running it again does not add duplicates.
    /// </summary>
    private void AttachDragScrollView(UIWidget widget)
    {
        var childWidgets = widget.GetComponentsInChildren<UIWidget>();
        foreach (var childWidget in childWidgets)
        {
            if (!childWidget.hasBoxCollider)
                continue;
            if (childWidget.GetComponent<UIDragScrollView>() != null)
                continue;
            childWidget.gameObject.AddComponent<UIDragScrollView>();
        }
    }

    public override void RemoveChild(DynamicControl control)
    {
        // The item is removed from the UIListBox first, then from the base child list.
        _uiList.RemoveItem(control);
        base.RemoveChild(control);
    }

    public override void Clean()
    {
        base.Clean();

        // The coroutine was started on PanelManager rather than on this control, so it must be
        // stopped there.
        if (_thumbCoroutine != null)
            PanelManager.Instance.StopCoroutine(_thumbCoroutine);
        _thumbCoroutine = null;
    }

    public override void SortChilds(System.Comparison<DynamicControl> comparison)
    {
        // The UIListBox item list is replaced with the sorted base list so that both lists keep
        // one order.
        _childs.Sort(comparison);
        _uiList._childs.Clear();
        _uiList._childs.AddRange(_childs);
        Update();
    }

    /// <summary>
    /// index is the slot before which the child lands. For an existing child moving down, index
    /// drops by one because removing the child shifts the later items. Example: in [A,B,C,D],
    /// moving A to 3 gives index 2 and the order [B,C,A,D], so A lands before D. A child not yet in
    /// the list is inserted at index as given.
    /// </summary>
    public override void SetChildPosition(DynamicControl child, int index)
    {
        var previousPosition = _childs.IndexOf(child);
        if (previousPosition == -1)
        {
            _childs.Insert(index, child);
            _uiList._childs.Insert(index, child);
        }
        else
        {
            if (index == previousPosition)
                return;
            if (index > previousPosition)
                index--;

            _childs.Remove(child);
            _childs.Insert(index, child);
            _uiList._childs.Remove(child);
            _uiList._childs.Insert(index, child);
        }

        Update();
    }

    public void ScrollToPosition(int position)
    {
        if (!_uiList)
            return;

        _uiList.ScrollToPosition(position);
    }

    public void ScrollToItem(int itemIndex)
    {
        if (!_uiList)
            return;

        _uiList.ScrollToItem(itemIndex);
    }

    /// <summary>
    /// The key joins a fixed prefix, UniqueName and the suffix, so each list and each suffix keeps
    /// its own value; all three methods do nothing when Data is null.
    /// </summary>
    public void SavePosition(string key = "")
    {
        if (Data == null)
            return;

        var keyName = "ScrollPosition_" + UniqueName + key;
        Data.Set(keyName, ScrollAbsolutePosition);
    }

    public void RestorePosition(string key = "")
    {
        if (Data == null)
            return;

        var keyName = "ScrollPosition_" + UniqueName + key;
        // Scrolls only when a value was saved under this key.
        if (Data.Contain(keyName))
            ScrollToPosition(Data.Get<int>(keyName));
    }

    public void ErasePosition(string key = "")
    {
        if (Data == null)
            return;

        var keyName = "ScrollPosition_" + UniqueName + key;
        Data.Remove(keyName);
    }
    
    protected override void CreateControls()
    {
        // FindComponents must run first, because UpdateListAnchors needs ContentTransform, which
        // comes from _uiList. Any anchor set before creation is replaced with Center here.
        _layoutType = LayoutType.None;
        FindComponents();
        Anchor = HorizontalAnchor.Center;
        UpdateListAnchors();
        base.CreateControls();
    }

    protected override void PostUpdateLayout()
    {
        base.PostUpdateLayout();
        // The list is rebuilt after the base layout pass has sized the control.
        _uiList.RequestRebuild(true);
    }

    private void UpdateListAnchors()
    {
        if (!ContentTransform)
            return;
        var widget = ContentTransformWidget;
        switch (_anchor)
        {
            case HorizontalAnchor.Left:
                widget.pivot = UIWidget.Pivot.TopLeft;
                break;
            case HorizontalAnchor.Center:
                widget.pivot = UIWidget.Pivot.Top;
                break;
            case HorizontalAnchor.Right:
                widget.pivot = UIWidget.Pivot.TopRight;
                break;
        }

        _uiList.RequestRebuild();
    }

    protected override void RectChanged()
    {
        // Order matters: UpdateScrollBarSize sets the background height and _scrollOffset, which
        // the thumb sizing and placement then read.
        base.RectChanged();
        UpdateListRect();
        UpdateScrollBarSize();
        UpdateScrollBarThumbSize();
    }

    protected virtual void UpdateListRect()
    {
        if (!_uiList)
            return;
        
        _uiList.SetSize(UIWidget.width, UIWidget.height);
    }

    private void FindComponents()
    {
        // Each lookup stops at the first missing part and leaves the later scrollbar fields null;
        // the update methods check those fields before using them.
        var t = Instance.transform.Find("view/content");
        _uiList = t.GetComponent<UIListBox>();

        if (!_uiList)
        {
            Core.LogError("Failed to find UIListBox component");
            return;
        }

        _uiList.Sticked = Sticked;

        _uiList.Changed += ChangedHandler;
        _uiList.ScrollPositionChanged += ScrollPositionChangedHandler;
        
        t = Instance.transform.Find("scrollBar");
        if (!t)
            return;
        _scrollBar = t.GetComponent<UIPanel>();

        t = Instance.transform.Find("scrollBar/container");
        if (!t)
            return;
        _scrollBarWidget = t.GetComponent<UIWidget>();
        // The scrollbar starts invisible and appears only through ShowScrollBarThumb.
        _scrollBarWidget.alpha = 0;

        t = Instance.transform.Find("scrollBar/container/background");
        if (!t)
            return;
        _scrollBarBackground = t.GetComponent<UIWidget>();

        t = Instance.transform.Find("scrollBar/container/thumb");
        if (!t)
            return;
        _scrollBarThumb = t.GetComponent<UIWidget>();
    }
    
    private void UpdateScrollBarSize()
    {
        if (!_scrollBar || !UIWidget)
            return;

        _scrollBar.SetHeight(UIWidget.height);

        var localPosition = _scrollBar.transform.localPosition;
        // Example: a width of 600 and a bar width of 20 give (600 - 20) / 2 - 12 = 278, plus
        // ScrollBarXOffset; y is minus half the list height.
        localPosition.x = (UIWidget.width - _scrollBar.width) / 2f - 12 + ScrollBarXOffset;
        localPosition.y = - (UIWidget.height / 2f);
        _scrollBar.transform.localPosition = localPosition;

        if (!_scrollBarBackground || !UIWidget)
            return;

        // Insets the background by about 1% at each end. Example: a height of 500 rounds 490 to
        // 490, so _scrollOffset is 5 and the background is 490 tall at y -5.
        _scrollOffset = (UIWidget.height - Mathf.RoundToInt(UIWidget.height * 0.98f)) / 2;
        var height = UIWidget.height - 2 * _scrollOffset;

        _scrollBarBackground.height = height;

        localPosition = _scrollBarBackground.transform.localPosition;
        localPosition.y = -_scrollOffset;
        _scrollBarBackground.transform.localPosition = localPosition;
    }

    private void UpdateScrollBarThumbSize()
    {
        if (!_uiList || !_scrollBarThumb || !_scrollBarBackground || !UIWidget)
            return;

        // Example: a background of 490, a view of 500 and a content total of 1000 give a thumb
        // height of 245.
        var height = Mathf.RoundToInt(_scrollBarBackground.height * (float) UIWidget.height / _uiList.TotalHeight);
        _scrollBarThumb.height = height;

        UpdateScrollBarThumbPosition();
    }

    private void UpdateScrollBarThumbPosition()
    {
        if (!_uiList || !_scrollBarThumb || !_scrollBarBackground)
            return;

        // Example: a relative position of 0.4 with a background of 490 and a thumb of 245 gives an
        // offset of 98. For BottomToTop, which mirrors the track, the offset becomes 245 - 98 =
        // 147. y is then -5 - offset with the inset of 5.
        var offset = Mathf.RoundToInt(_uiList.ScrollRelativePosition * (_scrollBarBackground.height - _scrollBarThumb.height));
        if (ListDirection == UIListBox.ListDirection.BottomToTop)
            offset = _scrollBarBackground.height - _scrollBarThumb.height - offset;

        var localPosition = _scrollBarThumb.transform.localPosition;
        localPosition.y = -_scrollOffset - offset;
        _scrollBarThumb.transform.localPosition = localPosition;
    }

    private void ShowScrollBarThumb()
    {
        // Nothing is shown when there is nothing to scroll, when ShowScrollBar is off or while a
        // layout update is running.
        if (!_uiList || !_scrollBarWidget || _uiList.MaxScrollPosition == 0)
            return;
        if (!ShowScrollBar || _isUpdating)
            return;

        // A running fade is stopped, so the bar gets a fresh 0.4 s at full visibility.
        if (_thumbCoroutine != null)
            PanelManager.Instance.StopCoroutine(_thumbCoroutine);
        _thumbCoroutine = ThumbnailCoroutine();
        PanelManager.Instance.StartCoroutine(_thumbCoroutine);
    }

    private IEnumerator ThumbnailCoroutine()
    {
        _scrollBarWidget.alpha = 1;
        
        yield return new WaitForSeconds(0.4f);

        // Fades by 0.18 per frame, so from 1 the alpha drops below zero after six frames and the
        // loop ends.
        while (_scrollBarWidget.alpha > 0)
        {
            _scrollBarWidget.alpha -= 0.18f;            
            yield return null;
        }
    }

    private void ChangedHandler()
    {
        UpdateScrollBarSize();
        UpdateScrollBarThumbSize();
    }
    
    private void ScrollPositionChangedHandler(bool byUser)
    {
        // The thumb moves and shows only for user scrolls; the visibility pass and the forwarded
        // event run for any scroll.
        if (byUser)
        {
            UpdateScrollBarThumbPosition();
            ShowScrollBarThumb();
        }

        if (DisableInvisibleItems)
            UpdateDisableInvisibleItems();

        if (ScrollPositionChanged != null)
            ScrollPositionChanged(byUser, this);
    }

    private void UpdateDisableInvisibleItems()
    {
        // Skipped while the panel is cleaning or before the control is created.
        if (IsPanelCleaning || !IsCreated)
            return;

        var bottomOffset = Mathf.RoundToInt(UIWidget.height * DisableInvisibleItemsOffset);

        // The window in the list's local y runs from bottomOffset above the top down to the list
        // height plus bottomOffset below it.
        var bottomY = -UIWidget.height - bottomOffset;
        var topY = bottomOffset;

        for (var i = 0; i < _childs.Count; i++)
        {
            var child = _childs[i];
            if (!DisableInvisibleItems)
            {
                FireItemVisibleChanged(child, true);
                continue;
            }

            var localPosition = child.UIWidget.transform.localPosition;
            // Any child whose local x exceeds 4999 is reported invisible without checking y.
            if (localPosition.x > 4999)
            {
                FireItemVisibleChanged(child, false);
                continue;
            }

            var localPositionY = child.UIWidget.transform.localPosition.y;
            var height = child.UIWidget.height;

            // localPositionY is raised by the full height for bottom-anchored widgets and by half
            // the height, using integer division, for any widget that is not top-anchored. realY
            // lies one height below that value.
            if (child.UIWidget.IsBottomAnchor())
                localPositionY += height;
            if (!child.UIWidget.IsTopAnchor())
                localPositionY += height / 2;

            var realY = localPositionY - height;

            // A child counts as visible when its span overlaps the window. Example: a list height
            // of 500 and an offset of 0.1 give a window from 50 down to -550. A child with
            // localPositionY -540 and height 30 has realY -570 and counts as visible.
            var visible = localPositionY > bottomY && realY < topY;
            FireItemVisibleChanged(child, visible);
        }
    }

    /// <summary>
    /// Fired for every child on every pass, not only when visibility changes.
    /// </summary>
    private void FireItemVisibleChanged(DynamicControl control, bool visible)
    {
        if (ItemVisibleChanged != null)
            ItemVisibleChanged(control, visible);
    }
}
