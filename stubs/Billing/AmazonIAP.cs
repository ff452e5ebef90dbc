// Stand-in for the Amazon in-app purchasing plug-in's own parts (AmazonIAPManager, AmazonReceipt);
// the store itself answers through IAP and BillingStore.
using UnityEngine;

public class AmazonIAPManager : MonoBehaviour
{
}

public class AmazonReceipt
{
    public string token;
}
