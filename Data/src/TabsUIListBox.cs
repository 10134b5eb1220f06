/*
 * Lays out child widgets in a horizontal strip that scrolls by dragging and snaps in fixed steps.
 * AddItem, ScrollToItem and the page methods only adjust the offset or set request flags plus
 * _needRebuild. Each OnUpdate runs DoAutoScroll when there was no drag this frame and the list is
 * released, then calls Rebuild if needed. Rebuild applies any pending request and repositions
 * every child. Snapping ends by selecting the item under the offset, which raises ItemSelected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TabsUIListBox : UIWidget
{
    [Serializable]
    public enum ListDirection
    {
        LeftToRight,
    }

    /// <summary>
    /// The order here is the display order; Rebuild removes entries whose widgets have become null.
    /// </summary>
    private List<UIWidget> _childs = new List<UIWidget>();
    /// <summary>
    /// Returns a copy, so callers cannot reorder or change the internal list.
    /// </summary>
    public List<UIWidget> Childs { get { return new List<UIWidget>(_childs); } }

    private bool _needRebuild;

    /// <summary>
    /// Scroll offset in pixels; a pending page, item or relative request replaces it on the next
    /// Rebuild.
    /// </summary>
    private float _scrollAbsolutePosition;
    private bool _needScrollRelative;
    private float _scrollRelative;

    private int _scrollItemIndex;
    private bool _needScrollToItem;

    private int _currentPageIndex;
    private bool _needScrollToPageIndex;

    private float _scrollFix;

    private int _scrollFrame = -1;

    private bool _pressed;

    private Vector2 _lastDelta;

    public ListDirection Direction;

    public int ItemSpacing;

    /// <summary>
    /// Step used for snapping, selection and the scroll limit, independent of the real item widths.
    /// </summary>
    private float _itemSize = 768f;

    /// <summary>
    /// Starts at 0, so a first SelectItem(0) returns early and raises nothing.
    /// </summary>
    private float _selectedItem;

    private int _minScrollPosition;
    private int _maxScrollPosition;

    public int LeftMargin;

    public float ScrollFactor = 0.25f;

    private float _scrollAutoSpeed = 5f;

    private bool _autoScrollEnabled = true;
    private bool _enabled = true;

    public event ParameterHandler<int> ItemSelected;
    public event ParameterHandler<bool> Pressed;
    public event Parameter2Handler<float, float> Dragged;

    protected override void OnAnchor()
    {
        Vector3 p = cachedTransform.localPosition;
        int w = width;
        int h = height;

        base.OnAnchor();

        // Any change of position or size caused by anchoring forces the children to be
        // repositioned.
        if (p != cachedTransform.localPosition || w != width || h != height)
            _needRebuild = true;
    }

    public void ScrollTo(float position)
    {
        position = Mathf.Clamp01(position);
    }

    public void SetEnabled(bool enabled)
    {
        _enabled = enabled;
    }

    public void ScrollToPosition(float position)
    {
        _scrollAbsolutePosition = position;
        _needRebuild = true;
    }

    public void ScrollToItem(int index)
    {
        _scrollItemIndex = index;
        _needScrollToItem = true;
        _needRebuild = true;
    }

    public void NextPage()
    {
        _currentPageIndex++;
        _needScrollToPageIndex = true;
        _needRebuild = true;
    }

    public void PrevPage()
    {
        _currentPageIndex--;
        _needScrollToPageIndex = true;
        _needRebuild = true;
    }

    public void AddItem(UIWidget item, int beforePosition = -1)
    {
        item.gameObject.transform.parent = transform;
        item.gameObject.transform.localScale = Vector3.one;

        if (beforePosition == -1)
        {
            _childs.Add(item);
        }
        else
        {
            _childs.Insert(beforePosition, item);
        }

        // When appending while the offset is above zero, the new width is added to the offset,
        // plus spacing if there are other items. When inserting, only the width is added, and only
        // if the items before the insert point don't already pass the offset. Example: widths 100,
        // spacing 10, offset 150, insert at 3 gives 100, then 210 > 150, so the offset stays.
        if (beforePosition == -1)
        {
            if (_scrollAbsolutePosition > 0f)
            {
                _scrollAbsolutePosition += item.width;
                if (_childs.Count > 1)
                    _scrollAbsolutePosition += ItemSpacing;
            }
        }
        else
        {
            int w = 0;
            bool need = true;
            for (int i = 0; i < beforePosition && i < _childs.Count; i++)
            {
                w += _childs[i].width;
                if (i > 0)
                    w += ItemSpacing;
                if (w > _scrollAbsolutePosition)
                {
                    need = false;
                    break;
                }
            }
            if (need)
                _scrollAbsolutePosition += item.width;
        }

        _needRebuild = true;
    }

    public void RemoveItem(int index)
    {
        _needRebuild = true;
    }

    public void OnScroll(float delta)
    {
    }

    public void SelectItem(float i)
    {
        if (_selectedItem == i)
            return;

        _autoScrollEnabled = false;
        // Jumps straight to i steps, for example i = 2 gives 1536. Snapping stays off until the
        // next press or release.
        ScrollToPosition(_scrollAbsolutePosition = _itemSize * i);
        _selectedItem = i;
        _needRebuild = true;

        if (ItemSelected != null)
            ItemSelected((int)i);
    }

    void OnPress(bool pressed)
    {
        _pressed = pressed;

        // Any press or release turns snapping back on after SelectItem turned it off.
        _autoScrollEnabled = true;

        if (Pressed != null)
            Pressed(pressed);
    }

    void ScrollInternall(float delta)
    {
        if (Mathf.Sign(delta) != Mathf.Sign(_scrollFix))
        {
            _scrollFix = 0f;
        }

        // Drag pixels are floored and divided by the panel scale; for example, delta 7.6 at scale
        // 2 gives 3.5. A step that would leave 0.._maxScrollPosition is dropped whole, not
        // clamped.
        float realDelta = Mathf.Floor(delta) / PanelManager.Instance.Scale;
        if (_scrollAbsolutePosition + realDelta > _maxScrollPosition || _scrollAbsolutePosition + realDelta < 0f)
            return;
        _scrollAbsolutePosition += realDelta;
        _needRebuild = true;
    }

    public void OnDrag(Vector2 delta)
    {
        _scrollFrame = Time.frameCount;
        _scrollFix = 0f;
        _lastDelta = delta;

        if (Dragged != null)
            Dragged(delta.x, delta.y);

        if (_enabled)
        {
            // Only the horizontal part of the drag scrolls; Direction decides its sign.
            if (Direction == (int) ListDirection.LeftToRight)
                ScrollInternall(delta.x);
            else
                ScrollInternall(-delta.x);
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // Snapping waits for a frame with no drag input while the list is released.
        if (_scrollFrame != Time.frameCount && _pressed == false)
            DoAutoScroll();

        if (_needRebuild)
            Rebuild();
    }

    void DoAutoScroll()
    {
        if (!_autoScrollEnabled)
            return;

        double absolute = Math.Round(_scrollAbsolutePosition);
        float target = 0f;
        float delta = 0f;
        // The last drag picks the target: above 5 it snaps down a step, below -5 up a step,
        // otherwise to the nearest. Example: offset 1000 with step 768 gives 768, 1536 or 768.
        if (_lastDelta.x > 5f)
        {
            target = (int)Math.Floor(absolute / _itemSize) * _itemSize;
        }
        else if (_lastDelta.x < -5f)
        {
            target = (int) Math.Ceiling(absolute/_itemSize)*_itemSize;
        }
        else
        {
            target = (int)Math.Round(absolute / _itemSize) * _itemSize;
        }

        // Once the offset is on the target, the item there is selected, which raises ItemSelected
        // if the selection changed.
        if ((int)target == (int) absolute)
        {
            SelectItem((int)Math.Round(absolute / _itemSize));
            return;
        }

        // Moves a fifth of the remaining whole-pixel distance per frame, so motion slows near the
        // target; for example, 232 left gives 46.4. A step past the limits is skipped for that
        // frame.
        delta = ((int) (target - absolute))/_scrollAutoSpeed;
        if (_scrollAbsolutePosition + delta > _maxScrollPosition || _scrollAbsolutePosition + delta < 0f)
            return;

        _scrollAbsolutePosition += delta;
        _needRebuild = true;
    }

    void Rebuild()
    {
        _needRebuild = false;

        // Total width including the spacing between items; only relative scroll requests use it.
        int size = 0;

        for (int i = 0; i < _childs.Count; i++)
        {
            if (_childs[i] != null)
            {
                size += _childs[i].width;
            }
            else
            {
                _childs.RemoveAt(i);
                i--;
            }
        }

        if (_childs.Count > 0)
            size += (_childs.Count - 1)*ItemSpacing;

        if (_needScrollToPageIndex)
        {
            _needScrollToPageIndex = false;
            _needScrollRelative = false;
            _needScrollToItem = false;

            // A page request wins over the other pending requests; one page is the list's own
            // width.
            _scrollAbsolutePosition = width*_currentPageIndex;
        }

        if (_needScrollToItem)
        {
            _needScrollToPageIndex = false;
            _needScrollRelative = false;
            _needScrollToItem = false;

            // Adds the widths and spacing of the items before the target, then the target's own
            // width. It replaces the current offset, starting from zero.
            _scrollAbsolutePosition = 0f;
            int index = _scrollItemIndex - 1;
            int rIndex = _childs.Count - 1;
            int i = 0;
            // Example: ScrollToItem(3) sums items 0 and 1 with two spacings, then adds item 2's
            // width. Directions other than LeftToRight take the widths from the end of the list.
            for (i = 0; i < index && i < rIndex; i++)
            {
                _scrollAbsolutePosition += Direction == ListDirection.LeftToRight ? _childs[i].width : _childs[rIndex - i].width;
                _scrollAbsolutePosition += ItemSpacing;
            }
			if(i < _scrollItemIndex && i < _childs.Count)
			  _scrollAbsolutePosition += Direction == ListDirection.LeftToRight ? _childs[i].width : _childs[rIndex - i].width;
        }

        if (_needScrollRelative)
        {
            _needScrollToPageIndex = false;
            _needScrollRelative = false;
            _needScrollToItem = false;

            _scrollAbsolutePosition = (int) (size*_scrollRelative);
        }

        // The limit counts fixed steps, not real widths: five items give 4 × 768 = 3072.
        _maxScrollPosition = (_childs.Count - 1)*(int) _itemSize;
        if (Direction == ListDirection.LeftToRight)
        {
            // The first item sits at x = offset, and each later one moves left by the previous
            // width plus spacing. Example: offset 0, widths 100, spacing 10 gives x = 0, -110,
            // -220.
            float currentOffset = -_scrollAbsolutePosition;
            bool needOffsetBySpacing = false;
            for (int i = 0; i < _childs.Count; i++)
            {
                Vector3 pos = _childs[i].transform.localPosition;
                pos.y = LeftMargin;
                pos.x = -currentOffset;
                if (needOffsetBySpacing)
                    pos.x -= ItemSpacing;
                _childs[i].transform.localPosition = pos;

                currentOffset += _childs[i].width;
                if (needOffsetBySpacing)
                    currentOffset += ItemSpacing;
                needOffsetBySpacing = true;
            }
        }
        else
        {
            // This mirrored placement starts at minus the list width, plus the item's own width,
            // and moves right. Example: width 500, offset 0, widths 100, spacing 10 gives x =
            // -400, -290, -180.
            float currentOffset = width + _scrollAbsolutePosition;
            bool needOffsetBySpacing = false;
            for (int i = 0; i < _childs.Count; i++)
            {
                Vector3 pos = _childs[i].transform.localPosition;
                pos.y = LeftMargin;
                pos.x = -currentOffset;
                if (needOffsetBySpacing)
                    pos.x += ItemSpacing;
                pos.x += _childs[i].width;
                _childs[i].transform.localPosition = pos;

                currentOffset -= _childs[i].width;
                if (needOffsetBySpacing)
                    currentOffset -= ItemSpacing;
                needOffsetBySpacing = true;
            }
        }
    }
}
