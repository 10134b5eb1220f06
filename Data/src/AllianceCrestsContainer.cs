/*
 * Wraps an AllianceListBox of crest items for one CrestColor.ContainerType and re-raises its
 * selections together with that type. Icons and Colors containers fill their list from the game
 * dictionary when controls are created. A Forms container builds nothing at that point and is
 * filled only by Refresh, from the forms of one chosen color. The selected index lives in
 * _selectedId and is pushed into each new list box before its ItemSelected is subscribed, so that
 * initial selection is not echoed back to listeners.
 */
using System.Collections.Generic;

using UnityEngine;

public class AllianceCrestsContainer : DynamicControl
{
    private readonly CrestColor.ContainerType _type;
    private AllianceListBox _listBox;
    private int _selectedId;
    #region Constructors
    public AllianceCrestsContainer(CrestColor.ContainerType type, int defaultPosition = 0)
        : base("AlliancePanel/AllianceCrestsContainer")
    {
        _type = type;
        _selectedId = defaultPosition;
    }
    #endregion Constructors

    #region Properties & Variables
    protected override Transform ContentTransform
    {
        get
        {
            return Instance.transform.Find("content");
        }
    }
    public override Point PreferableSize
    {
        get { return new Point(528, 98); }
    }
    public int SelectedId
    {
        get { return _selectedId; }
    }
    #endregion Properties & Variables

    #region Handlers
    public event Parameter2Handler<global::CrestColor.ContainerType, int> ItemSelected;
    #endregion Handlers

    #region Methods
    /// <summary>
    /// The index is stored even before a list box exists, so a later Refresh builds the list at it.
    /// The list box raises ItemSelected back synchronously, but ItemSelectedHandler drops that call
    /// because _selectedId already matches.
    /// </summary>
    public void SelectItem(int i)
    {
        _selectedId = i;
        if (_listBox == null) { return; }
        _listBox.SelectItem(i);
    }
    public override void Clean()
    {
        base.Clean();
        if (_listBox != null)
        {
            _listBox.ItemSelected -= ItemSelectedHandler;
        }
    }
    public void Refresh(int id)
    {
        if (_type != CrestColor.ContainerType.Forms) { return; }
        // The color is looked up at id + 1, so id 0 reads key 1. A stored null value returns
        // early, but a key missing from the dictionary makes the indexer throw.
        var crestColor = Core.Game.Dictionary.AllianceCrestsColors[id + 1];
        if (crestColor == null) { return; }
        Dictionary<int, CrestForm> forms = crestColor.Forms;
        if (forms == null) { return; }
        #region Clean current
        // The old list box is unhooked and cleaned before the new one replaces it, so after
        // repeated Refresh calls only the newest list reports selections.
        if (_listBox != null)
        {
            _listBox.ItemSelected -= ItemSelectedHandler;
            _listBox.Clean();
        }
        #endregion Clean current

        _listBox = AddChild<AllianceListBox>();
        _listBox.SelectItem(_selectedId);
        _listBox.ItemSelected += ItemSelectedHandler;
        foreach (var immature in forms)
        {
            _listBox.AddChild(new AllianceCrestItem(immature.Value, _type));
        }

        Update();
    }
    #endregion Methods

    #region MonoBehaviour Methods
    protected override void CreateControls()
    {
        base.CreateControls();
        // Selection restarts at index 0 whenever controls are created.
        _selectedId = 0;
        Dictionary<int, ICrest> crests = null;
        if (_type == CrestColor.ContainerType.Icons)
        {
            crests = Core.Game.Dictionary.AllianceCrestsIcons;
        }
        else if (_type == CrestColor.ContainerType.Colors)
        {
            crests = Core.Game.Dictionary.AllianceCrestsColors;
        }
        if (crests == null) { return; }

        _listBox = AddChild<AllianceListBox>();
        _listBox.SelectItem(_selectedId);
        _listBox.ItemSelected += ItemSelectedHandler;

        // Indexes later reported by ItemSelected count items in the order they are added here,
        // which is the dictionary's enumeration order and not its keys.
        foreach (var immature in crests)
        {
            _listBox.AddChild(new AllianceCrestItem(immature.Value, _type));
        }

        Update();
    }
    private void ItemSelectedHandler(int id)
    {
        if (ItemSelected == null) { return; }
        // With no subscriber, the new index is not stored either.
        if (_selectedId == id || !IsCreated) { return; }
        _selectedId = id;
        ItemSelected(_type, _selectedId);
    }
    #endregion MonoBehaviour Methods

    #region Nested Types
    #endregion Nested Types
}
