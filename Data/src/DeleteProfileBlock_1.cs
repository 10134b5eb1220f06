
/// <summary>
/// Shows the first confirmation step for deleting the player profile, built from the
/// "BuildingsPanel/Castle/DeleteProfileDialog_1" layout. Four string properties hold the two
/// warning texts and the two button captions, and CreateControls fills them from Language. Each
/// plain string accessor reads and writes through its EZData.Property object, so the string and the
/// Property object always hold the same value. Confirming closes the current panel and then asks
/// PanelManager to delete the profile, passing 1; cancelling only closes the panel.
/// </summary>
public class DeleteProfileBlock_1 : DynamicControl
{
    private readonly EZData.Property<string> _privateLabel_1Property = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateLabel_2Property = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateDeleteCaptionProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCancelCaptionProperty = new EZData.Property<string>();


    public DeleteProfileBlock_1() : base("BuildingsPanel/Castle/DeleteProfileDialog_1")
    {
    }

    public EZData.Property<string> Label_1Property
    {
        get { return _privateLabel_1Property; }
    }

    public string Label_1
    {
        get { return Label_1Property.GetValue(); }
        set { Label_1Property.SetValue(value); }
    }

    public EZData.Property<string> Label_2Property
    {
        get { return _privateLabel_2Property; }
    }

    public string Label_2
    {
        get { return Label_2Property.GetValue(); }
        set { Label_2Property.SetValue(value); }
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
        PanelManager.Back();
        // The argument 1 is passed unchanged to PanelManager; what it selects is decided there.
        PanelManager.DeleteUserProfile(1);

    }

    public void ClickCancel()
    {
        PanelManager.Back();
    }

    protected override void CreateControls()
    {
        // The base setup runs first, so the layout's controls exist before any text is assigned
        // below.
        base.CreateControls();
        Label_1 = Language.Message.DeletingPlayerProfileMeansCompleteRemovalOfAllGameAchievementsAfterwardsYouHaveToStartDevelopmentAnewYouSureYouWantToDeleteProfile;
        Label_2 = Language.Message.DeleteProfileOfPlayer;
        DeleteCaption = Language.Common.Yes;
        CancelCaption = Language.Common.Noo;
    }
}
