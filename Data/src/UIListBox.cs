/*
 * A vertical list widget that stacks DynamicControl children, scrolls them by wheel, drag and
 * inertia, and lets the scroll overshoot either end before easing back. Most mutating calls only
 * set flags. OnUpdate then recomputes TotalHeight and MaxScrollPosition when items changed and
 * repositions children when the scroll changed, so several calls in one frame cost one layout.
 * ScrollAbsolutePosition is the pixel offset from the list start. RebuildScrollPosition turns it
 * into child positions and reports whether the user caused the change.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script, as the name implies, causes the widgets to be positioned vertically.
/// First active child is used to position the other widgets.
/// Inactive Widgets do not affect positions of other Widgets.
/// </summary>
public class UIListBox : UIWidget
{
    //--------------------------------------------------
    // Variables
    //--------------------------------------------------

    /// <summary>
    /// Direction that children widgets will be aligned.
    /// </summary>
    [Serializable]
    public enum ListDirection
    {
        BottomToTop,
        TopToBottom
    }

    /// <summary>
    /// TopToBottom places the first child at the top edge and goes down; BottomToTop places the
    /// last child at the bottom edge and goes up.
    /// </summary>
    public ListDirection Direction = ListDirection.TopToBottom;

    /// <summary>
    /// Нужен, чтобы разрешить перетаскивание и скролл.
    /// </summary>
    public bool DragEnabled = true;

    /// <summary>
    /// Pixel gap between consecutive visible items.
    /// </summary>
    public int ItemSpacing;

    public int LeftMargin;

    /// <summary>
    /// When set and the list is scrolled away from its start, appending a visible item raises the
    /// offset by the item's size so the viewed items stay put.
    /// </summary>
    public bool Sticked = true;

    /// <summary>
    /// Коэффициент для тачей.
    /// Определяет насколько подвижным будет список при тачах по нему.
    /// </summary>
    public float ScrollFactor = 0.25f;

    /// <summary>
    /// Общая высота выведенных на экран UI эелементов
    /// </summary>
    public int TotalHeight { get; private set; }

    /// <summary>
    /// Максимальное значение смещения
    /// </summary>
    public int MaxScrollPosition { get; private set; }

    /// <summary>
    /// Can be below 0 or above MaxScrollPosition while overscrolling; DoScrollAdjustment pulls it
    /// back unless AllowAnyScrollPosition is set.
    /// </summary>
    public int ScrollAbsolutePosition { get; private set; }

    /// <summary>
    /// Флаг, если выставлен, то вертикальный скролл всегда разрешен.
    /// </summary>
    public bool AllowAnyScrollPosition { get; set; }

    /// <summary>
    /// Делает невозможным изменение скролла (полностью).
    /// </summary>
    public bool LockScroll { get; set; }

    /// <summary>
    /// Multiplies the last delta on each frame without input; a delta of 10 becomes 9, then 8.1,
    /// until it drops below 0.2 and inertia stops.
    /// </summary>
    public float DecelerationAmount = 0.9f;

    public float ScrollRelativePosition
    {
        get
        {
            // Example: position 150 with max 300 gives 0.5; an overscrolled position is clamped
            // first, so it reads as 0 or 1.
            return Mathf.Clamp(ScrollAbsolutePosition, 0, MaxScrollPosition) / (float) MaxScrollPosition;
        }
    }

    /// <summary>
    /// List order is layout order; hidden children stay in the list and are parked off to the side
    /// during layout.
    /// </summary>
    public readonly List<DynamicControl> _childs = new List<DynamicControl>();
    private bool _needRebuild;
    private bool _needScroll;
    private bool _needScrollRelative;
    private float _scrollRelative;
    private int _scrollItemIndex;
    private bool _needScrollToItem;
    private int _currentPageIndex;
    private bool _needScrollToPageIndex;

    // Frame # in which scrolling was done last time
    private int _scrollFrame = -1;
    // Scrolling fix from previous OnScroll call
    private float _scrollFix;
    // Was this list pressed at least one time while it was visible
    private bool _pressed;

    private float _lastDelta;
    private bool _scrollByUser;

    public event EmptyHandler Changed;
    public event ParameterHandler<bool> ScrollPositionChanged;

    public List<DynamicControl> Childs
    {
        // Returns a copy, so callers can iterate while items are added or removed.
        get { return new List<DynamicControl>(_childs); }
    }

    /// <summary>
    /// Пересобрать список блоков (ленту), например после изменения размеров
    /// </summary>
    /// <param name="forceNow">Создать лент немедленно. ВАЖНО: эту команда пересоздаст ленту на главном потоке. Будте внимательны, если лент большая.</param>
    public void RequestRebuild(bool forceNow = false)
    {
        if (forceNow)
        {
            RebuildItems();
        }
        else
        {
            // Deferred to OnUpdate so several additions in one frame cost one rebuild.
            _needRebuild = true;
        }
    }

    public void RequestPositionsRebuild(bool forceNow = false)
    {
        if (forceNow)
        {
            RebuildScrollPosition();
        }
        else
        {
            _needScroll = true;
        }
    }

    public void SetSize(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    public void ScrollToPosition(int position)
    {
        // Programmatic position requests also respect LockScroll.
        if (LockScroll) return;
        // Clearing the last delta stops inertia from carrying the list away from the requested
        // position.
        _lastDelta = 0;
        ScrollAbsolutePosition = position;
        _needScroll = true;
    }

    /// <summary>
    /// Проскролить до конкретного итема (по индексу)
    /// </summary>
    /// <param name="index"></param>
    public void ScrollToItem(int index)
    {
        _lastDelta = 0;
        // The index is turned into an offset during the next RebuildScrollPosition, after heights
        // are known.
        _scrollItemIndex = index;
        _needScrollToItem = true;
        _needScroll = true;
    }

    public void NextPage()
    {
        _lastDelta = 0;
        // A page equals the list height, so page 2 at height 400 targets offset 800; the index is
        // not clamped here.
        _currentPageIndex++;
        _needScrollToPageIndex = true;
        _needScroll = true;
    }

    public void PrevPage()
    {
        _lastDelta = 0;
        _currentPageIndex--;
        _needScrollToPageIndex = true;
        _needScroll = true;
    }

    public void AddItem(DynamicControl item, int beforePosition = -1)
    {
        // Reparenting under the list and resetting the scale makes the item's size count in the
        // list's own units.
        item.Instance.transform.parent = base.transform;
        item.Instance.transform.localScale = Vector3.one;

        if (beforePosition == -1) {
            _childs.Add(item);
        } else {
            _childs.Insert(beforePosition, item);
        }

        if (item.Visible) {
            if (beforePosition == -1) {
                // Example: appending a 60-high item with spacing 10 while scrolled raises the
                // offset by 70; the first item adds no spacing because it has no gap before it.
                if (Sticked && ScrollAbsolutePosition > 0) {
                    ScrollAbsolutePosition += item.UIWidget.height;
                    if (_childs.Count > 1) {
                        ScrollAbsolutePosition += ItemSpacing;
                    }
                }
            } else {
                int childY = 0;
                bool replacedHide = true;
                // Walks from the last item back to just after the inserted one, summing heights
                // and spacing; if that sum never passes the offset, the offset grows by the new
                // item's height. Example: four 50-high items after the insert point, no spacing
                // and offset 220 sum to 200, so 50 is added.
                for (int i = _childs.Count - 1; i > beforePosition && i >= 0; i--) {
                    childY += _childs[i].UIWidget.height;
                    if (i > 0) {
                        childY += ItemSpacing;
                    }
                    
                    if (childY > ScrollAbsolutePosition) {
                        replacedHide = false;
                        break;
                    }
                }
                if (replacedHide) {
                    ScrollAbsolutePosition += item.UIWidget.height;
                }
            }
        }
        
        _needRebuild = true;
    }

    public void RemoveItem(DynamicControl child)
    {
        // The offset is not adjusted here; the rebuild lowers MaxScrollPosition, and the snap-back
        // eases an offset left past the end.
        _childs.Remove(child);
        _needRebuild = true;
    }

    public void OnScroll(float delta)
    {
        // Recording the frame keeps inertia and snap-back from running during this frame in
        // OnUpdate.
        _scrollFrame = Time.frameCount;

        UIRoot ur = root;

        if (!ur || LockScroll) return;

        _scrollByUser = true;

        // Example: a wheel delta of 0.1 with active height 720 and factor 0.25 scrolls 18 pixels;
        // the sign is flipped for TopToBottom.
        ScrollInternall((Direction == ListDirection.BottomToTop ? delta : -delta) * ur.activeHeight * ScrollFactor);
    }

    public void OnDrag(Vector2 delta)
    {
        _scrollFrame = Time.frameCount;
        // A new drag step drops any sub-pixel remainder left by earlier scrolling.
        _scrollFix = 0;

        if (!DragEnabled || LockScroll) return;

        _scrollByUser = true;

        float currentDelta = Direction == ListDirection.BottomToTop ? -delta.y : delta.y;

        // Dividing by the panel scale turns the screen drag into the list's own pixels.
        currentDelta /= PanelManager.Instance.Scale;

        ScrollInternall(currentDelta);
    }

    public void OnPress(bool pressed)
    {
        // While pressed, OnUpdate runs neither inertia nor snap-back, so the list follows the
        // finger only.
        _pressed = pressed;
    }

    protected override void OnAnchor()
    {
        // The position and size are captured before anchoring so that any change from it triggers
        // a relayout.
        Vector3 oldPos = cachedTransform.localPosition;
        int oldW = width;
        int oldH = height;

        base.OnAnchor();

        if (oldPos != cachedTransform.localPosition || oldW != width || oldH != height)
        {
            _needRebuild = true;
        }
    }

    private void ScrollInternall(float delta)
    {
        _lastDelta = delta;
        // Fractions are carried in _scrollFix so slow moves add up to whole pixels: 0.6 twice
        // moves 0 and then 1, leaving 0.2. A change of direction drops the carry.
        if (Mathf.Sign(delta) != Mathf.Sign(_scrollFix))
            _scrollFix = 0;
        delta += _scrollFix;
        float target = Mathf.Floor(delta);
        _scrollFix = delta - target;

        _needScroll = true;
        // Resistance past the start: at -50 a step of -10 is scaled by 0.5 to -5, and at -100 it
        // becomes 0; inertia is cancelled.
        if (ScrollAbsolutePosition < 0 && target < 0f)
        {
            _lastDelta = 0;
            ScrollAbsolutePosition += (int)(((100 + ScrollAbsolutePosition) / 100f) * target);
        }
        else if (ScrollAbsolutePosition > MaxScrollPosition && target > 0f)
        {
            _lastDelta = 0;
            // The same resistance applies past the end, using the overshoot beyond
            // MaxScrollPosition.
            ScrollAbsolutePosition += (int)(((100 - (ScrollAbsolutePosition - MaxScrollPosition)) / 100f) * target);
        }
        else
        {
            ScrollAbsolutePosition += (int)(target);
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // Inertia and snap-back only run on frames without wheel or drag input and while not
        // pressed.
        if (_scrollFrame != Time.frameCount && !_pressed) {
            DoAutoScroll();
            DoScrollAdjustment();
        }
        // RebuildItems also repositions children and clears _needScroll, so a frame with both
        // flags set lays out once.
        if (_needRebuild)
            RebuildItems();
        if (_needScroll)
            RebuildScrollPosition();
    }

    private void DoAutoScroll()
    {
        if (Mathf.Abs(_lastDelta) < 0.2f) return;
        _scrollByUser = true;
        _lastDelta *= DecelerationAmount;
        ScrollInternall(_lastDelta);
    }

    private void DoScrollAdjustment()
    {
        if (AllowAnyScrollPosition) return;
        if (ScrollAbsolutePosition < 0) {
            _scrollByUser = true;
            _lastDelta = 0f;
            // Moves back by 10% of the overshoot per frame, so -50 moves by 5 to -45; within 2
            // pixels of the edge it snaps exactly to it.
            ScrollInternall(-10f * ScrollAbsolutePosition / 100f);
            _needScroll = true;
            if (ScrollAbsolutePosition > -2 && ScrollAbsolutePosition < 2) {
                ScrollAbsolutePosition = 0;
            }
        }

        if (ScrollAbsolutePosition > MaxScrollPosition) {
            _scrollByUser = true;
            _lastDelta = 0;
            ScrollInternall(-10f * (ScrollAbsolutePosition - MaxScrollPosition) / 100f);
            _needScroll = true;
            if (ScrollAbsolutePosition > MaxScrollPosition - 2 && ScrollAbsolutePosition < MaxScrollPosition + 2) {
                ScrollAbsolutePosition = MaxScrollPosition;
            }
        }
    }

    private void FireChanged()
    {
        if (Changed != null) {
            Changed();
        }
    }

    private void FireScrollPositionChanged(bool byUser)
    {
        if (ScrollPositionChanged != null) {
            ScrollPositionChanged(byUser);
        }
    }

    private void RebuildItems()
    {
        // While inactive, the flag stays set and the rebuild runs once the list is active again.
        if (!gameObject.activeInHierarchy) return;

        _needRebuild = false;

        TotalHeight = 0;

        for (int i = 0; i < _childs.Count; ++i) {
            DynamicControl ctrl = _childs[i];
            if (ctrl == null || !ctrl.Instance) {
                // Null or destroyed controls are removed in place; --i keeps the loop on the
                // element that moved into this slot.
                _childs.RemoveAt(i);
                --i;
                continue;
            }

            if (!ctrl.Visible) continue;

            TotalHeight += ctrl.UIWidget.height;
        }

        if (_childs.Count > 0) {
            // Example: three items 40 high with spacing 5 total 130; with height 100,
            // MaxScrollPosition is 30.
            TotalHeight += (_childs.Count - 1) * ItemSpacing;
        }

        if (TotalHeight < height) {
            MaxScrollPosition = 0;
        } else {
            MaxScrollPosition = TotalHeight - height;
        }

        FireChanged();

        // на всякий случай обновляем позиции
        RebuildScrollPosition();
    }

    private void RebuildScrollPosition()
    {
        if (!gameObject.activeInHierarchy) return;

        _needScroll = false;

        // Page, item and relative requests each clear all three flags, so only one applies per
        // pass, in the order page, item, relative.
        if (_needScrollToPageIndex) {
            _needScrollToPageIndex = false;
            _needScrollRelative = false;
            _needScrollToItem = false;
            ScrollAbsolutePosition = height * _currentPageIndex;
        }
        if (_needScrollToItem) {
            _needScrollToPageIndex = false;
            _needScrollRelative = false;
            _needScrollToItem = false;
            // The offset is computed from zero, summing the heights and spacing of the visible
            // items before the target.
            ScrollAbsolutePosition = 0;
            // Example: ScrollToItem(3) with visible items 40 high and spacing 5 adds 45 for items
            // 0 and 1, then the last visited item's height again, giving 130.
            int index = _scrollItemIndex - 1;
            int lastindex = _childs.Count - 1;
            
            int i = 0;
            DynamicControl ctrl = null;

            for (; i < index && i < lastindex; ++i) {
                // For BottomToTop, items are counted from the end of the list.
                ctrl = Direction == ListDirection.TopToBottom ? _childs[i] : _childs[lastindex - i];
                if (!ctrl.Visible) continue;

                ScrollAbsolutePosition += ctrl.UIWidget.height;
                ScrollAbsolutePosition += ItemSpacing;                
            }

            if (i < _scrollItemIndex && i < _childs.Count && ctrl != null && ctrl.Visible) {
                ScrollAbsolutePosition += ctrl.UIWidget.height;
            }
        }
        if (_needScrollRelative) {
            _needScrollToPageIndex = false;
            _needScrollRelative = false;
            _needScrollToItem = false;
            ScrollAbsolutePosition = (int)(TotalHeight * _scrollRelative);
        }

        // Example: items 40 high, spacing 5, offset 0 and top-placed widgets land at y 0, -45 and
        // -90; the first flag starts adding spacing from the second item on.
        if (Direction == ListDirection.TopToBottom) {
            int posY = ScrollAbsolutePosition;
            bool first = false;
            for (int i = 0; i < _childs.Count; ++i) {
                DynamicControl ctrl = _childs[i];
                if (!ctrl.Instance) continue;
                Vector3 oldPos = ctrl.Instance.transform.localPosition;
                if (!ctrl.Visible) {
                    // Hidden items are moved far to the side rather than deactivated, and they
                    // take no space.
                    Vector3 position = new Vector3(5000, 0, 0);
                    if (oldPos != position && !ctrl.Visible) {
                        ctrl.Instance.transform.localPosition = position;
                    }
                    continue;
                }

                Vector3 pos = ctrl.Instance.transform.localPosition;
                pos.x = LeftMargin;
                pos.y = posY;

                UpdateWidgetPosition(ctrl, ref pos);
                if (first) {
                    pos.y -= ItemSpacing;
                }

                if (oldPos != pos) {
                    ctrl.Instance.transform.localPosition = pos;
                }
                
                posY -= ctrl.UIWidget.height;
                if (first) {
                    posY -= ItemSpacing;
                }
                first = true;
                
            }
        }
        else {
            // Starts from the bottom edge shifted by the offset and walks the children from last
            // to first. Example: height 200, items 40 high, spacing 5 and offset 0 give tops at
            // -160, -115 and -70.
            int posY = height + ScrollAbsolutePosition;
            bool first = false;
            for (int i = _childs.Count - 1; i >= 0; --i) {
                DynamicControl ctrl = _childs[i];
                // Destroyed instances are skipped, as in the top-to-bottom branch.
                if (!ctrl.Instance) continue;
                Vector3 oldPos = ctrl.Instance.transform.localPosition;
                if (!ctrl.Visible) {
                    Vector3 position = new Vector3(5000, 0, 0);
                    if (oldPos != position) {
                        ctrl.Instance.transform.localPosition = position;
                    }
                    continue;
                }
                Vector3 pos = ctrl.Instance.transform.localPosition;
                pos.x = LeftMargin;
                pos.y = -posY;

                UpdateWidgetPosition(ctrl, ref pos);

                if (first) {
                    pos.y += ItemSpacing;
                }

                pos.y += ctrl.UIWidget.height;
                if (oldPos != pos) {
                    ctrl.Instance.transform.localPosition = pos;
                }
                posY -= ctrl.UIWidget.height;
                if (first) {
                    posY -= ItemSpacing;
                }
                first = true;
            }
        }

        // The flag is reset after reporting, so a later programmatic scroll is reported as not
        // made by the user.
        FireScrollPositionChanged(_scrollByUser);
        _scrollByUser = false;
    }

    private void UpdateWidgetPosition(DynamicControl control, ref Vector3 position)
    {
        // Shifts the computed top-left point by the child's anchoring checks. A child that is
        // neither top nor bottom moves down half its height, 25 for a height of 50, and the
        // horizontal shift also depends on this list's own left, centre or right case.
        if (control.UIWidget.IsBottomAnchor())
        {
            position.y -= control.UIWidget.height;
        }
        else if (!control.UIWidget.IsTopAnchor())
        {
            position.y -= Mathf.RoundToInt(control.UIWidget.height/2f);
        }

        if (this.IsLeftAnchor())
        {
            if (control.UIWidget.IsRightAnchor())
            {
                position.x += control.UIWidget.width;
            }
            else if (!control.UIWidget.IsLeftAnchor())
            {
                position.x += Mathf.RoundToInt(control.UIWidget.width / 2f);
            }
        }
        else if (!this.IsRightAnchor()) // центр родительского контрола
        {
            if (control.UIWidget.IsRightAnchor())
            {
                position.x += Mathf.RoundToInt(control.UIWidget.width/2f);
            }
            else
            {
                if (control.UIWidget.IsLeftAnchor())
                {
                    position.x -= Mathf.RoundToInt(control.UIWidget.width / 2f);
                }
            }
        }
        else
        {
            if (control.UIWidget.IsLeftAnchor())
            {
                position.x -= control.UIWidget.width;
            }
            else if (!control.UIWidget.IsRightAnchor())
            {
                position.x -= Mathf.RoundToInt(control.UIWidget.width / 2f);
            }
        }
    }
}
