/*
 * Base for prices: reads the price type and the integer amount from the type and value keys. Value
 * has a public setter, so any holder can change it after parsing.
 */
using SimpleJson;
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
    public abstract class PriceBase
    {
        protected PriceBase(JSONNode data)
        {
            Type = (PriceType)data["type"].AsInt;
            Value = data["value"].AsInt;
        }

        public PriceType Type
        {
            get;
            protected set;
        }

        public int Value
        {
            get;
            set;
        }
    }
}
