/*
 * Caption panel for the settings dialog. Its background receives top spacing, a scroll containing
 * the settings control, and bottom spacing, in that order.
 */
using Data;

public class SettingsPanel : CaptionPanel
{
    public SettingsPanel()
        : base()
    {   
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        this.Caption = Language.Settings_Dialog.Win_Name;

        BackgroundControl background = new BackgroundControl();
        this.AddChild(background);

        // верхний отступ
        background.AddChild(new SpacingControl(0, 11));

        DynamicControl scroll = background.AddChild(new Scroll());
        scroll.AddChild(new SettingsControl());

        // нижний отступ
        background.AddChild(new VBottomBorderSpacingControl(12));
    }
}
