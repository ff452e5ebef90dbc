// Stand-in for the MoPub ads SDK's MoPubManager: the object (named MoPubManager) that the Android
// plug-in sends its messages to. Each message method raises the static event of the same name.
using System;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Passes the plug-in's messages on as static events; with no subscriber a message is dropped, and
/// ad unit ids pass through unparsed. Banner-load and reward messages carry JSON, which is
/// deserialized into BannerData or RewardedVideoData first; IncludeFields matters because both
/// classes hold only public fields, which System.Text.Json otherwise skips, leaving adUnitId null
/// and numbers zero.
/// </summary>
public class MoPubManager : MonoBehaviour
{
    public class BannerData
    {
        public string adUnitId;
        public float height;
    }

    public class RewardedVideoData
    {
        public string adUnitId;
        public float amount;
    }

    private static readonly JsonSerializerOptions json_ = new JsonSerializerOptions { IncludeFields = true };

    public static event Action<BannerData> adViewDidLoadAdEvent;
    public static event Action<string> adViewDidFailToLoadAdEvent;
    public static event Action<string> interstitialDidLoadAdEvent;
    public static event Action<string> interstitialDidFailToLoadAdEvent;
    public static event Action<string> interstitialDidDismissEvent;
    public static event Action<string> interstitialDidExpireEvent;
    public static event Action<string> onRewardedVideoLoadedEvent;
    public static event Action<string> onRewardedVideoFailedEvent;
    public static event Action<string> onRewardedVideoExpiredEvent;
    public static event Action<string> onRewardedVideoShownEvent;
    public static event Action<string> onRewardedVideoFailedToPlayEvent;
    public static event Action<RewardedVideoData> onRewardedVideoReceivedRewardEvent;
    public static event Action<string> onRewardedVideoClosedEvent;
    public static event Action<string> onRewardedVideoLeavingApplicationEvent;

    void adViewDidLoadAd(string json) { if (adViewDidLoadAdEvent != null) adViewDidLoadAdEvent(JsonSerializer.Deserialize<BannerData>(json, json_)); }
    void adViewDidFailToLoadAd(string adUnitId) { if (adViewDidFailToLoadAdEvent != null) adViewDidFailToLoadAdEvent(adUnitId); }
    void interstitialDidLoadAd(string adUnitId) { if (interstitialDidLoadAdEvent != null) interstitialDidLoadAdEvent(adUnitId); }
    void interstitialDidFailToLoadAd(string adUnitId) { if (interstitialDidFailToLoadAdEvent != null) interstitialDidFailToLoadAdEvent(adUnitId); }
    void interstitialDidDismiss(string adUnitId) { if (interstitialDidDismissEvent != null) interstitialDidDismissEvent(adUnitId); }
    void interstitialDidExpire(string adUnitId) { if (interstitialDidExpireEvent != null) interstitialDidExpireEvent(adUnitId); }
    void onRewardedVideoLoaded(string adUnitId) { if (onRewardedVideoLoadedEvent != null) onRewardedVideoLoadedEvent(adUnitId); }
    void onRewardedVideoFailed(string adUnitId) { if (onRewardedVideoFailedEvent != null) onRewardedVideoFailedEvent(adUnitId); }
    void onRewardedVideoExpired(string adUnitId) { if (onRewardedVideoExpiredEvent != null) onRewardedVideoExpiredEvent(adUnitId); }
    void onRewardedVideoShown(string adUnitId) { if (onRewardedVideoShownEvent != null) onRewardedVideoShownEvent(adUnitId); }
    void onRewardedVideoFailedToPlay(string adUnitId) { if (onRewardedVideoFailedToPlayEvent != null) onRewardedVideoFailedToPlayEvent(adUnitId); }
    void onRewardedVideoReceivedReward(string json) { if (onRewardedVideoReceivedRewardEvent != null) onRewardedVideoReceivedRewardEvent(JsonSerializer.Deserialize<RewardedVideoData>(json, json_)); }
    void onRewardedVideoClosed(string adUnitId) { if (onRewardedVideoClosedEvent != null) onRewardedVideoClosedEvent(adUnitId); }
    void onRewardedVideoLeavingApplication(string adUnitId) { if (onRewardedVideoLeavingApplicationEvent != null) onRewardedVideoLeavingApplicationEvent(adUnitId); }
}
