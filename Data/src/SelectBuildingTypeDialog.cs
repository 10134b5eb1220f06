/*
 * Builds the 569 by 710 watchtower building-type picker: a 570-wide caption above a type block
 * that receives the panel data.
 */
using static Language;

public class SelectBuildingTypeDialog : DynamicDialog
{
    public SelectBuildingTypeDialog() : base("EmptyDialogWithShading")
    {
    }

    public override Point PreferableSize
    {
        get { return new Point(569, 710); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        AddChild(new DialogCaptionControl(WatchTower_Dialog.BuildingType, width: 570));

        AddChild(new SelectBuildingTypeBlock(Data));
    }
}
