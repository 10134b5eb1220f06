/*
 * Opens the clan-wide message form as a captioned panel. Its content control lays out a 14-unit
 * spacer and an AllianceMessageToAllControl on a background that stretches both ways.
 */
using EZData;

public class AllianceMessageToAllPanel : CaptionPanel
{
    protected override void CreateControls()
    {
        base.CreateControls();
        Caption = Language.Alliance_PlayerIn_MessageToAllClanParticipants_Screen.Win_Name;
        AddChild<AllianceMessageToAllPanelContent>();
    }
}

public class AllianceMessageToAllPanelContent : DynamicControl
{
    public AllianceMessageToAllPanelContent()
        :base("EmptyControlWithBackground")
    {
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();

        // Flexible in both directions so the background fills the caption panel around the
        // fixed-size form.
        IsFlexibleWidth = IsFlexibleHeight = true;

        AddChild(new VBorderSpacingControl(14));
        AddChild<AllianceMessageToAllControl>();
    }
}
