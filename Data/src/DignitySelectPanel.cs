/// <summary>
/// A captioned panel of flexible size for assigning a title. It sets DontCleanPanel to false and
/// holds a background with a spacing of 17 above a DignityListContent.
/// </summary>
public class DignitySelectPanel : CaptionPanel {
    public DignitySelectPanel() { }

    protected override void CreateControls() {
        DontCleanPanel = false;
        base.CreateControls();
        Caption = Language.PlaceOfPower_Title_Dialog.Connected_Win_Name_AssignTitle;
        IsFlexibleWidth = IsFlexibleHeight = true;
        var background = AddChild(new BackgroundControl());
        background.AddChild(new VBorderSpacingControl(17));
        background.AddChild(new DignityListContent(false));
    }
}
