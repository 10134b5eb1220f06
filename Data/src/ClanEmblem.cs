/*
 * Parses clan crest pieces from JSON. A CrestColor reads its id and color asset, then builds one
 * CrestForm per entry of its "forms" array, keyed by form id. CrestForm and CrestIcon each read an
 * id and an asset path.
 */
using System.Collections.Generic;
using SimpleJson;

public class CrestColor : ICrest
{
    public readonly Dictionary<int, CrestForm> Forms = new Dictionary<int, CrestForm>();

    public int Id { get; private set; }

    public string AssetId { get; private set; }

    public enum ContainerType
    {
        Icons,
        Forms,
        Colors,
    }

    public CrestColor(JSONNode json)
    {
        Id = json["id"].AsInt;
        AssetId = json["color"];

        var elementsNode = json["forms"].AsArray;
        foreach (JSONNode formNode in elementsNode)
        {
            var element = new CrestForm(formNode);
            // Dictionary.Add throws on a repeated key, so form ids must be distinct within one
            // color.
            Forms.Add(element.Id, element);
        }
    }
}

public class CrestForm : ICrest
{
    public int Id { get; private set; }

    public string AssetId { get; private set; }

    public CrestForm(JSONNode json)
    {
        Id = json["id"].AsInt;
        AssetId = json["assetPath"];
    }
}

public class CrestIcon : ICrest
{
    public CrestIcon(JSONNode json)
    {
        Id = json["id"].AsInt;
        AssetId = json["assetPath"];
    }

    public int Id { get; private set; }

    public string AssetId { get; private set; }
}
