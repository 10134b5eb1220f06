/*
 * Tab control whose pages sit side by side in a list box instead of being shown one at a time.
 * AddTab puts the page in the list box and the button in the button row. Selecting by button or by
 * the list box both end in SetSelectedIndex, which updates the index, raises Changed and moves the
 * list box to that page. Drag and press events from the list box are re-raised as ScrollDragged
 * and Pressed.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ScrollableTabControl : TabControl
{
    public event Parameter2Handler<float, float> ScrollDragged;
    public event ParameterHandler<bool> Pressed;

    private TabsListBox _listBox;

    public ScrollableTabControl(string buttonPrefabName = null, string tabsPrefabName = null, string prefabName = null) : base(buttonPrefabName, tabsPrefabName, prefabName)
    {
    }

    public override void Clean()
    {
        base.Clean();

        _listBox.ItemSelected -= ItemSelected;
        _listBox.ScrollDragged -= ScrollDragHandler;
        _listBox.Pressed -= PressHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _listBox = new TabsListBox();
        _listBox.ItemSelected += ItemSelected;
        _listBox.ScrollDragged += ScrollDragHandler;
        _listBox.Pressed += PressHandler;

        AddChild(_listBox);
    }

    private void ScrollDragHandler(float deltaX, float deltaY)
    {
        if (ScrollDragged != null)
        {
            ScrollDragged(deltaX, deltaY);
        }
    }

    private void PressHandler(bool pressed)
    {
        if (Pressed != null)
        {
            Pressed(pressed);
        }
    }

    private void ItemSelected(int i)
    {
        // A selection made in the list box loops back into SelectItem for the same index through
        // SetSelectedIndex.
        SetSelectedIndex(i);
    }

    public void SetEnabled(bool enabled)
    {
        _listBox.SetEnabled(enabled);
    }

    public override TabButton AddTab(DynamicControl tab, string spriteIcon, string tabPrefab = null)
    {
        if (_tabsControl == null)
        {
            Core.LogError("Before adding tab add TabControl to parent");
            return null;
        }

        _tabs.Add(tab);
        _listBox.AddChild(tab);
        return _tabsControl.AddTab(tabPrefab, spriteIcon);
    }

    public override void SetSelectedIndex(int index, bool fast = false)
    {
        // Unlike the base version, pages are neither added lazily nor hidden here; all of them
        // stay in the list box.
        if (index < 0 || index >= _tabs.Count)
        {
            return;
        }

        LockUpdate(true);

        SelectedIndex = index;

        FireChanged();

        LockUpdate(false);

        _listBox.SelectItem(index);
    }
}
