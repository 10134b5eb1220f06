/// <summary>
/// Shaded dialog that shows the change-language caption at width 570 above a LanguageListContent
/// control.
/// </summary>
public class LanguageListDialog : DynamicDialog
{
    public LanguageListDialog()
        : base("EmptyDialogWithShading")
    {
    }



    protected override void CreateControls()
    {
        base.CreateControls();
        var captionControl = new DialogCaptionControl(Language.Settings_Dialog.ChangeLanguage_WinName, "DialogCaption", 570);
        AddChild(captionControl);

        AddChild(new LanguageListContent());
    }    
}
