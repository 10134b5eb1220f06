/// <summary>
/// Shows the second confirmation step for deleting the player profile, built from the
/// "BuildingsPanel/Castle/DeleteProfileDialog_2" layout. The question text and the two button
/// captions are held in EZData properties and filled from Language in CreateControls. Confirming
/// zeroes the mail and task counters on the bottom and left panels and then calls the server's
/// profile deletion. Unlike cancelling, confirming does not call PanelManager.Back, so this dialog
/// stays open.
/// </summary>
public class DeleteProfileBlock_2 : DynamicControl
{
    private readonly EZData.Property<string> _privateLabelProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateDeleteCaptionProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCancelCaptionProperty = new EZData.Property<string>();


    public DeleteProfileBlock_2() : base("BuildingsPanel/Castle/DeleteProfileDialog_2")
    {
    }

    public EZData.Property<string> LabelProperty
    {
        get { return _privateLabelProperty; }
    }

    public string Label
    {
        get { return LabelProperty.GetValue(); }
        set { LabelProperty.SetValue(value); }
    }

    public EZData.Property<string> DeleteCaptionProperty
    {
        get { return _privateDeleteCaptionProperty; }
    }

    public string DeleteCaption
    {
        get { return DeleteCaptionProperty.GetValue(); }
        set { DeleteCaptionProperty.SetValue(value); }
    }

    public EZData.Property<string> CancelCaptionProperty
    {
        get { return _privateCancelCaptionProperty; }
    }

    public string CancelCaption
    {
        get { return CancelCaptionProperty.GetValue(); }
        set { CancelCaptionProperty.SetValue(value); }
    }

    public void ClickDeleteProfile()
    {
        // The counters are set to 0 before the server call, so the panels already show empty
        // counts when the deletion request is sent.
        Ngui.gui.BottomPanel.MailsCount = 0;
        Ngui.gui.LeftPanel.AvailableTasksCount = 0;
        Ngui.gui.LeftPanel.CompletedTasksCount = 0;

        Core.Server.User.DeleteProfile();

    }

    public void ClickCancel()
    {
        PanelManager.Back();
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Label = Language.Message.YouSureYouWantToDeleteYourProfile;
        DeleteCaption = Language.Common.Yes;
        CancelCaption = Language.Common.Noo;
    }
}
