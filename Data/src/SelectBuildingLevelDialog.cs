/*
 * Builds the 569 by 710 watchtower level picker. The caption shows the city-level text when the
 * sentinel page's selected building type has Id 3, and the location-level text otherwise.
 */
using static Language;

public class SelectBuildingLevelDialog : DynamicDialog
{
    public SelectBuildingLevelDialog() : base("EmptyDialogWithShading")
    {
    }

    public override Point PreferableSize
    {
        get { return new Point(569, 710); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        SentinelContent page = Data.Get<SentinelContent>("sentinel");
        bool isCity = page.GetSelectedBuildingType().Id == 3;
        AddChild(new DialogCaptionControl(isCity ? WatchTower_Dialog.SelectCityLevel : WatchTower_Dialog.SelectLocationLevel, width: 570));

        AddChild(new SelectBuildingLevelBlock(Data));
    }
}
