/*
 * Builds a tree of UI controls, each backed by an NGUI prefab instance loaded from a path under
 * "GUI/Dynamics/". Attaching a control to a parent that has an instance (SetParent) instantiates
 * its prefab and records the prefab's own widgets and panels with their depths. It then calls
 * CreateControls once and attaches any children that were added earlier. Update, started from a
 * panel or an attached control, refreshes the children, assigns NGUI depths relative to the owning
 * panel, then runs UpdateInternal. UpdateInternal refreshes anchors and lays out the children
 * vertically, horizontally or by size only. Visibility is pushed down the tree as WeakVisible, and
 * Clean tears the subtree down, destroys instances and releases images requested through the
 * texture helpers at the bottom.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EZData;
using UnityEngine;
using Object = UnityEngine.Object;

public class DynamicControl : Context
{
    /// <summary>
    /// Pairs a prefab UIPanel with the depth it had when instantiated. UpdateDepth always adds its
    /// offsets to that stored depth, so repeated updates do not stack offsets.
    /// </summary>
    private struct UIPParameter
    {
        #region Properties

        public UIPanel Panel;
        public int Depth;

        #endregion
    }

    /// <summary>
    /// Stores a prefab widget with its depth and its mIgnoreRect flag as instantiated.
    /// SetWeakVisible restores that flag when the control becomes visible again.
    /// </summary>
    private struct UIWParameter
    {
        #region Properties

        public UIWidget Widget;
        public int Depth;
        public bool IgnoreBounds;

        #endregion
    }

    /// <summary>
    /// Filled once by FindPanelsAndWidgets when the prefab is instantiated, and cleared by Clean.
    /// </summary>
    private readonly List<UIWParameter> _nativeWidgets = new List<UIWParameter>();
    private readonly List<UIPParameter> _nativePanels = new List<UIPParameter>();
    /// <summary>
    /// Built lazily by UpdateAnchors as the chain of rects from Instance down to ContentTransform,
    /// outermost first. Clean empties it.
    /// </summary>
    private readonly List<UIRect> _anchorHelperList = new List<UIRect>();

    private UIWidget _instanceWidget;
    private UIPanel _instancePanel;
    private UIWidget _contentTransformWidget;
    private UIPanel _contentTransformPanel;
    private UIPanel _parentUIPanel;

    /// <summary>
    /// Raised at the start of Clean and then cleared, so each subscription fires at most once.
    /// </summary>
    public event EmptyHandler Cleaned;

    #region Properties

    /// <summary>
    /// Transform that child instances are attached under and that layout measures. Overrides may
    /// point it at an inner object of the prefab. It is null while there is no instance.
    /// </summary>
    protected virtual Transform ContentTransform
    {
        get
        {
            return Instance ? Instance.transform : null;
        }
    }

    /// <summary>
    /// Cached lazily. Unity's overloaded bool test treats a destroyed component as absent, so the
    /// component is looked up again after the instance is replaced.
    /// </summary>
    public UIWidget UIWidget
    {
        get
        {
            if (!_instanceWidget && Instance)
            {
                _instanceWidget = Instance.GetComponent<UIWidget>();
            }

            return _instanceWidget;
        }
    }

    public UIPanel UIPanel
    {
        get
        {
            if (!_instancePanel && Instance)
            {
                _instancePanel = Instance.GetComponent<UIPanel>();
            }

            return _instancePanel;
        }
    }

    protected UIWidget ContentTransformWidget
    {
        get
        {
            if (!_contentTransformWidget && ContentTransform)
            {
                _contentTransformWidget = ContentTransform.GetComponent<UIWidget>();
            }

            return _contentTransformWidget;
        }
    }

    /// <summary>
    /// Used together with ContentTransformWidget by the layout methods, which take the content area
    /// size from the widget when there is one and from the panel otherwise.
    /// </summary>
    protected UIPanel ContentTransformPanel
    {
        get
        {
            if (!_contentTransformPanel && ContentTransform)
            {
                _contentTransformPanel = ContentTransform.GetComponent<UIPanel>();
            }

            return _contentTransformPanel;
        }
    }

    protected virtual string PrefabPath
    {
        get
        {
            return "Controls";
        }
    }

    protected string PrefabName
    {
        get;
        set;
    }

    /// <summary>
    /// With the default PrefabPath and prefab name this gives "GUI/Dynamics/Controls/EmptyControl".
    /// InitializeResource uses it for both the pool cache lookup and Resources.Load.
    /// </summary>
    protected string ResourcePath
    {
        get
        {
            return string.Format("GUI/Dynamics/{0}/{1}", PrefabPath, PrefabName);
        }
    }

    /// <summary>
    /// Offset added to this control's widget depth to get each child's root widget depth in
    /// UpdateDepth. _depth below is an extra offset applied to all depths this control assigns.
    /// </summary>
    protected int _childrenDepth;
    protected int _depth;
    /// <summary>
    /// Reentrancy flag shared by Update and UpdateInternal. While it is set, nested calls on the
    /// same control return at once.
    /// </summary>
    protected bool _isUpdating;
    protected bool _visible;
    private bool _fullscreen;
    protected LayoutType _layoutType;

    /// <summary>
    /// List order is layout order: the first child is placed at the top in vertical layout and at
    /// the left in horizontal layout.
    /// </summary>
    protected readonly List<DynamicControl> _childs;

    public DynamicControl Parent
    {
        get;
        private set;
    }

    public GameObject Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// Nearest DynamicPanel found by walking Parent links, counting this control itself. It is null
    /// for a detached control with no panel above it.
    /// </summary>
    public DynamicPanel ParentPanel
    {
        get
        {
            var panel = this as DynamicPanel;

            if (panel != null)
                return panel;

            return Parent != null ? Parent.ParentPanel : null;
        }
    }

    public string PanelCaption
    {
        get
        {
            var baseDialog = ParentPanel as CaptionPanel;

            return baseDialog != null ? baseDialog.Caption : null;
        }
        set
        {
            var baseDialog = ParentPanel as CaptionPanel;
            if (baseDialog == null)
            {
                return;
            }

            baseDialog.Caption = value;
        }
    }

    /// <summary>
    /// Also true when there is no owning panel, so detached controls report that they are cleaning.
    /// </summary>
    public bool IsPanelCleaning
    {
        get
        {
            return ParentPanel == null || ParentPanel.IsCleaning;
        }

    }

    public int ChildCount
    {
        get
        {
            return _childs.Count;
        }
    }

    /// <summary>
    /// Panels never report a parent UIPanel. For other controls, GetComponentInParent also checks
    /// the instance itself, so a UIPanel on the control's own root is returned first.
    /// </summary>
    public UIPanel ParentUIPanel
    {
        get
        {
            if (this is DynamicPanel) return null;

            if (!_parentUIPanel && Instance)
            {
                _parentUIPanel = Instance.GetComponentInParent<UIPanel>();
            }

            return _parentUIPanel;
        }
    }

    /// <summary>
    /// Resolved up the parent chain. At a root it is null unless a subclass overrides this
    /// property.
    /// </summary>
    public virtual PanelData Data
    {
        get
        {
            return Parent != null ? Parent.Data : null;
        }
    }

    /// <summary>
    /// Returns default(T) when no data is reachable.
    /// </summary>
    public T GetData<T>(string data)
    {
        return Data == null ? default(T) : Data.Get<T>(data);
    }

    /// <summary>
    /// Effective visibility: own Visible combined with every ancestor's WeakVisible. Layout and
    /// depth code test this, not Visible.
    /// </summary>
    public bool WeakVisible
    {
        get;
        private set;
    }

    public virtual bool Visible
    {
        get
        {
            return _visible;
        }
        // A change recomputes effective visibility for the whole subtree and then asks the parent
        // to update. Hidden children are moved away from the content area by the parent's layout,
        // and shown ones are placed again.
        set
        {
            if (_visible == value)
            {
                return;
            }

            _visible = value;
            SetWeakVisible(_visible && (Parent == null || Parent.WeakVisible));

            VisibleChanged();

            if (Parent != null)
            {
                Parent.Update();
            }
        }
    }

    /// <summary>
    /// When effective visibility is off, every recorded widget is set to ignore its rect. When it
    /// is on, each widget gets back its prefab flag. Each child receives visible &amp;&amp;
    /// child.Visible, so a hidden child stays hidden under a visible parent.
    /// </summary>
    protected virtual void SetWeakVisible(bool visible)
    {
        WeakVisible = visible;

        for (var i = 0; i < _nativeWidgets.Count; i++)
        {
            var item = _nativeWidgets[i];

            item.Widget.mIgnoreRect = !visible || item.IgnoreBounds;
        }

        for (int i = 0, count = _childs.Count; i < count; i++)
        {
            var control = _childs[i];

            control.SetWeakVisible(visible && control.Visible);
        }
    }

    /// <summary>
    /// Set in SetParent after CreateControls has run and cleared by Clean. Update, layout and depth
    /// work all skip controls where it is false.
    /// </summary>
    public bool IsCreated
    {
        get;
        protected set;
    }

    public bool AlwaysRecreate
    {
        get;
        set;
    }

    /// <summary>
    /// Instance names are set to the control's type name at instantiation. A control named "B"
    /// under a parent named "A" therefore gives "A.B".
    /// </summary>
    public string UniqueName
    {
        get
        {
            if (Instance == null)
            {
                return null;
            }

            return Parent != null ? Parent.UniqueName + "." + Instance.name : Instance.name;
        }
    }

    public int ChildsTopPadding
    {
        get;
        set;
    }

    /// <summary>
    /// Fullscreen children skip the sizing pass of horizontal and vertical layouts and get a
    /// 768-wide, screen-tall area instead. UpdateDepth raises them by 200. A change asks the parent
    /// to update.
    /// </summary>
    public bool Fullscreen
    {
        get
        {
            return _fullscreen;
        }
        set
        {
            if (_fullscreen == value)
            {
                return;
            }

            _fullscreen = value;
            FullscreenChanged();

            if (Parent != null)
            {
                Parent.Update();
            }
        }
    }

    public bool IsUpdateLocked
    {
        get
        {
            var parentPanel = ParentPanel;

            return parentPanel != null && parentPanel.IsUpdateLocked;
        }
    }

    public bool IsFlexibleWidth
    {
        get;
        set;
    }

    public bool IsFlexibleHeight
    {
        get;
        set;
    }

    /// <summary>
    /// A zero component means "flexible": the layout fills it from the content area. Both flexible
    /// gives (0,0) without measuring. For an inactive instance that has a widget, the widget's
    /// declared size is used. Otherwise NGUI bounds of all widgets under the instance are measured
    /// and rounded.
    /// </summary>
    public virtual Point PreferableSize
    {
        get
        {
            if (!Instance)
            {
                return new Point();
            }

            if (IsFlexibleWidth && IsFlexibleHeight)
            {
                return new Point();
            }

            //HACK: fast calculate bounds for inactive controls
            if (!Instance.activeInHierarchy && UIWidget)
            {
                return new Point(IsFlexibleWidth ? 0 : UIWidget.width, IsFlexibleHeight ? 0 : UIWidget.height, 0);
            }

            var bounds = NGUIMath.CalculateRelativeWidgetBounds(Instance.transform);

            return new Point(Mathf.RoundToInt(IsFlexibleWidth ? 0 : bounds.size.x), Mathf.RoundToInt(IsFlexibleHeight ? 0 : bounds.size.y), 0);
        }
    }

    /// <summary>
    /// Linear search in the parent's child list. It returns -1 without a parent or when this
    /// control is not in that list.
    /// </summary>
    private int IndexInParent
    {
        get
        {
            if (Parent == null)
            {
                return -1;
            }

            for (var i = 0; i < Parent.ChildCount; i++)
            {
                var child = Parent.GetChild(i);

                if (child != this)
                {
                    continue;
                }

                return i;
            }

            return -1;
        }
    }

    /// <summary>
    /// For the first child the index becomes -1, and GetChild returns null for it. The same holds
    /// when the index lookup fails (-2).
    /// </summary>
    public DynamicControl PrevSibling
    {
        get
        {
            return Parent != null ? Parent.GetChild(IndexInParent - 1) : null;
        }
    }

    /// <summary>
    /// Beyond the last child, GetChild's range check returns null.
    /// </summary>
    public DynamicControl NextSibling
    {
        get
        {
            var index = IndexInParent;

            return index != -1 ? Parent.GetChild(index + 1) : null;
        }
    }

    /// <summary>
    /// Children marked with this are skipped when horizontal and vertical layouts size the
    /// children. PostUpdateLayout then lets them place themselves through CustomUpdateLayout.
    /// </summary>
    public bool ExcludeFromLayout
    {
        get; protected set;
    }

    /// <summary>
    /// When true, InstantiateResource adds an NguiItemDataContext to the instance, bound to this
    /// control as its context.
    /// </summary>
    public bool RequireContextBinding
    {
        get;
        protected set;
    }

    #endregion

    #region Interfaces

    /// <summary>
    /// PanelManager.Instance must already exist, because the constructor may subscribe to its
    /// events. A null or empty prefabName falls back to "EmptyControl".
    /// </summary>
    public DynamicControl(string prefabName = null)
    {
        _depth = 0;
        _childrenDepth = 10;
        _isUpdating = false;
        _visible = true;
        _fullscreen = false;
        _layoutType = LayoutType.Vertical;
        _childs = new List<DynamicControl>();

        WeakVisible = true;
        RequireContextBinding = true;

        PrefabName = !String.IsNullOrEmpty(prefabName) ? prefabName : "EmptyControl";

        // GetMethod on the runtime type returns the most derived override, so DeclaringType
        // differs from DynamicControl only when a subclass overrides FrameUpdate. Only such
        // controls are hooked to the per-frame event; the same check follows for FrameLateUpdate.
        if (GetType().GetMethod("FrameUpdate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.FlattenHierarchy).DeclaringType != typeof(DynamicControl))
        {
            PanelManager.Instance.FrameUpdate += FrameUpdate;
        }

        if (GetType().GetMethod("FrameLateUpdate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.FlattenHierarchy).DeclaringType != typeof(DynamicControl))
        {
            PanelManager.Instance.FrameLateUpdate += FrameLateUpdate;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// IsCreated is cleared before the children are cleaned, so the parent.Update each child
    /// triggers on this control returns at once. Each child's Clean removes it from this list
    /// through RemoveChild, which is what ends the loop on index 0. The frame events are
    /// unsubscribed even if they were never added, which is a no-op for delegates.
    /// </summary>
    public virtual void Clean()
    {
        if (Cleaned != null)
        {
            Cleaned();
        }

        Cleaned = null;

        IsCreated = false;

        PanelManager.Instance.FrameUpdate -= FrameUpdate;
        PanelManager.Instance.FrameLateUpdate -= FrameLateUpdate;

        while (_childs.Count > 0)
        {
            _childs[0].Clean();
        }

        _anchorHelperList.Clear();

        var parent = Parent;

        // Detaching moves the instance under the pool root, then the former parent lays out its
        // remaining children.
        if (parent != null)
        {
            parent.RemoveChild(this);
            parent.Update();
        }

        // Widgets are set to ignore their rect before the instance is destroyed.
        for (var i = 0; i < _nativeWidgets.Count; i++)
        {
            _nativeWidgets[i].Widget.mIgnoreRect = true;
        }

        _nativeWidgets.Clear();
        _nativePanels.Clear();

        if (Instance)
        {
            Object.Destroy(Instance);
        }
        
        Instance = null;

        CleanTextures();
    }

    /// <summary>
    /// Negative width or height keeps the current value. The position is converted by
    /// Helper.GetWidgetPosition for the widget's own settings. With update true, this control then
    /// lays out its own children at the new size, which is how layout recurses down the tree.
    /// </summary>
    public virtual void SetPositionAndRect(int x, int y, int w, int h, bool update = true)
    {
        var widget = UIWidget;

        if (!widget)
        {
            return;
        }

        if (w >= 0)
        {
            widget.width = w;
        }

        if (h >= 0)
        {
            widget.height = h;
        }

        widget.transform.localPosition = Helper.GetWidgetPosition(x, y, widget);

        RectChanged();

        if (update)
        {
            UpdateInternal();
        }
    }

    /// <summary>
    /// Negative values keep the current size, as in SetPositionAndRect. The control lays out its
    /// own children again only while Visible.
    /// </summary>
    public void SetRect(int w, int h)
    {
        var widget = UIWidget;

        if (!widget)
        {
            return;
        }

        if (w < 0)
        {
            w = widget.width;
        }

        if (h < 0)
        {
            h = widget.height;
        }

        widget.width = w;
        widget.height = h;

        RectChanged();

        if (Visible)
        {
            UpdateInternal();
        }
    }

    public T AddChild<T>() where T : DynamicControl, new()
    {
        var control = new T();
        AddChild(control, -1);
        return control;
    }

    /// <summary>
    /// IndexOf gives -1 when beforeControl is null or not a child, and -1 appends at the end.
    /// </summary>
    public DynamicControl AddChild(DynamicControl control, DynamicControl beforeControl)
    {
        AddChild(control, _childs.IndexOf(beforeControl));
        return control;
    }

    /// <summary>
    /// The control is first taken from any previous parent. SetParent then instantiates and creates
    /// it if this control already has an instance. Nothing here starts a layout, so callers run
    /// Update when the new child should be placed.
    /// </summary>
    public virtual DynamicControl AddChild(DynamicControl control, int beforePosition = -1)
    {
        if (control.Parent != null)
        {
            control.Parent.RemoveChild(control);
        }

        if (beforePosition < 0)
        {
            _childs.Add(control);
        }
        else
        {
            _childs.Insert(beforePosition, control);
        }
        control.SetParent(this);
        return control;
    }

    /// <summary>
    /// An out-of-range index makes GetChild return null, so nothing is removed.
    /// </summary>
    public void RemoveChild(int index)
    {
        RemoveChild(GetChild(index));
    }

    /// <summary>
    /// SetParent(null) moves the child's instance under the pool root and keeps it alive. Clean is
    /// what destroys it.
    /// </summary>
    public virtual void RemoveChild(DynamicControl control)
    {
        if (control == null)
        {
            return;
        }

        _childs.Remove(control);
        control.SetParent(null);
    }

    public DynamicControl GetChild(int index)
    {
        if (index < 0 || index >= _childs.Count)
        {
            return null;
        }

        return _childs[index];
    }

    public int GetChildsCount<T>() where T : DynamicControl
    {
        return GetChilds<T>().Count;
    }

    /// <summary>
    /// Returns a new list of direct children of type T, in child order, each call. Deeper
    /// descendants are not searched.
    /// </summary>
    public List<T> GetChilds<T>() where T : DynamicControl
    {
        var result = new List<T>();

        for (var i = 0; i < _childs.Count; i++)
        {
            var control = _childs[i];

            var t = (control as T);
            if (t == null)
            {
                continue;
            }

            result.Add(t);
        }

        return result;
    }

    /// <summary>
    /// Each child is removed before it is cleaned, so its Clean finds no parent and this control is
    /// not laid out again once per child.
    /// </summary>
    public void CleanChilds()
    {
        while (_childs.Count > 0)
        {
            var control = _childs[0];
            RemoveChild(control);
            control.Clean();
        }
    }

    public virtual void SortChilds(Comparison<DynamicControl> comparison)
    {
        _childs.Sort(comparison);
        Update();
    }

    /// <summary>
    /// The index counts positions before the child is taken out. Example: [A,B,C,D], moving A to 3
    /// turns it into 2, and removing A and inserting gives [B,C,A,D], so A lands before D. A
    /// control not yet in the list is inserted without its Parent being set.
    /// </summary>
    public virtual void SetChildPosition(DynamicControl child, int index)
    {
        var currentIndex = _childs.IndexOf(child);
        if (currentIndex == -1)
        {
            _childs.Insert(index, child);
        }
        else
        {
            if (index == currentIndex) return;

            if (index > currentIndex) index--;

            _childs.Remove(child);
            _childs.Insert(index, child);
        }

        Update();
    }

    /// <summary>
    /// Returns the first direct child of type T, or null. It does not recurse.
    /// </summary>
    public T FindChild<T>() where T : DynamicControl
    {
        for (var i = 0; i < _childs.Count; i++)
        {
            var result = _childs[i] as T;

            if (result != null)
            {
                return result;
            }
        }

        return null;
    }

    /// <summary>
    /// Forwarded to the owning panel. Without a panel it does nothing.
    /// </summary>
    public virtual void LockUpdate(bool lockUpdate = true)
    {
        var parentPanel = ParentPanel;

        if (parentPanel != null)
        {
            parentPanel.LockUpdate(lockUpdate);
        }
    }

    /// <summary>
    /// Releases images and turns effective visibility back on. This restores every widget's prefab
    /// ignore-rect flag while the control sits in the pool.
    /// </summary>
    public virtual void Pooled()
    {
        CleanTextures();
        SetWeakVisible(true);
    }

    public virtual void Unpooled()
    {
    }

    /// <summary>
    /// The pool manager's resource cache is tried before Resources.Load. If both give nothing, an
    /// error is logged and Instance stays null, and SetParent then stops before attaching.
    /// </summary>
    public void InitializeResource()
    {
        if (Instance)
        {
            return;
        }

        var resource = PoolManager.Instance.GetResource<GameObject>(ResourcePath);

        if (!resource)
        {
            resource = Resources.Load<GameObject>(ResourcePath);
        }

        if (resource == null)
        {
            Core.LogError("Failed to load resource: {0}", ResourcePath);
            return;
        }

        InstantiateResource(resource);
    }

    /// <summary>
    /// The instance is named after the control's type, which is what UniqueName builds on.
    /// </summary>
    private void InstantiateResource(GameObject resource)
    {
        Instance = Object.Instantiate(resource);

        if (Instance == null)
        {
            return;
        }

        Instance.name = GetType().ToString();

        FindPanelsAndWidgets();

        if (!RequireContextBinding)
        {
            return;
        }

        var dc = Instance.AddComponent<NguiItemDataContext>();
        dc.SetContext(this);
    }

    /// <summary>
    /// Inactive objects are included. The root object itself is included, so the control's own
    /// UIWidget is in the list, which UpdateDepth skips.
    /// </summary>
    private void FindPanelsAndWidgets()
    {
        var widgets = Instance.GetComponentsInChildren<UIWidget>(true);
        foreach (var w in widgets)
        {
            _nativeWidgets.Add(new UIWParameter
            {
                Widget = w,
                Depth = w.depth,
                IgnoreBounds = w.mIgnoreRect
            });
        }

        var panels = Instance.GetComponentsInChildren<UIPanel>(true);
        foreach (var p in panels)
        {
            _nativePanels.Add(new UIPParameter
            {
                Panel = p,
                Depth = p.depth
            });
        }
    }

    protected virtual void CreateControls()
    {
    }

    /// <summary>
    /// Recurses into all children. SetParent calls it when an already created control is attached
    /// again under a created panel.
    /// </summary>
    protected virtual void Reset()
    {
        foreach (var control in _childs)
        {
            control.Reset();
        }
    }

    /// <summary>
    /// Runs only for a created, active, attached control that is visible, or for a panel. It also
    /// needs the owning panel to allow updates and not be locked.
    /// </summary>
    public void Update()
    {
        var isPanel = this is DynamicPanel;

        if (!isPanel && Parent == null)
        {
            return;
        }

        if (!IsCreated || !Instance)
        {
            return;
        }

        if (!Instance.activeInHierarchy)
        {
            return;
        }

        if (!Visible && !isPanel)
        {
            return;
        }

        if (_isUpdating)
        {
            return;
        }

        if (!ParentPanel.AllowUpdate || ParentPanel.IsUpdateLocked)
        {
            return;
        }

        if (Core.Params.IsDebugVerbose && Application.isEditor && this is DynamicPanel)
        {
            Core.LogWarning("Update panel");
        }

        // UpdateControls and UpdateDepth recurse through the whole subtree under the reentrancy
        // flag. The flag must be cleared before UpdateInternal, which returns at once while it is
        // set.
        _isUpdating = true;

        UpdateControls();
        UpdateDepth();

        _isUpdating = false;

        UpdateInternal();
    }

    /// <summary>
    /// Anchors, then child layout, then the excluded children's own placement. Layout calls
    /// SetPositionAndRect on children, which runs their UpdateInternal, so the subtree is laid out
    /// from the top down.
    /// </summary>
    private void UpdateInternal()
    {
        if (!(this is DynamicPanel) && Parent == null)
        {
            return;
        }

        if (!IsCreated || !Instance)
        {
            return;
        }

        if (_isUpdating)
        {
            return;
        }

        _isUpdating = true;

        UpdateAnchors();

        UpdateLayout();

        PostUpdateLayout();

        _isUpdating = false;
    }

    /// <summary>
    /// Example: ContentTransform C lies under B under Instance A. The walk collects rects on C, B,
    /// A and then reverses the list to A, B, C, so outer rects update before the inner ones
    /// anchored to them. The walk also stops at the scene root if ContentTransform is not under
    /// Instance.
    /// </summary>
    protected void UpdateAnchors()
    {
        if (_anchorHelperList.Count == 0)
        {
            var content = ContentTransform;

            if (content == null)
            {
                return;
            }

            while (true)
            {
                var widget = content.GetComponent<UIWidget>();
                
                if (widget)
                {
                    _anchorHelperList.Add(widget);
                }

                var panel = content.GetComponent<UIPanel>();
                if (panel)
                {
                    _anchorHelperList.Add(panel);
                }

                if (content == Instance.transform)
                {
                    break;
                }

                content = content.parent;

                if (!content)
                {
                    break;
                }
            }

            _anchorHelperList.Reverse();
        }

        for (var i = 0; i < _anchorHelperList.Count; i++)
        {
            var rect = _anchorHelperList[i];
            rect.ResetAnchors();
            rect.UpdateAnchors();
        }

        // Recorded widgets and panels whose anchors are not cached get their anchors reset.
        for (var i = 0; i < _nativeWidgets.Count; i++)
        {
            var item = _nativeWidgets[i];
            
            if (item.Widget.mAnchorsCached) continue;

            item.Widget.ResetAnchors();
        }

        for (var i = 0; i < _nativePanels.Count; i++)
        {
            var item = _nativePanels[i];

            if (item.Panel.mAnchorsCached) continue;

            item.Panel.ResetAnchors();
        }
    }

    /// <summary>
    /// The base only recurses into children. Overrides can refresh their own content before depths
    /// and layout are applied.
    /// </summary>
    protected virtual void UpdateControls()
    {
        for (int i = 0, count = _childs.Count; i < count; i++)
        {
            var information = _childs[i];

            information.UpdateControls();
        }
    }

    /// <summary>
    /// Works out a base panel depth, applies it to this prefab's panels, sets widget depths
    /// relative to the control's own widget, then gives each child a root depth and recurses.
    /// Grandchildren therefore build on the values their parent just received.
    /// </summary>
    private void UpdateDepth()
    {
        if (!IsCreated || !Instance)
        {
            return;
        }

        var parentPanel = ParentUIPanel;
        var panelDepth = 10;
        var panel = this as DynamicPanel;

        // A panel's base is OrderIndex * 10; for example, order 3 with a prefab panel depth of 2
        // gives 32. Connection error, maintenance, update and tutorial dialogs all get 2000
        // instead. A plain control uses the enclosing UIPanel's depth + 1, and 10 if there is
        // none.
        if (panel != null)
        {
            //HACK: show error dialogs only on last layers
            var isErrorDialog = panel is ConnectionErrorDialog;
            isErrorDialog = isErrorDialog || panel is MaintenanceDialog;
            isErrorDialog = isErrorDialog || panel is UpdateDialog;

            panelDepth = (isErrorDialog ? 2000 : panel.OrderIndex * 10);

            var td = panel as TutorialDialog;
            panelDepth = (td != null ? 2000 : panelDepth);
        }
        else if (parentPanel)
        {
            panelDepth = parentPanel.depth + 1;
        }

        for (var i = 0; i < _nativePanels.Count; i++)
        {
            var item = _nativePanels[i];

            item.Panel.depth = panelDepth + item.Depth + _depth;
        }

        var widgetDepth = 0;

        // The control's own widget keeps the depth its parent assigned. All other widgets of the
        // prefab are stacked on it by their prefab depths.
        if (this.UIWidget != null)
        {
            widgetDepth = this.UIWidget.depth;
        }

        for (var i = 0; i < _nativeWidgets.Count; i++)
        {
            var item = _nativeWidgets[i];

            if (item.Widget == this.UIWidget)
            {
                continue;
            }

            item.Widget.depth = widgetDepth + item.Depth + _depth;
        }

        // Example: own widget depth 5 with the default _childrenDepth of 10 gives each child's
        // root widget depth 15, or 215 when that child is fullscreen. A child without a widget but
        // with its own UIPanel gets the panel base depth.
        for (int i = 0, count = _childs.Count; i < count; i++)
        {
            var child = _childs[i];

            if (child.UIWidget)
            {
                child.UIWidget.depth = widgetDepth + _childrenDepth + _depth;
                if (child.Fullscreen)
                {
                    child.UIWidget.depth += 200;
                }
            }
            else if (child.UIPanel)
            {
                child.UIPanel.depth = panelDepth + _depth;
            }

            child.UpdateDepth();
        }
    }

    /// <summary>
    /// With no parent, or a parent that has no content transform yet, the instance is parked under
    /// the pool root and children are left alone. On the first real attach the prefab is
    /// instantiated and CreateControls runs once. Children are then attached again recursively,
    /// which instantiates any that were added before this control had an instance.
    /// </summary>
    private void SetParent(DynamicControl parent)
    {
        Parent = parent;

        var parentTransform = Parent != null ? Parent.ContentTransform : null;

        if (!parentTransform)
        {
            if (Instance)
            {
                Instance.transform.parent = PoolManager.Instance.Root;
            }
            return;
        }

        var create = (Parent != null && !IsCreated);

        if (create)
        {
            InitializeResource();
        }

        if (!Instance)
        {
            return;
        }

        Helper.AttachToParent(Instance.transform, parentTransform);
        Instance.SetActive(true);

        if (Parent != null && !IsCreated)
        {
            CreateControls();
            IsCreated = true;
        }
        else
        {
            var pp = ParentPanel;

            if (pp != null && pp.IsCreated)
            {
                Reset();
            }
        }

        for (int i = 0, count = _childs.Count; i < count; i++)
        {
            _childs[i].SetParent(this);
        }
    }

    /// <summary>
    /// No children, no instance or no content transform means nothing to place. Any layout type
    /// other than None and Horizontal is laid out vertically.
    /// </summary>
    private void UpdateLayout()
    {
        if (!IsCreated || !Instance)
        {
            return;
        }

        if (_childs.Count == 0)
        {
            return;
        }

        if (!ContentTransform)
        {
            return;
        }

        switch (_layoutType)
        {
            case LayoutType.None:
                UpdateNoneLayout();
                break;
            case LayoutType.Horizontal:
                UpdateHorizontalLayout();
                break;
            default:
                UpdateVerticalLayout();
                break;
        }
    }

    /// <summary>
    /// Only created, visible, non-fullscreen children marked ExcludeFromLayout get
    /// CustomUpdateLayout, after the main layout has run.
    /// </summary>
    protected virtual void PostUpdateLayout()
    {
        for (int i = 0, count = _childs.Count; i < count; i++)
        {
            var child = _childs[i];

            if (!child.IsCreated || !child.Visible || child.Fullscreen || !child.WeakVisible)
            {
                continue;
            }

            if (!child.ExcludeFromLayout)
            {
                continue;
            }

            child.CustomUpdateLayout();
        }
    }

    protected virtual void CustomUpdateLayout()
    {
    }

    /// <summary>
    /// Sizes each shown child and leaves its position alone. A zero preferred dimension is filled
    /// with the content area size. The size is read and applied twice, so the second pass uses
    /// whatever PreferableSize reports after the first resize and the child's own layout.
    /// </summary>
    private void UpdateNoneLayout()
    {
        var contentTransformWidget = ContentTransformWidget;
        var contentTransformPanel = ContentTransformPanel;

        if (!contentTransformWidget && !contentTransformPanel)
        {
            return;
        }

        var areaWidth = contentTransformWidget ? contentTransformWidget.width : (int)contentTransformPanel.width;
        var areaHeight = contentTransformWidget ? contentTransformWidget.height : (int)contentTransformPanel.height;

        for (int i = 0, count = _childs.Count; i < count; i++)
        {
            var prefabInformation = _childs[i];

            if (!prefabInformation.IsCreated || !prefabInformation.Visible || prefabInformation.Fullscreen || !prefabInformation.WeakVisible)
            {
                continue;
            }

            for (var repeat = 0; repeat < 2; repeat++)
            {
                var preferableSize = prefabInformation.PreferableSize;

                if (preferableSize.X == 0)
                {
                    preferableSize.X = areaWidth;
                }

                if (preferableSize.Y == 0)
                {
                    preferableSize.Y = areaHeight;
                }

                prefabInformation.SetRect(preferableSize.X, preferableSize.Y);
            }
        }
    }

    /// <summary>
    /// First pass: children with a preferred width are sized, with height taken from preference or
    /// the full area, and then measured again. Their widths are summed and the zero-width ones are
    /// counted as flexible. Second pass places children left to right. Only flexible-width children
    /// have their own layout run here, since the others already did in the first pass.
    /// </summary>
    protected virtual void UpdateHorizontalLayout()
    {
        var contentTransformWidget = ContentTransformWidget;
        var contentTransformPanel = ContentTransformPanel;

        if (!contentTransformWidget && !contentTransformPanel)
        {
            return;
        }

        var areaWidth = contentTransformWidget ? contentTransformWidget.width : (int)contentTransformPanel.width;
        var areaHeight = contentTransformWidget ? contentTransformWidget.height : (int)contentTransformPanel.height;

        var flexibleControlsCount = 0;
        var flexibleControlsFixWidth = 0;

        for (int i = 0, count = _childs.Count; i < count; i++)
        {
            var prefabInformation = _childs[i];

            if (!prefabInformation.IsCreated || !prefabInformation.Visible || prefabInformation.Fullscreen || !prefabInformation.WeakVisible)
            {
                continue;
            }

            if (prefabInformation.ExcludeFromLayout)
            {
                continue;
            }

            var preferableSize = prefabInformation.PreferableSize;

            if (preferableSize.X > 0)
            {
                var h = preferableSize.Y > 0 ? preferableSize.Y : areaHeight;
                prefabInformation.SetPositionAndRect(0, 0, preferableSize.X, h);
                preferableSize = prefabInformation.PreferableSize;
                flexibleControlsFixWidth += preferableSize.X;
            }
            else
            {
                flexibleControlsCount++;
            }
        }

        // Example: area 300, widths 100 and 50, two flexible children give 150 left, 75 each,
        // total 300. If the sized children exceed the area the share is zero or negative, and a
        // negative width makes SetPositionAndRect keep the current width.
        var flexibleControlSpaceWidth = areaWidth - flexibleControlsFixWidth;
        if (flexibleControlSpaceWidth <= 0 && flexibleControlsCount > 0)
        {
            Core.LogVerbose("Control have layout problem: {0}", this);
        }
        var flexibleControlWidth = flexibleControlsCount > 0 ? flexibleControlSpaceWidth / flexibleControlsCount : 0;

        var totalWidth = flexibleControlsFixWidth + flexibleControlsCount * flexibleControlWidth;

        var x = 0;

        // A left-anchored content widget starts at x 0, a right-anchored one at -total, and any
        // other at -total/2 so the row is centered.
        if (contentTransformWidget)
        {
            if (Helper.IsLeftAnchor(contentTransformWidget))
            {
                x = 0;
            }
            else if (Helper.IsRightAnchor(contentTransformWidget))
            {
                x = -totalWidth;
            }
            else
            {
                x = -totalWidth / 2;
            }
        }

        for (int i = 0, count = _childs.Count; i < count; i++)
        {
            var prefabInformation = _childs[i];

            var preferableSize = prefabInformation.PreferableSize;

            var w = preferableSize.X > 0 ? preferableSize.X : flexibleControlWidth;
            var h = preferableSize.Y > 0 ? preferableSize.Y : areaHeight;

            // Hidden or uncreated children are moved to x 10000 and keep their size.
            if (!prefabInformation.IsCreated || !prefabInformation.Visible || !prefabInformation.WeakVisible)
            {
                prefabInformation.SetPositionAndRect(10000, 0, -1, -1);
            }
            else if (prefabInformation.Fullscreen && contentTransformWidget)
            {
                // A fullscreen child gets a 768-wide area whose left edge is 384 units left of the
                // panels root origin, converted into the content widget's local space. Its height
                // is the screen height divided by the panel manager's scale.
                var p = PanelManager.Instance.PanelsRoot.TransformPoint(-384, 0, 0);
                p = contentTransformWidget.transform.InverseTransformPoint(p);

                prefabInformation.SetPositionAndRect((int)p.x, (int)p.y, 768, (int)(Screen.height / PanelManager.Instance.Scale));
            }
            else
            {
                // The vertical offset depends on the content widget's anchor: h for
                // bottom-anchored, h/2 for centered, 0 for top-anchored.
                var y = 0;

                if (contentTransformWidget)
                {
                    if (Helper.IsBottomAnchor(contentTransformWidget))
                    {
                        y += h;
                    }
                    else if (!Helper.IsTopAnchor(contentTransformWidget))
                    {
                        y += h / 2;
                    }
                }

                prefabInformation.SetPositionAndRect(x, y, w, h, preferableSize.X == 0);
                x += w;
            }
        }
    }

    /// <summary>
    /// Same two passes as the horizontal layout along the vertical axis, with ChildsTopPadding
    /// removed from the space shared by flexible-height children. Children are placed from top to
    /// bottom, each y lowered by the previous child's height.
    /// </summary>
    private void UpdateVerticalLayout()
    {
        var contentTransformWidget = ContentTransformWidget;
        var contentTransformPanel = ContentTransformPanel;

        if (!contentTransformWidget && !contentTransformPanel)
        {
            return;
        }

        var areaWidth = contentTransformWidget ? contentTransformWidget.width : (int)contentTransformPanel.width;
        var areaHeight = contentTransformWidget ? contentTransformWidget.height : (int)contentTransformPanel.height;

        var flexibleControlsCount = 0;
        var flexibleControlsFixHeight = 0;

        for (int i = 0, count = _childs.Count; i < count; i++)
        {
            var prefabInformation = _childs[i];

            if (!prefabInformation.IsCreated || !prefabInformation.Visible || prefabInformation.Fullscreen || !prefabInformation.WeakVisible)
            {
                continue;
            }

            if (prefabInformation.ExcludeFromLayout)
            {
                continue;
            }

            var preferableSize = prefabInformation.PreferableSize;

            if (preferableSize.Y > 0)
            {
                var w = preferableSize.X > 0 ? preferableSize.X : areaWidth;
                prefabInformation.SetPositionAndRect(0, 0, w, preferableSize.Y);
                preferableSize = prefabInformation.PreferableSize;
                flexibleControlsFixHeight += preferableSize.Y;
            }
            else
            {
                flexibleControlsCount++;
            }
        }

        // Example: area height 400, padding 20, one child of 100 and one flexible child give 280
        // for the flexible one and a total of 380. Top-anchored content starts y at 0 and then -20
        // after padding.
        var flexibleControlSpaceHeight = areaHeight - flexibleControlsFixHeight - ChildsTopPadding;
        if (flexibleControlSpaceHeight <= 0 && flexibleControlsCount > 0)
        {
            Core.LogVerbose("Control have layout problem: {0}", this);
        }
        var flexibleControlHeight = flexibleControlsCount > 0 ? flexibleControlSpaceHeight / flexibleControlsCount : 0;

        var totalHeight = flexibleControlsFixHeight + flexibleControlsCount * flexibleControlHeight;

        var y = 0;

        // Bottom-anchored content starts at +total and centered content at +total/2, so the column
        // ends at the bottom or is centered.
        if (contentTransformWidget)
        {
            if (Helper.IsTopAnchor(contentTransformWidget))
            {
                y = 0;
            }
            else if (Helper.IsBottomAnchor(contentTransformWidget))
            {
                y = totalHeight;
            }
            else
            {
                y = totalHeight / 2;
            }
        }

        y -= ChildsTopPadding;

        for (int i = 0, count = _childs.Count; i < count; i++)
        {
            var prefabInformation = _childs[i];

            var preferableSize = prefabInformation.PreferableSize;

            var w = preferableSize.X > 0 ? preferableSize.X : areaWidth;
            var h = preferableSize.Y > 0 ? preferableSize.Y : flexibleControlHeight;

            // Hidden children are moved to x 10000. A hidden flexible-height child is given the
            // whole flexible space as its height; any other keeps its height.
            if (!prefabInformation.IsCreated || !prefabInformation.Visible || !prefabInformation.WeakVisible)
            {
                h = prefabInformation.IsFlexibleHeight ? flexibleControlSpaceHeight : -1;
                prefabInformation.SetPositionAndRect(10000, 0, -1, h);
            }
            else if (prefabInformation.Fullscreen && contentTransformWidget)
            {
                var p = PanelManager.Instance.PanelsRoot.TransformPoint(-384, 0, 0);
                p = contentTransformWidget.transform.InverseTransformPoint(p);

                prefabInformation.SetPositionAndRect((int)p.x, (int)p.y, 768, (int)(Screen.height / PanelManager.Instance.Scale));
            }
            else if (prefabInformation.ExcludeFromLayout)
            {
                // Positioned by PostUpdateLayout.
            }
            else
            {
                // The x offset centers the child (-w/2) unless the content widget is left-anchored
                // (0) or right-anchored (-w). Without a content widget the child is centered.
                var x = 0;

                if (contentTransformWidget)
                {
                    if (Helper.IsRightAnchor(contentTransformWidget))
                    {
                        x -= w;
                    }
                    else if (!Helper.IsLeftAnchor(contentTransformWidget))
                    {
                        x -= w / 2;
                    }
                }
                else
                {
                    x -= w / 2;
                }

                prefabInformation.SetPositionAndRect(x, y, w, h, preferableSize.Y == 0);
                y -= h;
            }
        }
    }

    /// <summary>
    /// Called each frame only when a subclass overrides it, as checked in the constructor. Clean
    /// removes the subscription. The same applies to FrameLateUpdate.
    /// </summary>
    protected virtual void FrameUpdate()
    {
    }

    protected virtual void FrameLateUpdate()
    {
    }

    protected virtual void FullscreenChanged()
    {
    }

    protected virtual void VisibleChanged()
    {
    }

    /// <summary>
    /// Nearest ancestor of type T, not counting this control. It returns null if the root is
    /// reached first.
    /// </summary>
    protected T FindParent<T>() where T : DynamicControl
    {
        DynamicControl current = this;

        while (true)
        {
            var parent = current.Parent;

            if (parent == null)
            {
                return null;
            }

            var result = parent as T;

            if (result != null)
            {
                return result;
            }

            current = parent;
        }
    }

    protected virtual void RectChanged()
    {
    }

    /// <summary>
    /// Walks the children from last to first and hands each one of type T to the pool manager.
    /// Other children are left in place.
    /// </summary>
    public void AddChildsToPool<T>() where T : DynamicControl
    {
        for (int i = ChildCount - 1; i >= 0; i--)
        {
            var child = GetChild(i) as T;
            if (child != null) PoolManager.Instance.AddControl(child);
        }
    }

    #endregion
    #region Textures

    /// <summary>
    /// Path last requested for each property through SetImage. It is used to discard late callbacks
    /// and to unload the previous asset when the path changes.
    /// </summary>
    private Dictionary<Property, string> _resourceProperties;
    /// <summary>
    /// Running resource-load coroutine for each property, so a newer request or CleanTextures can
    /// stop it.
    /// </summary>
    private Dictionary<Property<Texture2D>, IEnumerator> _imageFromResources;

    /// <summary>
    /// Any pending load for the same property is stopped first. Unless customPath is set,
    /// "GUI/Textures/" is prefixed, so "icons/a" loads "GUI/Textures/icons/a". With now set the
    /// texture loads synchronously; otherwise a coroutine on the PanelManager loads it.
    /// </summary>
    protected void SetImageFromResource(Property<Texture2D> property, string path, bool now = false, bool customPath = false)
    {
        if (_imageFromResources != null && _imageFromResources.ContainsKey(property))
        {
            PanelManager.Instance.StopCoroutine(_imageFromResources[property]);
            _imageFromResources.Remove(property);
        }

        if (now)
        {
            if (!customPath)
            {
                path = "GUI/Textures/" + path;
            }

            property.SetValue(Resources.Load<Texture2D>(path));
        }
        else
        {
            if (_imageFromResources == null)
            {
                _imageFromResources = new Dictionary<Property<Texture2D>, IEnumerator>();
            }

            var asyncLoading = SetImageFromResourceCoroutine(property, path, customPath);

            _imageFromResources[property] = asyncLoading;
            PanelManager.Instance.StartCoroutine(asyncLoading);
        }
    }

    /// <summary>
    /// Waits one frame before loading, so a later call for the same property in that frame stops it
    /// before any load starts. When done, it sets the value and drops its own entry.
    /// </summary>
    private IEnumerator SetImageFromResourceCoroutine(Property<Texture2D> property, string path, bool customPath)
    {
        yield return null;

        if (!customPath)
        {
            path = "GUI/Textures/" + path;
        }

        var request = Resources.LoadAsync<Texture2D>(path);

        yield return request;

        property.SetValue(request.asset as Texture2D);

        if (_imageFromResources != null)
        {
            _imageFromResources.Remove(property);

        }
    }

    /// <summary>
    /// Requesting the same non-empty path again does nothing. A different previous path is unloaded
    /// first. An empty path only clears the value. Bundle loads finish through SetImageCallback,
    /// which checks that the path is still the current one.
    /// </summary>
    protected void SetImage(Property property, string path)
    {
        if (_resourceProperties != null && _resourceProperties.ContainsKey(property))
        {
            var oldPath = _resourceProperties[property];

            if (!string.IsNullOrEmpty(oldPath))
            {
                if (oldPath == path)
                {
                    return;
                }

                UnloadResourceForProperty(property, oldPath);
            }

            _resourceProperties.Remove(property);
        }

        if (string.IsNullOrEmpty(path))
        {
            SetImageCallback(property, path, null);
            return;
        }

        if (_resourceProperties == null)
        {
            _resourceProperties = new Dictionary<Property, string>();
        }

        _resourceProperties[property] = path;

        if (property is Property<Texture2D>)
        {
            Bundles.Textures.Load(new LoadWaiter<Texture2D>
            {
                sender = this,
                Callback = texture =>
                {
                    SetImageCallback(property, path, texture);
                }
            }, path);
        }
        else if (property is Property<Sprite>)
        {
            Bundles.Sprites.Load(new LoadWaiter<Sprite>
            {
                sender = this,
                Callback = texture =>
                {
                    SetImageCallback(property, path, texture);
                }
            }, path);
        }
    }

    /// <summary>
    /// A load result for a non-empty path is accepted only if that path is still recorded for the
    /// property. Otherwise the asset is unloaded and discarded, so a late callback cannot overwrite
    /// a newer image. A result of the wrong type is logged and the value is set to null.
    /// </summary>
    protected void SetImageCallback(Property property, string path, Object resource)
    {
        var isEmpty = string.IsNullOrEmpty(path);

        if (!isEmpty)
        {
            if (_resourceProperties == null)
            {
                _resourceProperties = new Dictionary<Property, string>();
            }

            var valid = _resourceProperties.ContainsKey(property);
            if (valid) valid = _resourceProperties[property] == path;

            if (!valid)
            {
                UnloadResourceForProperty(property, path);
                return;
            }
        }

        var textureProperty = property as Property<Texture2D>;
        if(textureProperty != null)
        {
            var texture = (resource as Texture2D);
            if (!isEmpty && texture == null)
            {
                Core.LogWarning("Not valid object loaded for texture property: this '{0}', resource '{1}'", UniqueName, resource);
            }
            textureProperty.SetValue(texture);
            return;
        }

        var spriteProperty = property as Property<Sprite>;
        if (spriteProperty != null)
        {
            var texture = (resource as Sprite);
            if (!isEmpty && texture == null)
            {
                Core.LogWarning("Not valid object loaded for sprite property: this '{0}', resource '{1}'", UniqueName, resource);
            }
            spriteProperty.SetValue(texture);
        }
    }

    /// <summary>
    /// Each SetImage(key, null) unloads that path and removes the key, so the loop shrinks the
    /// dictionary to empty. Pending resource coroutines are then stopped.
    /// </summary>
    private void CleanTextures()
    {
        if (_resourceProperties != null)
        {
            while (_resourceProperties.Count > 0)
            {
                SetImage(_resourceProperties.First().Key, null);
            }
        }

        if (_imageFromResources != null)
        {
            foreach (var item in _imageFromResources)
            {
                PanelManager.Instance.StopCoroutine(item.Value);
            }

            _imageFromResources.Clear();
        }
    }
    /// <summary>
    /// Texture and sprite bundles are unloaded with different flags. Other property types are not
    /// unloaded here.
    /// </summary>
    private void UnloadResourceForProperty(Property property, string path)
    {
        if (property is Property<Texture2D>)
        {
            Bundles.Textures.UnloadAsset(path, true);
        }
        else if (property is Property<Sprite>)
        {
            Bundles.Sprites.UnloadAsset(path, false);
        }
    }


    #endregion
}
