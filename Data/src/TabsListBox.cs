/*
 * Wraps a TabsUIListBox found inside its prefab and re-raises that box's selection, drag and press
 * events as its own. Each child added here goes both into the control tree and into the list box,
 * which positions it. The list box is only looked up in CreateControls, so until then AddChild
 * adds nothing and returns null.
 */
using UnityEngine;

/// <summary>
///  Контрол, отображающий список вкладок.
/// </summary>
public class TabsListBox : DynamicControl
{
    private TabsUIListBox _listBox;

    public override void Clean()
    {
        base.Clean();
        // Detaches the handlers attached in CreateControls, so the list box stops calling into
        // this control.
        _listBox.ItemSelected -= ItemSelectedHandler;
        _listBox.Dragged -= ScrollDragHandler;
        _listBox.Pressed -= PressHandler;
    }

    /// <summary>Вызывается при нажатии "вниз" или "вверх" мышкой.</summary>
    public event ParameterHandler<bool> Pressed;

    public event ParameterHandler <int> ItemSelected;
    public event Parameter2Handler<float, float> ScrollDragged;

    public TabsListBox() : this("TabsListBox") { }

    public TabsListBox(string prefabName) : base(prefabName) { }

    protected override Transform ContentTransform { get { return _listBox ? _listBox.transform : null; } }

    /// <summary>
    /// Добавить дочерний элемент управления.
    /// </summary>
    /// <param name="control">Добавляемый элемент управления.</param>
    /// <param name="beforePosition">Позиция, перед которой будет добавлен контрол 
    /// или -1 для добавления в конец списка.</param>
    public override DynamicControl AddChild(DynamicControl control, int beforePosition = -1)
    {
        // Before CreateControls has found the list box, nothing is added and null is returned.
        if (!_listBox)
            return null;

        var child = base.AddChild(control, beforePosition);
        if (!child.UIWidget)
            Core.LogWarning("Add ListBox to parent, and after add childs to it");

        // The widget is passed on with the same position, so the list box's order matches the
        // child order.
        _listBox.AddItem(child.UIWidget, beforePosition);
        return child;
    }

    /// <summary>Нажать по вкладке.</summary>
    public void SelectItem(int i)
    {
        if (_listBox == null)
            return;

        // The list box scrolls to the tab and, unless that tab is already selected, raises
        // ItemSelected, which comes back out through this control.
        _listBox.SelectItem(i);
    }

    public void SetEnabled(bool enabled)
    {
        _listBox.SetEnabled(enabled);
    }

    protected override void CreateControls()
    {
        IsFlexibleWidth = IsFlexibleHeight = true;

        // No layout is done here; the list box places the children itself when it rebuilds.
        _layoutType = LayoutType.None;
        _listBox = Instance.GetComponentInChildren<TabsUIListBox>();
        if (!_listBox)
            Core.LogError("Failed to find AllianceUIListBox component");

		_listBox.ItemSelected += ItemSelectedHandler;
		_listBox.Dragged += ScrollDragHandler;
		_listBox.Pressed += PressHandler;

        base.CreateControls();
    }

    /// <summary>
    /// Событие перемещения.
    /// </summary>
    private void ScrollDragHandler(float deltaX, float deltaY)
    {
        if (ScrollDragged != null)
            ScrollDragged(deltaX, deltaY);
    }

    /// <summary>Событие нажатия.</summary>
    private void PressHandler(bool pressed)
    {
        if (Pressed != null)
            Pressed(pressed);
    }

    protected override void PostUpdateLayout()
    {
        base.PostUpdateLayout();
        _listBox.OnScroll(0f);
    }

    private void ItemSelectedHandler(int id)
    {
        if (ItemSelected != null)
            ItemSelected(id);
    }
}
