/*
 * Money price: every field comes from the base constructor, and ToString prints the amount.
 */
using SimpleJson;

namespace DictionaryInfo
{
    public sealed class MoneyPrice : PriceBase
    {
        public MoneyPrice(JSONNode data)
            : base(data)
        {
        }

        public override string ToString()
        {
            return string.Format("Money {0}", Value);
        }
    }
}
