/*
 * Shows a row or column of tab buttons. A button click raises TabClicked with the button's child
 * index. The owner then sets SelectedTab, and that change runs Update, so UpdateControls marks
 * only the matching button as selected.
 */
using UnityEngine;

public class Tabs : DynamicControl
{
    public event ParameterHandler<int> TabClicked;

    /// <summary>
    /// -1 means no tab is selected, so no button's index matches it in UpdateControls.
    /// </summary>
    private int _selectedTab = -1;
    public int SelectedTab
    {
        get { return _selectedTab; }
        set
        {
            if (_selectedTab == value)
                return;

            _selectedTab = value;
            Update();
        }
    }

    public override Point PreferableSize
    {
        get
        {
            // Inside an ItemShopPanel a fixed size is returned whatever the orientation; outside
            // one, a vertical strip reports an empty Point.
            if (ParentPanel is ItemShopPanel)
                return new Point(768, 125);

            return IsHorizontal ? base.PreferableSize : new Point();
        }
    }

    public bool IsHorizontal { get; set; }

    private readonly string _buttonButtonPrefabName = "TabButton";

    public Tabs(string buttonPrefabName = null, string prefabName = null)
        : base(prefabName)
    {
        if (!string.IsNullOrEmpty(buttonPrefabName))
        {
            _buttonButtonPrefabName = buttonPrefabName;
        }
        IsFlexibleWidth = true;
    }

    protected override void CreateControls()
    {
        // IsHorizontal is read only here, so it has to be set before the controls are created.
        _layoutType = IsHorizontal ? LayoutType.Horizontal : LayoutType.Vertical;

        base.CreateControls();
    }

    public TabButton AddTab(string prefabName = null, string spriteIcon = "")
    {
        string prefab = !string.IsNullOrEmpty(prefabName) ? prefabName : _buttonButtonPrefabName;

        if (string.IsNullOrEmpty(prefab))
            return null;

        var button = new TabButton(prefab, null, spriteIcon);
        button.Selected = false;
        AddChild(button);
        button.Clicked += ClickedHandler;

        return button;
    }

    private void ClickedHandler(TabButton tab)
    {
        // Clicking the tab that is already selected raises nothing. Clicking another tab only
        // reports its index and leaves SelectedTab unchanged.
        if (_selectedTab == _childs.IndexOf(tab))
            return;

        if (TabClicked != null)
            TabClicked(_childs.IndexOf(tab));
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        for (int i = 0, iMax = _childs.Count; i < iMax; i++)
        {
            var button = _childs[i] as TabButton;

            if (button == null)
                continue;

            button.Selected = i == SelectedTab;
        }
    }
}
