/// <summary>
/// Панель передачи лидерства в клане
/// </summary>
public class AllianceGiveLeadershipPanel : CaptionPanel
{
    #region Constructors
    public AllianceGiveLeadershipPanel() { }
    #endregion Constructors

    #region Methods
    #endregion Methods

    #region MonoBehaviour Methods
    /// <summary>
    /// The caption is set before the content control is added. The content requests the alliance
    /// info itself and builds its search box and member list when the reply arrives.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.Alliance_PlayerIn_TransferPower_Screen.Win_Name;
        AddChild<AllianceGiveLeadershipPanelContent>();
    }
    #endregion MonoBehaviour Methods

    #region EventHandlers
    #endregion EventHandlers

    #region Nested Types
    #endregion Nested Types
}
