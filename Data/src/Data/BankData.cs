/*
 * Turns the "bnk" array of a socket event into one of two lists: proposal objects, each stamped
 * with the event's receive time, or store products that hold an id, a key and a price string.
 * ProductData fills its read-only fields in its constructor, while the user price and currency
 * stay empty until set from outside.
 */
using Server;
using System.Collections.Generic;
using SimpleJson;

namespace Data
{
    public class BankEventData
    {
        public readonly List<ProposalData> Proposals = new List<ProposalData>();

        public BankEventData(SocketEventData data)
        {
            var array = data.GetArray("bnk");
            // A missing "bnk" array leaves Proposals empty instead of failing.
            if (array == null)
                return;
            for (int i = 0; i < array.Count; i++)
            {
                Proposals.Add(new ProposalData(array[i], data.ReceiveTime));
            }
        }
    }

    public class BankProductEventData
    {
        public readonly List<ProductData> Products;

        public BankProductEventData(SocketEventData data)
        {
            Products = new List<ProductData>();

            var array = data.GetArray("bnk");

            foreach (var node in array)
            {
                Products.Add(new ProductData(node));
            }
        }
    }

    public class ProductData
    {
		public ProductData(JSONNode data)
		{
			ProductId = (string)data["pid"];
			ProductKey = (string)data["pkk"];
			// The raw "p" string gets the suffix with no space, so "4.99" becomes "4.99USD", while
			// ProductPriceUsd keeps "4.99" for parsing.
			ProductPrice = (string)data["p"] + "USD";
			ProductPriceUsd = (string)data["p"];
		}

        public string ProductId { get; private set; }

        public string ProductPrice { get; set; }

        public string ProductPriceUsd { get; private set; }

        public string ProductKey { get; private set; }

        public string ProductUserPrice { get; set; }

        public string ProductUserCurrency { get; set; }
    }
}
