// Stands in for the app store (purchases, rating page, more-games page) behind GameManager.payManager.
using System;
using System.Collections.Generic;

public class PayManager
{
    static readonly Dictionary<string, string> prices = new Dictionary<string, string>
    {
        { "4", "¥6" },
        { "5", "¥12" },
    };

    public bool IsReady;
    // The last thing asked of the store, e.g. "buy 4", "rating", "moreGames".
    public string lastRequest;

    // Raised with the product id when a purchase completes.
    public event Action<string> PurchaseSucceeded;

    public void Init(Action onReady)
    {
        IsReady = true;
        onReady();
    }

    public string GetPrice(string productId)
    {
        return prices.TryGetValue(productId, out string price) ? price : "";
    }

    // The purchase is left unpaid: it never completes by itself.
    public void Buyproduct(string productId)
    {
        lastRequest = "buy " + productId;
    }

    // Only a test's own call marks a product bought.
    public void CompletePurchase(string productId)
    {
        PurchaseSucceeded?.Invoke(productId);
    }

    public void OpenRating()
    {
        lastRequest = "rating";
    }

    public void OpenMoreGames()
    {
        lastRequest = "moreGames";
    }
}
