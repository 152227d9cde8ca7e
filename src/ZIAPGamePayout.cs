/// <summary>
/// What a purchase pays out in the game: the currency, where it was bought, and the count before
/// and after.
/// </summary>
public class ZIAPGamePayout
{
    public string transactionId;
    public string currency;
    public string productId;
    public int price;
    public string slot;
    public int newCount;
    public int oldCount;

    public ZIAPGamePayout(string transactionId, string currency, string productId, int price, string slot, int newCount, int oldCount)
    {
        this.transactionId = transactionId;
        this.currency = currency;
        this.productId = productId;
        this.price = price;
        this.slot = slot;
        this.newCount = newCount;
        this.oldCount = oldCount;
    }
}
