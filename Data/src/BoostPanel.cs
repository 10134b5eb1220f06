/// <summary>
/// Captioned panel titled with the localized boosts label, holding one BoostPanelContent added
/// during CreateControls.
/// </summary>
public class BoostPanel : CaptionPanel
{
    public BoostPanel()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.Common.Boosts;

        AddChild(new BoostPanelContent());
    }
}
