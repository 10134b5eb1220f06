/// <summary>
/// Base class for panels loaded from the "Panels" prefab path, which uses "EmptyPanel" when no
/// prefab name is given. Create runs a fixed sequence: it keeps the given data (null keeps the
/// previous data), loads the resource, builds the controls, hides the panel, marks it created and
/// resets it, and then re-enables updates and updates once. Visibility works by position: changing
/// Visible moves the panel to x 0 or -5000 under the panels root. SetPositionAndRect sizes the clip
/// region to PreferableSize, and a zero component takes the panel rect's width or height instead.
/// LockUpdate keeps a nesting counter and updates when the counter returns to zero.
/// </summary>
public abstract class DynamicPanel : DynamicControl
{
    protected PanelData _data;
    private int _lockCounter;

    protected DynamicPanel(string prefabName = null)
        : base(prefabName)
    {
        if (string.IsNullOrEmpty(prefabName))
            PrefabName = "EmptyPanel";
    }

    protected override string PrefabPath { get { return "Panels"; } }

    public int OrderIndex { get; set; }

    public bool IsCleaning { get; set; }

    public bool AllowUpdate { get; set; }

    public override PanelData Data { get { return _data; } }

    public override Point PreferableSize
    {
        get { return new Point(); }
    }

    public bool IsUpdateLocked
    {
        get { return _lockCounter > 0; }
    }

    public bool DontCleanPanel { get; set; }

    public override bool Visible
    {
        get { return base.Visible; }
        set
        {
            if (_visible == value)
                return;
            _visible = value;
            UpdatePosition();
        }
    }

    public void Create(PanelData data)
    {
        AllowUpdate = false;
        IsCleaning = false;
        if (data != null)
            _data = data;
        InitializeResource();
        CreateControls();

        Visible = false;

        IsCreated = true;
        Reset();
        AllowUpdate = true;
        Update();
    }

    public override void SetPositionAndRect(int x, int y, int w, int h, bool update = true)
    {
        if (!Instance) return;
        var rect = PanelManager.Instance.PanelRect;

        Instance.transform.parent = PanelManager.Instance.PanelsRoot;
        Instance.transform.localPosition = new UnityEngine.Vector3(x, rect.yMin);
        Instance.transform.localScale = UnityEngine.Vector3.one;
        UIPanel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;

        var size = PreferableSize;
        if (size.X == 0)
            size.X = (int)rect.width;
        if (size.Y == 0)
            size.Y = (int)rect.height;

        UIPanel.baseClipRegion = new UnityEngine.Vector4(0, -rect.height / 2, size.X, size.Y);
    }

    public virtual bool Back()
    {
        return false;
    }

    public override void LockUpdate(bool lockUpdate)
    {
        _lockCounter += lockUpdate ? 1 : -1;
        if (_lockCounter == 0)
            Update();
    }

    protected override void CreateControls()
    {
        _layoutType = LayoutType.Vertical;
        base.CreateControls();
    }

    protected void UpdatePosition()
    {
        SetPositionAndRect(Visible ? 0 : -5000, 0, 0, 0);
    }
}
