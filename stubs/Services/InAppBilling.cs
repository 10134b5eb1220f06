// Store billing stand-in (plain stand-in): `InAppBilling`. Answers unpaid: there is no store, Buy ends
// the purchase at once as cancelled (IsProcessing back to false) and nothing is granted. No network.
public class InAppBilling
{
    public static readonly InAppBilling instance = new InAppBilling();

    public bool IsProcessing { get; set; }

    public bool PriceLoaded { get; private set; }

    // No store price list to fetch: loading ends at once, the prices stay the server's.
    public void Init()
    {
        PriceLoaded = true;
    }

    public void Buy(string productId, int proposalId, string price, string currency)
    {
        IsProcessing = false;
    }
}
