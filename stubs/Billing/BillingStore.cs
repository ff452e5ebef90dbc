// Stand-in for the app store's side of billing (Google Play, Amazon): the product catalogue, read from
// Billing/catalogue.json beside the program, and the purchases. The player pays for nothing here, so
// there are none until a test records one; the purchase-verify server accepts only a recorded one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public static class BillingStore
{
    public class Product
    {
        public string id;
        public string title;
        public string price;
        public string currency;
    }

    public class Purchase
    {
        public string productId;
        public string receipt;
        public string token;
    }

    private static List<Product> catalogue_;
    private static readonly List<Purchase> purchases_ = new List<Purchase>();

    public static List<Product> Catalogue
    {
        get
        {
            if (catalogue_ == null)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Billing", "catalogue.json");
                catalogue_ = JsonSerializer.Deserialize<List<Product>>(File.ReadAllText(file), new JsonSerializerOptions { IncludeFields = true });
            }
            return catalogue_;
        }
    }

    /// <summary>Only a test calls this: the player owns the product from now on, with a receipt.</summary>
    public static Purchase RecordPurchase(string productId)
    {
        string token = Guid.NewGuid().ToString("N");
        Purchase purchase = new Purchase { productId = productId, token = token };
        purchase.receipt = JsonSerializer.Serialize(new Dictionary<string, string> { { "productId", productId }, { "purchaseToken", token } });
        lock (purchases_) purchases_.Add(purchase);
        return purchase;
    }

    public static void ClearPurchases()
    {
        lock (purchases_) purchases_.Clear();
    }

    public static Purchase FindPurchase(string productId)
    {
        lock (purchases_) return purchases_.Find(p => p.productId == productId);
    }

    /// <summary>A purchase is proven by its token, which the app sends as the receipt's signature.</summary>
    public static Purchase FindPurchaseByToken(string token)
    {
        lock (purchases_) return purchases_.Find(p => p.token == token);
    }
}
