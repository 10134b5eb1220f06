/*
 * Two shaded dialogs, each 570 wide, that host the rename blocks. The first adds a localized
 * caption and a ModalBackground holding ChangePlayerNameBlock between spacers of 17 and 22. The
 * second adds a fixed English caption and a WorldBackgroundControl holding
 * ChangePlayerNameBlockOld.
 */
using EZData;

internal class ChangePlayerNamePanel : CompactDialog
{
    public ChangePlayerNamePanel() : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The compact width is set before any children are added and matches the caption's 570.
        _compactSize.X = 570;

        AddCompactControl(AddChild(new DialogCaptionControl(Language.Stronghold_Dialog.Connected_Win_Name_ChangeName, width: 570)));

        var backcontainer = AddChild(new ModalBackground());
        AddCompactControl(backcontainer.AddChild(new VBorderSpacingControl(17)));
        AddCompactControl(backcontainer.AddChild(new ChangePlayerNameBlock()));
        AddCompactControl(backcontainer.AddChild(new VBorderSpacingControl(22)));
    }
}

public class ChangePlayerNamePanelOld : CompactDialog
{
    public ChangePlayerNamePanelOld() : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _compactSize.X = 570;

        AddCompactControl(AddChild(new DialogCaptionControl("Change name?", width: 570)));
        
        var backGround = AddChild(new WorldBackgroundControl());
        
        AddCompactControl(backGround.AddChild(new ChangePlayerNameBlockOld()));
    }
}
