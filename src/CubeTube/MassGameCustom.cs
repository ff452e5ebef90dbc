/*
 * Holds the remote game configuration and drives the interstitial and banner ads around the menus.
 * On Awake it loads the bundled offline config text, applies the config saved in PlayerPrefs or
 * else the offline one, then requests a fresh config from the server. Every successfully parsed
 * config is written back to PlayerPrefs. The parsed Config feeds MassPack's reward-ad slots and
 * the per-ad timing values read by the GetConfigMopub lookups. Main menu, summary and game start
 * events from MassGameCustomActions trigger throttled config refreshes, the first main-menu
 * interstitial, the summary interstitial and banner visibility. First-time flags change that
 * behaviour after the first visit or after a successfully shown ad.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CubeTube {
    public class MassGameCustom : SolvaVo.Collections.Singleton<MassGameCustom> {

        //
        // Classes

        public class ConfigFreeCoins {

            /// <summary>
            /// One reward-ad slot from the "watch_movie" list. name_ is the raw name, type_ is
            /// derived from it by MassPack.StringToFreeCoinsType, and position_ is the slot passed
            /// to MassPack.SetFreeCoinsShowAd.
            /// </summary>
            public string name_;
            public MassPack.FreeCoinsType type_;
            public int position_;
        }

        public class ConfigWatchMovie {

            public List<ConfigFreeCoins> ad_;
            public ConfigWatchMovie () {

                ad_ = new List<ConfigFreeCoins>();
            }

        }

        /// <summary>
        /// Timing entry for one ad id from the "mopub" list, looked up by id_ through the
        /// GetConfigMopub methods.
        /// </summary>
        public class ConfigMopubAd {

            public string id_;
            public int time_;
            public int timeFromStart_;
            public int playsFromStart_;
        }

        public class ConfigMopub {

            public List<ConfigMopubAd> ad_;
            public ConfigMopub () {

                ad_ = new List<ConfigMopubAd>();
            }
        }

        /// <summary>
        /// Both lists start empty, so before any config is parsed the lookups return their
        /// defaults.
        /// </summary>
        public class Config {

            public ConfigWatchMovie watchMovie_;
            public ConfigMopub mopub_;

            public Config () {

                watchMovie_ = new ConfigWatchMovie();
                mopub_ = new ConfigMopub();
            }
        }

        //
        // Variables

        public const string serverConfigUrl_ = "https://game-server.example/config";
        public const string serverAdUrl_ = "https://game-server.example/ad";

        // Kubes
        public static int COINS_AMOUNT_FOR_AD = 5;

        // ads
        public const string MOPUB_SUMMARY = "Summary";
        public const string MOPUB_MAIN_MENU = "Main Menu";
        public const string MOPUB_BANNER = "Banner";

        public const string MOPUB_REWARDED_VIDEO_UNLOCK_SKIN = "Unlock Skin";

        public const string MOPUB_REWARDED_VIDEO_GET_GEMS = "Get Gems";

        public const string AD_FREE = "Ad Free";

        public const string GAME_SCREENSHOT_NAME = "KubeZikZak.jpg";

        /// <summary>
        /// Updated section by section by _ParseConfigServerData; each list is cleared only when its
        /// own section is present.
        /// </summary>
        public Config config_ = new Config();

        // server
        public const int CONFIG_REFRESH_TIME = 28800; // 8 hours in seconds
        public const string CONFIG_SAVE_NAME = "server_config_data";
        /// <summary>
        /// Raw JSON of the server_offline_config resource, filled by LoadOfflineConfig. It keeps
        /// its previous value if the resource is missing, and LoadConfig then has nothing new to
        /// fall back to.
        /// </summary>
        public static string configOffline_ = string.Empty;

        /// <summary>
        /// Each first-time flag starts true and is cleared once. The game-center flag clears on the
        /// first main menu, the main-menu flag after the first main menu visit or a shown main-menu
        /// ad, and the summary flag after a shown summary ad.
        /// </summary>
        private bool firstTimeMainMenuGameCenter_ = true;
        private bool firstTimeMainMenu_ = true;
        private bool firstTimeSummary_ = true;

        /// <summary>
        /// System seconds of the last successfully parsed server config. It is 0 until then, so the
        /// first request is not throttled.
        /// </summary>
        private long lastServerConfigTime_;
        /// <summary>
        /// Guards against overlapping requests. It is set in ServerConfig and cleared only in the
        /// success and error events.
        /// </summary>
        private bool isServerConfigConnection_;
        /// <summary>
        /// Seconds of retry budget already spent by StartFirstMainMenuAd. It is never reset, so
        /// every call shares the one budget.
        /// </summary>
        private float firstTimeMainMenuTime_;

        /// <summary>
        /// Callbacks for the current request only; each ServerConfig call overwrites them,
        /// including with null.
        /// </summary>
        private event System.Action eventsMassGameServerConfigSuccess_;
        private event System.Action<int, string> eventsMassGameServerConfigError_;

        private const int PLAYS_FROM_START = 10;
        private const float FIRST_MAIN_MENU_AD_TIME = 6;

        /// <summary>
        /// Linear search by id that returns the first match's time_. It returns 600 when no entry
        /// has that id, which is also the result before any config is parsed.
        /// </summary>
        public static int GetConfigMopubTime (string _id) {

            Config lConfig = GetConfig();
            for (int i = 0; i < lConfig.mopub_.ad_.Count; i++) {
                if (lConfig.mopub_.ad_[i].id_.Equals(_id)) {
                    return lConfig.mopub_.ad_[i].time_;
                }
            }
            return 600;
        }

        /// <summary>
        /// Same search for timeFromStart_, also returning 600 when the id is absent.
        /// </summary>
        public static int GetConfigMopubTimeFromStart (string _id) {

            Config lConfig = GetConfig();
            for (int i = 0; i < lConfig.mopub_.ad_.Count; i++) {
                if (lConfig.mopub_.ad_[i].id_.Equals(_id)) {
                    return lConfig.mopub_.ad_[i].timeFromStart_;
                }
            }
            return 600;
        }

        /// <summary>
        /// Same search for playsFromStart_, falling back to PLAYS_FROM_START. Parsed entries never
        /// hold zero or less, since parsing replaces those values with 10.
        /// </summary>
        public static int GetConfigMopubPlaysFromStart (string _id) {

            Config lConfig = GetConfig();
            for (int i = 0; i < lConfig.mopub_.ad_.Count; i++) {
                if (lConfig.mopub_.ad_[i].id_.Equals(_id)) {
                    return lConfig.mopub_.ad_[i].playsFromStart_;
                }
            }
            return PLAYS_FROM_START;
        }

        public static void Initialization () {

            // Reading Instance is the point of this call; DoNothing only gives the reference a
            // use.
            MassGameCustom lInstance = MassGameCustom.Instance;
            lInstance.DoNothing();
        }

        private void DoNothing () {
        }

        private void Awake () {
            Initialize();
        }

        private void Initialize () {

            // Order matters: the offline text must be loaded before LoadConfig can fall back to
            // it. ServerConfig(0), called while lastServerConfigTime_ is still 0, always requests
            // immediately.
            LoadOfflineConfig();
            LoadConfig();
            ServerConfig(0);
        }

        private void LoadOfflineConfig () {

            // Loads the text asset from a Resources folder; when it is absent, configOffline_ is
            // left unchanged.
            TextAsset lTextAsset = (TextAsset)Resources.Load("server_offline_config", typeof(TextAsset));

            if (lTextAsset != null) {
                configOffline_ = lTextAsset.text;
            }
        }

        void OnEnable () {

            OnEnableActions();
        }

        void OnDisable () {

            OnDisableActions();
        }

        private void LoadConfig () {

            // The saved config takes priority. The offline config is parsed only when nothing is
            // saved or the saved data has no "config" key.
            string lConfigData = PlayerPrefs.GetString(CONFIG_SAVE_NAME);
            bool lConfigOk = false;
            if (!string.IsNullOrEmpty(lConfigData)) {
                var lResultReceived = MassUtilsCollection.MiniJSON.Json.Deserialize(lConfigData) as Dictionary<string, object>;
                // A successful parse also rewrites the same config to PlayerPrefs through
                // SaveConfig.
                lConfigOk = _ParseConfigServerData(lResultReceived);

            }

            if (!lConfigOk) {
                // Offline Config
                lConfigData = configOffline_;
                if (!string.IsNullOrEmpty(lConfigData)) {
                    var lResultReceived = MassUtilsCollection.MiniJSON.Json.Deserialize(lConfigData) as Dictionary<string, object>;
                    // Parsing the offline config saves it too, so from then on it is loaded as the
                    // saved config.
                    lConfigOk = _ParseConfigServerData(lResultReceived);

                }
            }
        }

        /// <summary>
        /// Wraps the parsed object under "config" so the stored JSON has the same top-level shape
        /// that _ParseConfigServerData expects when LoadConfig reads it back.
        /// </summary>
        private void SaveConfig (object _objectConfigOk) {

            Dictionary<string, object> lDictionaryToSave = new Dictionary<string, object>();
            lDictionaryToSave.Add("config", _objectConfigOk);

            PlayerPrefs.SetString(CONFIG_SAVE_NAME, MassUtilsCollection.MiniJSON.Json.Serialize(lDictionaryToSave));
        }

        public static Config GetConfig () {

            return Instance.config_;
        }

        /// <summary>
        /// Walks config → watch_movie → ad and config → mopub → ad, replacing each list only when
        /// its section exists. It returns false only when the top-level "config" key is absent; any
        /// other missing section still counts as success, and the whole config is saved.
        /// </summary>
        private bool _ParseConfigServerData (Dictionary<string, object> _dictionary) {

            object lObjectConfig = MassUtils.GetObjectFromDictionary(_dictionary, "config");

            if (lObjectConfig != null) {

                Dictionary<string, object> lDictionaryConfig = lObjectConfig as Dictionary<string, object>;

                if (lDictionaryConfig != null) {

                    object lObjectWatchMovie = MassUtils.GetObjectFromDictionary(lDictionaryConfig, "watch_movie");

                    if (lObjectWatchMovie != null) {
                        Dictionary<string, object> lDictionaryWatchMovie = lObjectWatchMovie as Dictionary<string, object>;

                        if (lDictionaryWatchMovie != null) {

                            object lObjectAd = MassUtils.GetObjectFromDictionary(lDictionaryWatchMovie, "ad");

                            if (lObjectAd != null) {

                                // Clears and rebuilds the list, then resets MassPack's reward-ad
                                // slots and sets them again from it, keeping the two in step.
                                config_.watchMovie_.ad_.Clear();
                                List<object> lListAd = lObjectAd as List<object>;
                                foreach (object lObjectListAd in lListAd) {

                                    ConfigFreeCoins lConfigFreeCoins = new ConfigFreeCoins();
                                    Dictionary<string, object> lDictionaryListAd = lObjectListAd as Dictionary<string, object>;
                                    lConfigFreeCoins.name_ = MassUtils.GetStringValueFromDictionary(lDictionaryListAd, "name");
                                    lConfigFreeCoins.type_ = MassPack.StringToFreeCoinsType(lConfigFreeCoins.name_);
                                    lConfigFreeCoins.position_ = MassUtils.GetIntValueFromDictionary(lDictionaryListAd, "position");
                                    config_.watchMovie_.ad_.Add(lConfigFreeCoins);
                                }

                                MassPack.ResetFreeCoinsShowAd();
                                for (int i = 0; i < config_.watchMovie_.ad_.Count; i++) {
                                    MassPack.SetFreeCoinsShowAd(
                                        config_.watchMovie_.ad_[i].position_,
                                        config_.watchMovie_.ad_[i].type_);
                                }
                            }
                        }
                    }

                    object lObjectMopub = MassUtils.GetObjectFromDictionary(lDictionaryConfig, "mopub");

                    if (lObjectMopub != null) {

                        Dictionary<string, object> lDictionaryMopub = lObjectMopub as Dictionary<string, object>;

                        if (lDictionaryMopub != null) {

                            object lObjectAd = MassUtils.GetObjectFromDictionary(lDictionaryMopub, "ad");

                            if (lObjectAd != null) {

                                this.config_.mopub_.ad_.Clear();
                                List<object> lListAd = lObjectAd as List<object>;
                                foreach (object lObjectListAd in lListAd) {

                                    ConfigMopubAd lconfigMopubAd = new ConfigMopubAd();
                                    Dictionary<string, object> lDictionaryListAd = lObjectListAd as Dictionary<string, object>;
                                    lconfigMopubAd.id_ = MassUtils.GetStringValueFromDictionary(lDictionaryListAd, "id");
                                    lconfigMopubAd.time_ = MassUtils.GetIntValueFromDictionary(lDictionaryListAd, "time");
                                    lconfigMopubAd.timeFromStart_ = MassUtils.GetIntValueFromDictionary(lDictionaryListAd, "time_from_start");
                                    lconfigMopubAd.playsFromStart_ = MassUtils.GetIntValueFromDictionary(lDictionaryListAd, "plays_from_start");
                                    // Zero or a negative value is stored as PLAYS_FROM_START, so
                                    // an entry giving 0 becomes 10.
                                    if (lconfigMopubAd.playsFromStart_ <= 0) {
                                        lconfigMopubAd.playsFromStart_ = PLAYS_FROM_START;
                                    }
                                    this.config_.mopub_.ad_.Add(lconfigMopubAd);
                                }
                            }
                        }
                    }
                }
            } else {
                return false;
            }

            // Saves the raw "config" object rather than the parsed Config, so the next LoadConfig
            // parses it again.
            SaveConfig(lObjectConfig);
            return true;
        }

        private void EventMassGameServerConfigSuccess () {

            // The flag is cleared before the callback runs, so a callback can start a new request.
            isServerConfigConnection_ = false;

            if (eventsMassGameServerConfigSuccess_ != null) {
                eventsMassGameServerConfigSuccess_();
            }
        }

        private void EventMassGameServerConfigError (int _errorCode, string _errorText) {

            isServerConfigConnection_ = false;

            if (eventsMassGameServerConfigError_ != null) {
                eventsMassGameServerConfigError_(_errorCode, _errorText);
            }
        }

        /// <summary>
        /// Server connection login if time (in seconds) is outdated from last time
        /// </summary>
        /// <returns><c>true</c> if you can connect, <c>false</c> otherwise.</returns>
        /// <param name="_timeFromLastConnectionInSeconds">Time from last connection in seconds.</param>
        /// <param name="_successAction">Success action.</param>
        /// <param name="_errorAction">Error action.</param>
        public static bool ServerConfig (int _timeFromLastConnectionInSeconds, System.Action _successAction = null, System.Action<int, string> _errorAction = null) {

            MassGameCustom lInstance = MassGameCustom.Instance;

            if (lInstance.isServerConfigConnection_) {
                MassUtils.Log("ServerConfig is connecting already");
                return false;
            }
            lInstance.isServerConfigConnection_ = true;

            // Replaces any earlier callbacks before deciding whether to connect.
            lInstance.eventsMassGameServerConfigSuccess_ = _successAction;
            lInstance.eventsMassGameServerConfigError_ = _errorAction;

            long lCurentTime = MassPack.GetSystemSeconds();

            if (lCurentTime - lInstance.lastServerConfigTime_ >= _timeFromLastConnectionInSeconds || lCurentTime < lInstance.lastServerConfigTime_) {
                lInstance._ServerConfig();
            } else {
                lInstance.EventMassGameServerConfigError(0, "Wait for next connection");
            }
            return true;
        }

        private void _ServerConfig () {

            string lUrl = serverConfigUrl_;

            // Posts the device data form built by MassPack and hands the response to
            // _ServerConfigResult through a coroutine.
            WWWForm lForm = MassPack.Instance.DefaultDeviceServerDataForm();
            WWW lWww = new WWW(lUrl, lForm);
            StartCoroutine(MassUtils.WaitForRequest(lWww, _ServerConfigResult));
        }

        /// <summary>
        /// Error codes are 10 for a transport error, 20 when the response has no "config" key, and
        /// 0 from ServerConfig for a throttled call. lastServerConfigTime_ moves only on success,
        /// so failures do not delay the next attempt.
        /// </summary>
        private void _ServerConfigResult (WwwResult _result, string _connectionId) {

            if (!string.IsNullOrEmpty(_result.Error)) {
                MassUtils.Log("_ServerConfigResult Error Response:\n" + _result.Error);
                EventMassGameServerConfigError(10, _result.Error);
            } else {

                MassUtils.Log(_result.Text);

                var lResultReceived = MassUtilsCollection.MiniJSON.Json.Deserialize(_result.Text) as Dictionary<string, object>;

                if (_ParseConfigServerData(lResultReceived)) {
                    lastServerConfigTime_ = MassPack.GetSystemSeconds();
                    EventMassGameServerConfigSuccess();
                } else {
                    EventMassGameServerConfigError(20, _result.Text);
                }
            }
        }

        /// <summary>
        /// Subscribed in OnEnable and removed in OnDisable, so the static hooks in
        /// MassGameCustomActions hold no handler of a disabled object.
        /// </summary>
        private void AddListeners () {
            MassGameCustomActions.AddStartMainMenuListener(StartMainMenu);
            MassGameCustomActions.AddStartSummaryMenuListener(StartSummaryMenu);
            MassGameCustomActions.AddStartGameListener(StartGame);
        }

        private void RemoveListeners () {
            MassGameCustomActions.RemoveStartMainMenuListener(StartMainMenu);
            MassGameCustomActions.RemoveStartSummaryMenuListener(StartSummaryMenu);
            MassGameCustomActions.RemoveStartGameListener(StartGame);
        }

        /// <summary>
        /// This function is called when this object becomes enabled and active
        /// </summary>
        private void OnEnableActions () {
            AddListeners();
        }

        /// <summary>
        /// This function is called when this object becomes disabled and inactive
        /// </summary>
        private void OnDisableActions () {
            RemoveListeners();
        }

        private void InvokeFirstTimeGameCenterInMainMenu () {
            MassPack.GameCenterInitialize();
        }

        /// <summary>
        /// On the first call it resets the interstitial last-show time and starts the leaderboard
        /// and achievement service after 0.25 s. Later calls refresh the config once 8 hours have
        /// passed since the last success.
        /// </summary>
        private void StartMainMenu (bool _canShowAds) {

            MassUtils.Log("StartMainMenu");

            MassPack.GetPushNotificationId();

            MassPack.IAPRequestProducts();

            if (firstTimeMainMenuGameCenter_) {
                firstTimeMainMenuGameCenter_ = false;
                MassPack.Instance.ResetMopubInterstitialAdLastShowTime();
                // Invoke takes the method name as a string, so renaming
                // InvokeFirstTimeGameCenterInMainMenu makes this call find nothing.
                Invoke("InvokeFirstTimeGameCenterInMainMenu", 0.25f);
            } else {

                ServerConfig(CONFIG_REFRESH_TIME);

            }

            // The first main-menu ad uses the summary ad's plays threshold: with the default of
            // 10, it needs at least 11 deaths and ad-free not set.
            if (firstTimeMainMenu_ && !GameSave.IsAdFree() && GameSave.GetDieNumber() > MassGameCustom.GetConfigMopubPlaysFromStart(
                                                                 MOPUB_SUMMARY)) {

                StartFirstMainMenuAd();
            }

            // Cleared whether or not the ad was attempted, so only the first main menu visit can
            // start it.
            if (firstTimeMainMenu_) {
                firstTimeMainMenu_ = false;
            }

            ShowBanner();
        }

        /// <summary>
        /// Polls the main-menu interstitial every 0.25 s: it asks for a load when the ad is not
        /// loaded, waits while it is loading, and shows it once loaded. Each retry adds 0.25 to
        /// firstTimeMainMenuTime_ while that value is at most 6, so starting from 0 it retries 25
        /// times, about 6.25 s, before giving up.
        /// </summary>
        private void StartFirstMainMenuAd () {

            // Drops any pending retry so that only one polling chain runs.
            CancelFirstMainMenuAd();

            MassPack.MopubInterstitialAd lMopubInterstitialAd = MassPack.Instance.GetMopubInterstitialAdFromId(MassGameCustom.MOPUB_MAIN_MENU);
            if (lMopubInterstitialAd == null) {
                return;
            }
            switch (lMopubInterstitialAd.state_) {

                case MassPack.MopubInterstitialAdState.NOT_LOADED:
                    if (firstTimeMainMenuTime_ <= FIRST_MAIN_MENU_AD_TIME) {
                        MassPack.MopubInitializeInterstitialAds(MassGameCustom.MOPUB_MAIN_MENU);
                        firstTimeMainMenuTime_ += 0.25f;
                        Invoke("StartFirstMainMenuAd", 0.25f);
                    }
                    break;
                case MassPack.MopubInterstitialAdState.LOADING:
                    if (firstTimeMainMenuTime_ <= FIRST_MAIN_MENU_AD_TIME) {
                        firstTimeMainMenuTime_ += 0.25f;
                        Invoke("StartFirstMainMenuAd", 0.25f);
                    }
                    break;
                case MassPack.MopubInterstitialAdState.LOADED:
                    // Passes 0 as the second argument, unlike the summary ad, which passes a
                    // configured time.
                    MassPack.MopubShowInterstitialAd(MassGameCustom.MOPUB_MAIN_MENU,
                        0, EventMassPackShowInterstitialAdSuccess, EventMassPackShowInterstitialAdError);
                    break;
                // Already showing, so there is nothing to do and no retry is scheduled.
                case MassPack.MopubInterstitialAdState.SHOWING:
                    break;
            }
        }

        private void CancelFirstMainMenuAd () {

            CancelInvoke("StartFirstMainMenuAd");
        }

        /// <summary>
        /// Starting a game stops the main-menu ad polling so the ad cannot appear during play.
        /// </summary>
        private void StartGame () {

            CancelFirstMainMenuAd();

            ShowBanner();
        }

        private void StartSummaryMenu (int _score, bool _canShowAds) {

            MassUtils.Log("StartSummaryMenu");

            MassPack.GetPushNotificationId();

            MassPack.IAPRequestProducts();

            ServerConfig(CONFIG_REFRESH_TIME);

            // Applies the same ad-free and plays checks as the main menu, and also requires
            // _canShowAds from the caller.
            if (_canShowAds && !GameSave.IsAdFree() && GameSave.GetDieNumber() > MassGameCustom.GetConfigMopubPlaysFromStart(
                MOPUB_SUMMARY)) {

                HideBanner();

                // The interstitial ads are always showing the first time we get InterstitialAds
                if (firstTimeSummary_ && MassPack.Instance.freeCoinsAdsWatched_ == 0) {
                    // The first summary with no reward ads watched passes time_from_start; later
                    // summaries pass time. Both values are 600 when the summary entry is missing.
                    MassPack.MopubShowInterstitialAd(MassGameCustom.MOPUB_SUMMARY,
                        MassGameCustom.GetConfigMopubTimeFromStart(MassGameCustom.MOPUB_SUMMARY),
                        EventMassPackShowInterstitialAdSuccess, EventMassPackShowInterstitialAdError);
                } else {
                    MassPack.MopubShowInterstitialAd(MassGameCustom.MOPUB_SUMMARY,
                        MassGameCustom.GetConfigMopubTime(MassGameCustom.MOPUB_SUMMARY),
                        EventMassPackShowInterstitialAdSuccess, EventMassPackShowInterstitialAdError);
                }
            }

            // Runs right after the interstitial request, and the success and error callbacks call
            // ShowBanner again.
            ShowBanner();
        }

        /// <summary>
        /// Shows the banner and then hides it at once, leaving it hidden; skipped when ad-free is
        /// set.
        /// </summary>
        public static void InitializeBanner () {
            // Banner is in another scene and do not delete even if goes to another scene
            if (!GameSave.IsAdFree()) {
                MassPack.MopubShowBannerAd(MOPUB_BANNER);
                MassPack.MopubHideBannerAd(MOPUB_BANNER);
            }
        }

        public static void ShowBanner () {
            // Banner is in another scene and do not delete even if goes to another scene
            if (!GameSave.IsAdFree()) {
                MassPack.MopubShowBannerAd(MOPUB_BANNER);
            }
        }

        /// <summary>
        /// Unlike ShowBanner, hides the banner regardless of the ad-free state.
        /// </summary>
        public static void HideBanner () {
            // Banner is in another scene and do not delete even if goes to another scene
            MassPack.MopubHideBannerAd(MOPUB_BANNER);
        }

        /// <summary>
        /// Clearing firstTimeSummary_ here makes later summaries pass the regular time value
        /// instead of time_from_start.
        /// </summary>
        private void EventMassPackShowInterstitialAdSuccess (string _id) {

            ShowBanner();

            if (MOPUB_MAIN_MENU.Equals(_id)) {
                firstTimeMainMenu_ = false;
            } else if (MOPUB_SUMMARY.Equals(_id)) {
                firstTimeSummary_ = false;
            }
        }

        /// <summary>
        /// The first-time flags stay set on error, so the next summary still takes the first-time
        /// branch.
        /// </summary>
        private void EventMassPackShowInterstitialAdError (string _id, int _errorCode) {

            ShowBanner();
            MassUtils.Log("MassGameCustom EventMassPackShowInterstitialAdError _id: " + _id + " _errorCode: " + _errorCode);
        }

        public static void ShowRateUs () {
    
            MassPack.ShowRateUs();
        }

    }
}
