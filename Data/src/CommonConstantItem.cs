/*
 * Reads one common constant as a key/value pair, casting the integer key to the CommonConstants
 * enum.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

public class CommonConstantItem
{
    public CommonConstantItem(JSONNode data)
    {
        Key = (CommonConstants) data["key"].AsInt;
        Value = data["value"].AsInt;
    }

    public CommonConstants Key { get; private set; }

    public int Value { get; private set; }
}
