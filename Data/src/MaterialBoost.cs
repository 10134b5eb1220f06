/*
 * Reads one armor boost: "_id" is cast to a character type, alongside a float value and the
 * material class it applies to.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

public class MaterialBoost
{
    public MaterialBoost(JSONNode data)
    {
        Type = (CharacterType) data["_id"].AsInt;
        Value = data["value"].AsFloat;
        ClassType = (MaterialClassType) data["materialClassType"].AsInt;
    }

    public CharacterType Type { get; private set; }

    public float Value { get; private set; }

    public MaterialClassType ClassType { get; private set; }
}
