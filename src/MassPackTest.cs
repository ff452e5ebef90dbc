/*
 * A Unity component whose public methods are entry points for UI buttons that exercise the
 * MassPack facade: game service, cloud files, in-app purchases, ads, social login, free coins,
 * notifications, crash reporting and movie playback. Awake initializes MassPack before any button
 * can fire. Each button then calls one MassPack method, usually passing a success handler and an
 * error handler that just write their arguments to MassUtils.Log. The purchase-restore handlers go
 * further: they walk restored items one at a time through server verification, using
 * restoreProductId_ as a shared cursor. The profile-photo handler turns the downloaded texture
 * into a sprite for userProfilePhoto_.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BrataDor;

public class MassPackTest : MonoBehaviour {

    /// <summary>
    /// UI text whose current contents become the cloud file body when IcloudWriteFile runs.
    /// </summary>
    public Text IcloudFileText;

    /// <summary>
    /// One file name shared by IcloudReadFile and IcloudWriteFile, so a read after a write asks for
    /// the same file.
    /// </summary>
    private string IcloudFileName = "icloud_text.txt";

    /// <summary>
    /// Index of the restored purchase being verified. It is reset to 0 when a restore succeeds and
    /// advanced by both restore verification handlers.
    /// </summary>
    private int restoreProductId_ = 0;

	/// <summary>
	/// Receives the sprite built from the downloaded profile photo.
	/// </summary>
	public Image userProfilePhoto_;
    
    public GameObject crashPrefab_;

	/// <summary>
	/// Unity runs Awake once when the component loads, before any button handler on it. MassPack is
	/// therefore initialized before the first test call.
	/// </summary>
	void Awake() {
        MassPack.Initialization();
	}

    /// <summary>
    /// Handlers are passed as method groups. The id and name handed to the success handler are only
    /// logged.
    /// </summary>
    public void GameCenterInitialize() {
        MassPack.GameCenterInitialize(EventMassPackGameCenterInitializeSuccess, EventMassPackGameCenterInitializeError); 
    }

    void EventMassPackGameCenterInitializeSuccess(string _id, string _name) {
        MassUtils.Log("MassPackTest EventMassPackGameCenterInitializeSuccess _id: " + _id + " _name: " + _name);
    }

    void EventMassPackGameCenterInitializeError(int _errorCode) {
        MassUtils.Log("MassPackTest EventMassPackGameCenterInitializeError _errorCode: " + _errorCode);
    }

    /// <summary>
    /// The leaderboard success handler receives an id, while the achievements success handler
    /// receives nothing. Every error handler in these calls gets only an int code.
    /// </summary>
    public void GameCenterShowLeaderboards() {
        MassPack.GameCenterShowLeaderboards(EventMassPackGameCenterShowLeaderboardSuccess, EventMassPackGameCenterShowLeaderboardError); 
    }

    void EventMassPackGameCenterShowLeaderboardSuccess(string _id) {
        MassUtils.Log("MassPackTest EventMassPackGameCenterShowLeaderboardSuccess _id: " + _id);
    }

    void EventMassPackGameCenterShowLeaderboardError(int _errorCode) {
        MassUtils.Log("MassPackTest EventMassPackGameCenterShowLeaderboardError _errorCode: " + _errorCode);
    }

    public void GameCenterShowAchievements() {
        MassPack.GameCenterShowAchievements(EventMassPackGameCenterShowAchievementsSuccess,
                                            EventMassPackGameCenterShowAchievementsError); 
    }

    void EventMassPackGameCenterShowAchievementsSuccess() {
        MassUtils.Log("MassPackTest EventMassPackGameCenterShowAchievementsSuccess");
    }

    void EventMassPackGameCenterShowAchievementsError(int _errorCode) {
        MassUtils.Log("MassPackTest EventMassPackGameCenterShowAchievementsError _errorCode: " + _errorCode);
    }

    /// <summary>
    /// Reports a fixed score of 40 to the leaderboard named "Best Score". FacebookSendScore uses
    /// the same name.
    /// </summary>
    public void GameCenterReportLeaderboardScore() {
        MassPack.GameCenterReportLeaderboardScore("Best Score", 40); 
    }

    /// <summary>
    /// Reports a fixed progress of 20 for the "Ring a Bell" achievement.
    /// </summary>
    public void GameCenterReportAchievementProgress() {
        MassPack.GameCenterReportAchievementProgress("Ring a Bell", 20f); 
    }

    public void IcloudInitialize() {
        MassUtils.Log("MassPackTest IcloudInitialize");

        MassPack.IcloudInitialize(); 
    }

    /// <summary>
    /// The read and write handlers are registered here, not on IcloudReadFile and IcloudWriteFile,
    /// which take only a file name and text.
    /// </summary>
    public void IcloudEnable() {
        MassUtils.Log("MassPackTest IcloudEnable");
        
        MassPack.IcloudEnable(EventMassPackIcloudReadFileSuccess, EventMassPackIcloudReadFileError,
                              EventMassPackIcloudWriteFileSuccess, EventMassPackIcloudWriteFileError); 
    }

    void EventMassPackIcloudReadFileSuccess(string _name, string _text) {
        MassUtils.Log("MassPackTest EventMassPackIcloudReadFileSuccess _name: " + _name + " _text: " + _text);
    }

    void EventMassPackIcloudReadFileError(string _name, int _errorCode) {
        MassUtils.Log("MassPackTest EventMassPackIcloudReadFileError _name: " + _name + " _errorCode: " + _errorCode);
    }

    void EventMassPackIcloudWriteFileSuccess(string _name) {
        MassUtils.Log("MassPackTest EventMassPackIcloudWriteFileSuccess _name: " + _name);
    }

    void EventMassPackIcloudWriteFileError(string _name, int _errorCode) {
        MassUtils.Log("MassPackTest EventMassPackIcloudWriteFileError _name: " + _name + " _errorCode: " + _errorCode);
    }

    public void IcloudDisable() {
        MassUtils.Log("MassPackTest IcloudDisable");
        
        MassPack.IcloudDisable(); 
    }


    public void IcloudReadFile() {
        MassUtils.Log("MassPackTest IcloudReadFile: " + IcloudFileName);

        MassPack.IcloudReadFile(IcloudFileName);
    }

    /// <summary>
    /// The text is read once at call time, so editing the field after pressing the button does not
    /// change what was sent.
    /// </summary>
    public void IcloudWriteFile() {
        string fileText = IcloudFileText.text;

        MassUtils.Log("MassPackTest IcloudWriteFile: " + IcloudFileName + " fileText: " + fileText);
        
        MassPack.IcloudWriteFile(IcloudFileName, fileText);
    }

    /// <summary>
    /// The success handler gets no data, so this only confirms that the product request finished.
    /// </summary>
    public void IAPRequestProducts() {
        MassPack.IAPRequestProducts(EventMassPackIAPRequestProductsSuccess, EventMassPackIAPRequestProductsError);
    }

    void EventMassPackIAPRequestProductsSuccess() {
        MassUtils.Log("MassPackTest EventMassPackIAPRequestProductsSuccess");
    }

    void EventMassPackIAPRequestProductsError(int _errorCode) {
        MassUtils.Log("MassPackTest EventMassPackIAPRequestProductsError _errorCode: " + _errorCode);
    }

    /// <summary>
    /// A successful purchase leads straight into server verification in the success handler.
    /// </summary>
    public void IAPBuyProduct(string _id) {
        MassPack.IAPBuyProduct(_id, EventMassPackIAPBuyProductSuccess, EventMassPackIAPBuyProductError);
    }

	/// <summary>
	/// ServerVerifyIapPurchase takes no product id, only handlers, so it works on purchase state
	/// kept inside MassPack. _id is only logged.
	/// </summary>
	void EventMassPackIAPBuyProductSuccess(string _id) {
		MassUtils.Log ("MassPackTest EventMassPackIAPBuyProductSuccess _id: " + _id);

        MassPack.ServerVerifyIapPurchase(EventMassPackVerifyIapPurchaseSuccess, EventMassPackVerifyIapPurchaseError);
    }

    void EventMassPackIAPBuyProductError(string _id, int _errorCode) {
        MassUtils.Log("MassPackTest EventMassPackIAPBuyProductError _id: " + _id + " _errorCode: " + _errorCode);
    }

    void EventMassPackVerifyIapPurchaseSuccess(string _id) {
        MassUtils.Log("MassPackTest EventMassPackVerifyIapPurchaseSuccess _id: " + _id);
    }

    void EventMassPackVerifyIapPurchaseError(string _id, int _errorCode, string _errorText) {
        MassUtils.Log("MassPackTest EventMassPackVerifyIapPurchaseError _id: " + _id +
                      " _errorCode: " + _errorCode +
                      " _errorText: " + _errorText);
    }

    public void IAPRestoreProducts() {
        MassPack.IAPRestoreProducts(EventMassPackIAPRestoreProductSuccess, EventMassPackIAPRestoreProductError);
    }

	/// <summary>
	/// Starts a sequential verification walk over restored purchases. The cursor is reset to 0 and
	/// passed to SetActiveIAPRestore. If that returns false, the walk stops before any
	/// verification. Otherwise one server verification starts, and the two restore verification
	/// handlers carry the walk forward.
	/// </summary>
	void EventMassPackIAPRestoreProductSuccess() {
		MassUtils.Log ("MassPackTest EventMassPackIAPRestoreProductSuccess");

        restoreProductId_ = 0;

        bool haveProduct = MassPack.SetActiveIAPRestore(restoreProductId_);

        if(!haveProduct) {
            return;
        }

        MassPack.ServerVerifyIapPurchase(EventMassPackRestoreVerifyIapPurchaseSuccess,
                                        EventMassPackRestoreVerifyIapPurchaseError);
    }

	void EventMassPackIAPRestoreProductError(int _errorCode) {
		MassUtils.Log ("MassPackTest EventMassPackIAPRestoreProductError _errorCode: " + _errorCode);
    }

    /// <summary>
    /// Advances to the next restored entry after each answer, so verifications run one at a time,
    /// never in parallel. Example with two restored items: index 0 is verified, this handler moves
    /// to 1 and verifies it, then moves to 2. If SetActiveIAPRestore(2) returns false, the chain
    /// ends there.
    /// </summary>
    void EventMassPackRestoreVerifyIapPurchaseSuccess(string _id) {
        MassUtils.Log ("MassPackTest EventMassPackRestoreVerifyIapPurchaseSuccess _id: " + _id);
        
        restoreProductId_++;

        bool haveProduct = MassPack.SetActiveIAPRestore(restoreProductId_);
        
        if(!haveProduct) {
            return;
        }
        
        MassPack.ServerVerifyIapPurchase(EventMassPackRestoreVerifyIapPurchaseSuccess,
                                         EventMassPackRestoreVerifyIapPurchaseError);
    }

    /// <summary>
    /// A failure does not stop the walk. The error is logged and the cursor advances as on success,
    /// so one rejected item does not block verifying the rest.
    /// </summary>
    void EventMassPackRestoreVerifyIapPurchaseError(string _id, int _errorCode, string _errorText) {
        MassUtils.Log ("MassPackTest EventMassPackRestoreVerifyIapPurchaseError _id: " + _id +
                       " _errorCode: " + _errorCode +
                       " _errorText: " + _errorText);
        
        restoreProductId_++;

        bool haveProduct = MassPack.SetActiveIAPRestore(restoreProductId_);
        
        if(!haveProduct) {
            return;
        }
        
        MassPack.ServerVerifyIapPurchase(EventMassPackRestoreVerifyIapPurchaseSuccess,
                                         EventMassPackRestoreVerifyIapPurchaseError);
    }

    /// <summary>
    /// null is passed as the first argument, and only the two handlers are supplied.
    /// </summary>
    public void MopubInitializeInterstitialAds() {
        MassPack.MopubInitializeInterstitialAds(null, EventMassPackMopubInitializeInterstitialAdsSuccess, 
                                                        EventMassPackMopubInitializeInterstitialAdsError); 
    }

    void EventMassPackMopubInitializeInterstitialAdsSuccess() {
        MassUtils.Log("MassPackTest EventMassPackMopubInitializeInterstitialAdsSuccess");
    }

    void EventMassPackMopubInitializeInterstitialAdsError(int _errorCode) {
        MassUtils.Log("MassPackTest EventMassPackMopubInitializeInterstitialAdsError _errorCode: " + _errorCode);
    }

    /// <summary>
    /// Same call as MopubShowInterstitialAdWithDelay except for the second argument, 1 here and 60
    /// there. Both share the same show handlers.
    /// </summary>
    public void MopubShowInterstitialAd(string _id) {
        MassPack.MopubShowInterstitialAd(_id, 1, EventMassPackShowInterstitialAdSuccess, 
                                                 EventMassPackShowInterstitialAdError);
    }

    public void MopubShowInterstitialAdWithDelay(string _id) {
        MassPack.MopubShowInterstitialAd(_id, 60, EventMassPackShowInterstitialAdSuccess, 
                                                 EventMassPackShowInterstitialAdError);
    }


    void EventMassPackShowInterstitialAdSuccess(string _id) {
        MassUtils.Log("MassPackTest EventMassPackShowInterstitialAdSuccess _id: " + _id);
    }

    void EventMassPackShowInterstitialAdError(string _id, int _errorCode) {
        MassUtils.Log("MassPackTest EventMassPackShowInterstitialAdError _id: " + _id + " _errorCode: " + _errorCode);
    }

    public void ServerLogin() {
    }

    void EventMassPackCorridorServerLoginSuccess() {
        MassUtils.Log("MassPackTest EventMassPackCorridorServerLoginSuccess");
    }

    void EventMassPackCorridorServerLoginError(int _errorCode, string _errorText) {
        MassUtils.Log("MassPackTest EventMassPackCorridorServerLoginError _errorCode: " + _errorCode +
                                                                    " _errorText: " + _errorText);
    }

    public void ServerStore() {
    }

    void EventMassPackCorridorServerStoreSuccess() {
        MassUtils.Log("MassPackTest EventMassPackCorridorServerStoreSuccess");
    }

    void EventMassPackCorridorServerStoreError(int _errorCode, string _errorText) {
        MassUtils.Log("MassPackTest EventMassPackCorridorServerStoreError _errorCode: " + _errorCode +
                                                                     " _errorText: " + _errorText);
    }

    public void ServerSendPlayerResult() {
    }

    void EventMassPackCorridorServerSendPlayerResultSuccess() {
        MassUtils.Log("MassPackTest EventMassPackCorridorServerSendPlayerResultSuccess");
    }

    void EventMassPackCorridorServerSendPlayerResultError(int _errorCode, string _errorText) {
        MassUtils.Log("MassPackTest EventMassPackCorridorSServerSendPlayerResultError _errorCode: " + _errorCode +
                                                                               " _errorText: " + _errorText);
    }

    public void ServerCollectDailyReward() {
    }

    void EventMassPackCorridorServerCollectDailyRewardSuccess(int _rations) {
        MassUtils.Log("MassPackTest EventMassPackCorridorServerCollectDailyRewardSuccess _rations: " + _rations);
    }

    void EventMassPackCorridorServerCollectDailyRewardError(int _errorCode, string _errorText) {
        MassUtils.Log("MassPackTest EventMassPackCorridorServerCollectDailyRewardError _errorCode: " + _errorCode +
                                                                                 " _errorText: " + _errorText);
    }

    public void FacebookInit() {
        MassPack.FacebookInit(EventMassPackFacebookInitSuccess, EventMassPackFacebookInitError); 
    }

    void EventMassPackFacebookInitSuccess() {
        MassUtils.Log("MassPackTest EventMassPackFacebookInitSuccess");
    }

    void EventMassPackFacebookInitError(int _errorCode) {
        MassUtils.Log("MassPackTest EventMassPackFacebookInitError _errorCode: " + _errorCode);
    }

    public void FacebookLogin() {
        MassPack.FacebookLogin(EventMassPackFacebookLoginSuccess, EventMassPackFacebookLoginError); 
    }

    void EventMassPackFacebookLoginSuccess() {
        MassUtils.Log("MassPackTest EventMassPackFacebookLoginSuccess");
    }

    void EventMassPackFacebookLoginError(int _errorCode) {
        MassUtils.Log("MassPackTest EventMassPackFacebookLoginError _errorCode: " + _errorCode);
    }

    /// <summary>
    /// Logout takes no handlers, so its log line only confirms that the call was made, not its
    /// outcome.
    /// </summary>
    public void FacebookLogout() {
        MassPack.FacebookLogout();

        MassUtils.Log("MassPackTest FacebookLogout");
    }

    public void FacebookSendScore(int _score) {
        MassPack.FacebookSendScore("Best Score", _score); 
    }

    public void FacebookGetFriendsScores() {
        MassPack.FacebookGetFriendsScores(EventMassPackFacebookGetFriendsScoresSuccess, 
                                                 EventMassPackFacebookGetFriendsScoresError); 
    }

    /// <summary>
    /// Entries are numbered from 1 in the log, so the item at index 0 prints as "1. id: ...". An
    /// empty list logs only the header line.
    /// </summary>
    void EventMassPackFacebookGetFriendsScoresSuccess(List<MassPack.FacebookFriendScore> _friendScoreList) {
        MassUtils.Log("MassPackTest EventMassPackFacebookGetFriendsScoresSuccess");

        for (int i = 0; i < _friendScoreList.Count; ++i) {
            MassUtils.Log("" + (i + 1) +
                          ". id: " + _friendScoreList[i].id_ +
                          " name: " + _friendScoreList[i].name_ +
                          " score: " + _friendScoreList[i].score_);
        }
    }

    void EventMassPackFacebookGetFriendsScoresError(int _errorCode) {
        MassUtils.Log("MassPackTest EventMassPackFacebookGetFriendsScoresError _errorCode: " + _errorCode);
    }

    /// <summary>
    /// Requests the photo of the user id returned by MassPack.FacebookUserId. The success handler
    /// places the result in userProfilePhoto_.
    /// </summary>
    public void FacebookGetUserPhoto() {
        MassPack.FacebookGetProfilePhoto(MassPack.FacebookUserId(), 
                                                EventMassPackFacebookGetProfilePhotoSuccess,
                                                EventMassPackFacebookGetProfilePhotoError); 
    }

	/// <summary>
	/// The texture is cast with as, so a Texture that is not a Texture2D reaches Sprite.Create as
	/// null. The rect spans the whole image: a 128x128 photo gives Rect(0, 0, 128, 128). The pivot
	/// (0.5, 0.5) is the sprite's centre.
	/// </summary>
	void EventMassPackFacebookGetProfilePhotoSuccess(string _id, Texture _photo) {
		MassUtils.Log ("MassPackTest EventMassPackFacebookGetProfilePhotoSuccess _id: " + _id);

		userProfilePhoto_.sprite = Sprite.Create(_photo as Texture2D, 
                                         new Rect(0, 0, _photo.width, _photo.height), new Vector2(0.5f, 0.5f));
    }

	void EventMassPackFacebookGetProfilePhotoError(string _id, int _errorCode) {
		MassUtils.Log ("MassPackTest EventMassPackFacebookGetProfilePhotoError _errorCode: " + _errorCode +
                                                                              " _id: " + _id);
    }

    /// <summary>
    /// The invite title and message come from MassPack getters, not literals in this class.
    /// </summary>
    public void FacebookInvite() {
        MassPack.FacebookInvite(MassPack.GetFacebookInviteTitle(), MassPack.GetFacebookInviteMessage(), 
                                          EventMassPackFacebookInviteSuccess,
                                          EventMassPackFacebookInviteError); 
    }

    void EventMassPackFacebookInviteSuccess() {
        MassUtils.Log("MassPackTest EventMassPackFacebookInviteSuccess");
    }

    void EventMassPackFacebookInviteError(int _errorCode) {
        MassUtils.Log("MassPackTest EventMassPackFacebookInviteError _errorCode: " + _errorCode);
    }

    public void FacebookGetFacebookLocalScoreCache() {
    }

    public void FreeCoinsInitialize() {
        MassPack.FreeCoinsInitialize(EventMassPackFreeCoinsInitializeSuccess, EventMassPackFreeCoinsInitializeError);
    }

    void EventMassPackFreeCoinsInitializeSuccess() {
        MassUtils.Log("MassPackTest EventMassPackFreeCoinsInitializeSuccess");
    }

    void EventMassPackFreeCoinsInitializeError(int _errorCode) {
        MassUtils.Log("MassPackTest EventMassPackFreeCoinsInitializeError _errorCode: " + _errorCode);
    }

    public void FreeCoinsShow() {
    }

    void EventMassPackFreeCoinsShowSuccess(int _coinsAdded) {
        MassUtils.Log("MassPackTest EventMassPackFreeCoinsShowSuccess _coinsAdded: " + _coinsAdded);
    }

    void EventMassPackFreeCoinsShowError(int _errorCode) {
        MassUtils.Log("MassPackTest EventMassPackFreeCoinsShowError  _errorCode: " + _errorCode);
    }

    void EventMassPackFreeCoinsShowClose(int _closeCode) {
        MassUtils.Log("MassPackTest EventMassPackFreeCoinsShowClose  _closeCode: " + _closeCode);
    }

    public void FreeCoinsShowTapjoy() {
        // Besides success and error, this passes a third handler that receives a close code.
        MassPack.FreeCoinsShowTapjoy(EventMassPackFreeCoinsShowTapjoySuccess, EventMassPackFreeCoinsShowTapjoyError, 
                                                                              EventMassPackFreeCoinsShowTapjoyClose);
    }

    void EventMassPackFreeCoinsShowTapjoySuccess(int _coinsAdded) {
        MassUtils.Log("MassPackTest EventMassPackFreeCoinsShowTapjoySuccess _coinsAdded: " + _coinsAdded);
    }

    void EventMassPackFreeCoinsShowTapjoyError(int _errorCode) {
        MassUtils.Log("MassPackTest EventMassPackFreeCoinsShowTapjoyError  _errorCode: " + _errorCode);
    }

    void EventMassPackFreeCoinsShowTapjoyClose(int _closeCode) {
        MassUtils.Log("MassPackTest EventMassPackFreeCoinsShowTapjoyClose  _closeCode: " + _closeCode);
    }

    public void PayPerEngagmentAction() {
        MassUtils.Log("MassPackTest PayPerEngagmentAction");
    }

    public void PushNotificationSendLocalNotification() {
        int ID = 10;
        MassUtils.Log("Not available MassPackTest PushNotificationSendLocalNotification: " + ID);
    }

    public void GetPushNotificationId() {
		// Logs whatever id MassPack returns now; nothing is requested or registered here.
		MassUtils.Log("MassPackTest GetPushNotificationId: " + MassPack.GetPushNotificationId ());
    }

    public void RegisterForNotifications() {
        MassUtils.Log("MassPackTest RegisterForNotifications");
        
        MassPack.NotificationRegister();
    }

    /// <summary>
    /// Schedules a message tagged with _id. The text promises 10 seconds, and the third argument is
    /// 10. CancelLocalNotificationWithId passes the same kind of id to the cancel call.
    /// </summary>
    public void SendLocalNotificationWithId(int _id) {
        MassUtils.Log("MassPackTest SendLocalNotificationWithId: " + _id);
        
        MassPack.LocalNotificationSendMessageWithId(_id, "Test id: " + _id + " Local Notification in 10 seconds", 10, "death", 1);
    }

    public void CancelLocalNotificationWithId(int _id) {
        MassUtils.Log("MassPackTest CancelLocalNotificationWithId: " + _id);

        MassPack.LocalNotificationCancelMessageWithId(_id); 
    }

    public void DownloadAssetBundle() {
    }

    public void LoadAssetBundle() {
    }

    public void PatcherRun() {
    }

    void EventMassPackPatcherRunSuccess() {
        MassUtils.Log("MassPackTest EventMassPackPatcherRunSuccess");
    }

    void EventMassPackPatcherRunError(int _errorCode) {
        MassUtils.Log("MassPackTest EventMassPackPatcherRunError _errorCode: " + _errorCode);
    }

    void EventMassPackPatcherRunProgress(float _progress) {
        MassUtils.Log("MassPackTest EventMassPackPatcherRunProgress _progress: " + _progress);
    }

    public void PatcherLoadAssetBundle() {
        StartCoroutine(PatcherLoadAssetBundleTest());
    }

    IEnumerator PatcherLoadAssetBundleTest() {
        yield return null;
    }

    /// <summary>
    /// The log line is written before the crash call, so it is recorded even if the call never
    /// returns.
    /// </summary>
    public void CrashlyticsCrash() {
        MassUtils.Log("MassPackTest CrashlyticsCrash Success");

        MassPack.CrashlyticsCrash();
	}


    /// <summary>
    /// The name goes unchanged to MassMoviePlayer. StartMovieTapToSkip differs only in which player
    /// method it calls.
    /// </summary>
    public void StartMovie(string _name) {
        MassUtils.Log("MassPackTest StartMovie: " + _name);
        MassMoviePlayer.StartMovie(_name); 
    }

    public void StartMovieTapToSkip(string _name) {
        MassUtils.Log("MassPackTest StartMovieTapToSkip: " + _name);
        MassMoviePlayer.StartMovieTapToSkip(_name); 
    }
 }
