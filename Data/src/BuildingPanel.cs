/// <summary>
/// Captioned building panel that is marked not to be cleaned. It reads a BuildingData from panel
/// data under "buildingData" and a dictionary building under "building". When the data is present,
/// its Building replaces the one passed directly. When a building is known, the caption reads
/// "Building: name". The BuildingContent child handles back navigation, tab selection and
/// building-type queries.
/// </summary>
public class BuildingPanel : CaptionPanel
{
    private BuildingContent _buildingContent;

    public BuildingPanel()
    {
    }

    public Data.BuildingData BuildingData { get; private set; }

    protected override void CreateControls()
    {
        base.CreateControls();

        DontCleanPanel = true;

        BuildingData = Data.Get<Data.BuildingData>("buildingData");
        DictionaryInfo.Building building = Data.Get<DictionaryInfo.Building>("building");

        if (BuildingData != null)
        {
            building = BuildingData.Building;
        }
        if(building != null)
        {
            Caption = Language.BuildingInfo.Building + ": " + Language.Buildings.Name[building.Id];
        }

        _buildingContent = AddChild(new BuildingContent(building)) as BuildingContent;
    }


    public override bool Back()
    {
        // With no content, back is not handled. When the content handles it, the caption's
        // BackWasClicked flag is reset.
        bool isBack = _buildingContent != null? _buildingContent.Back() : false;

        if(isBack && CaptionControl != null)
        {
            CaptionControl.BackWasClicked = false;
        }
        return isBack;
    }

    public void SetTab(int index)
    {
        // Unlike Back and GetBuildingType, this and GetTabByIndex do not check for missing
        // content, so CreateControls must have run first.
        _buildingContent.SetTab(index);
    }

    public DictionaryInfo.BuildingType GetBuildingType()
    {
        // Returns Undefined when the content has not been created yet.
        return _buildingContent != null ? _buildingContent.GetBuildingType() : DictionaryInfo.BuildingType.Undefined;
    }

    public DynamicControl GetTabByIndex(int index)
    {
        return _buildingContent.GetTabByIndex(index);
    }
}
