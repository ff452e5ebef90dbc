// Stand-in for the combined billing plug-in (IAP, IAPProduct) over Google Play and Amazon. It answers
// at once from BillingStore: products from the catalogue; every purchase answers unpaid (a product
// the player already owns is found through GetGooglePurchaseFromPlatformId or
// GetAmazonPurchaseFromPlatformId); a restore returns the owned products, or one empty answer.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IAPProduct
{
    public string productId;
    public string title;
    public string price;
    public string description;
    public string currencyCode;
}

public static class IAP
{
    public static string amazonUserId_;

    public static void SetAmazonIAP()
    {
        amazonUserId_ = "amazon-" + SystemInfo.deviceUniqueIdentifier;
    }

    public static void init(string androidPublicKey, Action<bool> completionHandler)
    {
        if (completionHandler != null) completionHandler(true);
    }

    public static void requestProductData(string[] iosProductIdentifiers, string[] productIdentifiers, Action<List<IAPProduct>> completionHandler)
    {
        List<IAPProduct> products = new List<IAPProduct>();
        foreach (BillingStore.Product product in BillingStore.Catalogue)
        {
            if (Array.IndexOf(productIdentifiers, product.id) < 0) continue;
            products.Add(new IAPProduct { productId = product.id, title = product.title, price = product.price, description = string.Empty, currencyCode = product.currency });
        }
        completionHandler(products);
    }

    public static void purchaseConsumableProduct(string productId, Action<bool, string, string> completionHandler)
    {
        // Every purchase is declined at once here, with no store purchase dialog such as the real
        // plug-in opens on a device.
        completionHandler(false, "Payment declined: " + productId, null);
    }

    public static void purchaseNonconsumableProduct(string productId, Action<bool, string, string> completionHandler)
    {
        completionHandler(false, "Payment declined: " + productId, null);
    }

    public static GooglePurchase GetGooglePurchaseFromPlatformId(string platformId)
    {
        BillingStore.Purchase purchase = BillingStore.FindPurchase(platformId);
        return purchase == null ? null : new GooglePurchase { originalJson = purchase.receipt, signature = purchase.token };
    }

    public static AmazonReceipt GetAmazonPurchaseFromPlatformId(string platformId)
    {
        BillingStore.Purchase purchase = BillingStore.FindPurchase(platformId);
        return purchase == null ? null : new AmazonReceipt { token = purchase.token };
    }

    public static void restoreCompletedTransactionsAndroid(string[] productIdentifiers, Action<string, string, string> completionHandler)
    {
        Restore(productIdentifiers, completionHandler);
    }

    public static void restoreCompletedTransactionsAmazon(string[] productIdentifiers, Action<string, string, string> completionHandler)
    {
        Restore(productIdentifiers, completionHandler);
    }

    private static void Restore(string[] productIdentifiers, Action<string, string, string> completionHandler)
    {
        bool found = false;
        foreach (string productId in productIdentifiers)
        {
            BillingStore.Purchase purchase = BillingStore.FindPurchase(productId);
            if (purchase == null) continue;
            found = true;
            completionHandler(productId, purchase.receipt, purchase.token);
        }
        if (!found) completionHandler(null, "No purchases to restore", null);
    }
}
