// Stand-in for the Google Play billing plug-in's own parts (GoogleIAB, GooglePurchase); the store
// itself answers through IAP and BillingStore.
public static class GoogleIAB
{
    /// <summary>The stand-in store signs with the purchase token only, so there is nothing to verify.</summary>
    public static void setAutoVerifySignatures(bool shouldVerify)
    {
    }
}

public class GooglePurchase
{
    public string originalJson;
    public string signature;
}
