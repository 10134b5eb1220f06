/*
 * Reads a builder's id and three flags from JSON.
 */
using SimpleJson;

namespace DictionaryInfo
{
    public class Builder
    {
        public Builder(JSONNode data)
        {
            Id = data["id"].AsInt;
            // Sale is read from the "enabled" key, and EventEnabled from the "evenEnabled" key.
            Sale = data["enabled"].AsBool;
            EventEnabled = data["evenEnabled"].AsBool;
            MoneyEnabled = data["moneyEnabled"].AsBool;
        }

        public int Id { get; private set; }

        public bool Sale { get; private set; }

        public bool EventEnabled { get; private set; }

        public bool MoneyEnabled { get; private set; }
    }
}
