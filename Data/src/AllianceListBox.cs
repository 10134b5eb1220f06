/*
 * Loads the list box prefab and forwards work to the AllianceUIListBox found inside it. Children
 * added here are parented under that component's transform and registered as scroll items.
 * SelectItem and LockDispatch pass straight through, and the inner component's ItemSelected is
 * re-raised as this control's own event.
 */
using UnityEngine;

public class AllianceListBox : DynamicControl
{
    private AllianceUIListBox _listBox;

    #region Constructors
    public AllianceListBox()
        : this("AlliancePanel/AllianceListBox") { }
    private AllianceListBox(string prefabName)
        : base(prefabName) { }
    #endregion Constructors

    #region Properties & Variables
    /// <summary>
    /// Returns null until CreateControls has found the inner component.
    /// </summary>
    protected override Transform ContentTransform
    {
        get { return _listBox ? _listBox.transform : null; }
    }
    #endregion Properties & Variables

    #region Handlers
    public event ParameterHandler<int> ItemSelected;
    #endregion Handlers

    #region Methods
    public override void Clean()
    {
        base.Clean();
        _listBox.ItemSelected -= ItemSelectedHandler;
    }

    public override DynamicControl AddChild(DynamicControl control, int beforePosition = -1)
    {
        // Nothing is added before CreateControls has run; in that case the caller gets null. The
        // added control must expose a UIWidget, and AllianceUIListBox.AddItem casts it to
        // AllianceCrestItem.
        if (!_listBox) { return null; }
        DynamicControl addedControl = base.AddChild(control, beforePosition);
        if (!addedControl.UIWidget)
        {
            Core.LogWarning("Add ListBox to parent, and after add childs to it");
        }
        _listBox.AddItem(addedControl);
        return addedControl;
    }
    public void SelectItem(int i)
    {
        if (_listBox == null) { return; }
        _listBox.SelectItem(i);
    }
    public void LockDispatch(bool value)
    {
        if (_listBox == null) { return; }
        _listBox.LockDispatch(value);
    }
    #endregion Methods

    #region MonoBehaviour Methods
    /// <summary>
    /// The layout is made horizontal, and the inner component is found and hooked before
    /// base.CreateControls runs.
    /// </summary>
    protected override void CreateControls()
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
        _layoutType = LayoutType.Horizontal;

        _listBox = Instance.GetComponentInChildren<AllianceUIListBox>();
        if (!_listBox)
        {
            Core.LogError("Failed to find AllianceUIListBox component");
        }
        _listBox.ItemSelected += ItemSelectedHandler;
        base.CreateControls();
    }

    protected override void PostUpdateLayout()
    {
        base.PostUpdateLayout();
        _listBox.OnScroll(0);
    }
    #endregion MonoBehaviour Methods

    #region EventHandlers
    private void ItemSelectedHandler(int id)
    {
        if (ItemSelected != null)
        {
            ItemSelected(id);
        }
    }
    #endregion EventHandlers
}
