using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    /// <summary>
    /// A common game constant such as a price or a limit.
    /// </summary>
    public class Constant
    {
        public Constant(JSONNode data)
        {
            Id = (CommonConstants)data["_id"].AsInt;
            Value = data["value"].AsInt;
        }

        public CommonConstants Id { get; private set; }

        public int Value { get; private set; }
    }
}
