/*
 * Builds a boost description from one JSON node: the type and icon path come from the node, and
 * the category is looked up by type in the game dictionary's boost-category table.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using UnityEngine;

public class BoostTypeInfo
{
    public BoostTypeInfo(JSONNode data)
    {
        Type = (BoostType)data["boostType"].AsInt;
        IconPath = data["icon"];
        BoostCategory category;
        if(!Core.Game.Dictionary.BoostCategories.TryGetValue(Type,out category))
        {
            Core.SystemLogger.LogMessage(string.Format("No category for boost: {0}", Type), null, LogType.Error);

            // If no category is found, an error is logged and Category keeps its default value.
            return;
        }

        Category = category;
    }

    public BoostType Type { get; private set; }

    public string IconPath { get; private set; }

    public BoostCategory Category { get; private set; }
}
