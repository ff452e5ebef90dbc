// Stand-in for the Java side of the MoPub plug-in, com.solvavo.unityandroidmopubplugin.MopubPlugin,
// which MoPubBinding calls through AndroidJavaObject. Like the device plug-in it answers each request
// by a message to the MoPubManager object (UnityPlayer.UnitySendMessage, delivered on a later frame),
// always for the ad unit the request named: a requested interstitial or rewarded video loads, a shown
// interstitial is dismissed when the player closes it, a shown rewarded video plays, rewards and
// closes, and a created banner loads with its height.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using com.unity3d.player;

namespace com.solvavo.unityandroidmopubplugin
{
    public class MopubPlugin
    {
        private const string MANAGER_OBJECT = "MoPubManager";

        /// <summary>What the ad network pays for one rewarded video watched to the end.</summary>
        private const float REWARD_AMOUNT = 1f;

        /// <summary>Banner sizes in pixels, indexed by the MoPubBannerType number.</summary>
        private static readonly float[] BANNER_WIDTHS = { 320f, 300f, 728f, 160f };
        private static readonly float[] BANNER_HEIGHTS = { 50f, 250f, 90f, 600f };

        private static MopubPlugin instance_;

        private readonly HashSet<string> interstitials_ = new HashSet<string>();
        private readonly HashSet<string> rewardedVideos_ = new HashSet<string>();
        private string banner_;

        public static MopubPlugin instance()
        {
            if (instance_ == null) instance_ = new MopubPlugin();
            return instance_;
        }

        public void setContext(object context) { }

        public void _moPubEnableDebug(bool enable) { }

        /// <summary>One banner at a time, shown as soon as it is created.</summary>
        public void _moPubCreateBanner(int bannerType, int position, string adUnitId)
        {
            banner_ = adUnitId;
            Debug.Log("MoPub banner " + adUnitId + " shown");
            Send("adViewDidLoadAd", JsonSerializer.Serialize(new { adUnitId, height = BANNER_HEIGHTS[bannerType] }));
        }

        public float _moPubGetBannerViewportWidth(int bannerType) { return BANNER_WIDTHS[bannerType] / Screen.width; }

        public float _moPubGetBannerViewportHeight(int bannerType) { return BANNER_HEIGHTS[bannerType] / Screen.height; }

        public void _moPubDestroyBanner()
        {
            if (banner_ != null) Debug.Log("MoPub banner " + banner_ + " destroyed");
            banner_ = null;
        }

        public void _moPubShowBanner(bool shouldShow)
        {
            if (banner_ != null) Debug.Log("MoPub banner " + banner_ + (shouldShow ? " shown" : " hidden"));
        }

        public void _moPubRequestInterstitialAd(string adUnitId, string keywords)
        {
            interstitials_.Add(adUnitId);
            Send("interstitialDidLoadAd", adUnitId);
        }

        /// <summary>A loaded interstitial is used up by showing it; one not loaded fails.</summary>
        public void _moPubShowInterstitialAd(string adUnitId)
        {
            Send(interstitials_.Remove(adUnitId) ? "interstitialDidDismiss" : "interstitialDidFailToLoadAd", adUnitId);
        }

        public void _moPubInitializeRewardedVideo() { }

        public void _moPubRequestRewardedVideo(string adUnitId, string json)
        {
            rewardedVideos_.Add(adUnitId);
            Send("onRewardedVideoLoaded", adUnitId);
        }

        public void _moPubShowRewardedVideo(string adUnitId)
        {
            if (!rewardedVideos_.Remove(adUnitId))
            {
                Send("onRewardedVideoFailedToPlay", adUnitId);
                return;
            }
            Send("onRewardedVideoShown", adUnitId);
            Send("onRewardedVideoReceivedReward", JsonSerializer.Serialize(new { adUnitId, amount = REWARD_AMOUNT }));
            Send("onRewardedVideoClosed", adUnitId);
        }

        public void _moPubOnBackPressed() { }

        public void _moPubOnPause() { }

        public void _moPubOnResume() { }

        public void _moPubOnDestroy() { }

        private static void Send(string method, string message)
        {
            UnityPlayer.UnitySendMessage(MANAGER_OBJECT, method, message);
        }
    }
}
