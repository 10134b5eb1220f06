/*
 * A view control for the bar under the alliance wall that holds the write, select-all, remove and
 * cancel actions. Its bindable properties feed the prefab loaded in the constructor, and its click
 * handlers do little on their own: they raise WriteMessage, CheckAll, Uncheck or Remove for the
 * owning content control to handle. The owner pushes CheckedCount back in and then calls
 * UpdateState or ResetSelection, which derive whether removal is enabled and switch BlockState
 * between 1 and 2.
 */
using UnityEngine;
using EZData;


/**
  * View class
  */
public class AllianceWallInteractiveBlockControl : DynamicControl
{
    /// <summary>
    /// Kept from the constructor only so CreateControls can compare the alliance leader's kingdom
    /// with the player's.
    /// </summary>
    private readonly Data.AllianceData _allianceData;

    public event EmptyHandler WriteMessage;
    public event EmptyHandler Remove;
    public event EmptyHandler Uncheck;
    public event EmptyHandler CheckAll;

    /// <summary>
    /// Set to 1 by CreateControls, CancelButtonClick and ResetSelection, and to 2 by UpdateState;
    /// no other value is written in this class.
    /// </summary>
    private readonly Property<int> _privateBlockStateProperty = new Property<int>();
    public Property<int> BlockStateProperty{get{return _privateBlockStateProperty;}}
    public int BlockState {
        get {return BlockStateProperty.GetValue();}
        set {BlockStateProperty.SetValue(value);}
    }

    private readonly Property<string> _privateWriteMessageButtonTitleProperty = new Property<string>();
    public Property<string> WriteMessageButtonTitleProperty{get{return _privateWriteMessageButtonTitleProperty;}}
    public string WriteMessageButtonTitle {
        get {return WriteMessageButtonTitleProperty.GetValue();}
        set {WriteMessageButtonTitleProperty.SetValue(value);}
    }

    /// <summary>
    /// Maintained by the parent content control, which counts checked messages; this class only
    /// reads it to gate removal.
    /// </summary>
    private readonly Property<int> _privateCheckedCountProperty = new Property<int>();
    public Property<int> CheckedCountProperty{get{return _privateCheckedCountProperty;}}
    public int CheckedCount {
        get {return CheckedCountProperty.GetValue();}
        set {CheckedCountProperty.SetValue(value);}
    }

    private readonly Property<bool> _privateIsAllCheckedProperty = new Property<bool>();
    public Property<bool> IsAllCheckedProperty{get{return _privateIsAllCheckedProperty;}}
    public bool IsAllChecked {
        get {return IsAllCheckedProperty.GetValue();}
        set {IsAllCheckedProperty.SetValue(value);}
    }

    private readonly Property<string> _privateRemoveButtonTextProperty = new Property<string>();
    public Property<string> RemoveButtonTextProperty{get{return _privateRemoveButtonTextProperty;}}
    public string RemoveButtonText {
        get {return RemoveButtonTextProperty.GetValue();}
        set {RemoveButtonTextProperty.SetValue(value);}
    }

    private readonly Property<string> _privateCancelButtonTextProperty = new Property<string>();
    public Property<string> CancelButtonTextProperty{get{return _privateCancelButtonTextProperty;}}
    public string CancelButtonText {
        get {return CancelButtonTextProperty.GetValue();}
        set {CancelButtonTextProperty.SetValue(value);}
    }

    private readonly Property<bool> _privateRemoveButtonIsEnableProperty = new Property<bool>();
    public Property<bool> RemoveButtonIsEnableProperty{get{return _privateRemoveButtonIsEnableProperty;}}
    public bool RemoveButtonIsEnable {
        get {return RemoveButtonIsEnableProperty.GetValue();}
        set {RemoveButtonIsEnableProperty.SetValue(value);}
    }

    private readonly Property<bool> _privateCanWriteMessageProperty = new Property<bool>();
    public Property<bool> CanWriteMessageProperty{get{return _privateCanWriteMessageProperty;}}
    public bool CanWriteMessage {
        get {return CanWriteMessageProperty.GetValue();}
        set {CanWriteMessageProperty.SetValue(value);}
    }

    /**
      * Конструктор
      */
    public AllianceWallInteractiveBlockControl(Data.AllianceData allianceData):
        base("AlliancePanel/AllianceWallInteractiveBlockControl")
    {
        _allianceData = allianceData;
    }

/**
  * Обработчик
  */
    public void CheckAllClick()
    {
        if(CheckAll != null) CheckAll();
    }

    public void CancelButtonClick()
    {
        // Uncheck is raised first so the parent clears all checkboxes, which ends in UpdateState
        // setting BlockState to 2; the next line then forces it back to 1.
        if(Uncheck != null) Uncheck();
        BlockState = 1;
    }

    public void WriteMessageButtonClick()
    {
        if(WriteMessage != null) WriteMessage();
    }

    public void RemoveButtonClick()
    {
        // With nothing selected no confirmation is shown.
        if(CheckedCount == 0) return;
        PanelManager.OpenAlertDialog(Language.Message.Attention,
            Language.Message.YouSureYouWantToDeleteSelectedMessages, () => {
            // On confirmation the dialog is closed first, then the selection state is reset, and
            // only then Remove is raised; ResetSelection leaves each message's Checked flag
            // untouched, so the handler can still find the selected rows.
            PanelManager.Back();
            ResetSelection(); 
            if(Remove != null) Remove();
        },  Language.Common.Yes, PanelManager.Back,  Language.Common.Noo, false);

    }

    public override Point PreferableSize {
        // Fixed height of 110 for layout.
        get { return new Point(0, 110); }
    }

/**
  * Вспомогательные методы
  */
    public void UpdateState()
    {
        // Removal stays enabled only while at least one message is checked: CheckedCount 0
        // disables it, 1 or more enables it.
        RemoveButtonIsEnable = CheckedCount > 0;
        BlockState = 2;
    }

    public void ResetSelection()
    {
        // Same enable rule as UpdateState, but BlockState returns to 1.
        RemoveButtonIsEnable = CheckedCount > 0;
        BlockState = 1;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        WriteMessageButtonTitle = Language.Common.WriteMessage;
        RemoveButtonText = Language.Common.Delete;
        CancelButtonText = Language.Common.Cancel;
        // Writing is allowed by default, including when the alliance has no leader.
        CanWriteMessage = true;

        if(_allianceData.Leader != null)
        {
            // With a leader, writing is allowed only when the leader's kingdom equals the kingdom
            // of the player's current city.
            CanWriteMessage = _allianceData.Leader.Location.KingdomId == Core.Game.User.CurrentCity.KingdomId;
        }

        BlockState = 1;
    }
}
