/// <summary>
/// Captioned panel for alliance help requests, hosting an AllianceHelpPanelContent built with a
/// background.
/// </summary>
public class AllianceHelpPanel : CaptionPanel
{
    public AllianceHelpPanel()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Caption = Language.Alliance_PlayerIn_HelpClan_Screen.Win_Name;
        AddChild(new AllianceHelpPanelContent(true));
    }
}
