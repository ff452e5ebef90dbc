/*
 * Forwards ad calls from Unity C# to an Android Java plugin object through Unity's JNI bridge.
 * Most public wrappers first check for Android and otherwise do nothing, with the two size queries
 * returning 0. The private helpers lazily build three cached handles with InitPlugin and check
 * them with Validate. They then call the plugin directly when a float result is needed, or queue
 * the call on the activity's UI thread. Invalidate clears the handles so the next bridged call
 * rebuilds them.
 */
using System.Collections.Generic;
using UnityEngine;
using MassUtilsCollection.MiniJSON;

public class MoPubBinding
{

    /// <summary>
    /// The plugin instance returned by the Java class's static "instance" method. It is null until
    /// InitPlugin succeeds and again after Invalidate.
    /// </summary>
    private static AndroidJavaObject androidMopubPlugin_ = null;
    /// <summary>
    /// The current Unity activity, read from UnityPlayer.currentActivity. It is handed to the
    /// plugin through setContext and is also the object every queued call is posted through.
    /// </summary>
    private static AndroidJavaObject activityContext_ = null;
    /// <summary>
    /// The handle to the Java plugin class, kept so InitPlugin can fetch the instance from it.
    /// </summary>
    private static AndroidJavaClass pluginClass_ = null;

    public static void enableLocationSupport(bool shouldUseLocation)
    {

    }

    public static void enableDebug(bool enable)
    {
        // On any other platform the call is skipped entirely, so these wrappers are no-ops in the
        // editor.
        if (Application.platform == RuntimePlatform.Android)
        {
            _moPubEnableDebug(enable);
        }
    }

    /// <summary>
    /// The enums cross the bridge as their integer values, so renumbering or reordering their
    /// members changes what the plugin receives.
    /// </summary>
    public static void createBanner(MoPubBannerType bannerType, MoPubAdPosition position, string adUnitId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            _moPubCreateBanner((int)bannerType, (int)position, adUnitId);
        }
    }

    /// <summary>
    /// Returns 0 both off Android and when the plugin cannot be initialized, so a 0 result does not
    /// show which case happened.
    /// </summary>
    public static float GetBannerViewportWidth(MoPubBannerType bannerType)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return _moPubGetBannerViewportWidth((int)bannerType);
        }
        return 0;
    }

    public static float GetBannerViewportHeight(MoPubBannerType bannerType)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return _moPubGetBannerViewportHeight((int)bannerType);
        }
        return 0;
    }

    public static void destroyBanner()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            _moPubDestroyBanner();
        }
    }

    public static void showBanner(bool shouldShow)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            _moPubShowBanner(shouldShow);
        }
    }

    public static void refreshAd(string keywords)
    {

    }

    /// <summary>
    /// A null keywords value is passed through unchanged to the plugin.
    /// </summary>
    public static void requestInterstitialAd(string adUnitId, string keywords = null)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            _moPubRequestInterstitialAd(adUnitId, keywords);
        }
    }

    public static void showInterstitialAd(string adUnitId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            _moPubShowInterstitialAd(adUnitId);
        }
    }

    public static void initializeRewardedVideo()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            _moPubInitializeRewardedVideo();
        }
    }

    public static void requestRewardedVideo(string adUnitId, List<MoPubMediationSetting> mediationSettings = null)
    {
        // Serialization runs before the platform check, so it happens on every platform. A null
        // list stays null rather than becoming a JSON string.
        string mediationSettingsJson = mediationSettings != null ? Json.Serialize(mediationSettings) : null;
        if (Application.platform == RuntimePlatform.Android)
        {
            _moPubRequestRewardedVideo(adUnitId, mediationSettingsJson);
        }
    }

    public static void showRewardedVideo(string adUnitId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            _moPubShowRewardedVideo(adUnitId);
        }
    }

    public static void onBackPressed()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            _moPubOnBackPressed();
        }
    }

    public static void onPause()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            _moPubOnPause();
        }
    }

    public static void onResume()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            _moPubOnResume();
        }
    }

    public static void onDestroy()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            _moPubOnDestroy();
        }
    }

    /// <summary>
    /// After this, the next bridged call finds Validate false and re-runs InitPlugin, fetching
    /// fresh handles.
    /// </summary>
    public static void Invalidate()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            _moPubInvalidate();
        }
    }

    /// <summary>
    /// Returns true only when all three handles are non-null. It does not check whether the Java
    /// objects they point to are still usable.
    /// </summary>
    static bool Validate()
    {
        if (androidMopubPlugin_ == null) return false;
        if (activityContext_ == null) return false;
        if (pluginClass_ == null) return false;
        return true;
        
    }

    /// <summary>
    /// Fills in only the handles that are currently null. The activity is fetched before the
    /// instance because setContext receives it, so setContext runs once each time a new instance is
    /// created.
    /// </summary>
    private static void InitPlugin()
    {
        if (activityContext_ == null)
        {
            // The using block disposes only the UnityPlayer class handle; the activity object read
            // from it stays cached.
            using (AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                activityContext_ = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
        if (pluginClass_ == null)
        {
            pluginClass_ = new AndroidJavaClass("com.solvavo.unityandroidmopubplugin.MopubPlugin");
        }
        if (pluginClass_ != null && androidMopubPlugin_ == null)
        {
            androidMopubPlugin_ = pluginClass_.CallStatic<AndroidJavaObject>("instance");
            // Binds the plugin to the same activity that later receives the runOnUiThread calls.
            androidMopubPlugin_.Call("setContext", activityContext_);
        }
    }

    /// <summary>
    /// Only resets the fields, which makes Validate fail and forces a full InitPlugin on the next
    /// call.
    /// </summary>
    private static void _moPubInvalidate()
    {
        activityContext_ = null;
        pluginClass_ = null;
        androidMopubPlugin_ = null;
    }

    private static void _moPubEnableDebug(bool enable)
    {
        // The first check triggers lazy initialization on first use. The second check drops the
        // call silently if any handle is still null, so no exception or error is reported.
        if (!Validate()) InitPlugin();
        if (!Validate()) return;

        // The plugin call is queued on the Android UI thread, and this method returns before it
        // runs. The arguments and the plugin handle are captured by the lambda, so an Invalidate
        // in between does not reach the queued call.
        AndroidJavaObject plugin = androidMopubPlugin_;
        activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            plugin.Call("_moPubEnableDebug", enable);
        }));
    }

    private static void _moPubCreateBanner(int bannerType, int position, string adUnitId)
    {
        if (!Validate()) InitPlugin();
        if (!Validate()) return;

        AndroidJavaObject plugin = androidMopubPlugin_;
        activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            plugin.Call("_moPubCreateBanner", bannerType, position, adUnitId);
        }));
    }

    /// <summary>
    /// Unlike the other helpers, this calls the plugin synchronously on the calling thread, because
    /// a queued runnable would return before any width exists. Being public, it can also be called
    /// without the platform check that GetBannerViewportWidth adds.
    /// </summary>
    public static float _moPubGetBannerViewportWidth(int bannerType)
    {
        if (!Validate()) InitPlugin();
        if (!Validate()) return 0;
        return androidMopubPlugin_.Call<float>("_moPubGetBannerViewportWidth", bannerType);
    }

    public static float _moPubGetBannerViewportHeight(int bannerType)
    {
        if (!Validate()) InitPlugin();
        if (!Validate()) return 0;
        // Has the same synchronous call and the same 0 fallback as the width query.
        return androidMopubPlugin_.Call<float>("_moPubGetBannerViewportHeight", bannerType);
    }

    /// <summary>
    /// Calls posted from one thread enter the UI thread's queue in order, so a destroy issued after
    /// a create runs after it.
    /// </summary>
    private static void _moPubDestroyBanner()
    {
        if (!Validate()) InitPlugin();
        if (!Validate()) return;

        AndroidJavaObject plugin = androidMopubPlugin_;
        activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            plugin.Call("_moPubDestroyBanner");

        }));
    }

    private static void _moPubShowBanner(bool shouldShow)
    {
        if (!Validate()) InitPlugin();
        if (!Validate()) return;

        AndroidJavaObject plugin = androidMopubPlugin_;
        activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            plugin.Call("_moPubShowBanner", shouldShow);
        }));
    }

    /// <summary>
    /// keywords may be null when requestInterstitialAd was called without it; the null is passed on
    /// as is.
    /// </summary>
    private static void _moPubRequestInterstitialAd(string adUnitId, string keywords)
    {
        if (!Validate()) InitPlugin();
        if (!Validate()) return;

        AndroidJavaObject plugin = androidMopubPlugin_;
        activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            plugin.Call("_moPubRequestInterstitialAd", adUnitId, keywords);
        }));
    }

    private static void _moPubShowInterstitialAd(string adUnitId)
    {
        if (!Validate()) InitPlugin();
        if (!Validate()) return;

        AndroidJavaObject plugin = androidMopubPlugin_;
        activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            plugin.Call("_moPubShowInterstitialAd", adUnitId);
        }));
    }

    private static void _moPubInitializeRewardedVideo()
    {
        if (!Validate()) InitPlugin();
        if (!Validate()) return;

        AndroidJavaObject plugin = androidMopubPlugin_;
        activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            plugin.Call("_moPubInitializeRewardedVideo");

        }));
    }

    /// <summary>
    /// json is null whenever requestRewardedVideo received no mediation settings.
    /// </summary>
    private static void _moPubRequestRewardedVideo(string adUnitId, string json)
    {
        if (!Validate()) InitPlugin();
        if (!Validate()) return;

        AndroidJavaObject plugin = androidMopubPlugin_;
        activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            plugin.Call("_moPubRequestRewardedVideo", adUnitId, json);

        }));
    }

    private static void _moPubShowRewardedVideo(string adUnitId)
    {
        if (!Validate()) InitPlugin();
        if (!Validate()) return;

        AndroidJavaObject plugin = androidMopubPlugin_;
        activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            plugin.Call("_moPubShowRewardedVideo", adUnitId);

        }));
    }

    /// <summary>
    /// This is public and queued, so the plugin handles the back press only after this method has
    /// already returned.
    /// </summary>
    public static void _moPubOnBackPressed()
    {
        if (!Validate()) InitPlugin();
        if (!Validate()) return;

        AndroidJavaObject plugin = androidMopubPlugin_;
        activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            plugin.Call("_moPubOnBackPressed");

        }));
    }

    /// <summary>
    /// Because the call is queued, the plugin's pause handling runs after this method returns, not
    /// during it.
    /// </summary>
    public static void _moPubOnPause()
    {
        if (!Validate()) InitPlugin();
        if (!Validate()) return;

        AndroidJavaObject plugin = androidMopubPlugin_;
        activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            plugin.Call("_moPubOnPause");

        }));
    }

    /// <summary>
    /// Resume follows the same queued path as pause, so a pause and resume issued in that order
    /// reach the plugin in that order.
    /// </summary>
    public static void _moPubOnResume()
    {

        if (!Validate()) InitPlugin();
        if (!Validate()) return;

        AndroidJavaObject plugin = androidMopubPlugin_;
        activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            plugin.Call("_moPubOnResume");

        }));
    }

    /// <summary>
    /// Uses the cached handles and does not clear them; only Invalidate resets the fields.
    /// </summary>
    public static void _moPubOnDestroy()
    {
        if (!Validate()) InitPlugin();
        if (!Validate()) return;


        AndroidJavaObject plugin = androidMopubPlugin_;
        activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            plugin.Call("_moPubOnDestroy");

        }));
    }

}
