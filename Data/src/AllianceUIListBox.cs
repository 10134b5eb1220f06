/*
 * Lays out its crest item widgets as a horizontal strip with items 95 units apart, scrolls the
 * strip by drag, and wraps items from one end to the other. Drags reach OnDrag from
 * AllianceUIListBoxItem children and move _scrollAbsolutePosition. Clicks arrive through each
 * AllianceCrestItem's Clicked event. Either one sets _dispatch, and then every OnUpdate runs
 * CheckDelta. Once motion is slow and nothing is pressed, CheckDelta picks the item whose x lies
 * between 142 and 238, snaps to it and raises ItemSelected. Rebuild repositions every child
 * whenever _needRebuild is set.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Хитрый контрол, прокаченный гозеговский листбокс
/// Умеет дедать бесконечные циклы слева на лево и справа на лево
/// Циклы возможны только если контролов не меньше 5
/// </summary>
public class AllianceUIListBox : UIWidget
{
    private bool _needRebuild;
    /// <summary>
    /// Holds the scroll offset: Rebuild places child 0 at minus this value before wrapping.
    /// SelectItem sets it to i*95 - 190 so that item i lands at x 190; for example, item 0 gives
    /// -190.
    /// </summary>
    private float _scrollAbsolutePosition;
    private float _scrollFix;
    private bool _pressed;
    private float _lastDelta;
    /// <summary>
    /// Stays true from a drag or click until CheckDelta snaps to an item. Clicks are ignored in the
    /// meantime, and LockDispatch can set the flag directly.
    /// </summary>
    private bool _dispatch;

    public ListDirection Direction;

    /// <summary>
    /// Keeps children in the order they were added; their positions in this list are the indexes
    /// that SelectItem takes and ItemSelected reports.
    /// </summary>
    private List<UIWidget> _childs = new List<UIWidget>();
    private int _itemWidth = 95;
    private float _deltaDiff = 95f;

    #region Nested Types
    [Serializable]
    public enum ListDirection
    {
        LeftToRight
    }
    #endregion Nested Types
    #region Handlers
    public event ParameterHandler<int> ItemSelected;
    #endregion Handlers

    #region Methods
    protected override void OnAnchor()
    {
        base.OnAnchor();
        _needRebuild = true;
    }
    protected override void OnUpdate()
    {
        base.OnUpdate();
        
        if (_dispatch)
        {
            CheckDelta();
        }
        if (_needRebuild)
        {
            Rebuild();
        }
    }
    public void AddItem(DynamicControl child)
    {
        // The cast throws for any control that is not an AllianceCrestItem.
        var itemScript = (AllianceCrestItem) child;
        itemScript.Clicked += CrestItemClickedHandler;
        child.UIWidget.gameObject.transform.parent = transform;
        child.UIWidget.gameObject.transform.localScale = Vector3.one;
        _childs.Add(child.UIWidget);
    }
    private void CrestItemClickedHandler(UIWidget widget)
    {
        if(_dispatch) { return; }
        for (int i = 0; i < _childs.Count; i++)
        {
            // The clicked widget is matched by its rounded x position, not by reference, to find
            // its index in _childs.
            if (Convert.ToInt32(_childs[i].transform.localPosition.x) == Convert.ToInt32(widget.transform.localPosition.x))
            {
                _dispatch = true;
                // SelectItem raises ItemSelected right away. With _dispatch set, a later
                // CheckDelta can raise it again for the same item, which the crest container
                // ignores as an unchanged index.
                SelectItem(i);
                Rebuild();
                break;
            }
        }
    }
    public void OnScroll(float delta)
    {
    }
    public void OnDrag(Vector2 delta)
    {
        _scrollFix = 0;
        _dispatch = true;
        // Divides the screen drag distance by the panel scale to get local units.
        float newDelta = delta.x/PanelManager.Instance.Scale;
        ScrollInternall(Direction == ListDirection.LeftToRight ? newDelta : -newDelta);
    }
    public void SelectItem(int i)
    {
        _scrollAbsolutePosition = i*_itemWidth - _itemWidth*2;
        if (ItemSelected != null) { ItemSelected(i); }
        _needRebuild = true;
    }
    public void LockDispatch(bool value)
    {
        _dispatch = value;
    }
    public void SetPressed(bool value)
    {
        _pressed = value;
    }
    #endregion Methods

    #region EventHandlers
    private void OnPress(bool pressed)
    {
        _pressed = pressed;
    }
    #endregion EventHandlers

    #region ScrollMethods
    /// <summary>
    /// Прокрутка. Не менять алгоритм, он дает необходимую паузу при переходе из расположения 3 итемам в позицию 2
    /// И он дает возможность бесконечно/карусельно листать итемы
    /// </summary>
    /// <param name="delta"></param>
    private void ScrollInternall(float delta)
    {
        _lastDelta = delta;
        // Mathf.Sign(0) returns 1, so a negative step always drops the carry, while positive steps
        // keep it. For example, steps of 3.7 and then 2.5 add 3.7 and then 3.2 to the offset,
        // leaving 0.2 carried.
        if (Mathf.Sign(delta) != Mathf.Sign(_scrollFix)) { _scrollFix = 0; }

        delta += _scrollFix;

        float scrolAlternate = Mathf.Floor(delta);
        _scrollFix = delta - scrolAlternate;

        _needRebuild = true;

        _scrollAbsolutePosition += delta;
    }

    /// <summary>
    /// Сделать инерционный эффект прокрутки
    /// </summary>
    private void DoAutoScroll()
    {
        if (Mathf.Abs(_lastDelta) < _deltaDiff) { return; }
        _lastDelta *= 0.9f;
        ScrollInternall(_lastDelta);
    }

    private void CheckDelta()
    {
        // Snaps only once the last drag step is under 95 and nothing is pressed. The window from
        // 142 to 238 comes from 95 + 47 and 285 - 47, using integer halving. If no item is in the
        // window, _dispatch stays true and the check repeats on the next frame.
        if (Mathf.Abs(_lastDelta) < _deltaDiff && !_pressed)
        {
            _pressed = false;
            var selectedIndex = -1;
            for (int i = 0; i < _childs.Count; i++)
            {
                if (Convert.ToInt32(_childs[i].transform.localPosition.x) >= _itemWidth + _itemWidth/2)
                {
                    if (Convert.ToInt32(_childs[i].transform.localPosition.x) <= _itemWidth*3 - _itemWidth/2)
                    {
                        selectedIndex = i;
                        break;
                    }
                }
            }
            if (selectedIndex == -1) { return; }
            _scrollAbsolutePosition = selectedIndex * _itemWidth - _itemWidth * 2;
            _dispatch = false;
            if (ItemSelected != null)
            {
                ItemSelected(selectedIndex);
            }
        }
    }

    private void Rebuild()
    {
        _needRebuild = false;

        // With fewer than five children, nothing is positioned.
        if (_childs.Count < 5) { return; }
        int listLength = _childs.Count*_itemWidth;

        float offset = -_scrollAbsolutePosition;
        foreach (UIWidget child in _childs)
        {
            Vector3 p            = child.transform.localPosition;
            p.x                  = offset; 
            child.transform.localPosition = p;
            offset += _itemWidth;
        }

        Vector3 firstPos = _childs[0].transform.localPosition;

        // Rounds the first item's x down to a multiple of the list length minus one item. With six
        // items the length is 570, so a first item at x 600 gives 475 and is moved to x 30.
        int p1 = Convert.ToInt32(firstPos.x)/(listLength - _itemWidth)*(listLength - _itemWidth);
        if (p1 > 0 && firstPos.x > listLength)
        {
            firstPos.x = firstPos.x - listLength;
            _scrollAbsolutePosition = Convert.ToInt32(firstPos.x);
            _childs[0].transform.localPosition = firstPos;
        }

        // When the first item has moved right of 0, the last item goes just left of it. Each item
        // right of 0 then pulls its left neighbour to sit 95 before it.
        if (firstPos.x > 0)
        {
            Vector3 posRight = _childs[_childs.Count - 1].transform.localPosition;
            posRight.x = firstPos.x - _itemWidth;
            _childs[_childs.Count - 1].transform.localPosition = posRight;
        }

        for (int i = _childs.Count - 1; i >= 1; i--)
        {
            Vector3 posRight = _childs[i].transform.localPosition;
            if (posRight.x > 0)
            {
                Vector3 pos = _childs[i - 1].transform.localPosition;
                pos.x = posRight.x - _itemWidth;
                _childs[i - 1].transform.localPosition = pos;
            }
        }

        //бесконечный цикл справа налево
        Vector3 lastPos = _childs[_childs.Count - 1].transform.localPosition;
        if(lastPos.x < -_itemWidth)
        {
            _scrollAbsolutePosition = 0;
        }
        // Likewise, when the last item is left of 380, the first item follows 95 after it. Each
        // item left of 380 then pushes its right neighbour to sit 95 after it.
        if (lastPos.x < _itemWidth * 4)
        {
            Vector3 pos = _childs[0].transform.localPosition;
            pos.x = lastPos.x + _itemWidth;
            _childs[0].transform.localPosition = pos;
        }

        for (int i = 0; i < _childs.Count - 1; i++)
        {
            Vector3 p = _childs[i].transform.localPosition;
            if (p.x < _itemWidth*4)
            {
                Vector3 pos = _childs[i + 1].transform.localPosition;
                pos.x = p.x + _itemWidth;
                _childs[i + 1].transform.localPosition = pos;
            }
        }
    }
    #endregion ScrollMethods
}
