/// <summary>
/// Диалоговое окно предупреждающее о передаче лидерства внутри клана выбранному игроку 
/// </summary>
public class AllianceSetMemberAsLeaderDialog : DynamicDialog
{
    #region Constructors
    public AllianceSetMemberAsLeaderDialog()
        : base("EmptyDialogWithShading") { }
    #endregion Constructors

    #region Properties & Variables
    public override Point PreferableSize
    {
        get { return new Point(568, 586); }
    }
    #endregion Properties & Variables

    #region Methods
    #endregion Methods

    #region MonoBehaviour Methods
    /// <summary>
    /// Builds a 568 by 586 shaded dialog from a caption and the confirmation content below it.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        
        // The caption text comes from "caption" in the panel data. Its close button is hidden, so
        // the dialog is left through the content's buttons and alerts.
        var caption = new DialogCaptionControl(null, null, 570)
        {
            Text = Data.Get<string>("caption"),
            CloseButtonVisible = false
        };

        AddChild(caption);
        // The content reads its member and the "leaveAlliance" flag from Data under the same keys
        // the member row sets.
        AddChild(new AllianceSetMemberAsLeaderDialogContent());
    }
    #endregion MonoBehaviour Methods

    #region EventHandlers
    #endregion EventHandlers

    #region Nested Types
    #endregion Nested Types
}
