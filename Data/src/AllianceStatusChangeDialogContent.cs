/*
 * Lets an alliance toggle its enlistment between open and closed. CreateControls reads the
 * alliance's current status into both Switched and _oldValue and fills the bound texts.
 * SwitchButtonClick only flips Switched locally. SaveButtonClick compares Switched with _oldValue:
 * if they match it shows a "no changes" alert, and otherwise it sends the new status to the server
 * and closes the dialog. Each bindable value is a Property<T> field exposed twice, once as the
 * property object for binding and once as a plain get/set wrapper.
 */
using EZData;
using Braredex.Vikings.Server.API;

public class AllianceStatusChangeDialogContent : AllianceChangeInfoControl
{
    private readonly Property<string> _privateShortMessageProperty = new Property<string>();
    private readonly Property<string> _privateMessageProperty = new Property<string>();
    private readonly Property<string> _privateClosedStatusTextProperty = new Property<string>();
    private readonly Property<string> _privateOpenedStatusTextProperty = new Property<string>();
    private readonly Property<bool> _privateSwitchedProperty = new Property<bool>();
    private readonly Property<string> _privateSaveButtonTextProperty = new Property<string>();
    private readonly Property<string> _privateCancelButtonTextProperty = new Property<string>();
    public AllianceStatusChangeDialogContent() : base("AlliancePanel/AllianceChangeStatusDialog")
    { }

    /// <summary>
    /// Status when the dialog opened (true = Open). SaveButtonClick uses it to tell whether the
    /// user actually changed anything.
    /// </summary>
    private bool _oldValue;

    public Property<string> ShortMessageProperty
    {
        get { return _privateShortMessageProperty; }
    }

    public string ShortMessage
    {
        get { return ShortMessageProperty.GetValue(); }
        set { ShortMessageProperty.SetValue(value); }
    }

    public Property<string> MessageProperty
    {
        get { return _privateMessageProperty; }
    }

    public string Message
    {
        get { return MessageProperty.GetValue(); }
        set { MessageProperty.SetValue(value); }
    }

    public Property<string> ClosedStatusTextProperty
    {
        get { return _privateClosedStatusTextProperty; }
    }

    public string ClosedStatusText
    {
        get { return ClosedStatusTextProperty.GetValue(); }
        set { ClosedStatusTextProperty.SetValue(value); }
    }

    public Property<string> OpenedStatusTextProperty
    {
        get { return _privateOpenedStatusTextProperty; }
    }

    public string OpenedStatusText
    {
        get { return OpenedStatusTextProperty.GetValue(); }
        set { OpenedStatusTextProperty.SetValue(value); }
    }

    public Property<bool> SwitchedProperty
    {
        get { return _privateSwitchedProperty; }
    }

    /// <summary>
    /// True means Open and false means Closed. This mapping is used both when seeding in
    /// CreateControls and when sending in SaveButtonClick.
    /// </summary>
    public bool Switched
    {
        get { return SwitchedProperty.GetValue(); }
        set { SwitchedProperty.SetValue(value); }
    }

    public Property<string> SaveButtonTextProperty
    {
        get { return _privateSaveButtonTextProperty; }
    }

    public string SaveButtonText
    {
        get { return SaveButtonTextProperty.GetValue(); }
        set { SaveButtonTextProperty.SetValue(value); }
    }

    public Property<string> CancelButtonTextProperty
    {
        get { return _privateCancelButtonTextProperty; }
    }

    public string CancelButtonText
    {
        get { return CancelButtonTextProperty.GetValue(); }
        set { CancelButtonTextProperty.SetValue(value); }
    }

    public void SwitchButtonClick()
    {
        Switched = !Switched;
    }

    public void SaveButtonClick()
    {
        // Toggling twice returns Switched to _oldValue, so it counts as no change and nothing is
        // sent to the server.
        if (Switched == _oldValue)
        {
            // PanelManager.Back is passed as the alert's callback. This dialog stays open after
            // the alert so the user can keep editing.
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaventMadeAnyChanges,
                                         PanelManager.Back, Language.Common.Close);
            return;
        }
        // Closes the dialog right after sending and does not wait for a server reply.
        Core.Server.Alliance.ChangeStatus(Switched ? AllianceStatusType.Open : AllianceStatusType.Closed);
        PanelManager.Back();
    }

    public void CancelButtonClick()
    {
        PanelManager.Back();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        bool t = true;
        IsFlexibleWidth = IsFlexibleHeight = t;

        // Seeds both values from the same comparison so they start equal. For example, an alliance
        // that is already Open gives Switched = _oldValue = true.
        Switched = _oldValue = (Core.Game.User.Alliance.AllianceStatus == AllianceStatusType.Open);
        ShortMessage = Language.Alliance_PlayerIn_EnlistmentToClan_Screen.DoYouWantToChangeEnlistmentRules;
        Message = Language.Alliance_PlayerIn_EnlistmentToClan_Screen.WithOpenEnlistmentPlayersWhoAppliedToJoinClanWillBeAcceptedAutomatically;
        ClosedStatusText = Language.Alliance_PlayerIn_EnlistmentToClan_Screen.ClosedEnlistment;
        OpenedStatusText = Language.Alliance_PlayerIn_EnlistmentToClan_Screen.OpenedEnlistment;
        SaveButtonText = Language.Common.Save;
        CancelButtonText = Language.Common.Cancel;
    }
}
