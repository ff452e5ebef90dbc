/*
 * Holds the shared state of a singleton MonoBehaviour that wraps platform services for a Unity
 * game: device data, store purchases, MoPub ads, leaderboards, notifications, Tapjoy free coins
 * and Facebook. Awake runs Initialize, which loads a MassPackConfig asset from Resources, derives
 * the platform tag from its build setting, fills DeviceData and then starts each service module in
 * a fixed order. The modules are the partial methods of this class, and they all read
 * massPackConfig_ and deviceData_.platform_. Static helpers here keep one lazily created handle to
 * the native Android plugin, which any caller that needs Java calls reuses.
 */
using UnityEngine;
using System.Collections.Generic;
using SolvaVo.Collections;
using MassUtilsCollection.MiniJSON;

public partial class MassPack : Singleton<MassPack> {

    /// <summary>
    /// String tags stored in DeviceData.platform_. The service modules switch on these exact
    /// values, so a platform that has no case in a dispatch switch gets that operation's default
    /// error 0.
    /// </summary>
    public const string DEVICE_PLATFORM_UNKNOWN = "DevicePlatformUnknown";
    public const string DEVICE_PLATFORM_IOS = "DevicePlatformIos";
    public const string DEVICE_PLATFORM_ANDROID = "DevicePlatformAndroid";
    public const string DEVICE_PLATFORM_AMAZON = "DevicePlatformAmazon";
    public const string DEVICE_PLATFORM_APPLE_TV = "DevicePlatformAppleTv";
    public const string DEVICE_PLATFORM_PC_STEAM = "DevicePlatformPcSteam";
    public const string DEVICE_PLATFORM_PS4 = "DevicePlatformPs4";
    public const string DEVICE_PLATFORM_PS_VITA = "DevicePlatformPsVita";

    /// <summary>
    /// Tags for DeviceData.type_. SetActiveDevice picks only phone or tablet, and the MoPub ad ids
    /// are looked up with this value.
    /// </summary>
    public const string DEVICE_TYPE_UNKNOWN = "DeviceTypeUnknown";
    public const string DEVICE_TYPE_PHONE = "DeviceTypePhone";
    public const string DEVICE_TYPE_TABLET = "DeviceTypeTablet";
    public const string DEVICE_TYPE_CONSOLE = "DeviceTypeConsole";
    public const string DEVICE_TYPE_HANDHELD_CONSOLE = "DeviceTypeHandheldConsole";
    public const string DEVICE_TYPE_PC = "DeviceTypePc";

    /// <summary>
    /// Resources path, without extension, that LoadConfig passes to Resources.Load. The asset must
    /// sit at this path under a Resources folder, or massPackConfig_ stays null.
    /// </summary>
    public const string MASS_PACK_CONFIG_RESOURCES_PATH = "MassPack/MassPackConfig";

    /// <summary>
    /// Quiet period in seconds for a restore. Each restore result re-arms a timer of this length,
    /// and the restore is closed when no further result arrives within it.
    /// </summary>
    private const float STOP_IAP_RESTORE_PRODUCTS_ANDROID_TIME = 1f;
    private const float STOP_IAP_RESTORE_PRODUCTS_AMAZON_TIME = 1f;

    /// <summary>
    /// Store link prefixes that get the package name appended. The market form opens the store app
    /// through an Android intent. The web form is the fallback given to Application.OpenURL when
    /// that intent throws.
    /// </summary>
    public const string MARKET_GOOGLE_URL = "market://details?id=";
    public const string WEB_GOOGLE_URL = "https://play.google.com/store/apps/details?id=";
    public const string MARKET_AMAZON_URL = "amzn://apps/android?p=";
    public const string WEB_AMAZON_URL = "http://www.amazon.com/gp/mas/dl/android?p=";

    public enum FreeCoinsType
    {
        UNITY_ADS,
        CHARTBOOST,
        TAPJOY,

        UNKNOWN
    };

    public enum FreeCoinsState
    {
        NOT_LOADED,
        LOADING,
        LOADED,
        SHOWING
    };

    public enum GameControllerType
    {
        TOUCH,
        APPLE_TV_REMOTE,
        PLAYSTATION_GAMEPAD,
        XBOX_GAMEPAD,
        UNKNOWN_GAMEPAD
    };

    /// <summary>
    /// Device description filled once by SetActiveDevice and sent as form fields by
    /// DefaultDeviceServerDataForm. platform_ and type_ start as the unknown tags and keep them
    /// until Initialize runs.
    /// </summary>
    public class DeviceData
    {
        public string platform_ = DEVICE_PLATFORM_UNKNOWN;
        public string type_ = DEVICE_TYPE_UNKNOWN;
        public string uniqueId_;
        public string pushId_;
        public string platformName_;
        public string model_;
        public string name_;
        public string os_;
        /// <summary>
        /// Offset of local time from UTC in whole seconds, for example 7200 for UTC+2.
        /// </summary>
        public int timeZone_;
    };

    /// <summary>
    /// Single shared instance. GetDeviceData hands out this same object, so a caller that changes a
    /// field changes it for every module.
    /// </summary>
    public DeviceData deviceData_ = new DeviceData();

    /// <summary>
    /// Configured product plus the localised fields filled in by a product request. An empty price_
    /// is what marks a product as not yet loaded.
    /// </summary>
    public class MassPackIAPProduct
    {
        public string id_;
        public MassPackConfig.IAPType type_;
        public string platformId_;
        public string title_;
        public string price_;
        public string description_;
        public string currencyCode_;
    };

    /// <summary>
    /// Purchase record used for server verification. id_ is the logical product id and platformId_
    /// the store id. receipt_ and signature_ come from the store callback.
    /// </summary>
    public class MassPackIAP
    {
        public string id_;
        public string platformId_;
        public string receipt_;
        public string signature_;
    };

    private MassPackConfig massPackConfig_;
    private System.Action eventGameCenterLogout_;
    /// <summary>
    /// Set just before each Social.localUser.Authenticate call and cleared by the first callback
    /// that sees it set, so only one pending authentication reports its result.
    /// </summary>
    private bool gameCenterCanAuthenticate_ = false;
    /// <summary>
    /// Configured products that have a store id. InitializeIAP creates this list before checking
    /// the config, so lookups also work on an empty list.
    /// </summary>
    private List<MassPackIAPProduct> IAPProducts_;
    /// <summary>
    /// Purchase being bought or verified. Each buy replaces it with a fresh object, and
    /// SetActiveIAPRestore points it at a restore entry.
    /// </summary>
    private MassPackIAP activeIAP_ = new MassPackIAP();
    /// <summary>
    /// Purchases gathered during the current restore. A new list is created at the start of each
    /// restore.
    /// </summary>
    private List<MassPackIAP> activeIAPRestore_ = new List<MassPackIAP>();
    private bool isIapAvailableAndroid_ = false;
    /// <summary>
    /// True while a restore accepts results. Once the stop timer clears it, the callback ignores
    /// any late results.
    /// </summary>
    private bool isAndroidRestoreRunning_ = false;
    private bool isIapAvailableAmazon_ = false;
    private bool isAmazonRestoreRunning_ = false;

    #region MoPub

    public enum MopubInterstitialAdState
    {
        NOT_LOADED,
        LOADING,
        LOADED,
        SHOWING
    };

    public enum MopubRewardedAdState
    {
        NOT_LOADED,
        LOADING,
        LOADED,
        SHOWING
    };

    /// <summary>
    /// LOADING_AND_HIDE means a hide was requested while the banner was still loading, so the load
    /// handler hides the banner as soon as it appears.
    /// </summary>
    public enum MopubBannerAdState
    {
        NOT_LOADED,
        LOADING,
        LOADING_AND_HIDE,
        LOADED,
        SHOWING
    };

    [System.Serializable]
    public class MopubInterstitialAd
    {
        public string id_;
        public string platformId_;
        public MopubInterstitialAdState state_;

        public MopubInterstitialAd()
        {
            id_ = System.String.Empty;
            platformId_ = System.String.Empty;

            state_ = MopubInterstitialAdState.NOT_LOADED;
        }
    };

    [System.Serializable]
    public class MopubRewardedAd
    {
        public string id_;
        public string platformId_;
        public MopubRewardedAdState state_;
        public List<MoPubMediationSetting> mediationSettings_;
        /// <summary>
        /// The reward event sets these during playback and the close handler reads them.
        /// ResetReward clears them before each show, so a reward from an earlier view is not
        /// reported again.
        /// </summary>
        public bool isReward_;
        public int rewardAmount_;

        public MopubRewardedAd()
        {
            id_ = System.String.Empty;
            platformId_ = System.String.Empty;

            state_ = MopubRewardedAdState.NOT_LOADED;
            mediationSettings_ = null;
            ResetReward();
        }

        public void ResetReward()
        {
            isReward_ = false;
            rewardAmount_ = 0;
        }
    };

    [System.Serializable]
    public class MopubBannerAd
    {
        public string id_;
        public string platformId_;
        public float height_;
        public MopubBannerAdState state_;
        public MoPubBannerType size_;
        public MoPubAdPosition position_;

        public MopubBannerAd()
        {
            id_ = System.String.Empty;
            platformId_ = System.String.Empty;

            height_ = 0f;
            state_ = MopubBannerAdState.NOT_LOADED;
        }
    };

    /// <summary>
    /// Local-clock seconds (see GetSystemSeconds) of the last interstitial dismissal, or of a
    /// rewarded close when that option is on. The start value of 0 makes the first gap about 6e10
    /// seconds, which passes any int minimum.
    /// </summary>
    public long MopubInterstitialAdLastShowTime_ = 0;


    /// <summary>
    /// Java-side handles shared by all instances. InitMassPackPlugin fills them lazily, and
    /// ValidateMassPackPlugin requires all three before any plugin call.
    /// </summary>
    public static UnityEngine.AndroidJavaObject androidMasspackPlugin_ = null;
    public static UnityEngine.AndroidJavaObject activityContext_ = null;
    public static UnityEngine.AndroidJavaClass androidMasspackPluginClass_ = null;

    private List<MopubInterstitialAd> MopubInterstitialAds_;
    private List<MopubRewardedAd> MopubRewardedAds_;
    private List<MopubBannerAd> MopubBannerAds_;

    /// <summary>
    /// Values that _MopubUnityPause saves when a full-screen ad pauses the game and restores when
    /// the ad ends. They are static because the pause helper is static.
    /// </summary>
    private static float mopubLastTimeScale_ = 1f;
    private static bool mopubIsPaused_ = false;
    private static float mopubMuteVolume_ = 1f;
    private static UnityEngine.EventSystems.EventSystem mopubEventSystem_ = null;
    /// <summary>
    /// When true, closing a rewarded video also restarts the interstitial interval, so the minimum
    /// gap given to MopubShowInterstitialAd also counts from a rewarded close.
    /// </summary>
    private static bool isRewardedVideoResetingMopubTimer_ = true;

    #endregion

    #region Facebook Ads

    public class FacebookFriendScore
    {
        public string id_;
        public string name_;
        public long score_;
    };

    private static Dictionary<string, bool> userFacebookPermissions_ = new Dictionary<string, bool>();
    private string facebookMessageText_ = string.Empty;
    private string facebookTitleText_ = string.Empty;

    #endregion

    #region UnityAds & Chartboost & Tapjoy

    private FreeCoinsState chartboostFreeCoinsState_ = FreeCoinsState.NOT_LOADED;
    private FreeCoinsState tapjoyFreeCoinsState_ = FreeCoinsState.NOT_LOADED;
    private FreeCoinsState unityAdsFreeCoinsState_ = FreeCoinsState.NOT_LOADED;
    /// <summary>
    /// Provider for each slot position. SetFreeCoinsShowAd fills any gaps with UNKNOWN.
    /// </summary>
    private List<FreeCoinsType> freeCoinsShowAd_ = new List<FreeCoinsType>();
    /// <summary>
    /// Count of free-coins views. freeCoinsAdWatched adds one for UnityAds and Chartboost, but not
    /// for Tapjoy.
    /// </summary>
    public int freeCoinsAdsWatched_ = 0;


    private bool isFacebookInitialized_ = false;

    #endregion

    #region Tapjoy

    private bool tapjoyMute_ = false;
    private float tapjoyMuteVolume_ = 1.0f;
    /// <summary>
    /// Points read from the Tapjoy balance, kept so the spend callback can report how many coins
    /// were added.
    /// </summary>
    private int tapjoyPointsToSpend_ = 0;

    #endregion

    #region ActionEvents

    /// <summary>
    /// One callback slot per operation and outcome. Each public entry point overwrites its slots,
    /// so if a second call comes before the first completes, the first call's late result goes to
    /// the second caller. Passing null silences the result.
    /// </summary>
    private System.Action<string, string> eventsMassPackGameCenterInitializeSuccess_;
    private System.Action<int> eventsMassPackGameCenterInitializeError_;
    private System.Action<string> eventsMassPackGameCenterShowLeaderboardSuccess_;
    private System.Action<int> eventsMassPackGameCenterShowLeaderboardError_;
    private System.Action eventsMassPackGameCenterShowAchievementsSuccess_;
    private System.Action<int> eventsMassPackGameCenterShowAchievementsError_;
    private System.Action<string, long> eventsMassPackGameCenterReportLeaderboardScoreSuccess_;
    private System.Action<int> eventsMassPackGameCenterReportLeaderboardScoreError_;
    private System.Action<string, double> eventsMassPackGameCenterReportAchievementProgressSuccess_;
    private System.Action<string, int> eventsMassPackGameCenterReportAchievementProgressError_;

    private System.Action<string, string> eventsMassPackIcloudReadFileSuccess_;
    private System.Action<string, int> eventsMassPackIcloudReadFileError_;
    private System.Action<string> eventsMassPackIcloudWriteFileSuccess_;
    private System.Action<string, int> eventsMassPackIcloudWriteFileError_;

    private System.Action eventsMassPackIAPRequestProductsSuccess_;
    private System.Action<int> eventsMassPackIAPRequestProductsError_;
    private System.Action<string> eventsMassPackIAPBuyProductSuccess_;
    private System.Action<string, int> eventsMassPackIAPBuyProductError_;
    private System.Action eventsMassPackIAPRestoreProductSuccess_;
    private System.Action<int> eventsMassPackIAPRestoreProductError_;

    private System.Action eventsMassPackMopubInitializeInterstitialAdsSuccess_;
    private System.Action<int> eventsMassPackMopubInitializeInterstitialAdsError_;
    private System.Action<string> eventsMassPackShowInterstitialAdSuccess_;
    private System.Action<string, int> eventsMassPackShowInterstitialAdError_;

    private System.Action<string> eventsMassPackMopubInitializeRewardedAdSuccess_;
    private System.Action<string, int> eventsMassPackMopubInitializeRewardedAdError_;
    private System.Action<string, bool, int> eventsMassPackShowRewardedAdSuccess_;
    private System.Action<string, int> eventsMassPackShowRewardedAdError_;

    private System.Action<string> eventsMassPackShowBannerAdSuccess_;
    private System.Action<string, int> eventsMassPackShowBannerAdError_;
    private System.Action<string> eventsMassPackHideBannerAdSuccess_;
    private System.Action<string, int> eventsMassPackHideBannerAdError_;
    private System.Action<string> eventsMassPackDestroyBannerAdSuccess_;
    private System.Action<string, int> eventsMassPackDestroyBannerAdError_;

    private System.Action eventsMassPackFreeCoinsInitializeSuccess_;
    private System.Action<int> eventsMassPackFreeCoinsInitializeError_;
    private System.Action<int> eventsMassPackFreeCoinsShowSuccess_;
    private System.Action<int> eventsMassPackFreeCoinsShowError_;
    private System.Action<int> eventsMassPackFreeCoinsShowClose_;

    private System.Action eventsMassPackFacebookInitSuccess_;
    private System.Action<int> eventsMassPackFacebookInitError_;
    private System.Action eventsMassPackFacebookLoginSuccess_;
    private System.Action<int> eventsMassPackFacebookLoginError_;
    private System.Action eventsMassPackFacebookLogoutSuccess_;
    private System.Action<List<FacebookFriendScore>> eventsMassPackFacebookGetFriendsScoresSuccess_;
    private System.Action<int> eventsMassPackFacebookGetFriendsScoresError_;
    private System.Action eventsMassPackFacebookInviteSuccess_;
    private System.Action<int> eventsMassPackFacebookInviteError_;
    private System.Action<string, Texture> eventsMassPackFacebookGetProfilePhotoSuccess_;
    private System.Action<string, int> eventsMassPackFacebookGetProfilePhotoError_;

    private System.Action<string> eventsMassPackServerVerifyIapPurchaseSuccess_;
    private System.Action<string, int, string> eventsMassPackServerVerifyIapPurchaseError_;

    private System.Action eventsMassPackResourcesPreloadSuccess_;
    private System.Action<int> eventsMassPackResourcesPreloadError_;
    private System.Action<float> eventsMassPackResourcesPreloadProgress_;

    private System.Action eventsMassPackDownloadAssetBundleConfigSuccess_;
    private System.Action<int> eventsMassPackDownloadAssetBundleConfigError_;
    private System.Action<float> eventsMassPackDownloadAssetBundleConfigProgress_;

    private System.Action<string, Texture> eventsMassPackGetImageSuccess_;
    private System.Action<string, int> eventsMassPackGetImageError_;

    #endregion

    /// <summary>
    /// Error codes for the asset bundle config callbacks. 0 is the "too soon since the last patch"
    /// case.
    /// </summary>
    public const int DOWNLOAD_ASSET_BUNDLE_CONFIG_ERROR_TIME_NOT_PASSED_FROM_LAST_PATCH = 0;
    public const int DOWNLOAD_ASSET_BUNDLE_CONFIG_ERROR_NOT_ENABLED = -10;
    public const int DOWNLOAD_ASSET_BUNDLE_CONFIG_ERROR_INVALID_URL = 10;
    public const int DOWNLOAD_ASSET_BUNDLE_CONFIG_ERROR_DOWNLOADING_CONFIG = 20;
    public const int DOWNLOAD_ASSET_BUNDLE_CONFIG_ERROR_INVALID_CONFIG = 30;

    private long lastDownloadAssetBundleConfigTime_ = 0;


	public static DeviceData GetDeviceData()
	{
		return Instance.deviceData_;
	}

	public static bool IsDevicePlatformIos()
	{
		// Ordinal comparison against the tag set by SetActivePlatform. Before Initialize the
		// platform is the unknown tag, so these checks return false.
		return Instance.deviceData_.platform_.Equals(DEVICE_PLATFORM_IOS);
	}

	public static bool IsDevicePlatformAndroid()
	{
		return Instance.deviceData_.platform_.Equals(DEVICE_PLATFORM_ANDROID);
	}

	public static bool IsDevicePlatformAmazon()
	{
		return Instance.deviceData_.platform_.Equals(DEVICE_PLATFORM_AMAZON);
	}

    /// <summary>
    /// Unity calls Awake once when the component is created, so every service starts here without
    /// an explicit call.
    /// </summary>
    void Awake()
    {
        Initialize();
    }

    /// <summary>
    /// Order matters. The config must load first because every module reads massPackConfig_.
    /// Platform and device must be set before any module switches on platform_ or looks up ad ids
    /// by device type. Most module methods skip their work when the config is null.
    /// </summary>
    public void Initialize()
    {
        LoadConfig();
        SetActivePlatform();
        SetActiveDevice();

        #region Notification
        InitializeNotification();
        #endregion

        #region GameCenter 

        InitializeGameCenter();

        #endregion

        #region IAP 

        InitializeIAP();

        #endregion
    
        #region Analytics 

        InitializeAnalytics();

        #endregion

        #region Facebook 

        InitializeFacebook();

        #endregion

        #region Tapjoy

        InitializeTapjoy();

        #endregion

        #region FreeCoins

        InitializeFreeCoins();

        #endregion

        #region Mopub

        InitializeMopub();

        #endregion

        #region Crashlytics

        InitializeCrashlytics();

        #endregion

        #region Icloud

        InitializeIcloud();

        #endregion

        #region AssetBundleResources

        InitializeAssetBundleResources();
        _LoadDownloadAssetBundleConfigData();

        #endregion
    }

	/// <summary>
	/// Subscribes the MoPub, Tapjoy and Icloud handlers on every enable and clears shown
	/// notifications. OnDisable removes the MoPub and Tapjoy handlers.
	/// </summary>
	void OnEnable()
    {
        #region Mopub

        OnEnableMopub();

        #endregion

        #region Tapjoy

        OnEnableTapjoy();

        #endregion

        #region Notification

        OnEnableNotification();

        #endregion

        #region Icloud

        OnEnableIcloud();

        #endregion
	}

    void OnDisable()
    {
        OnDisableMopub();
        OnDisableTapjoy();
    }

    /// <summary>
    /// Unity passes true when the app goes to the background and false when it returns. Each module
    /// reacts mainly to the return.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        #region Notification

        OnApplicationPauseNotification(pause);

        #endregion

        #region Mopub

        OnApplicationPauseMopub(pause);

        #endregion

        #region Icloud

        OnApplicationPauseIcloud(pause);

        #endregion
    }

	#region Application

	public static void ApplicationQuit()
	{
		Application.Quit();
	}

	#endregion

    /// <summary>
    /// Maps the build setting to a platform tag and runs the matching availability checks before
    /// any module reads those flags. Other build settings leave platform_ at the unknown tag, so
    /// platform operations report their default error 0.
    /// </summary>
    private void SetActivePlatform()
    {
        switch (massPackConfig_.buildPlatform_)
        {
            case MassPackConfig.BuildPlatform.IPHONE:
            case MassPackConfig.BuildPlatform.ANDROID:
                deviceData_.platform_ = DEVICE_PLATFORM_ANDROID;
                AndroidPushNotification.NotificationServices.IsGooglePlayAvailable();
            break;

            case MassPackConfig.BuildPlatform.AMAZON:
                deviceData_.platform_ = DEVICE_PLATFORM_AMAZON;
                AmazonPushNotification.NotificationServices.IsAmazonGameCircleAvailable();
                AmazonPushNotification.NotificationServices.IsAmazonInAppPurchaseAvailable();
                AmazonPushNotification.NotificationServices.IsAmazonPushNotificationAvailable();
            break;
        }
    }


    private void SetActiveDevice()
    {
        deviceData_.uniqueId_ = SystemInfo.deviceUniqueIdentifier;
        deviceData_.platformName_ = Application.platform.ToString();
        deviceData_.model_ = SystemInfo.deviceModel;
        deviceData_.name_ = SystemInfo.deviceName;
        deviceData_.os_ = SystemInfo.operatingSystem;
        // GetUtcOffset of the current local time, so daylight saving is included. For example,
        // UTC+1 in summer gives 7200 and UTC-5 gives -18000.
        deviceData_.timeZone_ = (int)System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now).TotalSeconds;
        MassUtils.Log("time Zone: " + deviceData_.timeZone_);

        // Phone is the default everywhere. Only on Android is the native plugin asked whether the
        // device is a tablet.
        deviceData_.type_ = DEVICE_TYPE_PHONE;
        if ((Application.platform == RuntimePlatform.Android) && isAndroidTablet()) deviceData_.type_ = DEVICE_TYPE_TABLET;
    }

    private void LoadConfig()
    {
        // The "as" cast gives null both when the asset is missing and when it has another type.
        massPackConfig_ = Resources.Load(MASS_PACK_CONFIG_RESOURCES_PATH, typeof(MassPackConfig)) as MassPackConfig;
    }

    public static void Initialization()
    {
    	MassPack massPack = Instance;
    	massPack.DoNothing();
    }

    private void DoNothing()
    {
    }

	public static long GetSystemSeconds()
    { 
    	// Ticks count 100 ns units of local time, so dividing by TicksPerSecond (10,000,000) gives
    	// whole seconds, truncated. The value follows the device clock and goes backwards if the
    	// clock is set back.
    	return System.DateTime.Now.Ticks / System.TimeSpan.TicksPerSecond;
    }

	/// <summary>
	/// All three Java handles must be set. A partial state left by a failed init counts as invalid.
	/// </summary>
	public static bool ValidateMassPackPlugin()
	{
		if (androidMasspackPlugin_ == null) return false;
		if (activityContext_ == null) return false;
		if (androidMasspackPluginClass_ == null) return false;

		return true;
	}
	
	/// <summary>
	/// Drops the handles so the next InitMassPackPlugin fetches them again.
	/// </summary>
	public static void InvalidateMassPackPlugin()
	{
		androidMasspackPlugin_ = null;
		activityContext_ = null;
		androidMasspackPluginClass_ = null;
	}

	/// <summary>
	/// Each handle is fetched only when it is missing, so repeated calls cost little. On other
	/// runtimes the method returns at once and validation stays false.
	/// </summary>
	public static void InitMassPackPlugin()
	{
		if (Application.platform != RuntimePlatform.Android) return;
		
		if (activityContext_ == null)
		{
			// The UnityPlayer class handle is disposed after currentActivity is read. The activity
			// object itself is kept in activityContext_.
			using (AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				activityContext_ = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
			}
		}
		
		if (androidMasspackPluginClass_ == null)
		{
			androidMasspackPluginClass_ = new AndroidJavaClass("com.solvavo.unityandroidmasspackplugin.MassPackPlugin");
		}
		
		if ((androidMasspackPluginClass_ != null) && (androidMasspackPlugin_ == null))
		{
			androidMasspackPlugin_ = androidMasspackPluginClass_.CallStatic<AndroidJavaObject>("instance"); 
			// The plugin instance receives the activity before first use. This runs only when the
			// instance is first created.
			androidMasspackPlugin_.Call("setContext", activityContext_);
		}
	}

	/// <summary>
	/// Tries once to set up the plugin. If it is still invalid, the device is reported as not a
	/// tablet instead of failing.
	/// </summary>
	private bool isAndroidTablet()
	{
		if (!ValidateMassPackPlugin()) InitMassPackPlugin();

		if (!ValidateMassPackPlugin()) return false;

		return androidMasspackPlugin_.Call<bool>("isTablet");
	}
}
