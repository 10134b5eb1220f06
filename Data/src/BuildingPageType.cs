/// <summary>
/// Tab positions in a building panel, as passed to PanelManager.OpenBuildingPanel. Marches is the
/// third tab of the command center: info, forces in city, marches, garrisons.
/// </summary>
public enum BuildingPageType
{
    Marches = 2
}
