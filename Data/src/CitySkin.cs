using System.Collections.Generic;
using SimpleJson;

/// <summary>
/// Layout of a city map, read from the skin configs: the main config ("city/map/s") gives the map
/// size, the map parts and the grid of placements; each level config ("city/map/s_NN") gives the
/// placements open at that castle level. Levels are parsed once and kept.
/// Main config: {"width":W,"height":H,"materials":[{"x":X,"y":Y}],"grid":[{"id":P,"x":X,"y":Y}]};
/// level config: {"placements":[P, ...]}.
/// </summary>
public class CitySkin
{
    public CitySkin(int cityId, string config)
    {
        CityId = cityId;
        Materials = new List<Point>();
        Grid = new Dictionary<int, Point>();
        LevelPlacements = new Dictionary<int, List<int>>();

        JSONNode data = JSON.Parse(config);
        Width = data["width"].AsInt;
        Height = data["height"].AsInt;

        JSONArray materials = data["materials"].AsArray;
        for (int i = 0, count = materials.Count; i < count; i++)
        {
            Materials.Add(new Point(materials[i]["x"].AsInt, materials[i]["y"].AsInt));
        }

        JSONArray grid = data["grid"].AsArray;
        for (int i = 0, count = grid.Count; i < count; i++)
        {
            Grid[grid[i]["id"].AsInt] = new Point(grid[i]["x"].AsInt, grid[i]["y"].AsInt);
        }
    }

    public int CityId { get; private set; }

    public int Width { get; private set; }

    public int Height { get; private set; }

    /// <summary> Positions of the map parts, in map pixels from the top left corner </summary>
    public List<Point> Materials { get; private set; }

    /// <summary> Position of each placement id, in map pixels from the top left corner </summary>
    public Dictionary<int, Point> Grid { get; private set; }

    /// <summary> Placement ids open at each loaded castle level </summary>
    public Dictionary<int, List<int>> LevelPlacements { get; private set; }

    public bool IsLevelLoaded(int level)
    {
        return LevelPlacements.ContainsKey(level);
    }

    public void LoadLevel(int level, string config)
    {
        var placements = new List<int>();
        JSONArray ids = JSON.Parse(config)["placements"].AsArray;
        for (int i = 0, count = ids.Count; i < count; i++)
        {
            placements.Add(ids[i].AsInt);
        }

        LevelPlacements[level] = placements;
    }
}
