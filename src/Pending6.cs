// TEMPORARY compile-only, inert declarations for issue 6 (ads, purchases, free coins and servers).
// Each is replaced by the real stand-in in its own file; this file is then deleted.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoPubManager : MonoBehaviour
{
    public class BannerData { public string adUnitId; public float height; }
    public class RewardedVideoData { public string adUnitId; public float amount; }
    public static event Action<string> adViewDidFailToLoadAdEvent;
    public static event Action<BannerData> adViewDidLoadAdEvent;
    public static event Action<string> interstitialDidDismissEvent;
    public static event Action<string> interstitialDidExpireEvent;
    public static event Action<string> interstitialDidFailToLoadAdEvent;
    public static event Action<string> interstitialDidLoadAdEvent;
    public static event Action<string> onRewardedVideoClosedEvent;
    public static event Action<string> onRewardedVideoExpiredEvent;
    public static event Action<string> onRewardedVideoFailedEvent;
    public static event Action<string> onRewardedVideoFailedToPlayEvent;
    public static event Action<string> onRewardedVideoLeavingApplicationEvent;
    public static event Action<string> onRewardedVideoLoadedEvent;
    public static event Action<RewardedVideoData> onRewardedVideoReceivedRewardEvent;
    public static event Action<string> onRewardedVideoShownEvent;
}

public class MoPubMediationSetting : Dictionary<string, object> { }

public class TapjoyPlugin : MonoBehaviour
{
    public static event Action connectCallFailed;
    public static event Action connectCallSucceeded;
    public static event Action<int> getTapPointsSucceeded;
    public static event Action<int> spendTapPointsSucceeded;
    public static void ActionComplete(string actionId) { }
    public static void GetTapPoints() { }
    public static void RequestTapjoyConnect(string sdkKey, Dictionary<string, object> flags) { }
    public static void ShowOfferWallPlacement(string placementName) { }
    public static void SpendTapPoints(int points) { }
}

public static class TapjoyPluginAndroid
{
    public static void CreatePlacement(string placementGuid, string placementName) { }
    public static bool IsPlacementContentAvailable(string placementGuid) { return default; }
    public static bool IsPlacementContentReady(string placementGuid) { return default; }
    public static void RequestPlacementContent(string placementGuid) { }
    public static void ShowPlacementContent(string placementGuid) { }
}

public class AmazonIAPManager : MonoBehaviour { }
public class AmazonReceipt { public string token; }
public static class GoogleIAB { public static void setAutoVerifySignatures(bool shouldVerify) { } }
public class GooglePurchase { public string originalJson; public string signature; }
public class IAPProduct { public string currencyCode; public string description; public string price; public string productId; public string title; }

public static class IAP
{
    public static string amazonUserId_;
    public static AmazonReceipt GetAmazonPurchaseFromPlatformId(string platformId) { return default; }
    public static GooglePurchase GetGooglePurchaseFromPlatformId(string platformId) { return default; }
    public static void SetAmazonIAP() { }
    public static void init(string androidPublicKey, Action<bool> completionHandler) { }
    public static void purchaseConsumableProduct(string productId, Action<bool, string, string> completionHandler) { }
    public static void purchaseNonconsumableProduct(string productId, Action<bool, string, string> completionHandler) { }
    public static void requestProductData(string[] iosProductIdentifiers, string[] productIdentifiers, Action<List<IAPProduct>> completionHandler) { }
    public static void restoreCompletedTransactionsAmazon(string[] productIdentifiers, Action<string, string, string> completionHandler) { }
    public static void restoreCompletedTransactionsAndroid(string[] productIdentifiers, Action<string, string, string> completionHandler) { }
}
