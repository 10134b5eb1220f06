/*
 * Keeps a row of tab buttons (a Tabs child) and a list of page controls in matching index order,
 * showing only the selected page. Tabs can only be added after CreateControls has built the button
 * row. A page becomes a child lazily, on its first selection, and every selection change raises
 * Changed. Reset selects the first tab when none is selected.
 */
using System.Collections.Generic;
using Data;
using UnityEngine;

public class TabControl : DynamicControl
{
    public event EmptyHandler Changed;

    /// <summary>
    /// Null until CreateControls runs; members that use it directly, such as TabsCount, InsertTab
    /// and RemoveTab, need it to exist first.
    /// </summary>
    protected Tabs _tabsControl;

    private readonly string _buttonPrefabName = "TabButton";
    private readonly string _tabsPrefabName = "EmptyControl";
    protected bool _isHorizontal = true;

    /// <summary>
    /// Pages in the same order as the buttons in _tabsControl, so index i here belongs to button i.
    /// </summary>
    protected readonly List<DynamicControl> _tabs = new List<DynamicControl>();

    public TabControl(string buttonPrefabName = null, string tabsPrefabName = null, string prefabName = null)
        : base(prefabName)
    {
        if (!string.IsNullOrEmpty(buttonPrefabName))
        {
            _buttonPrefabName = buttonPrefabName;
        }

        if (!string.IsNullOrEmpty(tabsPrefabName))
        {
            _tabsPrefabName = tabsPrefabName;
        }
    }

    public bool IsHorizontal
    {
        get
        {
            return _isHorizontal;
        }

        // The value is stored even before creation; CreateControls then copies it to the button
        // row.
        set
        {
            if (_isHorizontal == value)
            {
                return;
            }

            _isHorizontal = value;

            if (_tabsControl != null)
            {
                _tabsControl.IsHorizontal = value;
            }
        }
    }
    
    public override Point PreferableSize
    {
        get
        {            
            return new Point();
        }
    }

    public int SelectedIndex
    {
        get
        {
            // Returns -1 before the button row exists, and Reset treats any negative value as no
            // selection.
            return _tabsControl != null ? _tabsControl.SelectedTab : -1;
        }

        protected set
        {
            if (_tabsControl == null)
            {
                return;
            }

            _tabsControl.SelectedTab = value;
        }
    }

    public int TabsCount
    {
        get
        {
            return _tabsControl.ChildCount;
        }
    }

    public virtual void SetSelectedIndex(int index, bool fast = false)
    {
        // Bounds are checked against the page list, not against the button count.
        if (index < 0 || index >= _tabs.Count)
        {
            return;
        }

        LockUpdate(true);

        var tab = _tabs[index];

        // A page becomes a child on its first selection, and again on every selection if it is
        // marked AlwaysRecreate.
        if (!tab.IsCreated)
        {
            AddChild(tab);
        }
        else if (tab.AlwaysRecreate)
        {
            AddChild(tab);
        }

        SelectedIndex = index;

        // Visibility follows the index the button row now reports, so only the page at that index
        // stays visible.
        for (var i = 0; i < _tabs.Count; i++)
        {
            _tabs[i].Visible = i == _tabsControl.SelectedTab;
        }

        FireChanged();
        
        LockUpdate(false);
    }

    protected void FireChanged()
    {
        if (Changed != null)
        {
            Changed();
        }
    }

    public virtual TabButton AddTab(DynamicControl tab, string spriteIcon, string tabPrefab = null)
    {
        if (_tabsControl == null)
        {
            Core.LogError("Before adding tab add TabControl to parent");
            return null;
        }

        _tabs.Add(tab);

        var btn = _tabsControl.AddTab(tabPrefab, spriteIcon);

        return btn;
    }

    public void SetTabsVisibility(bool value)
    {
        if (_tabsControl != null)
        {
            _tabsControl.Visible = value;
        }
    }

    public TabButton GetTabButton(int tabId)
    {
        if (_tabsControl == null)
        {
            return null;
        }

        return _tabsControl.GetChild(tabId) as TabButton;
    }

    public DynamicControl GetTab(int tabId)
    {
        if (tabId < 0  || tabId >= _tabs.Count)
        {
            return null;
        }

        return _tabs[tabId];
    }

    /// <summary>
    /// Moves the button and the page the same way, so the indices stay matched: as with
    /// SetChildPosition, a move forward lands before the tab now at newIndex. A newIndex beyond the
    /// end throws.
    /// </summary>
    public void InsertTab(int tabIndex, int newIndex)
    {
        var element = _tabsControl.GetChild(tabIndex);
        if (element == null)
        {
            return;
        }

        _tabsControl.SetChildPosition(element, newIndex);
        
        var c = _tabs[tabIndex];
        
        _tabs.RemoveAt(tabIndex);
        
        // Removing the old entry shifts later pages down by one. For example, moving tab 1 to 3
        // inserts at 2, which is before the page that was at 3.
        if (newIndex > tabIndex)
        {
            newIndex--;
        }

        _tabs.Insert(newIndex, c);
    }

    /// <summary>
    /// Cleans the button at tabId, then drops the page from _tabs and cleans it; the indices of
    /// later tabs shift down by one.
    /// </summary>
    public void RemoveTab(int tabId)
    {
        var btn = _tabsControl.GetChild(tabId);
        btn.Clean();

        var tab = _tabs[tabId];
        _tabs.RemoveAt(tabId);
        tab.Clean();
    }

    public void RemoveTabs()
    {
        // Loops on the button count, not on _tabs.Count, and always removes index 0.
        while (_tabsControl.ChildCount > 0)
        {
            RemoveTab(0);
        }
    }

    public override void Clean()
    {
        foreach (var value in _tabs)
        {
            if (value.IsCreated)
            {
                continue;
            }

            value.Clean();
        }

        _tabs.Clear();

        base.Clean();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _tabsControl = new Tabs(_buttonPrefabName, _tabsPrefabName);
        _tabsControl.TabClicked += TabClickedHandler;
        _tabsControl.IsHorizontal = IsHorizontal;
        AddChild(_tabsControl);
    }

    protected override void Reset()
    {
        base.Reset();

        // A fresh or reset control with no selection shows its first tab.
        if (SelectedIndex < 0)
        {
            SetSelectedIndex(0);
        }
    }

    private void TabClickedHandler(int tab)
    {
        SoundManager.Instance.PlaySoundByName("click_base");

        SetSelectedIndex(tab);
    }
}
