using SimpleJson;

/// <summary>
/// One entry of the CDN files list: the bundle's path under Bundles.RootPath, its size in bytes
/// and whether the preloader must have it before the game starts.
/// </summary>
public class FileDefinition
{
    public FileDefinition(JSONNode node)
    {
        Url = node["url"].Value;
        Size = node["size"].AsInt;
        Required = node["required"].AsBool;
    }

    public string Url { get; private set; }

    public int Size { get; private set; }

    public bool Required { get; private set; }
}
