/// <summary>
/// Shows a shaded dialog with the onslaught conditions caption and an AssaultRequirementsContent
/// body; it reads nothing from Data.
/// </summary>
public class AssaultRequirementsDialog : DynamicDialog
{
    #region Constructors

    public AssaultRequirementsDialog()
        : base("EmptyDialogWithShading")
    {
    }

    #endregion

    protected override void CreateControls()
    {
        base.CreateControls();

        DialogCaptionControl caption = new DialogCaptionControl(Language.Message.ConditionsOfOnslaught);

        AddChild(caption);

        AssaultRequirementsContent content = new AssaultRequirementsContent();

        AddChild(content);
    }
}
