/*
 * Implements the service modules of the singleton: leaderboards and achievements over Unity's
 * Social API, Icloud files, store purchases and restores, MoPub ads, Tapjoy free coins,
 * notifications, analytics, purchase verification and native dialogs. Most public operations
 * follow one path: a static entry stores the caller's callbacks in single slots, switches on
 * deviceData_.platform_ and hands off to an Android or Amazon variant. That variant checks config
 * and availability, then answers through an Event* method, often later from an SDK callback that
 * looks the item up again and moves its state. Error -1 means disabled or unavailable, 0 an
 * unsupported platform and 15 an unknown id.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using SolvaVo.Collections;
using MassUtilsCollection.MiniJSON;

public partial class MassPack : Singleton<MassPack> {

	#region GameCenter 

	// Initialization

	private void InitializeGameCenter()
	{
		// Logs how many ids the config maps, then picks the Social platform: the Google Play one
		// on Android, GameCircle on Amazon. Without a config, or when unavailable, Social.Active
		// is left unchanged.
		if (massPackConfig_ != null)
		{
			MassUtils.Log("gameCenterLeaderboardId_: " + massPackConfig_.gameCenterLeaderboardId_.Count);
			MassUtils.Log("gameCenterAchievementId_: " + massPackConfig_.gameCenterAchievementId_.Count);

			if (isGameCenterAvailable())
			{
				if (deviceData_.platform_ == DEVICE_PLATFORM_ANDROID)
				{
					BrataDor.GooglePlay.GooglePlayManager.Init(isIcloudAvailable());
					Social.Active = BrataDor.GooglePlay.GooglePlaySocialPlatform.Instance;
				}
				else if (deviceData_.platform_ == DEVICE_PLATFORM_AMAZON)
				{
					// The GameCircle manager object must exist before its social platform is made
					// active.
					CreateAmazonGameCircleSingleton();
					Social.Active = GameCircleSocial.Instance;
				}
			}
		}
	}

	/// <summary>
	/// On Android and Amazon the store availability flag is checked first. The config switch
	/// decides only after that, and it decides alone on other platforms.
	/// </summary>
	private bool isGameCenterAvailable()
	{
		if ((deviceData_.platform_ == DEVICE_PLATFORM_ANDROID) && !AndroidPushNotification.NotificationServices.isGooglePlayAvailable_) return false;
		if ((deviceData_.platform_ == DEVICE_PLATFORM_AMAZON) && !AmazonPushNotification.NotificationServices.isAmazonGameCircleAvailable_) return false;

		return massPackConfig_.isGameCenterEnabled();
	}

	// Event
	
	public static bool IsGameCenterAuthenticated()
	{
		// Reads the authenticated flag of the active Social platform, so the result reflects
		// whichever platform InitializeGameCenter chose.
		return Instance._IsGameCenterAuthenticated();
	}

	public static void EventGameCenterLogout()
	{
		Instance._EventGameCenterLogout();
	}

	public static void AddEventGameCenterLogout(System.Action _event)
	{
		Instance._AddEventGameCenterLogout(_event);
	}

	public static void RemoveEventGameCenterLogout(System.Action _event)
	{
		Instance._RemoveEventGameCenterLogout(_event);
	}

	private bool _IsGameCenterAuthenticated()
	{
		return Social.localUser.authenticated;
	}

	/// <summary>
	/// Invokes every listener added through AddEventGameCenterLogout. With no listeners it does
	/// nothing.
	/// </summary>
	private void _EventGameCenterLogout()
	{
		if (eventGameCenterLogout_ != null) eventGameCenterLogout_();
	}

	private void _AddEventGameCenterLogout(System.Action _event)
	{
		// Removing first keeps one copy of each delegate, even when the same listener is added
		// twice. Removing an absent delegate has no effect.
		eventGameCenterLogout_ -= _event;
		eventGameCenterLogout_ += _event;
	}

	private void _RemoveEventGameCenterLogout(System.Action _event)
	{
		eventGameCenterLogout_ -= _event;
	}

	public static string GetGameCenterLeaderdoardId(string _id)
	{
		return Instance._GetGameCenterLeaderdoardId(_id);
	}

	public static string GetGameCenterAchievementId(string _id)
	{
		return Instance._GetGameCenterAchievementId(_id);
	}

	private string _GetGameCenterLeaderdoardId(string _id)
	{
		return massPackConfig_.GetGameCenterLeaderdoardId(_id);
	}

	private string _GetGameCenterAchievementId(string _id)
	{
		return massPackConfig_.GetGameCenterAchievementId(_id);
	}

	// public 

	private void EventMassPackGameCenterInitializeSuccess(string _id, string _name)
	{
		if (eventsMassPackGameCenterInitializeSuccess_ != null) eventsMassPackGameCenterInitializeSuccess_(_id, _name);
	}
	
	private void EventMassPackGameCenterInitializeError(int _errorCode)
	{
		if (eventsMassPackGameCenterInitializeError_ != null) eventsMassPackGameCenterInitializeError_(_errorCode);
	}

	/// <summary>
	/// Replaces any earlier initialize callbacks. On platforms other than Android and Amazon, the
	/// error callback gets 0 at once.
	/// </summary>
	public static void GameCenterInitialize(System.Action<string, string> _successAction = null, System.Action<int> _errorAction = null)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackGameCenterInitializeSuccess_ = _successAction;
		massPack.eventsMassPackGameCenterInitializeError_ = _errorAction;

		switch (massPack.deviceData_.platform_)
		{
			case DEVICE_PLATFORM_ANDROID:
				massPack.GameCenterInitializeAndroid();
			break;
			
			case DEVICE_PLATFORM_AMAZON:
				massPack.GameCenterInitializeAmazon();
			break;

			default:
				massPack.EventMassPackGameCenterInitializeError(0);
			break;
		}
	}

	private void EventMassPackGameCenterShowLeaderboardSuccess(string _id)
	{
		if (eventsMassPackGameCenterShowLeaderboardSuccess_ != null) eventsMassPackGameCenterShowLeaderboardSuccess_(_id);
	}

	private void EventMassPackGameCenterShowLeaderboardError(int _errorCode)
	{
		if (eventsMassPackGameCenterShowLeaderboardError_ != null) eventsMassPackGameCenterShowLeaderboardError_(_errorCode);
	}

	public static void GameCenterShowLeaderboards(System.Action<string> _successAction = null, System.Action<int> _errorAction = null)
	{
		GameCenterShowLeaderboard(null, _successAction, _errorAction);
	}

	/// <summary>
	/// A null id, as GameCenterShowLeaderboards sends, is passed on to the config lookup. The
	/// platform UI opened afterwards is the general leaderboard screen in either case.
	/// </summary>
	public static void GameCenterShowLeaderboard(string _id, System.Action<string> _successAction = null, System.Action<int> _errorAction = null)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackGameCenterShowLeaderboardSuccess_ = _successAction;
		massPack.eventsMassPackGameCenterShowLeaderboardError_ = _errorAction;

		switch (massPack.deviceData_.platform_)
		{
			case DEVICE_PLATFORM_ANDROID:
				massPack.GameCenterShowLeaderboardAndroid(_id);
			break;
			
			case DEVICE_PLATFORM_AMAZON:
				massPack.GameCenterShowLeaderboardAmazon(_id);
			break;

			default:
				massPack.EventMassPackGameCenterShowLeaderboardError(0);
			break;
		}
	}

	private void EventMassPackGameCenterShowAchievementsSuccess()
	{
		if (eventsMassPackGameCenterShowAchievementsSuccess_ != null) eventsMassPackGameCenterShowAchievementsSuccess_();
	}

	private void EventMassPackGameCenterShowAchievementsError(int _errorCode)
	{
		if (eventsMassPackGameCenterShowAchievementsError_ != null) eventsMassPackGameCenterShowAchievementsError_(_errorCode);
	}

	public static void GameCenterShowAchievements(System.Action _successAction = null, System.Action<int> _errorAction = null)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackGameCenterShowAchievementsSuccess_ = _successAction;
		massPack.eventsMassPackGameCenterShowAchievementsError_ = _errorAction;

		switch (massPack.deviceData_.platform_)
		{
			case DEVICE_PLATFORM_ANDROID:
				massPack.GameCenterShowAchievementsAndroid();
			break;
			
			case DEVICE_PLATFORM_AMAZON:
				massPack.GameCenterShowAchievementsAmazon();
			break;

			default:
				massPack.EventMassPackGameCenterShowAchievementsError(0);
			break;
		}
	}

	private void EventMassPackGameCenterReportLeaderboardScoreSuccess(string _id, long _score)
	{
		if (eventsMassPackGameCenterReportLeaderboardScoreSuccess_ != null) eventsMassPackGameCenterReportLeaderboardScoreSuccess_(_id, _score);
	}

	private void EventMassPackGameCenterReportLeaderboardScoreError(int _errorCode)
	{
		if (eventsMassPackGameCenterReportLeaderboardScoreError_ != null) eventsMassPackGameCenterReportLeaderboardScoreError_(_errorCode);
	}

	public static void GameCenterReportLeaderboardScore(string _id, long _score, System.Action<string, long> _successAction = null, System.Action<int> _errorAction = null)
	{
		MassPack massPack = Instance;

		// The Facebook copy is sent before the callbacks are stored, and only for positive scores.
		// A score of 0 or less then fails with -1 without reaching any platform.
		if (_score > 0) FacebookSendScore(_id, _score);

		massPack.eventsMassPackGameCenterReportLeaderboardScoreSuccess_ = _successAction;
		massPack.eventsMassPackGameCenterReportLeaderboardScoreError_ = _errorAction;

		if (_score <= 0) 
		{
			massPack.EventMassPackGameCenterReportLeaderboardScoreError(-1);
			return;
		}

		switch (massPack.deviceData_.platform_)
		{
			case DEVICE_PLATFORM_ANDROID:
				massPack.GameCenterReportLeaderboardScoreAndroid(_id, _score);
			break;
			
			case DEVICE_PLATFORM_AMAZON:
				massPack.GameCenterReportLeaderboardScoreAmazon(_id, _score);
			break;

			default:
				massPack.EventMassPackGameCenterReportLeaderboardScoreError(0);
			break;
		}
	}

	private void EventMassPackGameCenterReportAchievementProgressSuccess(string _id, double _progress)
	{
		if (eventsMassPackGameCenterReportAchievementProgressSuccess_ != null) eventsMassPackGameCenterReportAchievementProgressSuccess_(_id, _progress);
	}

	private void EventMassPackGameCenterReportAchievementProgressError(string _id, int _errorCode)
	{
		if (eventsMassPackGameCenterReportAchievementProgressError_ != null) eventsMassPackGameCenterReportAchievementProgressError_(_id, _errorCode);
	}

	public static void GameCenterReportAchievementProgress(string _id, double _progress, System.Action<string, double> _successAction = null, System.Action<string, int> _errorAction = null)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackGameCenterReportAchievementProgressSuccess_ = _successAction;
		massPack.eventsMassPackGameCenterReportAchievementProgressError_ = _errorAction;

		// Progress of 0 or less is rejected with -1 before any platform call. Positive values are
		// passed on unchanged.
		if (_progress <= 0.0) 
		{
			massPack.EventMassPackGameCenterReportAchievementProgressError(_id, -1);
			return;
		}

		switch (massPack.deviceData_.platform_)
		{
			case DEVICE_PLATFORM_ANDROID:
				massPack.GameCenterReportAchievementProgressAndroid(_id, _progress);
			break;
			
			case DEVICE_PLATFORM_AMAZON:
				massPack.GameCenterReportAchievementProgressAmazon(_id, _progress);
			break;

			default:
				massPack.EventMassPackGameCenterReportAchievementProgressError(_id, 0);
			break;
		}
	}

	// Google Api Client

	private string GetGameCenterLeaderdoardIdAndroid(string _id)
	{
		return massPackConfig_.GetGameCenterLeaderdoardId(_id);
	}

	private string GetGameCenterAchievementIdAndroid(string _id)
	{
		return massPackConfig_.GetGameCenterAchievementId(_id);
	}

	private void GameCenterInitializeAndroid()
	{
		_GameCenterInitializeAndroid();
	}

	/// <summary>
	/// If already signed in, reports the Social user id and name at once. Otherwise starts an
	/// authentication and reports from its callback, with 10 on failure.
	/// </summary>
	private void _GameCenterInitializeAndroid()
	{
		if (!isGameCenterAvailable())
		{
			EventMassPackGameCenterInitializeError(-1);
			return;
		}
		
		if (Social.localUser.authenticated)
		{
			EventMassPackGameCenterInitializeSuccess(Social.localUser.id, Social.localUser.userName);
		}
		else 
		{
			// If several authentications overlap, the flag lets only the first callback to return
			// send a result.
			gameCenterCanAuthenticate_ = true;
			
			Social.localUser.Authenticate((bool success) => {

				if (gameCenterCanAuthenticate_)
				{
					gameCenterCanAuthenticate_ = false;
					
					if (success)
					{
						EventMassPackGameCenterInitializeSuccess(Social.localUser.id, Social.localUser.userName);
					}
					else
					{
						EventMassPackGameCenterInitializeError(10);
					}
				}
			});
		}
	}

	private void GameCenterShowLeaderboardAndroid(string _id)
	{
		if (!isGameCenterAvailable())
		{
			EventMassPackGameCenterShowLeaderboardError(-1);
			return;
		}

		// The caller's id is replaced here by the configured platform id, so the success callback
		// receives the platform id, not the caller's.
		_id = GetGameCenterLeaderdoardIdAndroid(_id);

		// When not signed in, authentication is tried first, and the leaderboard opens only if it
		// succeeds.
		if (Social.localUser.authenticated)
		{
			_GameCenterShowLeaderboardAndroid(_id);
		}
		else 
		{
			gameCenterCanAuthenticate_ = true;

			Social.localUser.Authenticate((bool success) => {

				if (gameCenterCanAuthenticate_)
				{
					gameCenterCanAuthenticate_ = false;

					if (success)
					{
						_GameCenterShowLeaderboardAndroid(_id);
					}
					else
					{
						EventMassPackGameCenterShowLeaderboardError(10);
					}
				}
			});
		}
	}

	/// <summary>
	/// Success is reported before the UI call, so it means the request was made, not that the UI
	/// was seen.
	/// </summary>
	private void _GameCenterShowLeaderboardAndroid(string _id)
	{
		EventMassPackGameCenterShowLeaderboardSuccess(_id);
		
		Social.ShowLeaderboardUI();
	}

	/// <summary>
	/// Same sign-in pattern as the leaderboard: show directly when signed in, otherwise
	/// authenticate and show on success, with 10 on failure.
	/// </summary>
	private void GameCenterShowAchievementsAndroid()
	{
		if (!isGameCenterAvailable())
		{
			EventMassPackGameCenterShowAchievementsError(-1);
			return;
		}
		
		if (Social.localUser.authenticated)
		{
			_GameCenterShowAchievementsAndroid();
		}
		else 
		{
			gameCenterCanAuthenticate_ = true;

			Social.localUser.Authenticate((bool success) => {

				if (gameCenterCanAuthenticate_)
				{
					gameCenterCanAuthenticate_ = false;

					if (success)
					{
						_GameCenterShowAchievementsAndroid();
					}
					else
					{
						EventMassPackGameCenterShowAchievementsError(10);
					}
				}
			});
		}
	}

	private void _GameCenterShowAchievementsAndroid()
	{
		EventMassPackGameCenterShowAchievementsSuccess();
		
		Social.ShowAchievementsUI();
	}

	/// <summary>
	/// Unlike showing UI, reporting does not start a sign-in, so a user who is not signed in gets
	/// 10 at once. A config with no platform id for this leaderboard gives 15.
	/// </summary>
	private void GameCenterReportLeaderboardScoreAndroid(string _id, long _score)
	{
		if (!isGameCenterAvailable())
		{
			EventMassPackGameCenterReportLeaderboardScoreError(-1);
			return;
		}
		
		_id = GetGameCenterLeaderdoardIdAndroid(_id);
		
		if (_id == null)
		{
			EventMassPackGameCenterReportLeaderboardScoreError(15);
			return;
		}
		
		if (Social.localUser.authenticated)
		{
			_GameCenterReportLeaderboardScoreAndroid(_id, _score);
		}
		else 
		{
			EventMassPackGameCenterReportLeaderboardScoreError(10);
		}
	}

	/// <summary>
	/// The result arrives in the Social callback. 20 means the submission failed or was refused.
	/// Success carries the mapped id and the score.
	/// </summary>
	private void _GameCenterReportLeaderboardScoreAndroid(string _id, long _score)
	{
		Social.ReportScore(_score, _id, (bool success) => {
			
			if (success)
			{
				EventMassPackGameCenterReportLeaderboardScoreSuccess(_id, _score);
			}
			else
			{
				EventMassPackGameCenterReportLeaderboardScoreError(20);
			}
		});
	}

	/// <summary>
	/// Mirrors score reporting: -1 when unavailable, 15 when the config has no id, 10 when not
	/// signed in, and 20 from a failed report.
	/// </summary>
	private void GameCenterReportAchievementProgressAndroid(string _id, double _progress)
	{
		if (!isGameCenterAvailable())
		{
			EventMassPackGameCenterReportAchievementProgressError(_id, -1);
			return;
		}
		
		_id = GetGameCenterAchievementIdAndroid(_id);
		
		if (_id == null)
		{
			EventMassPackGameCenterReportAchievementProgressError(_id, 15);
			return;
		}
		
		if (Social.localUser.authenticated)
		{
			_GameCenterReportAchievementProgressAndroid(_id, _progress);
		}
		else 
		{
			EventMassPackGameCenterReportAchievementProgressError(_id, 10);
		}
	}

	/// <summary>
	/// The success callback receives the mapped achievement id and the progress exactly as sent.
	/// </summary>
	private void _GameCenterReportAchievementProgressAndroid(string _id, double _progress)
	{
		Social.ReportProgress(_id, _progress, (bool success) => {

			if (success)
			{
				EventMassPackGameCenterReportAchievementProgressSuccess(_id, _progress);
			}
			else
			{
				EventMassPackGameCenterReportAchievementProgressError(_id, 20);
			}
		});
	}

	// Amazon Game Circle

	private string GetGameCenterLeaderdoardIdAmazon(string _id)
	{
		return massPackConfig_.GetGameCenterLeaderdoardId(_id);
	}

	private string GetGameCenterAchievementIdAmazon(string _id)
	{
		return massPackConfig_.GetGameCenterAchievementId(_id);
	}

	/// <summary>
	/// Creates a GameObject named after GameCircleManager, with that component, only when none is
	/// found. Repeated calls therefore keep a single manager.
	/// </summary>
	private void CreateAmazonGameCircleSingleton()
	{
		GameCircleManager[] gCircles = FindObjectsOfType(typeof(GameCircleManager)) as GameCircleManager[];
		
		if (gCircles.Length == 0)
		{
			GameObject gameObjectGCircle = new GameObject(typeof(GameCircleManager).Name, typeof(GameCircleManager));
		}
	}

	private void GameCenterInitializeAmazon()
	{
		_GameCenterInitializeAmazon();
	}

	/// <summary>
	/// Same flow as the Android variant. Only the Social platform chosen at start differs, so these
	/// calls run against GameCircle.
	/// </summary>
	private void _GameCenterInitializeAmazon()
	{
		if (!isGameCenterAvailable())
		{
			EventMassPackGameCenterInitializeError(-1);
			return;
		}
		
		if (Social.localUser.authenticated)
		{
			EventMassPackGameCenterInitializeSuccess(Social.localUser.id, Social.localUser.userName);
		}
		else 
		{
			gameCenterCanAuthenticate_ = true;

			Social.localUser.Authenticate((bool success) => {

				if (gameCenterCanAuthenticate_)
				{
					gameCenterCanAuthenticate_ = false;

					if (success)
					{
						EventMassPackGameCenterInitializeSuccess(Social.localUser.id, Social.localUser.userName);
					}
					else
					{
						EventMassPackGameCenterInitializeError(10);
					}
				}
			});
		}
	}

	/// <summary>
	/// Same as the Android leaderboard path, including the mapped id in the success callback and
	/// the authentication guard flag.
	/// </summary>
	private void GameCenterShowLeaderboardAmazon(string _id)
	{
		if (!isGameCenterAvailable())
		{
			EventMassPackGameCenterShowLeaderboardError(-1);
			return;
		}
		
		_id = GetGameCenterLeaderdoardIdAmazon(_id);
		
		if (Social.localUser.authenticated)
		{
			_GameCenterShowLeaderboardAmazon(_id);
		}
		else 
		{
			gameCenterCanAuthenticate_ = true;

			Social.localUser.Authenticate((bool success) => {

				if (gameCenterCanAuthenticate_)
				{
					gameCenterCanAuthenticate_ = false;

					if (success)
					{
						_GameCenterShowLeaderboardAmazon(_id);
					}
					else
					{
						EventMassPackGameCenterShowLeaderboardError(10);
					}
				}
			});
		}
	}

	private void _GameCenterShowLeaderboardAmazon(string _id)
	{
		EventMassPackGameCenterShowLeaderboardSuccess(_id);
		
		Social.ShowLeaderboardUI();
	}

	/// <summary>
	/// Same as the Android achievements path: sign in if needed, report success, then open the UI.
	/// </summary>
	private void GameCenterShowAchievementsAmazon()
	{
		if (!isGameCenterAvailable())
		{
			EventMassPackGameCenterShowAchievementsError(-1);
			return;
		}
		
		if (Social.localUser.authenticated)
		{
			_GameCenterShowAchievementsAmazon();
		}
		else 
		{
			gameCenterCanAuthenticate_ = true;

			Social.localUser.Authenticate((bool success) => {

				if (gameCenterCanAuthenticate_)
				{
					gameCenterCanAuthenticate_ = false;

					if (success)
					{
						_GameCenterShowAchievementsAmazon();
					}
					else
					{
						EventMassPackGameCenterShowAchievementsError(10);
					}
				}
			});
		}
	}

	private void _GameCenterShowAchievementsAmazon()
	{
		EventMassPackGameCenterShowAchievementsSuccess();
		
		Social.ShowAchievementsUI();
	}

	/// <summary>
	/// Same checks and codes as the Android score report. A user who is not signed in gets 10
	/// without an authentication attempt.
	/// </summary>
	private void GameCenterReportLeaderboardScoreAmazon(string _id, long _score)
	{
		if (!isGameCenterAvailable())
		{
			EventMassPackGameCenterReportLeaderboardScoreError(-1);
			return;
		}
		
		_id = GetGameCenterLeaderdoardIdAmazon(_id);

		if (_id == null)
		{
			EventMassPackGameCenterReportLeaderboardScoreError(15);
			return;
		}
		
		if (Social.localUser.authenticated)
		{
			_GameCenterReportLeaderboardScoreAmazon(_id, _score);
		}
		else 
		{
			EventMassPackGameCenterReportLeaderboardScoreError(10);
		}
	}

	private void _GameCenterReportLeaderboardScoreAmazon(string _id, long _score)
	{
		Social.ReportScore(_score, _id, (bool success) => {
			
			if (success)
			{
				EventMassPackGameCenterReportLeaderboardScoreSuccess(_id, _score);
			}
			else
			{
				EventMassPackGameCenterReportLeaderboardScoreError(20);
			}
		});
	}

	/// <summary>
	/// Same checks and codes as the Android achievement report.
	/// </summary>
	private void GameCenterReportAchievementProgressAmazon(string _id, double _progress)
	{
		if (!isGameCenterAvailable())
		{
			EventMassPackGameCenterReportAchievementProgressError(_id, -1);
			return;
		}
		
		_id = GetGameCenterAchievementIdAmazon(_id);

		if (_id == null)
		{
			EventMassPackGameCenterReportAchievementProgressError(_id, 15);
			return;
		}
		
		if (Social.localUser.authenticated)
		{
			_GameCenterReportAchievementProgressAmazon(_id, _progress);
		}
		else 
		{
			EventMassPackGameCenterReportAchievementProgressError(_id, 10);
		}
	}

	private void _GameCenterReportAchievementProgressAmazon(string _id, double _progress)
	{
		Social.ReportProgress(_id, _progress, (bool success) => {
			
			if (success)
			{
				EventMassPackGameCenterReportAchievementProgressSuccess(_id, _progress);
			}
			else
			{
				EventMassPackGameCenterReportAchievementProgressError(_id, 20);
			}
		});
	}

	#endregion

	#region Icloud

	// Initialization

	private void InitializeIcloud()
	{
		// Runs only when a config exists. The manager is touched only when the config enables
		// Icloud.
		if (massPackConfig_ != null)
		{
			InitializePlatformIcloud();
		}
	}

	private void InitializePlatformIcloud()
	{
		if (_isIcloudAvailable())
		{
			// Accesses the IcloudManager singleton's object at start-up. A null result is only
			// logged, and start-up goes on.
			GameObject me = Singleton<IcloudManager>.Instance.gameObject;
			if(me == null) MassUtils.Log("IcloudManager gameObject not created");
		}
	}

	#region Event

	private void OnEnableIcloud()
	{
		// Subscribes to the static IcloudManager events on every enable. The handlers only forward
		// to the stored callbacks, which IcloudEnable sets and IcloudDisable clears.
		IcloudManager.onReadFileSuccessEvent += IcloudManager_onReadFileSuccessEvent;
		IcloudManager.onReadFileFailureEvent += IcloudManager_onReadFileFailureEvent;
		IcloudManager.onWriteFileSuccessEvent += IcloudManager_onWriteFileSuccessEvent;
		IcloudManager.onWriteFileFailureEvent += IcloudManager_onWriteFileFailureEvent;
	}

	private void OnApplicationPauseIcloud(bool pause)
	{
	}
	
	#endregion

	#region Utils

	/// <summary>
	/// Forward IcloudManager results to the caller's callbacks. When no callbacks are set, the
	/// result is dropped.
	/// </summary>
	private void IcloudManager_onReadFileSuccessEvent(string name, string text)
	{
		EventMassPackIcloudReadFileSuccess(name, text);
	}
	
	private void IcloudManager_onReadFileFailureEvent(string name, int errorCode)
	{
		EventMassPackIcloudReadFileError(name, errorCode);
	}

	private void IcloudManager_onWriteFileSuccessEvent(string name)
	{
		EventMassPackIcloudWriteFileSuccess(name);
	}
	
	private void IcloudManager_onWriteFileFailureEvent(string name, int errorCode)
	{
		EventMassPackIcloudWriteFileError(name, errorCode);
	}

	private bool _isIcloudAvailable()
	{
		// Only the config switch decides. No platform check is made, and the calls that follow go
		// to the GooglePlayBinding methods.
		return massPackConfig_.isIcloudEnabled();
	}
	
	public static bool isIcloudAvailable()
	{
		return Instance._isIcloudAvailable();
	}

	private bool _isIcloudManual()
	{
		return massPackConfig_.isIcloudManual();
	}

	public static bool isIcloudManual()
	{
		return Instance._isIcloudManual();
	}
	#endregion

	#region Bindings

	/// <summary>
	/// Returns false without calling the binding when the config disables Icloud. The logged-in
	/// check below behaves the same way.
	/// </summary>
	public static bool IcloudIsSupported()
	{
		if (isIcloudAvailable()) return BrataDor.GooglePlay.GooglePlayBinding.IcloudIsSupported();
		return false;
	}
	
	public static bool IcloudIsLoggedIn()
	{
		if (isIcloudAvailable()) return BrataDor.GooglePlay.GooglePlayBinding.IcloudIsLoggedIn();
		return false;
	}
	
	public static void IcloudInitialize()
	{
		if (isIcloudAvailable()) Instance._IcloudInitialize();
	}
	
	private void _IcloudInitialize()
	{
		BrataDor.GooglePlay.GooglePlayBinding.IcloudInitialize(string.Empty);
	}

	/// <summary>
	/// Sets all four file callbacks together, then enables the binding. A later IcloudEnable
	/// replaces all four.
	/// </summary>
	public static void IcloudEnable(
		System.Action<string, string> _successReadAction,
		System.Action<string, int> _errorReadAction,
		System.Action<string> _successWriteAction,
		System.Action<string, int> _errorWriteAction)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackIcloudReadFileSuccess_ = _successReadAction;
		massPack.eventsMassPackIcloudReadFileError_ = _errorReadAction;
		massPack.eventsMassPackIcloudWriteFileSuccess_ = _successWriteAction;
		massPack.eventsMassPackIcloudWriteFileError_ = _errorWriteAction;

		BrataDor.GooglePlay.GooglePlayBinding.IcloudEnable();
	}

	/// <summary>
	/// Callbacks are cleared before the binding is disabled, so results still in flight are
	/// dropped.
	/// </summary>
	public static void IcloudDisable()
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackIcloudReadFileSuccess_ = null;
		massPack.eventsMassPackIcloudReadFileError_ = null;
		massPack.eventsMassPackIcloudWriteFileSuccess_ = null;
		massPack.eventsMassPackIcloudWriteFileError_ = null;
		
		BrataDor.GooglePlay.GooglePlayBinding.IcloudDisable();
	}

	public static void IcloudReadFile(string fileName)
	{
		Instance._IcloudReadFile(fileName);
	}

	private void EventMassPackIcloudReadFileSuccess(string name, string text)
	{
		if (eventsMassPackIcloudReadFileSuccess_ != null) eventsMassPackIcloudReadFileSuccess_(name, text);
	}
	
	private void EventMassPackIcloudReadFileError(string name, int _errorCode)
	{
		if (eventsMassPackIcloudReadFileError_ != null) eventsMassPackIcloudReadFileError_(name, _errorCode);
	}

	/// <summary>
	/// When Icloud is disabled, the error callback gets -1 with the file name. Otherwise the result
	/// arrives later through the IcloudManager events.
	/// </summary>
	private void _IcloudReadFile(string fileName)
	{
		if (!_isIcloudAvailable())
		{
			EventMassPackIcloudReadFileError(fileName, -1);
			return;
		}
		
		BrataDor.GooglePlay.GooglePlayBinding.IcloudReadFile(fileName);
	}

	public static void IcloudWriteFile(string fileName, string fileText)
	{
		Instance._IcloudWriteFile(fileName, fileText);
	}

	private void EventMassPackIcloudWriteFileSuccess(string name)
	{
		if (eventsMassPackIcloudWriteFileSuccess_ != null) eventsMassPackIcloudWriteFileSuccess_(name);
	}
	
	private void EventMassPackIcloudWriteFileError(string name, int _errorCode)
	{
		if (eventsMassPackIcloudWriteFileError_ != null) eventsMassPackIcloudWriteFileError_(name, _errorCode);
	}

	/// <summary>
	/// Same rule as reading: -1 at once when disabled, otherwise the write result arrives through
	/// the events.
	/// </summary>
	private void _IcloudWriteFile(string fileName, string fileText)
	{
		if (!_isIcloudAvailable())
		{
			EventMassPackIcloudWriteFileError(fileName, -1);
			return;
		}
		
		BrataDor.GooglePlay.GooglePlayBinding.IcloudWriteFile(fileName, fileText);
	}
	
	#endregion

	#endregion

	#region IAP
	
	// Initialization

	private void InitializeIAP()
	{
		// The list is created even without a config, so product lookups and the loaded check work
		// on an empty list.
		IAPProducts_ = new List<MassPackIAPProduct>();

		if (massPackConfig_ != null)
		{
			MassUtils.Log("IAPId_: " + massPackConfig_.IAPId_.Count);
			
			InitializePlatformIAP();
		}
	}

	private void InitializePlatformIAP()
	{
		switch (deviceData_.platform_)
		{
			case DEVICE_PLATFORM_APPLE_TV:
			break;

			case DEVICE_PLATFORM_IOS:
			break;

			// Google Play: automatic signature checks in the billing wrapper are turned off.
			// Availability is known only once the init callback sets isIapAvailableAndroid_.
			case DEVICE_PLATFORM_ANDROID:
                if (AndroidPushNotification.NotificationServices.isGooglePlayAvailable_)
                {
    				GoogleIAB.setAutoVerifySignatures(false);
    				IAP.init("No Verification so no ID necessary", (bool _isAvailableIAP)=> {
                        isIapAvailableAndroid_ = _isAvailableIAP;
                        MassUtils.Log("isIapAvailableAndroid_: " + isIapAvailableAndroid_);
                    });
                }
			break;

			// Amazon: availability is marked at once, before init, and the purchasing manager
			// object is created before IAP.init.
			case DEVICE_PLATFORM_AMAZON:

                if (AmazonPushNotification.NotificationServices.isAmazonInAppPurchaseAvailable_)
                {

    				IAP.SetAmazonIAP();
    				isIapAvailableAmazon_ = true;
    				CreateAmazonInAppPurchaseSingleton();
    				IAP.init(null, null);
                }
			break;
		}

		// Config entries without a store id are skipped, so IAPProducts_ holds only products that
		// can be requested or bought. For example, three entries with one empty platform id give
		// two products.
		for (int i = 0; i < massPackConfig_.IAPId_.Count; i++)
		{
			MassPackIAPProduct product = new MassPackIAPProduct();

			product.id_ = massPackConfig_.IAPId_[i].id_;
			product.platformId_ = massPackConfig_.IAPId_[i].platformId_;
			product.type_ = massPackConfig_.IAPId_[i].type_;

			if (string.IsNullOrEmpty(product.platformId_)) continue;

			IAPProducts_.Add(product);
		}

		// Requests product data at once, with no callbacks. On Android this gets past the
		// availability check only if the init callback has already run.
		IAPRequestProducts(null, null);
	}

	private bool isIAPAvailable()
	{
		return massPackConfig_.isIAPEnabled();
	}

	private List<MassPackIAPProduct> _GetIAPAllProducts()
	{
		return IAPProducts_;
	}

	public static List<MassPackIAPProduct> GetIAPAllProducts()
	{
		MassPack massPack = Instance;
		return massPack._GetIAPAllProducts();
	}

	/// <summary>
	/// Linear search by logical id; the first match wins. Null means unknown, which the buy paths
	/// report as 15.
	/// </summary>
	private MassPackIAPProduct _GetIAPProduct(string _id)
	{
		for (int i = 0; i < IAPProducts_.Count; i++) 
		{
			if (IAPProducts_[i].id_.Equals(_id)) return IAPProducts_[i];
		}

		return null;
	}

	/// <summary>
	/// Same search by store id, used to map restore results back to logical ids.
	/// </summary>
	private MassPackIAPProduct _GetIAPProductFromPlatformId(string _platformId)
	{
		for (int i = 0; i < IAPProducts_.Count; i++) 
		{
			if (IAPProducts_[i].platformId_.Equals(_platformId)) return IAPProducts_[i];
		}
		
		return null;
	}

	public static MassPackIAPProduct GetIAPProduct(string _id)
	{
		MassPack massPack = Instance;
		return massPack._GetIAPProduct(_id);
	}

	/// <summary>
	/// A product counts as loaded once it has a price. An empty list counts as loaded, so a request
	/// without force succeeds at once with nothing to load.
	/// </summary>
	private bool _IAPProductsLoaded()
	{
		for (int i = 0; i < IAPProducts_.Count; i++) 
		{
			if (string.IsNullOrEmpty(IAPProducts_[i].price_)) return false;
		}

		return true;
	}

	public static bool IAPProductsLoaded()
	{
		MassPack massPack = Instance;
		return massPack._IAPProductsLoaded();
	}

	/// <summary>
	/// Copies store data onto the first product whose store id matches. Ids returned by the store
	/// that are not configured are ignored.
	/// </summary>
	private void SetIAPProductData(string _platformId, string _title, string _price, string _description, string _currencyCode)
	{
		for (int i = 0; i < IAPProducts_.Count; i++) 
		{
			if (IAPProducts_[i].platformId_.Equals(_platformId))
			{
				IAPProducts_[i].title_ = _title;
				IAPProducts_[i].price_ = _price;
				IAPProducts_[i].description_ = _description;
				IAPProducts_[i].currencyCode_ = _currencyCode;
				break;
			}
		}
	}

	private void DebugPrintIAPProducts()
	{
		for (int i = 0; i < IAPProducts_.Count; i++) 
		{
			MassUtils.Log("Product id: " + IAPProducts_[i].id_ + " platformId: " + IAPProducts_[i].platformId_ + " title: " + IAPProducts_[i].title_ + " price: " + IAPProducts_[i].price_ + " description: " + IAPProducts_[i].description_ + " currencyCode: " + IAPProducts_[i].currencyCode_);
		}
	}

	public MassPackIAP GetActiveIAP()
	{
		return activeIAP_;
	}

	private void ResetActiveIAP()
	{
		// Creates a new object instead of clearing fields, so a reference taken earlier from
		// GetActiveIAP keeps the old purchase.
		activeIAP_ = new MassPackIAP();
	}

	public void StartActiveIAP(string _id)
	{
		ResetActiveIAP();

		activeIAP_.id_ = _id;
	}

	/// <summary>
	/// Writes to whatever activeIAP_ points at. After SetActiveIAPRestore, that is the restore
	/// entry itself.
	/// </summary>
	public void SetActiveIAPReceipt(string _receipt, string _signature)
	{
		activeIAP_.receipt_ = _receipt;
		activeIAP_.signature_ = _signature;
	}

	public List<MassPackIAP> GetActiveIAPRestore()
	{
		return activeIAPRestore_;
	}

	private void ResetActiveIAPRestore()
	{
		activeIAPRestore_ = new List<MassPackIAP>();
	}

	/// <summary>
	/// Valid numbers run from 0 to Count-1. A number at or past Count returns false and leaves the
	/// active purchase unchanged. The entry is shared, not copied.
	/// </summary>
	private bool _SetActiveIAPRestore(int _number)
	{
		if (_number >= activeIAPRestore_.Count) return false;

		activeIAP_ = activeIAPRestore_[_number];

		return true;
	}

	public static bool SetActiveIAPRestore(int _number)
	{
		return Instance._SetActiveIAPRestore(_number);
	}

	/// <summary>
	/// A restore result is kept only if its store id maps to a configured product. Empty or unknown
	/// ids are dropped silently.
	/// </summary>
	public void AddActiveIAPRestore(string _platformId, string _receipt, string _signature)
	{
		if (string.IsNullOrEmpty(_platformId)) return;
		
		MassPackIAPProduct product = _GetIAPProductFromPlatformId(_platformId);
		if (product == null) return;

		MassPackIAP iap = new MassPackIAP();
		iap.id_ = product.id_;
		iap.platformId_ = _platformId;
		iap.receipt_ = _receipt;
		iap.signature_ = _signature;

		activeIAPRestore_.Add(iap);
	}

	public void SetActiveIAPRestoreResponse(string _platformId, bool _responseSuccess, string _response)
	{
	}

	// public

	// Event
	
	public static bool IAPAvailable()
	{
		// Android reads the flag set by the billing init callback, Amazon the flag set at
		// start-up, and every other platform reports no store.
		MassPack massPack = Instance;

		switch (massPack.deviceData_.platform_)
		{
			case DEVICE_PLATFORM_ANDROID:
				return massPack.IAPAvailableAndroid();
			
			case DEVICE_PLATFORM_AMAZON:
				return massPack.IAPAvailableAmazon();

			default:
				return false;
		}
	}

	/// <summary>
	/// Restore is offered on Android and Amazon whether or not the store finished init. The restore
	/// methods check that themselves.
	/// </summary>
	public static bool IAPRestoreAvailable()
	{
		MassPack massPack = Instance;
		
		switch (massPack.deviceData_.platform_)
		{
			case DEVICE_PLATFORM_ANDROID:
				return true;
			
			case DEVICE_PLATFORM_AMAZON:
				return true;

			default:
				return false;
		}
	}

	private void EventMassPackIAPRequestProductsSuccess()
	{
		if (eventsMassPackIAPRequestProductsSuccess_ != null) eventsMassPackIAPRequestProductsSuccess_();
	}

	private void EventMassPackIAPRequestProductsError(int _errorCode)
	{
		if (eventsMassPackIAPRequestProductsError_ != null) eventsMassPackIAPRequestProductsError_(_errorCode);
	}

	public static void IAPRequestProducts(System.Action _successAction = null, System.Action<int> _errorAction = null)
	{
		IAPRequestProducts(false, _successAction, _errorAction);
	}

	/// <summary>
	/// Checks run in order. A disabled config gives -10. Products that are already loaded give
	/// immediate success unless _force is set. Only then is the platform request made, so force is
	/// needed to refresh prices already present.
	/// </summary>
	public static void IAPRequestProducts(bool _force, System.Action _successAction = null, System.Action<int> _errorAction = null)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackIAPRequestProductsSuccess_ = _successAction;
		massPack.eventsMassPackIAPRequestProductsError_ = _errorAction;
		
		if (!massPack.isIAPAvailable())
		{
			massPack.EventMassPackIAPRequestProductsError(-10);
			return;
		}

		if (!_force && massPack._IAPProductsLoaded())
		{
			massPack.EventMassPackIAPRequestProductsSuccess();
			return;
		}

		switch (massPack.deviceData_.platform_)
		{
			case DEVICE_PLATFORM_ANDROID:
				massPack.IAPRequestProductsAndroid();
			break;
			
			case DEVICE_PLATFORM_AMAZON:
				massPack.IAPRequestProductsAmazon();
			break;

			default:
				massPack.EventMassPackIAPRequestProductsError(0);
			break;
		}
	}

	private void EventMassPackIAPBuyProductSuccess(string _id)
	{
		if (eventsMassPackIAPBuyProductSuccess_ != null) eventsMassPackIAPBuyProductSuccess_(_id);
	}

	private void EventMassPackIAPBuyProductError(string _id, int _errorCode)
	{
		if (eventsMassPackIAPBuyProductError_ != null) eventsMassPackIAPBuyProductError_(_id, _errorCode);
	}

	/// <summary>
	/// Clears only the buy callbacks. The store purchase keeps running, its result is dropped, and
	/// its receipt is still written to activeIAP_.
	/// </summary>
	public static void IAPBuyProductCancel()
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackIAPBuyProductSuccess_ = null;
		massPack.eventsMassPackIAPBuyProductError_ = null;
	}

	/// <summary>
	/// StartActiveIAP runs before the platform check, so even a buy that fails clears the previous
	/// active purchase and records the new id.
	/// </summary>
	public static void IAPBuyProduct(string _id, System.Action<string> _successAction = null, System.Action<string, int> _errorAction = null)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackIAPBuyProductSuccess_ = _successAction;
		massPack.eventsMassPackIAPBuyProductError_ = _errorAction;
		
		massPack.StartActiveIAP(_id);
		switch (massPack.deviceData_.platform_)
		{
			case DEVICE_PLATFORM_ANDROID:
				massPack.IAPBuyProductAndroid(_id);
			break;
			
			case DEVICE_PLATFORM_AMAZON:
				massPack.IAPBuyProductAmazon(_id);
			break;

			default:
				massPack.EventMassPackIAPBuyProductError(_id, 0);
			break;
		}
	}

	private void EventMassPackIAPRestoreProductSuccess()
	{
		if (eventsMassPackIAPRestoreProductSuccess_ != null) eventsMassPackIAPRestoreProductSuccess_();
	}

	private void EventMassPackIAPRestoreProductError(int _errorCode)
	{
		if (eventsMassPackIAPRestoreProductError_ != null) eventsMassPackIAPRestoreProductError_(_errorCode);
	}

	/// <summary>
	/// Clears only the restore callbacks. A running restore still fills the restore list.
	/// </summary>
	public static void IAPRestoreProductsCancel()
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackIAPRestoreProductSuccess_ = null;
		massPack.eventsMassPackIAPRestoreProductError_ = null;
	}

	/// <summary>
	/// Restore results come from a debounced series of callbacks. Success means at least one
	/// configured product was restored; 30 means none was.
	/// </summary>
	public static void IAPRestoreProducts(System.Action _successAction = null, System.Action<int> _errorAction = null)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackIAPRestoreProductSuccess_ = _successAction;
		massPack.eventsMassPackIAPRestoreProductError_ = _errorAction;
		
		switch (massPack.deviceData_.platform_)
		{
			case DEVICE_PLATFORM_ANDROID:
				massPack.IAPRestoreProductsAndroid();
			break;
			
			case DEVICE_PLATFORM_AMAZON:
				massPack.IAPRestoreProductsAmazon();
			break;

			default:
				massPack.EventMassPackIAPRestoreProductError(0);
			break;
		}
	}

	// Google Play

	private bool IAPAvailableAndroid()
	{
		return isIapAvailableAndroid_;
	}

	/// <summary>
	/// Both the config and the billing init must allow the request. It sends every configured store
	/// id in one call.
	/// </summary>
	private void IAPRequestProductsAndroid()
	{
		if (!isIAPAvailable() || !IAPAvailableAndroid())
		{
			EventMassPackIAPRequestProductsError(-1);
			return;
		}

		List<string> productList = new List<string>();
		
		for (int i = 0; i < IAPProducts_.Count; i++) 
		{
			productList.Add(IAPProducts_[i].platformId_);
		}

		// An empty list, when no product has a store id, is reported as 10 without calling the
		// store.
		if (productList.Count <= 0)
		{
			EventMassPackIAPRequestProductsError(10);
			return;
		}

		// A null list from the store gives 20. Otherwise each returned product fills in its title,
		// price, description and currency. Success is reported even if some configured products
		// were missing from the reply.
		IAP.requestProductData(null, productList.ToArray(), (List<IAPProduct> _productList)=> {

			if (_productList == null)
			{
				EventMassPackIAPRequestProductsError(20);
				return;
			}

			for (int i = 0; i < _productList.Count; i++) 
			{
				SetIAPProductData(_productList[i].productId, _productList[i].title, _productList[i].price, _productList[i].description, _productList[i].currencyCode);
            }

            DebugPrintIAPProducts();
			EventMassPackIAPRequestProductsSuccess();	
        });
	}

	private void IAPBuyProductAndroid(string _id)
	{
		if (!isIAPAvailable() || !IAPAvailableAndroid())
		{
			EventMassPackIAPBuyProductError(_id, -1);
			return;
		}
		
		MassPackIAPProduct product = _GetIAPProduct(_id);
		if (product == null) 
		{
			EventMassPackIAPBuyProductError(_id, 15);
			return;
		}
		
		// Consumables and other types use different store calls. On success, the receipt and
		// signature go into activeIAP_ for later verification.
		if (product.type_ == MassPackConfig.IAPType.CONSUMABLE) 
		{
		    IAP.purchaseConsumableProduct(product.platformId_, (bool didSucceed, string receipt, string signature) =>
		    {
		        if (didSucceed)
		        {
		            MassUtils.Log("purchase receipt: " + receipt + " signature: " + signature);
					SetActiveIAPReceipt(receipt, signature);
		            EventMassPackIAPBuyProductSuccess(_id);
		        }
		        else
		        {
		            EventMassPackIAPBuyProductError(_id, 20);
		        }
            });
		}
		else
		{
		    IAP.purchaseNonconsumableProduct(product.platformId_, (bool didSucceed, string receipt, string signature) =>
            {
		        if (didSucceed)
		        {
		            MassUtils.Log("purchase receipt: " + receipt + " signature: " + signature);
					SetActiveIAPReceipt(receipt, signature);
		            EventMassPackIAPBuyProductSuccess(_id);
		        }
		        else
		        {
                    // When a non-consumable purchase fails, the wrapper is asked for a stored
                    // purchase with that store id. If it returns one, its original JSON and
                    // signature become the receipt, and the buy counts as success.
                    GooglePurchase googlePurchase = IAP.GetGooglePurchaseFromPlatformId(product.platformId_);
                    if (googlePurchase == null)
                    {
		                EventMassPackIAPBuyProductError(_id, 20);
                    }
                    else
                    {
                        SetActiveIAPReceipt(googlePurchase.originalJson, googlePurchase.signature);
		                EventMassPackIAPBuyProductSuccess(_id);
                    }
		        }
            });
		}
	}

	/// <summary>
	/// Called by name through Invoke after the quiet period. Clears the running flag so late
	/// results are ignored, then reports based on whether any entries were gathered.
	/// </summary>
	private void StopIAPRestoreProductsAndroid()
	{
		isAndroidRestoreRunning_ = false;

		if (activeIAPRestore_.Count > 0)
		{
			EventMassPackIAPRestoreProductSuccess();
		}
		else 
		{
			EventMassPackIAPRestoreProductError(30);
		}
	}

	private void IAPRestoreProductsAndroid()
	{
		if (!isIAPAvailable() || !IAPRestoreAvailable() || !IAPAvailableAndroid())
		{
			EventMassPackIAPRestoreProductError(-1);
			return;
		}
		
		// Cancels a pending stop from an earlier restore before the list is reset, so it cannot
		// close this restore early.
		CancelInvoke("StopIAPRestoreProductsAndroid");
		ResetActiveIAPRestore();
		isAndroidRestoreRunning_ = true;
		
		List<string> productList = new List<string>();
		
		for (int i = 0; i < IAPProducts_.Count; i++) 
		{
			productList.Add(IAPProducts_[i].platformId_);
		}
		
		if (productList.Count <= 0)
		{
			EventMassPackIAPRestoreProductError(10);
			return;
		}
		
		// Every callback, with or without a product, re-arms the stop timer. For example, results
		// at 0.0 s, 0.3 s and 0.8 s close the restore at 1.8 s. The timer is armed only from
		// inside this callback.
		IAP.restoreCompletedTransactionsAndroid(productList.ToArray(), (_productId, receipt, signature)=> {

			if (isAndroidRestoreRunning_)
			{
				if (!string.IsNullOrEmpty(_productId))
				{
					MassUtils.Log("restore _productId: " + _productId);
					MassUtils.Log("restore receipt: " + receipt);
					AddActiveIAPRestore(_productId, receipt, signature);

					// CancelInvoke and Invoke take the method name as a string, so renaming
					// StopIAPRestoreProductsAndroid means changing these strings too.
					CancelInvoke("StopIAPRestoreProductsAndroid");
					Invoke("StopIAPRestoreProductsAndroid", STOP_IAP_RESTORE_PRODUCTS_ANDROID_TIME);
				}
				else 
				{
					MassUtils.Log("restore error: " + receipt);
					
					CancelInvoke("StopIAPRestoreProductsAndroid");
					Invoke("StopIAPRestoreProductsAndroid", STOP_IAP_RESTORE_PRODUCTS_ANDROID_TIME);
				}
			}
		});
	}

	// Amazon

	private bool IAPAvailableAmazon()
	{
		return isIapAvailableAmazon_;
	}

	/// <summary>
	/// Creates the AmazonIAPManager object only when none is found in the scene.
	/// </summary>
	private void CreateAmazonInAppPurchaseSingleton()
	{
		AmazonIAPManager[] AmazonIAPs = FindObjectsOfType(typeof(AmazonIAPManager)) as AmazonIAPManager[];
		
		if (AmazonIAPs.Length == 0)
		{
			GameObject gameObjectAmazonIAP = new GameObject(typeof(AmazonIAPManager).Name, typeof(AmazonIAPManager));
		}
	}

	/// <summary>
	/// Same request as the Android path. The store call is shared; only the availability flag
	/// differs.
	/// </summary>
	private void IAPRequestProductsAmazon()
	{
        if (!isIAPAvailable() || !IAPAvailableAmazon())
		{
			EventMassPackIAPRequestProductsError(-1);
			return;
        }

		List<string> productList = new List<string>();
		
		for (int i = 0; i < IAPProducts_.Count; i++) 
		{
			productList.Add(IAPProducts_[i].platformId_);
		}

		if (productList.Count <= 0)
		{
			EventMassPackIAPRequestProductsError(10);
			return;
		}

		IAP.requestProductData(null, productList.ToArray(), (List<IAPProduct> _productList)=> {

			if (_productList == null)
			{
				EventMassPackIAPRequestProductsError(20);
				return;
			}

			for (int i = 0; i < _productList.Count; i++) 
			{
				SetIAPProductData(_productList[i].productId, _productList[i].title, _productList[i].price, _productList[i].description, _productList[i].currencyCode);
            }

			DebugPrintIAPProducts();
			EventMassPackIAPRequestProductsSuccess();	
        });
	}

	private void IAPBuyProductAmazon(string _id)
	{
		if (!isIAPAvailable() || !IAPAvailableAmazon())
		{
			EventMassPackIAPBuyProductError(_id, -1);
			return;
        }

        MassPackIAPProduct product = _GetIAPProduct(_id);
        if (product == null) 
        {
            EventMassPackIAPBuyProductError(_id, 15);
            return;
        }

        if (product.type_ == MassPackConfig.IAPType.CONSUMABLE) 
        {
            IAP.purchaseConsumableProduct(product.platformId_, (bool didSucceed, string receipt, string signature) =>
            {
                if (didSucceed)
                {
                    MassUtils.Log("purchase receipt: " + receipt + " signature: " + signature);
                    SetActiveIAPReceipt(receipt, signature);
                    EventMassPackIAPBuyProductSuccess(_id);
                }
                else
                {
                    EventMassPackIAPBuyProductError(_id, 20);
                }
            });
        }
        else
        {
            IAP.purchaseNonconsumableProduct(product.platformId_, (bool didSucceed, string receipt, string signature) =>
            {
                if (didSucceed)
                {
                    MassUtils.Log("purchase receipt: " + receipt + " signature: " + signature);
                    SetActiveIAPReceipt(receipt, signature);
                    EventMassPackIAPBuyProductSuccess(_id);
                }
                else
                {
                    // For this stored Amazon purchase, the wrapper's Amazon user id goes into the
                    // receipt field and its token into the signature field. Those are the values
                    // server verification then sends.
                    AmazonReceipt amazonPurchase = IAP.GetAmazonPurchaseFromPlatformId(product.platformId_);
                    if (amazonPurchase == null)
                    { 
                        EventMassPackIAPBuyProductError(_id, 20);
                    }
                    else
                    {
						SetActiveIAPReceipt(IAP.amazonUserId_, amazonPurchase.token);
                        EventMassPackIAPBuyProductSuccess(_id);
                    }
                }
            });
        }
	}

	/// <summary>
	/// Same closing logic as the Android stop, driven by its own timer name.
	/// </summary>
	private void StopIAPRestoreProductsAmazon()
	{
		isAmazonRestoreRunning_ = false;
		
		if (activeIAPRestore_.Count > 0)
		{
			EventMassPackIAPRestoreProductSuccess();
		}
		else 
		{
			EventMassPackIAPRestoreProductError(30);
		}
	}

	private void IAPRestoreProductsAmazon()
	{
        if (!isIAPAvailable() || !IAPRestoreAvailable() || !IAPAvailableAmazon())
		{
			EventMassPackIAPRestoreProductError(-1);
			return;
        }
		
		CancelInvoke("StopIAPRestoreProductsAmazon");
        ResetActiveIAPRestore();
		isAmazonRestoreRunning_ = true;

		List<string> productList = new List<string>();
		
		for (int i = 0; i < IAPProducts_.Count; i++) 
		{
			productList.Add(IAPProducts_[i].platformId_);
		}

		if (productList.Count <= 0)
		{
			EventMassPackIAPRestoreProductError(10);
			return;
		}

		// Debounced like the Android restore, but with its own flag and timer name, so the two
		// cannot close each other.
		IAP.restoreCompletedTransactionsAmazon(productList.ToArray(), (_productId, receipt, signature)=> {
            
			if (isAmazonRestoreRunning_)
			{
				if (!string.IsNullOrEmpty(_productId))
				{
					MassUtils.Log("restore _productId: " + _productId);
					MassUtils.Log("restore receipt: " + receipt);
					AddActiveIAPRestore(_productId, receipt, signature);

					CancelInvoke("StopIAPRestoreProductsAmazon");
					Invoke("StopIAPRestoreProductsAmazon", STOP_IAP_RESTORE_PRODUCTS_AMAZON_TIME);
				}
				else 
				{
					MassUtils.Log("restore error: " + receipt);
					
					CancelInvoke("StopIAPRestoreProductsAmazon");
					Invoke("StopIAPRestoreProductsAmazon", STOP_IAP_RESTORE_PRODUCTS_AMAZON_TIME);
				}
			}
		});
	}

	#endregion

	#region Mopub

	/// <summary>
	/// Pauses or resumes the game around full-screen ads. The paused flag makes a repeated pause
	/// keep the first saved time scale and volume instead of saving zeros, and makes a resume
	/// without a pause do nothing.
	/// </summary>
	private static void _MopubUnityPause(bool pause)
	{
        if (pause && !mopubIsPaused_)
        {
            mopubLastTimeScale_ = Time.timeScale;
            Time.timeScale = 0;
            
            mopubMuteVolume_ = UnityEngine.AudioListener.volume;
			UnityEngine.AudioListener.volume = 0;
			
			mopubIsPaused_ = true;

			_mopubDisableUi(true);
            
            return;
        }

        if (!pause && mopubIsPaused_)
        {
            // If the game was already frozen when the ad started, the saved scale is 0. The game
            // then resumes at 1 instead, so an ad shown over a paused game unfreezes it.
            if (mopubLastTimeScale_ == 0) 
            {
				mopubLastTimeScale_ = 1.0f;
			}

			Time.timeScale = mopubLastTimeScale_;

			UnityEngine.AudioListener.volume = mopubMuteVolume_;

			mopubIsPaused_ = false;

			_mopubDisableUi(false);
            
            return;
        }
    }

    /// <summary>
    /// Disables the current EventSystem so input does not reach the game UI under the ad. On resume
    /// it re-enables that same EventSystem and makes it current again.
    /// </summary>
    private static void _mopubDisableUi(bool pause)
    {
		if(pause && EventSystem.current)
		{
            mopubEventSystem_ = EventSystem.current;
            mopubEventSystem_.enabled = false;
		}
		else if(!pause && mopubEventSystem_)
		{
            mopubEventSystem_.enabled = true;
            EventSystem.current = mopubEventSystem_;
        }
    }

	// Initialization

	private void InitializeMopub()
	{
		if (massPackConfig_ != null)
		{
			MassUtils.Log("MopubId_: " + massPackConfig_.MopubId_.Count);
			
			InitializePlatformMopub();
		}
	}

	/// <summary>
	/// Builds the three ad lists from the config, choosing ids by device type (banners also by
	/// platform), and drops entries without a platform id. Interstitials and rewarded videos are
	/// requested at once. Banners are only described here and are created on the first show.
	/// </summary>
	private void InitializePlatformMopub()
	{
		MopubInterstitialAds_ = new List<MassPack.MopubInterstitialAd>();
		MopubRewardedAds_ = new List<MassPack.MopubRewardedAd>();
		MopubBannerAds_ = new List<MopubBannerAd>();

		GameObject me = Singleton<MoPubManager>.Instance.gameObject;
		if(!me)
		{
			MassUtils.Log("MoPubManager gameObject not created");
		}

		for (int i = 0; i < massPackConfig_.MopubId_.Count; i++)
		{
			MopubInterstitialAd ad = new MopubInterstitialAd();

			ad.id_ = massPackConfig_.MopubId_[i].id_;
			ad.platformId_ = massPackConfig_.GetMopubId(ad.id_, deviceData_.type_);

			if (string.IsNullOrEmpty(ad.platformId_)) continue;
			
			MopubInterstitialAds_.Add(ad);
		}

		MopubInitializeInterstitialAds(null, null, null);

		for (int i = 0; i < massPackConfig_.MopubRewardedId_.Count; i++)
		{
			MopubRewardedAd ad = new MopubRewardedAd();

			ad.id_ = massPackConfig_.MopubRewardedId_[i].id_;
			ad.platformId_ = massPackConfig_.GetMopubRewardedId(ad.id_, deviceData_.type_);

			if (string.IsNullOrEmpty(ad.platformId_)) continue;
			
			MopubRewardedAds_.Add(ad);
		}

		// The rewarded system is started before the first rewarded request. It is skipped when no
		// rewarded ad is configured.
		MopubStartRewardedAds();
		MopubInitializeRewardedAds(null, null, null);

		for (int i = 0; i < massPackConfig_.MopubBannerId_.Count; i++)
		{
			MopubBannerAd ad = new MopubBannerAd();

			ad.id_ = massPackConfig_.MopubBannerId_[i].id_;
			ad.platformId_ = massPackConfig_.GetMopubBannerId(ad.id_, deviceData_.platform_, deviceData_.type_);

			// Static helpers convert the config's stored size and position values into the MoPub
			// enums.
			ad.size_ = MassPackConfig.GetMopubBannerSize(massPackConfig_.GetMopubBannerSize(ad.id_, deviceData_.type_));
			ad.position_ = MassPackConfig.GetMopubBannerPosition(massPackConfig_.GetMopubBannerPosition(ad.id_, deviceData_.type_));

			if (string.IsNullOrEmpty(ad.platformId_)) continue;
			
			MopubBannerAds_.Add(ad);
		}


		MoPubBinding.enableDebug(false);
	}

	/// <summary>
	/// Every lookup returns null when MoPub is off or that list is empty, so callers must
	/// null-check even for known ids.
	/// </summary>
	public MopubInterstitialAd GetMopubInterstitialAdFromId(string _id)
	{
		if (!isMopubAvailable()) return null;

		for (int i = 0; i < MopubInterstitialAds_.Count; i++) 
		{
			if (MopubInterstitialAds_[i].id_.Equals(_id)) return MopubInterstitialAds_[i];
		}
		
		return null;
	}

	private MopubInterstitialAd GetMopubInterstitialAdFromPlatformId(string _platformId)
	{
		if (!isMopubAvailable()) return null;

		for (int i = 0; i < MopubInterstitialAds_.Count; i++) 
		{
			if (MopubInterstitialAds_[i].platformId_.Equals(_platformId)) return MopubInterstitialAds_[i];
		}
		
		return null;
	}

	private MopubRewardedAd GetMopubRewardedAdFromId(string _id)
	{
		if (!isMopubRewardedAvailable()) return null;

		for (int i = 0; i < MopubRewardedAds_.Count; i++) 
		{
			if (MopubRewardedAds_[i].id_.Equals(_id)) return MopubRewardedAds_[i];
		}
		
		return null;
	}

	private MopubRewardedAd GetMopubRewardedAdFromPlatformId(string _platformId)
	{
		if (!isMopubRewardedAvailable()) return null;

		for (int i = 0; i < MopubRewardedAds_.Count; i++) 
		{
			if (MopubRewardedAds_[i].platformId_.Equals(_platformId)) return MopubRewardedAds_[i];
		}
		
		return null;
	}

	public MopubBannerAd GetMopubBannerAdFromId(string _id)
	{
		if (!isMopubBannerAvailable()) return null;

		for (int i = 0; i < MopubBannerAds_.Count; i++) 
		{
			if (MopubBannerAds_[i].id_.Equals(_id)) return MopubBannerAds_[i];
		}
		
		return null;
	}

	private MopubBannerAd GetMopubBannerAdFromPlatformId(string _platformId)
	{
		if (!isMopubBannerAvailable()) return null;

		for (int i = 0; i < MopubBannerAds_.Count; i++) 
		{
			if (MopubBannerAds_[i].platformId_.Equals(_platformId)) return MopubBannerAds_[i];
		}
		
		return null;
	}

	/// <summary>
	/// Requires the config switch and at least one usable ad of that kind. Each kind is checked
	/// separately, so banners work without interstitials.
	/// </summary>
	private bool isMopubAvailable()
	{
		return massPackConfig_.isMopubEnabled() && MopubInterstitialAds_.Count > 0;
	}

	private bool isMopubRewardedAvailable()
	{
		return massPackConfig_.isMopubEnabled() && MopubRewardedAds_.Count > 0;
	}

	private bool isMopubBannerAvailable()
	{
		return massPackConfig_.isMopubEnabled() && MopubBannerAds_.Count > 0;
	}
    
	public static void setRewardedVideoResetingMopubTimer(bool _isRewardedVideoResetingMopubTimer)
	{
		isRewardedVideoResetingMopubTimer_ = _isRewardedVideoResetingMopubTimer;
    }

    /// <summary>
    /// Used to skip ad re-requests and to route the back key while a full-screen ad is on screen. A
    /// null list, before MoPub init, counts as not showing.
    /// </summary>
    private bool _isMopubInterstitialAdShowing() 
    {
        if (MopubInterstitialAds_ != null)
        {
            for (int i = 0; i < MopubInterstitialAds_.Count; i++)
            {
		        if (MopubInterstitialAds_[i].state_ == MopubInterstitialAdState.SHOWING) return true;
            }
        }
        
        return false;
    }

    private bool _isMopubRewardedAdShowing() 
    {
        if (MopubRewardedAds_ != null)
        {
            for (int i = 0; i < MopubRewardedAds_.Count; i++)
            {
		        if (MopubRewardedAds_[i].state_ == MopubRewardedAdState.SHOWING) return true;
            }
        }
        
        return false;
    }

	#region Event

	/// <summary>
	/// Subscribes the banner, interstitial and rewarded handlers. OnDisableMopub removes the same
	/// set, so both methods must stay in step.
	/// </summary>
	private void OnEnableMopub()
	{
        MoPubManager.adViewDidFailToLoadAdEvent += MoPubManagerAdViewDidFailToLoadAdEvent;
        MoPubManager.adViewDidLoadAdEvent += MoPubManagerAdViewDidLoadAdEvent;

        MoPubManager.interstitialDidLoadAdEvent += MoPubManagerInterstitialDidLoadAdEvent;
        MoPubManager.interstitialDidFailToLoadAdEvent += MoPubManagerInterstitialDidFailToLoadAdEvent;
        MoPubManager.interstitialDidDismissEvent += MoPubManagerInterstitialDidDismissEvent;
        MoPubManager.interstitialDidExpireEvent += MoPubManagerInterstitialDidExpireEvent;


        MoPubManager.onRewardedVideoLoadedEvent += MoPubManager_onRewardedVideoLoadedEvent;
        MoPubManager.onRewardedVideoFailedEvent += MoPubManager_onRewardedVideoFailedEvent;
        MoPubManager.onRewardedVideoExpiredEvent += MoPubManager_onRewardedVideoExpiredEvent;
        MoPubManager.onRewardedVideoShownEvent += MoPubManager_onRewardedVideoShownEvent;
        MoPubManager.onRewardedVideoFailedToPlayEvent += MoPubManager_onRewardedVideoFailedToPlayEvent;
        MoPubManager.onRewardedVideoReceivedRewardEvent += MoPubManager_onRewardedVideoReceivedRewardEvent;
        MoPubManager.onRewardedVideoClosedEvent += MoPubManager_onRewardedVideoClosedEvent;
        MoPubManager.onRewardedVideoLeavingApplicationEvent += MoPubManager_onRewardedVideoLeavingApplicationEvent;
	}

	private void OnDisableMopub()
	{
        MoPubManager.adViewDidFailToLoadAdEvent -= MoPubManagerAdViewDidFailToLoadAdEvent;
        MoPubManager.adViewDidLoadAdEvent -= MoPubManagerAdViewDidLoadAdEvent;

        MoPubManager.interstitialDidLoadAdEvent -= MoPubManagerInterstitialDidLoadAdEvent;
        MoPubManager.interstitialDidFailToLoadAdEvent -= MoPubManagerInterstitialDidFailToLoadAdEvent;
        MoPubManager.interstitialDidDismissEvent -= MoPubManagerInterstitialDidDismissEvent;
        MoPubManager.interstitialDidExpireEvent -= MoPubManagerInterstitialDidExpireEvent;


        MoPubManager.onRewardedVideoLoadedEvent -= MoPubManager_onRewardedVideoLoadedEvent;
        MoPubManager.onRewardedVideoFailedEvent -= MoPubManager_onRewardedVideoFailedEvent;
        MoPubManager.onRewardedVideoExpiredEvent -= MoPubManager_onRewardedVideoExpiredEvent;
        MoPubManager.onRewardedVideoShownEvent -= MoPubManager_onRewardedVideoShownEvent;
        MoPubManager.onRewardedVideoFailedToPlayEvent -= MoPubManager_onRewardedVideoFailedToPlayEvent;
        MoPubManager.onRewardedVideoReceivedRewardEvent -= MoPubManager_onRewardedVideoReceivedRewardEvent;
        MoPubManager.onRewardedVideoClosedEvent -= MoPubManager_onRewardedVideoClosedEvent;
        MoPubManager.onRewardedVideoLeavingApplicationEvent -= MoPubManager_onRewardedVideoLeavingApplicationEvent;
	}

	/// <summary>
	/// On return to the app, native MoPub is resumed when any full-screen ad is configured, then
	/// missing ads are requested again. The re-request is skipped while an ad is SHOWING, because
	/// the init methods turn SHOWING into LOADING and the close handlers would then not report
	/// success.
	/// </summary>
	private void OnApplicationPauseMopub(bool pause)
	{
        if (isMopubAvailable() || isMopubRewardedAvailable())
        {
            if (!pause)
            {
				MoPubBinding.onResume();
            }
        }

        if (!pause)
        {
            if (!_isMopubInterstitialAdShowing() && !_isMopubRewardedAdShowing())
            {
				MopubInitializeInterstitialAds(null, null, null);
				MopubInitializeRewardedAds(null, null, null);
            }
        }
	}

	private void OnApplicationQuitMopub()
	{
		if (isMopubAvailable() || isMopubRewardedAvailable())
        {
			MoPubBinding.onDestroy();
		}
	}

	#region AdView

	/// <summary>
	/// The height is stored on every load. An expected load (LOADING) makes the banner visible. A
	/// load in any other state, such as LOADING_AND_HIDE, is first marked SHOWING and then hidden,
	/// which moves it to LOADED.
	/// </summary>
	private void MoPubManagerAdViewDidLoadAdEvent(MoPubManager.BannerData bannerData)
    {
		string adUnitId = bannerData.adUnitId;
        float height = bannerData.height;
		MassUtils.Log("MoPubManagerAdViewDidLoadAdEvent adUnitId: " + adUnitId + " height: " + height);
		
		MopubBannerAd ad = GetMopubBannerAdFromPlatformId(adUnitId);
		if (ad == null) return;

		ad.height_ = height;

		if (ad.state_ == MopubBannerAdState.LOADING)
		{
			ad.state_ = MopubBannerAdState.SHOWING;
		}
		else if (ad.state_ != MopubBannerAdState.SHOWING)
		{
			ad.state_ = MopubBannerAdState.SHOWING;
			// This static call passes no callbacks, so it replaces any hide callbacks a caller had
			// set with none.
			MopubHideBannerAd(ad.id_);
		}
    }

	private void MoPubManagerAdViewDidFailToLoadAdEvent(string adUnitId)
    {
		MassUtils.Log("MoPubManagerAdViewDidFailToLoadAdEvent adUnitId: " + adUnitId);
		
		MopubBannerAd ad = GetMopubBannerAdFromPlatformId(adUnitId);
		if (ad == null) return;

		// Only loads in progress fall back to NOT_LOADED, so the next show creates the banner
		// again. A failure for a banner already shown leaves its state as it was.
		if ((ad.state_ == MopubBannerAdState.LOADING) || (ad.state_ == MopubBannerAdState.LOADING_AND_HIDE))
		{
			ad.state_ = MopubBannerAdState.NOT_LOADED;
		}
    }

	public static bool IsMoPubBannerShowing(string _id)
	{
		return Instance._IsMoPubBannerShowing(_id);
	}

	/// <summary>
	/// True only in the SHOWING state. A loaded but hidden banner reports false.
	/// </summary>
	public bool _IsMoPubBannerShowing(string _id)
	{
		MassPack.MopubBannerAd banner = GetMopubBannerAdFromId(_id);
		if (banner != null)
		{
			return banner.state_ == MopubBannerAdState.SHOWING;
		}

		return false;
	}
  
	public static float GetMoPubBannerHeight(string _id)
	{
		return Instance._GetMoPubBannerHeight(_id);
	}
	
	/// <summary>
	/// Height from the last load, or 0 for unknown ids and before any load.
	/// </summary>
	public float _GetMoPubBannerHeight(string _id)
	{
		MassPack.MopubBannerAd banner = GetMopubBannerAdFromId(_id);
		if (banner != null)
		{
			return banner.height_;
		}

		return 0;
	}

	#endregion

	#region Interstitial

    /// <summary>
    /// A load result moves the ad to LOADED whatever its state before, so the next show can use it.
    /// </summary>
    private void MoPubManagerInterstitialDidLoadAdEvent(string adUnitId)
    {
		MassUtils.Log("MoPubManagerInterstitialDidLoadAdEvent adUnitId: " + adUnitId);
		MopubInterstitialAd ad = GetMopubInterstitialAdFromPlatformId(adUnitId);
		if (ad == null) return;
		
		ad.state_ = MopubInterstitialAdState.LOADED;
    }

	/// <summary>
	/// A failure while SHOWING is reported as show error 50. A failed background load is silent and
	/// leaves the ad NOT_LOADED for the next init or show to retry.
	/// </summary>
	private void MoPubManagerInterstitialDidFailToLoadAdEvent(string adUnitId)
    {
		MassUtils.Log("MoPubManagerInterstitialDidFailToLoadAdEvent adUnitId: " + adUnitId);
		MopubInterstitialAd ad = GetMopubInterstitialAdFromPlatformId(adUnitId);
		if (ad == null) return;

		bool showAdError = false;
		if (ad.state_ == MopubInterstitialAdState.SHOWING) showAdError = true;

		ad.state_ = MopubInterstitialAdState.NOT_LOADED;
        
		if (showAdError) EventMassPackShowInterstitialAdError(ad.id_, 50);
    }

	/// <summary>
	/// Resumes the game before the lookup, so the game also resumes when the ad id is unknown.
	/// </summary>
	private void MoPubManagerInterstitialDidDismissEvent(string adUnitId)
    {
		// resume Unity game here
        _MopubUnityPause(false);
        
		MassUtils.Log("MoPubManagerInterstitialDidDismissEvent adUnitId: " + adUnitId);
		MopubInterstitialAd ad = GetMopubInterstitialAdFromPlatformId(adUnitId);
		if (ad == null) return;

		bool showAdSuccess = false;
		if (ad.state_ == MopubInterstitialAdState.SHOWING) showAdSuccess = true;

		// Requests the next interstitial at once and restarts the interval clock. Success is sent
		// only if this ad was shown through MopubShowInterstitialAd.
		ad.state_ = MopubInterstitialAdState.LOADING;
		MoPubBinding.requestInterstitialAd(ad.platformId_);
		
        ResetMopubInterstitialAdLastShowTime();

		if (showAdSuccess) EventMassPackShowInterstitialAdSuccess(ad.id_);
    }

	/// <summary>
	/// An expired ad is marked NOT_LOADED, so the next show or init requests a fresh one.
	/// </summary>
	private void MoPubManagerInterstitialDidExpireEvent(string adUnitId)
    {
		MassUtils.Log("MoPubManagerInterstitialDidExpireEvent adUnitId: " + adUnitId);
		MopubInterstitialAd ad = GetMopubInterstitialAdFromPlatformId(adUnitId);
		if (ad == null) return;

		ad.state_ = MopubInterstitialAdState.NOT_LOADED;
    }

	#endregion

	#region Rewarded

	/// <summary>
	/// Only an ad waiting in LOADING becomes LOADED and reports init success. Loads that arrive in
	/// other states are ignored.
	/// </summary>
	private void MoPubManager_onRewardedVideoLoadedEvent(string adUnitId)
    {
		MassUtils.Log("MoPubManager_onRewardedVideoLoadedEvent adUnitId: " + adUnitId);
		MopubRewardedAd ad = GetMopubRewardedAdFromPlatformId(adUnitId);
        if (ad == null) return;
        
        if (ad.state_ == MopubRewardedAdState.LOADING)
        {
		    ad.state_ = MopubRewardedAdState.LOADED;
		    EventMassPackMopubInitializeRewardedAdSuccess(ad.id_);
        }
    }
    
	/// <summary>
	/// A failed load reports init error 30. A failure while showing reports show error 40 and
	/// requests a replacement.
	/// </summary>
	private void MoPubManager_onRewardedVideoFailedEvent(string adUnitId)
    {
		MassUtils.Log("MoPubManager_onRewardedVideoFailedEvent adUnitId: " + adUnitId);
		MopubRewardedAd ad = GetMopubRewardedAdFromPlatformId(adUnitId);
        if (ad == null) return;
        
        if (ad.state_ == MopubRewardedAdState.LOADING)
        {
		    ad.state_ = MopubRewardedAdState.NOT_LOADED;
		    EventMassPackMopubInitializeRewardedAdError(ad.id_, 30);
		}
        else if (ad.state_ == MopubRewardedAdState.SHOWING)
        {
            EventMassPackShowRewardedAdError(ad.id_, 40);
            
		    ad.state_ = MopubRewardedAdState.LOADING;
            MoPubBinding.requestRewardedVideo(ad.platformId_, ad.mediationSettings_);
        }
    }
    
	/// <summary>
	/// Expiry drops a waiting or loaded ad back to NOT_LOADED. A showing ad is left alone.
	/// </summary>
	private void MoPubManager_onRewardedVideoExpiredEvent(string adUnitId)
    {
		MassUtils.Log("MoPubManager_onRewardedVideoExpiredEvent adUnitId: " + adUnitId);
		MopubRewardedAd ad = GetMopubRewardedAdFromPlatformId(adUnitId);
        if (ad == null) return;
        
        if ((ad.state_ == MopubRewardedAdState.LOADING) || (ad.state_ == MopubRewardedAdState.LOADED))
        {
		    ad.state_ = MopubRewardedAdState.NOT_LOADED;
		}
    }

	/// <summary>
	/// Pauses the game as soon as the video appears. Ads in LOADING or LOADED become SHOWING so the
	/// close handler reports the result.
	/// </summary>
	private void MoPubManager_onRewardedVideoShownEvent(string adUnitId)
    {
		// stop Unity game here
		_MopubUnityPause(true);
		
		MassUtils.Log("MoPubManager_onRewardedVideoShownEvent adUnitId: " + adUnitId);
		MopubRewardedAd ad = GetMopubRewardedAdFromPlatformId(adUnitId);
		if (ad == null) return;
        
        if ((ad.state_ == MopubRewardedAdState.LOADING) || (ad.state_ == MopubRewardedAdState.LOADED))
        {
		    ad.state_ = MopubRewardedAdState.SHOWING;
		}
    }

	/// <summary>
	/// Resumes the game, requests a new video and reports show error 40, whatever the ad's state
	/// was before.
	/// </summary>
	private void MoPubManager_onRewardedVideoFailedToPlayEvent(string adUnitId)
    {
		// resume Unity game here
        _MopubUnityPause(false);
        
		MassUtils.Log("MoPubManager_onRewardedVideoShownEvent adUnitId: " + adUnitId);
		MopubRewardedAd ad = GetMopubRewardedAdFromPlatformId(adUnitId);
		if (ad == null) return;
        
        ad.state_ = MopubRewardedAdState.LOADING;
        MoPubBinding.requestRewardedVideo(ad.platformId_, ad.mediationSettings_);
        
        EventMassPackShowRewardedAdError(ad.id_, 40);
    }
    
	/// <summary>
	/// Only records the reward. The close handler reports it, so an unknown ad id leaves nothing
	/// recorded.
	/// </summary>
	private void MoPubManager_onRewardedVideoReceivedRewardEvent(MoPubManager.RewardedVideoData _rewardedVideoData)
    {
		string adUnitId = _rewardedVideoData.adUnitId;
		MassUtils.Log("MoPubManager_onRewardedVideoReceivedRewardEvent adUnitId: " + adUnitId);
		MopubRewardedAd ad = GetMopubRewardedAdFromPlatformId(adUnitId);
		if (ad == null) return;
        
        ad.isReward_ = true;
        ad.rewardAmount_ = (int)_rewardedVideoData.amount;
    }

	/// <summary>
	/// Closing always resumes and re-requests. Unless turned off with
	/// setRewardedVideoResetingMopubTimer, it also restarts the interstitial interval. Success
	/// carries isReward_ and rewardAmount_, which stay false and 0 if no reward event came before
	/// the close.
	/// </summary>
	private void MoPubManager_onRewardedVideoClosedEvent(string adUnitId)
    {
		// resume Unity game here
        _MopubUnityPause(false);
        
		MassUtils.Log("MoPubManager_onRewardedVideoClosedEvent adUnitId: " + adUnitId);
		MopubRewardedAd ad = GetMopubRewardedAdFromPlatformId(adUnitId);
		if (ad == null) return;

		bool showAdSuccess = false;
		if (ad.state_ == MopubRewardedAdState.SHOWING) showAdSuccess = true;

		ad.state_ = MopubRewardedAdState.LOADING;
		MoPubBinding.requestRewardedVideo(ad.platformId_, ad.mediationSettings_);

		if (isRewardedVideoResetingMopubTimer_)
		{
       		ResetMopubInterstitialAdLastShowTime();
		}


		if (showAdSuccess) EventMassPackShowRewardedAdSuccess(ad.id_, ad.isReward_, ad.rewardAmount_);
    }
    
    private void MoPubManager_onRewardedVideoLeavingApplicationEvent(string adUnitId)
    {
    }
    
    /// <summary>
    /// Stores the current local-clock seconds. _MopubShowInterstitialAd measures the interval from
    /// this value.
    /// </summary>
    public void ResetMopubInterstitialAdLastShowTime()
    {
        MopubInterstitialAdLastShowTime_ = GetSystemSeconds();
    }

	#endregion

	#endregion

	// InterstitalAd

	private void EventMassPackMopubInitializeInterstitialAdsSuccess()
	{
		if (eventsMassPackMopubInitializeInterstitialAdsSuccess_ != null) eventsMassPackMopubInitializeInterstitialAdsSuccess_();
	}

	private void EventMassPackMopubInitializeInterstitialAdsError(int _errorCode)
	{
		if (eventsMassPackMopubInitializeInterstitialAdsError_ != null) eventsMassPackMopubInitializeInterstitialAdsError_(_errorCode);
	}

	/// <summary>
	/// A null or empty id initializes every interstitial. The success callback is invoked once
	/// after the request loop, not per ad load.
	/// </summary>
	public static void MopubInitializeInterstitialAds(string _id = null, System.Action _successAction = null, System.Action<int> _errorAction = null) 
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackMopubInitializeInterstitialAdsSuccess_ = _successAction;
		massPack.eventsMassPackMopubInitializeInterstitialAdsError_ = _errorAction;

		switch (massPack.deviceData_.platform_)
		{
			case DEVICE_PLATFORM_IOS:
			case DEVICE_PLATFORM_ANDROID:
			case DEVICE_PLATFORM_AMAZON:
				massPack._MopubInitializeInterstitialAds(_id);
			break;

			default:
				massPack.EventMassPackMopubInitializeInterstitialAdsError(0);
			break;
		}
	}

	private void EventMassPackShowInterstitialAdSuccess(string _id)
	{
		if (eventsMassPackShowInterstitialAdSuccess_ != null) eventsMassPackShowInterstitialAdSuccess_(_id);
	}

	private void EventMassPackShowInterstitialAdError(string _id, int _errorCode)
	{
		if (eventsMassPackShowInterstitialAdError_ != null) eventsMassPackShowInterstitialAdError_(_id, _errorCode);
	}

	/// <summary>
	/// _timeFromLastAdInSeconds is the minimum gap since the last dismissal. Success arrives only
	/// when the ad is dismissed; the immediate errors are 20, 30 and 40.
	/// </summary>
	public static void MopubShowInterstitialAd(string _id, int _timeFromLastAdInSeconds, System.Action<string> _successAction = null, System.Action<string, int> _errorAction = null)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackShowInterstitialAdSuccess_ = _successAction;
		massPack.eventsMassPackShowInterstitialAdError_ = _errorAction;
		
		switch (massPack.deviceData_.platform_)
		{
			case DEVICE_PLATFORM_IOS:
			case DEVICE_PLATFORM_ANDROID:
			case DEVICE_PLATFORM_AMAZON:
				massPack._MopubShowInterstitialAd(_id, _timeFromLastAdInSeconds);
			break;

			default:
				massPack.EventMassPackShowInterstitialAdError(_id, 0);
			break;
		}
	}

	// RewardedAd

	public static void MopubStartRewardedAds() 
	{
		// Starts the native rewarded system, but only when at least one rewarded ad is configured.
		MassPack massPack = Instance;

        if (massPack.isMopubRewardedAvailable())
        {
            MoPubBinding.initializeRewardedVideo();
        }
    }

	private void EventMassPackMopubInitializeRewardedAdSuccess(string _id)
	{
		if (eventsMassPackMopubInitializeRewardedAdSuccess_ != null) eventsMassPackMopubInitializeRewardedAdSuccess_(_id);
	}

	private void EventMassPackMopubInitializeRewardedAdError(string _id, int _errorCode)
	{
		if (eventsMassPackMopubInitializeRewardedAdError_ != null) eventsMassPackMopubInitializeRewardedAdError_(_id, _errorCode);
	}

	/// <summary>
	/// Clears the rewarded init callbacks. Loads still in progress change state but report to no
	/// one.
	/// </summary>
	public static void MopubInitializeRewardedAdCancel()
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackMopubInitializeRewardedAdSuccess_ = null;
		massPack.eventsMassPackMopubInitializeRewardedAdError_ = null;
	}

	/// <summary>
	/// Unlike interstitials, success is reported per ad: at once for ads already LOADED, otherwise
	/// from the load event.
	/// </summary>
	public static void MopubInitializeRewardedAds(string _id = null, System.Action<string> _successAction = null, System.Action<string, int> _errorAction = null) 
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackMopubInitializeRewardedAdSuccess_ = _successAction;
		massPack.eventsMassPackMopubInitializeRewardedAdError_ = _errorAction;

		switch (massPack.deviceData_.platform_)
		{
			case DEVICE_PLATFORM_IOS:
			case DEVICE_PLATFORM_ANDROID:
			case DEVICE_PLATFORM_AMAZON:
				massPack._MopubInitializeRewardedAds(_id);
			break;

			default:
				massPack.EventMassPackMopubInitializeRewardedAdError(_id, 0);
			break;
		}
	}

	private void EventMassPackShowRewardedAdSuccess(string _id, bool _isReward, int _rewardAmount)
	{
		if (eventsMassPackShowRewardedAdSuccess_ != null) eventsMassPackShowRewardedAdSuccess_(_id, _isReward, _rewardAmount);
	}

	private void EventMassPackShowRewardedAdError(string _id, int _errorCode)
	{
		if (eventsMassPackShowRewardedAdError_ != null) eventsMassPackShowRewardedAdError_(_id, _errorCode);
	}

	public static void MopubShowRewardedAdCancel()
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackShowRewardedAdSuccess_ = null;
		massPack.eventsMassPackShowRewardedAdError_ = null;
	}

	/// <summary>
	/// Success or error comes later from the rewarded events, except for the immediate errors of
	/// _MopubShowRewardedAd.
	/// </summary>
	public static void MopubShowRewardedAd(string _id, System.Action<string, bool, int> _successAction = null, System.Action<string, int> _errorAction = null)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackShowRewardedAdSuccess_ = _successAction;
		massPack.eventsMassPackShowRewardedAdError_ = _errorAction;
		
		switch (massPack.deviceData_.platform_)
		{
			case DEVICE_PLATFORM_IOS:
			case DEVICE_PLATFORM_ANDROID:
			case DEVICE_PLATFORM_AMAZON:
				massPack._MopubShowRewardedAd(_id);
			break;

			default:
				massPack.EventMassPackShowRewardedAdError(_id, 0);
			break;
		}
	}

    // BannerAd
    
	private void EventMassPackShowBannerAdSuccess(string _id)
	{
		if (eventsMassPackShowBannerAdSuccess_ != null) eventsMassPackShowBannerAdSuccess_(_id);
	}

	private void EventMassPackShowBannerAdError(string _id, int _errorCode)
	{
		if (eventsMassPackShowBannerAdError_ != null) eventsMassPackShowBannerAdError_(_id, _errorCode);
	}

	/// <summary>
	/// Showing one banner resets the state of all others; see _MopubShowBannerAd.
	/// </summary>
	public static void MopubShowBannerAd(string _id, System.Action<string> _successAction = null, System.Action<string, int> _errorAction = null)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackShowBannerAdSuccess_ = _successAction;
		massPack.eventsMassPackShowBannerAdError_ = _errorAction;
		
		switch (massPack.deviceData_.platform_)
		{
			case DEVICE_PLATFORM_IOS:
			case DEVICE_PLATFORM_ANDROID:
			case DEVICE_PLATFORM_AMAZON:
				massPack._MopubShowBannerAd(_id);
			break;

			default:
				massPack.EventMassPackShowBannerAdError(_id, 0);
			break;
		}
	}

	private void EventMassPackHideBannerAdSuccess(string _id)
	{
		if (eventsMassPackHideBannerAdSuccess_ != null) eventsMassPackHideBannerAdSuccess_(_id);
	}

	private void EventMassPackHideBannerAdError(string _id, int _errorCode)
	{
		if (eventsMassPackHideBannerAdError_ != null) eventsMassPackHideBannerAdError_(_id, _errorCode);
	}

	public static void MopubHideBannerAd(string _id, System.Action<string> _successAction = null, System.Action<string, int> _errorAction = null)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackHideBannerAdSuccess_ = _successAction;
		massPack.eventsMassPackHideBannerAdError_ = _errorAction;
		
		switch (massPack.deviceData_.platform_)
		{
			case DEVICE_PLATFORM_IOS:
			case DEVICE_PLATFORM_ANDROID:
			case DEVICE_PLATFORM_AMAZON:
				massPack._MopubHideBannerAd(_id);
			break;

			default:
				massPack.EventMassPackHideBannerAdError(_id, 0);
			break;
		}
	}

	private void EventMassPackDestroyBannerAdSuccess(string _id)
	{
		if (eventsMassPackDestroyBannerAdSuccess_ != null) eventsMassPackDestroyBannerAdSuccess_(_id);
	}

	private void EventMassPackDestroyBannerAdError(string _id, int _errorCode)
	{
		if (eventsMassPackDestroyBannerAdError_ != null) eventsMassPackDestroyBannerAdError_(_id, _errorCode);
	}

	/// <summary>
	/// Destroy works in every state except NOT_LOADED, which reports 20.
	/// </summary>
	public static void MopubDestroyBannerAd(string _id, System.Action<string> _successAction = null, System.Action<string, int> _errorAction = null)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackDestroyBannerAdSuccess_ = _successAction;
		massPack.eventsMassPackDestroyBannerAdError_ = _errorAction;
		
		switch (massPack.deviceData_.platform_)
		{
			case DEVICE_PLATFORM_IOS:
			case DEVICE_PLATFORM_ANDROID:
			case DEVICE_PLATFORM_AMAZON:
				massPack._MopubDestroyBannerAd(_id);
			break;

			default:
				massPack.EventMassPackDestroyBannerAdError(_id, 0);
			break;
		}
	}

	
    // -------------------------------------------------
    
	private void _MopubInitializeInterstitialAds(string _id)
	{
		// Requests each matching ad that is NOT_LOADED or SHOWING and leaves LOADING and LOADED
		// ads alone, so repeated calls do not stack requests. A SHOWING ad moved to LOADING here
		// will not report success when dismissed.
		if (!isMopubAvailable())
		{
			EventMassPackMopubInitializeInterstitialAdsError(-1);
			return;
		}

		for (int i = 0; i < MopubInterstitialAds_.Count; i++) 
		{
		    if (!string.IsNullOrEmpty(_id))
		    {
		        if (!MopubInterstitialAds_[i].id_.Equals(_id)) continue;
		    }

			switch (MopubInterstitialAds_[i].state_)
			{
				case MopubInterstitialAdState.NOT_LOADED:
				case MopubInterstitialAdState.SHOWING:
					MopubInterstitialAds_[i].state_ = MopubInterstitialAdState.LOADING;
			        MoPubBinding.requestInterstitialAd(MopubInterstitialAds_[i].platformId_);
				break;
			}
		}

		// Success here only means the requests were made. No load result is awaited.
		EventMassPackMopubInitializeInterstitialAdsSuccess();
	}

	private void _MopubShowInterstitialAd(string _id, int _timeFromLastAdInSeconds)
	{
		if (!isMopubAvailable())
		{
			EventMassPackShowInterstitialAdError(_id, -1);
			return;
		}

		MopubInterstitialAd ad = GetMopubInterstitialAdFromId(_id);
		if (ad == null) 
		{
			EventMassPackShowInterstitialAdError(_id, 15);
			return;
		}

		// NOT_LOADED or a leftover SHOWING starts a load and reports 20. LOADING reports 30.
		// LOADED shows the ad if enough time has passed.
		switch (ad.state_)
		{
			case MopubInterstitialAdState.NOT_LOADED:
			case MopubInterstitialAdState.SHOWING:
			    ad.state_ = MopubInterstitialAdState.LOADING;
				EventMassPackShowInterstitialAdError(_id, 20);
                MoPubBinding.requestInterstitialAd(ad.platformId_);
			break;
			
			case MopubInterstitialAdState.LOADING:
				EventMassPackShowInterstitialAdError(_id, 30);
			break;
			
			case MopubInterstitialAdState.LOADED:
			    // Example: last dismissal at 1000 s, now 1030 s, minimum 60. The gap of 30 is
			    // under 60, so the result is error 40. A negative gap, from a clock set back, lets
			    // the ad show instead of blocking it.
			    long timeFromLastAd = GetSystemSeconds() - MopubInterstitialAdLastShowTime_;
			    
			    if ((timeFromLastAd >= _timeFromLastAdInSeconds) || (timeFromLastAd < 0))
			    {
        			// The game is paused before the native show call; the dismiss handler resumes
        			// it.
        			_MopubUnityPause(true);
				    
					ad.state_ = MopubInterstitialAdState.SHOWING;
					MoPubBinding.showInterstitialAd(ad.platformId_);
				}
				else 
				{
				    EventMassPackShowInterstitialAdError(_id, 40);
				}
			break;
		}
	}

	private void _MopubInitializeRewardedAds(string _id)
	{
		if (!isMopubRewardedAvailable())
		{
			EventMassPackMopubInitializeRewardedAdError(_id, -1);
			return;
		}

		for (int i = 0; i < MopubRewardedAds_.Count; i++) 
		{
		    if (!string.IsNullOrEmpty(_id))
		    {
		        if (!MopubRewardedAds_[i].id_.Equals(_id)) continue;
		    }

			// Requests only ads that are neither loading nor loaded, as the interstitial init
			// does.
			switch (MopubRewardedAds_[i].state_)
			{
				case MopubRewardedAdState.NOT_LOADED:
				case MopubRewardedAdState.SHOWING:
					MopubRewardedAds_[i].state_ = MopubRewardedAdState.LOADING;
                    MoPubBinding.requestRewardedVideo(MopubRewardedAds_[i].platformId_, MopubRewardedAds_[i].mediationSettings_);
				break;

				case MopubRewardedAdState.LOADED:
                    EventMassPackMopubInitializeRewardedAdSuccess(MopubRewardedAds_[i].id_);
                break;
			}
		}
	}

	private void _MopubShowRewardedAd(string _id)
	{
		if (!isMopubRewardedAvailable())
		{
			EventMassPackShowRewardedAdError(_id, -1);
			return;
		}

		MopubRewardedAd ad = GetMopubRewardedAdFromId(_id);
		if (ad == null) 
		{
			EventMassPackShowRewardedAdError(_id, 15);
			return;
		}

		switch (ad.state_)
		{
			case MopubRewardedAdState.NOT_LOADED:
			case MopubRewardedAdState.SHOWING:
			    ad.state_ = MopubRewardedAdState.LOADING;
				EventMassPackShowRewardedAdError(_id, 20);
                MoPubBinding.requestRewardedVideo(ad.platformId_, ad.mediationSettings_);
			break;
			
			case MopubRewardedAdState.LOADING:
				EventMassPackShowRewardedAdError(_id, 30);
			break;
			
			case MopubRewardedAdState.LOADED:
				// The reward is cleared before the video plays, so the close handler reports only
				// what this view earned.
				ad.state_ = MopubRewardedAdState.SHOWING;
				ad.ResetReward();
                MoPubBinding.showRewardedVideo(ad.platformId_);
			break;
		}
	}

	private void _MopubShowBannerAd(string _id)
	{
		if (!isMopubBannerAvailable())
		{
			EventMassPackShowBannerAdError(_id, -1);
			return;
		}
		
		MopubBannerAd ad = GetMopubBannerAdFromId(_id);
		if (ad == null) 
		{
			EventMassPackShowBannerAdError(_id, 15);
			return;
		}

		// Because the binding's show, hide and destroy calls take no banner id, the class tracks a
		// single live banner.
		switch (ad.state_)
		{
			case MopubBannerAdState.NOT_LOADED:
				// Creating a banner marks every banner NOT_LOADED first, this one included, since
				// the new native banner takes the one slot.
				for (int i = 0; i < MopubBannerAds_.Count; i++) 
				{
					MopubBannerAds_[i].state_ = MopubBannerAdState.NOT_LOADED;
				}
			    
			    ad.state_ = MopubBannerAdState.LOADING;
				// Error 20 here means the load has started but the banner is not yet visible. The
				// load handler then shows it, or hides it if a hide arrived in the meantime.
				EventMassPackShowBannerAdError(_id, 20);
				MoPubBinding.createBanner(ad.size_, ad.position_, ad.platformId_);
			break;
			
			case MopubBannerAdState.LOADING:
			case MopubBannerAdState.LOADING_AND_HIDE:
				// A show during loading cancels a pending hide by returning to LOADING.
				ad.state_ = MopubBannerAdState.LOADING;
				EventMassPackShowBannerAdError(_id, 30);
			break;
			
			case MopubBannerAdState.LOADED:
				ad.state_ = MopubBannerAdState.SHOWING;
                MoPubBinding.showBanner(true);
				EventMassPackShowBannerAdSuccess(_id);
			break;

			case MopubBannerAdState.SHOWING:
				// Showing a banner that is already visible reports 50, so callers can tell nothing
				// changed.
				EventMassPackShowBannerAdError(_id, 50);
			break;
		}
	}

	private void _MopubHideBannerAd(string _id)
	{
		if (!isMopubBannerAvailable())
		{
			EventMassPackHideBannerAdError(_id, -1);
			return;
		}
		
		MopubBannerAd ad = GetMopubBannerAdFromId(_id);
		if (ad == null) 
		{
			EventMassPackHideBannerAdError(_id, 15);
			return;
		}

		// NOT_LOADED gives 20. During loading the hide is deferred, with 30. An already hidden
		// banner gives 40. A visible banner is hidden with success.
		switch (ad.state_)
		{
			case MopubBannerAdState.NOT_LOADED:
				EventMassPackHideBannerAdError(_id, 20);
			break;
			
			case MopubBannerAdState.LOADING:
			case MopubBannerAdState.LOADING_AND_HIDE:
				ad.state_ = MopubBannerAdState.LOADING_AND_HIDE;
				EventMassPackHideBannerAdError(_id, 30);
			break;
			
			case MopubBannerAdState.LOADED:
				EventMassPackHideBannerAdError(_id, 40);
			break;
			
			case MopubBannerAdState.SHOWING:
				ad.state_ = MopubBannerAdState.LOADED;
                MoPubBinding.showBanner(false);
				EventMassPackHideBannerAdSuccess(_id);
			break;
		}
	}

	private void _MopubDestroyBannerAd(string _id)
	{
		if (!isMopubBannerAvailable())
		{
			EventMassPackDestroyBannerAdError(_id, -1);
			return;
		}
		
		MopubBannerAd ad = GetMopubBannerAdFromId(_id);
		if (ad == null) 
		{
			EventMassPackDestroyBannerAdError(_id, 15);
			return;
		}

		// Destroy removes the native banner from any loading or loaded state; a later show must
		// create it again.
		switch (ad.state_)
		{
			case MopubBannerAdState.NOT_LOADED:
				EventMassPackDestroyBannerAdError(_id, 20);
			break;
			
			case MopubBannerAdState.LOADING:
			case MopubBannerAdState.LOADING_AND_HIDE:
			case MopubBannerAdState.LOADED:
			case MopubBannerAdState.SHOWING:
				ad.state_ = MopubBannerAdState.NOT_LOADED;
                MoPubBinding.destroyBanner();
				EventMassPackDestroyBannerAdSuccess(_id);
			break;
		}
	}
	
    // -------------------------------------------------
	#endregion

	#region UnityAds & Chartboost & FreeCoins

	// Initialization

	private void InitializeFreeCoins()
	{
		if (massPackConfig_ != null)
		{
			InitializePlatformFreeCoins();
		}
	}

	private void InitializePlatformFreeCoins()
	{
		// Runs the same entry point that callers use, with no callbacks.
		FreeCoinsInitialize(null, null);
	}

	private bool _isFreeCoinsAvailable()
	{
		return massPackConfig_.isFreeCoinsEnabled();
	}

	public static bool isFreeCoinsAvailable()
	{
		return Instance._isFreeCoinsAvailable();
	}

	/// <summary>
	/// Counts UnityAds and Chartboost views. Tapjoy and unknown types leave the count unchanged.
	/// </summary>
	private void freeCoinsAdWatched(FreeCoinsType _type)
	{
		switch (_type)
		{
			case FreeCoinsType.UNITY_ADS:
            case FreeCoinsType.CHARTBOOST:
				freeCoinsAdsWatched_++;
			break;
			
			default:
			break;
		}
	}

	/// <summary>
	/// Exact, case-sensitive names. Anything else, including null, maps to UNKNOWN.
	/// </summary>
	public static FreeCoinsType StringToFreeCoinsType(string _text)
	{
		switch (_text)
		{
			case "UnityAds":
				return FreeCoinsType.UNITY_ADS;

			case "Chartboost":
				return FreeCoinsType.CHARTBOOST;

			case "Tapjoy":
				return FreeCoinsType.TAPJOY;

			default:
				return FreeCoinsType.UNKNOWN;
		}
	}

    public static void ResetFreeCoinsShowAd()
    {
        Instance._ResetFreeCoinsShowAd();
    }

    private void _ResetFreeCoinsShowAd()
    {
        freeCoinsShowAd_.Clear();
    }

	public static void SetFreeCoinsShowAd(int _position, FreeCoinsType _type)
	{
		Instance._SetFreeCoinsShowAd(_position, _type);
	}

	/// <summary>
	/// Negative positions are ignored. The list grows with UNKNOWN up to the position: for example,
	/// position 2 on an empty list gives UNKNOWN, UNKNOWN, then the type.
	/// </summary>
	private void _SetFreeCoinsShowAd(int _position, FreeCoinsType _type)
	{
		if (_position < 0) return;

		while (freeCoinsShowAd_.Count <= _position) 
		{
			freeCoinsShowAd_.Add(FreeCoinsType.UNKNOWN);
		}
		
		freeCoinsShowAd_[_position] = _type;
	}

	// Event

	private void EventMassPackFreeCoinsInitializeSuccess()
	{
		if (eventsMassPackFreeCoinsInitializeSuccess_ != null) eventsMassPackFreeCoinsInitializeSuccess_();
	}
	
	private void EventMassPackFreeCoinsInitializeError(int _errorCode)
	{
		if (eventsMassPackFreeCoinsInitializeError_ != null) eventsMassPackFreeCoinsInitializeError_(_errorCode);
	}

	/// <summary>
	/// A disabled config gives error 0. Otherwise success is reported at once, whatever Tapjoy's
	/// state, while Tapjoy connects through its own callbacks.
	/// </summary>
	public static void FreeCoinsInitialize(System.Action _successAction = null, System.Action<int> _errorAction = null)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackFreeCoinsInitializeSuccess_ = _successAction;
		massPack.eventsMassPackFreeCoinsInitializeError_ = _errorAction;

		if (!massPack._isFreeCoinsAvailable())
		{
			massPack.EventMassPackFreeCoinsInitializeError(0);
			return;
		}
		
		TapjoyFreeCoinsInitialize();
		
		massPack.EventMassPackFreeCoinsInitializeSuccess();
	}

	private void EventMassPackFreeCoinsShowSuccess(int _coinsAdded)
	{
		if (eventsMassPackFreeCoinsShowSuccess_ != null) eventsMassPackFreeCoinsShowSuccess_(_coinsAdded);
	}
	
	private void EventMassPackFreeCoinsShowError(int _errorCode)
	{
		if (eventsMassPackFreeCoinsShowError_ != null) eventsMassPackFreeCoinsShowError_(_errorCode);
	}

	private void EventMassPackFreeCoinsShowClose(int _closeCode)
	{
		if (eventsMassPackFreeCoinsShowClose_ != null) eventsMassPackFreeCoinsShowClose_(_closeCode);
	}

	/// <summary>
	/// Clears the show, error and close callbacks. An offer wall already open still runs, and its
	/// points are still spent.
	/// </summary>
	public static void FreeCoinsCancel()
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackFreeCoinsShowSuccess_ = null;
		massPack.eventsMassPackFreeCoinsShowError_ = null;
		massPack.eventsMassPackFreeCoinsShowClose_ = null;
	}

	/// <summary>
	/// Tapjoy free coins are not offered on Amazon, even when enabled in config.
	/// </summary>
	public static bool IsTapjoyFreeCoinsAvailable()
	{
		MassPack massPack = Instance;
		
		if (!massPack.isTapjoyAvailable()) return false;
		if (massPack.deviceData_.platform_.Equals(DEVICE_PLATFORM_AMAZON)) return false;

		return true;
	}

	/// <summary>
	/// The offer wall reports through three callbacks: success with the coins added after points
	/// are spent, error -1 on a placement failure, and close codes 30 dismissed, 40 request failed
	/// and 50 no content. If TapjoyFreeCoinsShow returns false, error 0 follows at once.
	/// </summary>
	public static void FreeCoinsShowTapjoy(System.Action<int> _successAction = null, System.Action<int> _errorAction = null, System.Action<int> _closeAction = null)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackFreeCoinsShowSuccess_ = _successAction;
		massPack.eventsMassPackFreeCoinsShowError_ = _errorAction;
		massPack.eventsMassPackFreeCoinsShowClose_ = _closeAction;
		
		bool isShow = false;
		
		if (TapjoyFreeCoinsShow())
		{
			isShow = true;
		}

		if (!isShow) massPack.EventMassPackFreeCoinsShowError(0);
		
		MassUtils.Log("FreeCoinsShowTapjoy _isShow: " + isShow);
	}

	#endregion

    #region Analytics

	// Initialization

	private void InitializeAnalytics()
	{
		if (massPackConfig_ != null)
		{
			InitializePlatformAnalytics();
		}
	}

	private void InitializePlatformAnalytics()
	{
		AnalyticsInitialize();
	}

	private bool isAnalyticsAvailable()
	{
		return massPackConfig_.isAnalyticsEnabled();
	}

    public static void AnalyticsInitialize()
    {
		MassPack massPack = Instance;
		
		if (!massPack.isAnalyticsAvailable()) return;
    }

	/// <summary>
	/// Forwards to Unity Analytics only when analytics is enabled in config; otherwise the call is
	/// dropped. Custom events below follow the same rule.
	/// </summary>
	public static void AnalyticsTrackTransaction(string productId, decimal price, string currency, string receipt, string signature)
	{
		MassPack massPack = Instance;
		if (!massPack.isAnalyticsAvailable()) return;
		
		UnityEngine.Analytics.Analytics.Transaction(productId, price, currency, receipt, signature);
	}

	public static void AnalyticsTrackCustomEvent(string customEventName, IDictionary<string, object> eventData)
	{
		MassPack massPack = Instance;
		if (!massPack.isAnalyticsAvailable()) return;
		
		MassUtils.Log ("CustomEvent: " + customEventName);
		UnityEngine.Analytics.Analytics.CustomEvent(customEventName, eventData);
	}
    
    #endregion

	#region Notification

	#region Initialization

	private void InitializeNotification()
	{
		if (massPackConfig_ != null)
		{		
			InitializePlatformNotification();
		}
	}

	private void InitializePlatformNotification()
	{
		// Restores the push id saved by SetPushNotificationId under the same key, so server forms
		// carry it before any token refresh.
		deviceData_.pushId_ = PlayerPrefs.GetString("device_push_id");

		NotificationRegister();
	}

	/// <summary>
	/// Android is gated by the Google Play flag and Amazon by the GameCircle flag, before the
	/// config switch.
	/// </summary>
	private bool isNotificationAvailable()
    {
		if ((deviceData_.platform_ == DEVICE_PLATFORM_ANDROID) && !AndroidPushNotification.NotificationServices.isGooglePlayAvailable_) return false;
		if ((deviceData_.platform_ == DEVICE_PLATFORM_AMAZON) && !AmazonPushNotification.NotificationServices.isAmazonGameCircleAvailable_) return false;

		return massPackConfig_.isNotificationEnabled();
    }

	/// <summary>
	/// Push needs notifications to be available and not restricted to local ones.
	/// </summary>
	private bool isPushNotificationAvailable()
	{
		if (isNotificationAvailable()) return !massPackConfig_.isOnlyLocalNotificationEnabled();
		
		return false;
	}

	/// <summary>
	/// Local sends and cancels check only the config, not the store availability flags used for
	/// registration.
	/// </summary>
	private bool isLocalNotificationAvailable()
	{
		return massPackConfig_.isNotificationEnabled();
	}

	// Event

	private void OnEnableNotification()
	{
		// Shown notifications are cleared on every enable and whenever the app returns from the
		// background.
		NotificationClearNotifiactions();
	}

	private void OnDisableNotification()
	{
	}
	
	private void OnApplicationPauseNotification(bool pause)
	{
		if (!pause) NotificationClearNotifiactions();
	}

	#endregion

	#region


	/// <summary>
	/// Local registration runs first. On Android it also receives whether push is allowed.
	/// </summary>
	public static void NotificationRegister()
	{
		Instance.LocalNotificationRegister();
		Instance.PushNotificationRegister();
	}

	private void NotificationClearNotifiactions()
	{
		PushNotificationClearNotifiactions();
		LocalNotificationClearNotifiactions();
	}

	private void LocalNotificationRegister()
	{
		if (!isNotificationAvailable()) return;
		
		switch (deviceData_.platform_)
		{
			case DEVICE_PLATFORM_ANDROID:
				LocalNotificationRegisterAndroid();
			break;

			case DEVICE_PLATFORM_AMAZON:
				LocalNotificationRegisterAmazon();
			break;

			default:
			break;
		}
	}

	private void PushNotificationRegister()
	{
		if (!isNotificationAvailable()) return;
		
		switch (deviceData_.platform_)
		{
			case DEVICE_PLATFORM_ANDROID:
				PushNotificationRegisterAndroid();
			break;

			case DEVICE_PLATFORM_AMAZON:
				PushNotificationRegisterAmazon();
			break;

			default:
			break;
		}
	}

	private void LocalNotificationClearNotifiactions()
	{
		if (!isNotificationAvailable()) return;
		
		switch (deviceData_.platform_)
		{
			case DEVICE_PLATFORM_ANDROID:
				LocalNotificationClearNotifiactionsAndroid();
			break;

			case DEVICE_PLATFORM_AMAZON:
				LocalNotificationClearNotifiactionsAmazon();
			break;

			default:
			break;
		}
	}

	private void PushNotificationClearNotifiactions()
	{
		if (!isPushNotificationAvailable()) return;
		
		switch (deviceData_.platform_)
		{
			case DEVICE_PLATFORM_ANDROID:
				PushNotificationClearNotifiactionsAndroid();
			break;

			case DEVICE_PLATFORM_AMAZON:
				PushNotificationClearNotifiactionsAmazon();
			break;

			default:
			break;
		}
	}

	/// <summary>
	/// Refreshes from the platform token first, so a newer token replaces the saved one. Returns an
	/// empty string, not null, when no id is known.
	/// </summary>
	public static string GetPushNotificationId()
	{
		MassPack massPack = Instance;
		massPack.PushNotificationIdRefresh();
		if (!string.IsNullOrEmpty(massPack.deviceData_.pushId_)) return massPack.deviceData_.pushId_;

		return string.Empty;
	}
	
	public void PushNotificationIdRefresh()
	{
		if (!isPushNotificationAvailable()) return;
		
		switch (deviceData_.platform_)
		{
			case DEVICE_PLATFORM_ANDROID:
				PushNotificationIdRefreshAndroid();
			break;

			case DEVICE_PLATFORM_AMAZON:
				PushNotificationIdRefreshAmazon();
			break;

			default:
			break;
		}
	}

	/// <summary>
	/// Persists the id in PlayerPrefs so it survives restarts. InitializePlatformNotification reads
	/// it back.
	/// </summary>
	public void SetPushNotificationId(string _pushId)
	{
		deviceData_.pushId_ = _pushId;
		PlayerPrefs.SetString("device_push_id", deviceData_.pushId_);
	}

	// Send

	public static void LocalNotificationSendMessageWithId(int _id, string _message, int _seconds, string _sound = "default", int _badge = 1)
	{
		Instance._LocalNotificationSendMessageWithId(_id, _message, _seconds, _sound, _badge);
	}

	private void _LocalNotificationSendMessageWithId(int _id, string _message, int _seconds, string _sound, int _badge)
	{
		if (!isLocalNotificationAvailable()) return;
		
		switch (deviceData_.platform_)
		{
			case DEVICE_PLATFORM_ANDROID:
				_LocalNotificationSendMessageWithIdAndroid(_id, _message, _seconds, _sound, _badge);
			break;

			case DEVICE_PLATFORM_AMAZON:
				_LocalNotificationSendMessageWithIdAmazon(_id, _message, _seconds, _sound, _badge);
			break;

			default:
			break;
		}
	}

	public static void LocalNotificationCancelMessageWithId(int _id)
	{
		Instance._LocalNotificationCancelMessageWithId(_id);
	}

	private void _LocalNotificationCancelMessageWithId(int _id)
	{
		if (!isLocalNotificationAvailable()) return;
		
		switch (deviceData_.platform_)
		{
			case DEVICE_PLATFORM_ANDROID:
				_LocalNotificationCancelMessageWithIdAndroid(_id);
			break;

			case DEVICE_PLATFORM_AMAZON:
				_LocalNotificationCancelMessageWithIdAmazon(_id);
			break;

			default:
			break;
		}
	}

	#endregion

#region GooglePlay

	private void PushNotificationRegisterAndroid()
	{
		MassUtils.Log("PushNotificationRegisterAndroid");		
		AndroidPushNotification.NotificationServices.RegisterForRemoteNotificationTypes();
	}

	private void LocalNotificationRegisterAndroid()
	{
		MassUtils.Log("LocalNotificationRegisterAndroid");
		// Local registration receives the sender id from the config and the push switch.
		AndroidPushNotification.NotificationServices.RegisterForLocalNotificationTypes(massPackConfig_.GoogleCloudMessagingSenderId(), isPushNotificationAvailable());
	}

	private void PushNotificationClearNotifiactionsAndroid()
	{
		MassUtils.Log("PushNotificationClearNotifiactionsAndroid");
		AndroidPushNotification.NotificationServices.ClearRemoteNotifications();
	}

	private void LocalNotificationClearNotifiactionsAndroid()
	{
	    MassUtils.Log("LocalNotificationClearNotifiactionsAndroid");
		AndroidPushNotification.NotificationServices.ClearLocalNotifications();
		ResetAppBadgeIconAndroid();
	}

	private void ResetAppBadgeIconAndroid()
	{		
	}

	/// <summary>
	/// Empty or null tokens are ignored, so a known token is not overwritten.
	/// </summary>
	public void AndroidPushNotificationSetDeviceToken(string deviceToken)
	{
		MassUtils.Log("AndroidPushNotificationSetDeviceToken deviceToken: " + deviceToken);

		if (!string.IsNullOrEmpty(deviceToken)) 
		{
			AndroidPushNotification.NotificationServices.deviceToken = deviceToken;	
		}
	}

	private void PushNotificationIdRefreshAndroid()
	{
		string deviceToken = AndroidPushNotification.NotificationServices.deviceToken;
		if (!string.IsNullOrEmpty(deviceToken)) 
		{
			SetPushNotificationId(deviceToken);
		}
	}

	private void _LocalNotificationSendMessageAndroid(string _message, int _seconds, string _sound, int _badge)
	{
		MassUtils.Log("_LocalNotificationSendMessageIphone _message: " + _message + " _seconds: " + _seconds + " _sound: " + _sound + " _badge: " + _badge);

		string _soundEx = massPackConfig_.GetNotificationSoundName(_sound);

		AndroidPushNotification.NotificationServices.ScheduleLocalNotification(_message, _seconds, _soundEx, _badge);
	}

	private void _LocalNotificationSendMessageWithIdAndroid(int _id, string _message, int _seconds, string _sound, int _badge)
	{
		MassUtils.Log("_LocalNotificationSendMessageIphone _message: " + _message + " _seconds: " + _seconds + " _sound: " + _sound + " _badge: " + _badge);

		// The caller's sound name is mapped through the config before scheduling. The id lets
		// LocalNotificationCancelMessageWithId cancel this notification later.
		string _soundEx = massPackConfig_.GetNotificationSoundName(_sound);

		AndroidPushNotification.NotificationServices.ScheduleLocalNotificationWithId(_id, _message, _seconds, _soundEx, _badge);
	}

	private void _LocalNotificationCancelMessageWithIdAndroid(int _id)
	{
		AndroidPushNotification.NotificationServices.CancelLocalNotificationWithId(_id);
	}

#endregion

#region Amazon

	private void PushNotificationRegisterAmazon()
	{
		MassUtils.Log("PushNotificationRegisterAmazon");		
	}

	private void LocalNotificationRegisterAmazon()
	{
		MassUtils.Log("LocalNotificationRegisterAmazon");
		AmazonPushNotification.NotificationServices.RegisterForLocalNotificationTypes("TODO", isPushNotificationAvailable());
	}

	private void PushNotificationClearNotifiactionsAmazon()
	{
		MassUtils.Log("PushNotificationClearNotifiactionsAmazon");
		AmazonPushNotification.NotificationServices.ClearRemoteNotifications();
	}

	private void LocalNotificationClearNotifiactionsAmazon()
	{
		MassUtils.Log("LocalNotificationClearNotifiactionsAmazon");
		AmazonPushNotification.NotificationServices.ClearLocalNotifications();
		ResetAppBadgeIconAmazon();
	}

	private void ResetAppBadgeIconAmazon()
	{		
	}

	public void AmazonPushNotificationSetDeviceToken(string deviceToken)
	{
		MassUtils.Log("AmazonPushNotificationSetDeviceToken deviceToken: " + deviceToken);

		if (!string.IsNullOrEmpty(deviceToken)) 
		{
			AmazonPushNotification.NotificationServices.deviceToken = deviceToken;	
		}
	}

	/// <summary>
	/// Mirrors the Android refresh: only a non-empty token replaces the saved id.
	/// </summary>
	private void PushNotificationIdRefreshAmazon()
	{
		string deviceToken = AmazonPushNotification.NotificationServices.deviceToken;
		if (!string.IsNullOrEmpty(deviceToken)) 
		{
			SetPushNotificationId(deviceToken);
		}
	}

	private void _LocalNotificationSendMessageAmazon(string _message, int _seconds, string _sound, int _badge)
	{
		MassUtils.Log("_LocalNotificationSendMessageIphone _message: " + _message + " _seconds: " + _seconds + " _sound: " + _sound + " _badge: " + _badge);

		string _soundEx = massPackConfig_.GetNotificationSoundName(_sound);

		AmazonPushNotification.NotificationServices.ScheduleLocalNotification(_message, _seconds, _soundEx, _badge);
	}

	private void _LocalNotificationSendMessageWithIdAmazon(int _id, string _message, int _seconds, string _sound, int _badge)
	{
		MassUtils.Log("_LocalNotificationSendMessageIphone _message: " + _message + " _seconds: " + _seconds + " _sound: " + _sound + " _badge: " + _badge);

		string _soundEx = massPackConfig_.GetNotificationSoundName(_sound);

		AmazonPushNotification.NotificationServices.ScheduleLocalNotificationWithId(_id, _message, _seconds, _soundEx, _badge);
	}

	private void _LocalNotificationCancelMessageWithIdAmazon(int _id)
	{
		AmazonPushNotification.NotificationServices.CancelLocalNotificationWithId(_id);
	}

#endregion

    #endregion

    #region Facebook

	// Initialization

	private void InitializeFacebook()
	{
		if (massPackConfig_ != null)
		{
			InitializePlatformFacebook();
		}
	}

	private void InitializePlatformFacebook()
	{
		FacebookInit(null, null);
	}

	public static bool isFacebookLoggedIn()
	{
		return false;
    }
    
	public static string FacebookUserId()
    {
		return null;
	}
			    
	/// <summary>
	/// Builds the Graph picture address from the user id and size type. An empty id gives null,
	/// which the photo download reports as error 0.
	/// </summary>
	public static string FacebookGetProfilePhotoUrl(string _facebookId, string _photoType = "normal")
	{
		if (!string.IsNullOrEmpty(_facebookId))
		{
			return "https://graph.facebook.com/" + _facebookId + "/picture?type=" + _photoType;
		}

		return null;
	}

	// Event
	
	private void _FBInitCompleted()
	{
		isFacebookInitialized_ = true;
		
		EventMassPackFacebookInitSuccess();
	}
	
	private void EventMassPackFacebookInitSuccess()
	{
		if (eventsMassPackFacebookInitSuccess_ != null) eventsMassPackFacebookInitSuccess_();
	}
	
	private void EventMassPackFacebookInitError(int _errorCode)
	{
		if (eventsMassPackFacebookInitError_ != null) eventsMassPackFacebookInitError_(_errorCode);
	}

	public static void FacebookInit(System.Action _successAction = null, System.Action<int> _errorAction = null)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackFacebookInitSuccess_ = _successAction;
		massPack.eventsMassPackFacebookInitError_ = _errorAction;

		if (!massPack.massPackConfig_.isFacebookEnabled())
		{
			massPack.EventMassPackFacebookInitError(0);
			return;
		}

		massPack.EventMassPackFacebookInitError(0);
	}

	public string _GetFacebookInviteTitle()
	{
		return massPackConfig_.GetFacebookInviteTitle();
	}

	public static string GetFacebookInviteTitle()
	{
		return Instance._GetFacebookInviteTitle();
	}

	public string _GetFacebookInviteMessage()
	{
		return massPackConfig_.GetFacebookInviteMessage();
	}

	public static string GetFacebookInviteMessage()
	{
		return Instance._GetFacebookInviteMessage();
	}

	public static string GetFacebookUserId()
	{
		MassPack massPack = Instance;
		if (!massPack.isFacebookInitialized_) return string.Empty;

		return string.Empty;
	}
	
	private void EventMassPackFacebookLoginSuccess()
	{
		if (eventsMassPackFacebookLoginSuccess_ != null) eventsMassPackFacebookLoginSuccess_();
	}
	
	private void EventMassPackFacebookLoginError(int _errorCode)
	{
		if (eventsMassPackFacebookLoginError_ != null) eventsMassPackFacebookLoginError_(_errorCode);
	}

	public static void FacebookLogin(System.Action _successAction = null, System.Action<int> _errorAction = null)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackFacebookLoginSuccess_ = _successAction;
		massPack.eventsMassPackFacebookLoginError_ = _errorAction;

		if (!massPack.isFacebookInitialized_)
		{
			massPack.EventMassPackFacebookLoginError(0);
			return;
		}

		massPack.EventMassPackFacebookLoginError(0);
	}
	
	private void EventMassPackFacebookLogoutSuccess()
	{
		if (eventsMassPackFacebookLogoutSuccess_ != null) eventsMassPackFacebookLogoutSuccess_();
	}

	public static void FacebookLogout(System.Action _successAction = null)
	{
		MassPack massPack = Instance;
		if (!massPack.isFacebookInitialized_) return;
		
		massPack.eventsMassPackFacebookLogoutSuccess_ = _successAction;
		
		massPack.EventMassPackFacebookLogoutSuccess();
	}

	public static void FacebookSendScore(string _id, long _score)
	{
		MassPack massPack = Instance;
		if (!massPack.isFacebookInitialized_)
		{
		    MassUtils.Log("FacebookSendScore facebook not initialized");
		    return;
		}
		
		if (!_id.Equals(massPack.massPackConfig_.FacebookScoreLeaderboardId_))
		{
		    MassUtils.Log("FacebookSendScore id not match");
		    return;
		}

		if (_score <= 0) return;
	}


	// Event

	private void EventMassPackFacebookGetFriendsScoresSuccess(List<FacebookFriendScore> _friendScoreList)
	{
		if (eventsMassPackFacebookGetFriendsScoresSuccess_ != null) eventsMassPackFacebookGetFriendsScoresSuccess_(_friendScoreList);
	}

	private void EventMassPackFacebookGetFriendsScoresError(int _errorCode)
	{
		if (eventsMassPackFacebookGetFriendsScoresError_ != null) eventsMassPackFacebookGetFriendsScoresError_(_errorCode);
	}

	public static void FacebookGetFriendsScores(System.Action<List<FacebookFriendScore>> _successAction = null, System.Action<int> _errorAction = null)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackFacebookGetFriendsScoresSuccess_ = _successAction;
		massPack.eventsMassPackFacebookGetFriendsScoresError_ = _errorAction;

		if (!massPack.isFacebookInitialized_)
		{
			massPack.EventMassPackFacebookGetFriendsScoresError(0);
			return;
		}

		massPack.EventMassPackFacebookGetFriendsScoresError(0);
	}


	private void EventMassPackFacebookInviteSuccess()
	{
		if (eventsMassPackFacebookInviteSuccess_ != null) eventsMassPackFacebookInviteSuccess_();
	}

	private void EventMassPackFacebookInviteError(int _errorCode)
	{
		if (eventsMassPackFacebookInviteError_ != null) eventsMassPackFacebookInviteError_(_errorCode);
	}

	public static void FacebookInvite(string _title, string _message, System.Action _successAction = null, System.Action<int> _errorAction = null)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackFacebookInviteSuccess_ = _successAction;
		massPack.eventsMassPackFacebookInviteError_ = _errorAction;

		if (!massPack.isFacebookInitialized_)
		{
			massPack.EventMassPackFacebookInviteError(0);
			return;
		}

		massPack.EventMassPackFacebookInviteError(0);
	}


	private void EventMassPackFacebookGetProfilePhotoSuccess(string _id, Texture _photo)
	{
		if (eventsMassPackFacebookGetProfilePhotoSuccess_ != null) eventsMassPackFacebookGetProfilePhotoSuccess_(_id, _photo);
	}

	private void EventMassPackFacebookGetProfilePhotoError(string _id, int _errorCode)
	{
		if (eventsMassPackFacebookGetProfilePhotoError_ != null) eventsMassPackFacebookGetProfilePhotoError_(_id, _errorCode);
	}

	public static void FacebookGetProfilePhoto(string _id, System.Action<string, Texture> _successAction = null, System.Action<string, int> _errorAction = null)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackFacebookGetProfilePhotoSuccess_ = _successAction;
		massPack.eventsMassPackFacebookGetProfilePhotoError_ = _errorAction;

		if (!massPack.isFacebookInitialized_)
		{
			massPack.EventMassPackFacebookGetProfilePhotoError(_id, 0);
			return;
		}
		
		massPack._FacebookGetProfilePhoto(_id);
	}

	/// <summary>
	/// The download runs as a coroutine. Its result comes back to _FacebookGetProfilePhotoResult
	/// together with the id that was passed in.
	/// </summary>
	private void _FacebookGetProfilePhoto(string _id)
	{
		string url = FacebookGetProfilePhotoUrl(_id, "normal");
		if (string.IsNullOrEmpty(url))
		{
			EventMassPackFacebookGetProfilePhotoError(_id, 0);
			return;
		}
		
		WWW www = new WWW(url);
		StartCoroutine(MassUtils.WaitForRequest(www, _FacebookGetProfilePhotoResult, _id));
	}

	/// <summary>
	/// A transfer error gives 10, a texture gives success, and a reply without a texture gives 20.
	/// </summary>
	private void _FacebookGetProfilePhotoResult(WwwResult _result, string _id)
	{		
		if (!string.IsNullOrEmpty(_result.Error))
		{
			EventMassPackFacebookGetProfilePhotoError(_id, 10);
		}
		else if (_result.Texture != null)
		{
			EventMassPackFacebookGetProfilePhotoSuccess(_id, _result.Texture);
		}
		else 
		{
			EventMassPackFacebookGetProfilePhotoError(_id, 20);
		}
	}



	public static bool IsFacebookUserPermission(string _permission)
	{
		return Instance._IsFacebookUserPermission(_permission);
	}

	/// <summary>
	/// A permission missing from the cache reads as not granted.
	/// </summary>
	private bool _IsFacebookUserPermission(string _permission)
	{
        bool isPermission = false;
        if (userFacebookPermissions_.TryGetValue(_permission, out isPermission))
        {            
            return isPermission;
        }
        	
		return false;
	}

	public static void GetFacebookUserPermissions()
	{
		Instance._GetFacebookUserPermissions();
	}
	
	private void _GetFacebookUserPermissions()
	{
		if (!isFacebookInitialized_) return;
	}
    
    #endregion

	#region Tapjoy

	// TJPlacement
	
	private static string TAPJOY_ENABLE_LOGGING_IOS = "TJC_OPTION_ENABLE_LOGGING";
	private static string TAPJOY_ENABLE_LOGGING_ANDROID = "enable_logging";

	// Initialization
	
	private void InitializeTapjoy()
	{
		if (massPackConfig_ != null)
		{
			InitializePlatformTapjoy();
		}
	}

	/// <summary>
	/// Creates one TapjoyPlugin object, kept across scene loads, only when none exists.
	/// </summary>
	private void CreateTapjoySingleton()
	{
		TapjoyPlugin[] instancesTapjoy = FindObjectsOfType(typeof(TapjoyPlugin)) as TapjoyPlugin[];
		
		if (instancesTapjoy.Length == 0)
		{
			GameObject gameObjectTapjoy = new GameObject(typeof(TapjoyPlugin).Name, typeof(TapjoyPlugin));
			DontDestroyOnLoad(gameObjectTapjoy);
		}
	}

	private void InitializePlatformTapjoy()
	{
		if (isTapjoyAvailable())
		{
			CreateTapjoySingleton();

			if (Application.platform == RuntimePlatform.Android) 
			{
				// Attaches the current thread to the Java VM before the Android connect call.
				AndroidJNI.AttachCurrentThread();
			}

			Dictionary<string, object> tapjoyConnectFlags = new Dictionary<string, object>();

			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				tapjoyConnectFlags.Add("TJC_OPTION_COLLECT_MAC_ADDRESS", "1");
			}
			
			// The state is LOADING before the connect request. The connect callbacks move it to
			// LOADED or back to NOT_LOADED.
			tapjoyFreeCoinsState_ = FreeCoinsState.LOADING;
			TapjoyPlugin.RequestTapjoyConnect(massPackConfig_.GetTapjoySdkKey(), tapjoyConnectFlags);
		}
	}

	private bool isTapjoyAvailable()
	{
		return massPackConfig_.isTapjoyEnabled();
	}

	/// <summary>
	/// Removing first prevents a double subscription when the component is enabled again.
	/// </summary>
	private void OnEnableTapjoy()
	{
		if (!isTapjoyAvailable()) return;
		
		RemoveTapjoyListeners();
		AddTapjoyListeners();
	}

	private void OnDisableTapjoy()
	{
		if (!isTapjoyAvailable()) return;
		
		RemoveTapjoyListeners();
	}

	private void AddTapjoyListeners()
	{
		TapjoyPlugin.connectCallSucceeded += _Tapjoy_HandleTapjoyConnectSuccess;
		TapjoyPlugin.connectCallFailed += _Tapjoy_HandleTapjoyConnectFailed;
		TapjoyPlugin.getTapPointsSucceeded += _Tapjoy_HandleGetTapPointsSucceeded;
		TapjoyPlugin.spendTapPointsSucceeded += _Tapjoy_HandleSpendTapPointsSucceeded;
		
		TJPlacement.OnPlacementContentShow += _TJPlacement_OnPlacementContentShow;
		TJPlacement.OnPlacementContentDismiss += _TJPlacement_OnPlacementContentDismiss;
		TJPlacement.OnPlacementRequestSuccess += _TJPlacement_HandlePlacementRequestSuccess;
		TJPlacement.OnPlacementRequestFailure += _TJPlacement_OnPlacementRequestFailure;
	}
	
	private void RemoveTapjoyListeners()
	{
		TapjoyPlugin.connectCallSucceeded -= _Tapjoy_HandleTapjoyConnectSuccess;
		TapjoyPlugin.connectCallFailed -= _Tapjoy_HandleTapjoyConnectFailed;
		TapjoyPlugin.getTapPointsSucceeded -= _Tapjoy_HandleGetTapPointsSucceeded;
		TapjoyPlugin.spendTapPointsSucceeded -= _Tapjoy_HandleSpendTapPointsSucceeded;

		TJPlacement.OnPlacementContentShow -= _TJPlacement_OnPlacementContentShow;
		TJPlacement.OnPlacementContentDismiss -= _TJPlacement_OnPlacementContentDismiss;
		TJPlacement.OnPlacementRequestSuccess -= _TJPlacement_HandlePlacementRequestSuccess;
		TJPlacement.OnPlacementRequestFailure -= _TJPlacement_OnPlacementRequestFailure;
	}

	/// <summary>
	/// TapjoyDisableSound saves the volume once and mutes. The mute flag stops a second call from
	/// saving 0, and TapjoyEnableSound restores the volume only when muted.
	/// </summary>
	private void TapjoyEnableSound()
	{
		if (tapjoyMute_)
		{
			tapjoyMute_ = false;
			AudioListener.volume = tapjoyMuteVolume_;
		}	
	}

	private void TapjoyDisableSound()
	{
		if (!tapjoyMute_)
		{
			tapjoyMuteVolume_ = AudioListener.volume;
			tapjoyMute_ = true;
			AudioListener.volume = 0;
		}	
	}
	
	// Tap Connect Events

	public void _Tapjoy_HandleTapjoyConnectSuccess()
	{
		MassUtils.Log("C#: _Tapjoy_HandleTapjoyConnectSuccess");

		tapjoyFreeCoinsState_ = FreeCoinsState.LOADED;
	}
	
	public void _Tapjoy_HandleTapjoyConnectFailed()
	{
		MassUtils.Log("C#: _Tapjoy_HandleTapjoyConnectFailed");

		tapjoyFreeCoinsState_ = FreeCoinsState.NOT_LOADED;
	}
	
	/// <summary>
	/// Points flow: dismissing the offer wall asks for the balance, a positive balance is
	/// remembered and spent in full, and the spend callback reports the remembered amount as coins
	/// added.
	/// </summary>
	private void _Tapjoy_HandleGetTapPointsSucceeded(int points)
	{
		MassUtils.Log("C#: _Tapjoy_HandleGetTapPointsSucceeded: " + points);

		if (points > 0)
		{
			tapjoyPointsToSpend_ = points;
			TapjoyPlugin.SpendTapPoints(points);
		}
	}
	
	/// <summary>
	/// Reports tapjoyPointsToSpend_, not the points argument, and only when it is positive.
	/// </summary>
	public void _Tapjoy_HandleSpendTapPointsSucceeded(int points)
	{
		if (tapjoyPointsToSpend_ > 0)
		{
			EventMassPackFreeCoinsShowSuccess(tapjoyPointsToSpend_);
		}
	}
	
	// TJ PlacementEvents

	public void _TJPlacement_OnPlacementContentShow(TJPlacement placement)
	{
		MassUtils.Log("C#: _TJPlacement_OnPlacementContentShow");
		TapjoyDisableSound();
	}
	
	/// <summary>
	/// Dismissal restores sound, starts the balance check, counts the view and sends close code 30.
	/// Any coins arrive afterwards through the points callbacks.
	/// </summary>
	public void _TJPlacement_OnPlacementContentDismiss(TJPlacement placement)
	{
	    TapjoyEnableSound();
		MassUtils.Log("C#: _TJPlacement_OnPlacementContentDismiss");
		
		TapjoyPlugin.GetTapPoints();
		
		freeCoinsAdWatched(FreeCoinsType.TAPJOY);

		EventMassPackFreeCoinsShowClose(30);
	}

	public void _TJPlacement_HandlePlacementRequestSuccess(TJPlacement placement)
	{
		MassUtils.Log("C#: _TJPlacement_HandlePlacementRequestSuccess");

		// Ready content is shown at once; otherwise the result is error -1 and close code 50.
		if (placement.IsContentReady())
		{
			MassUtils.Log("C#: _TJPlacement_HandlePlacementRequestSuccess 1");
	    	placement.ShowContent();
		}
		else
		{
			MassUtils.Log("C#: _TJPlacement_HandlePlacementRequestSuccess 2");
			EventMassPackFreeCoinsShowError(-1);
			EventMassPackFreeCoinsShowClose(50);
		}
	}
	
	public void _TJPlacement_OnPlacementRequestFailure(TJPlacement placement, string error)
	{
		MassUtils.Log("C#: _TJPlacement_OnPlacementRequestFailure");
		EventMassPackFreeCoinsShowError(-1);
		EventMassPackFreeCoinsShowClose(40);
	}



	/// <summary>
	/// Returns true when a connect was started (NOT_LOADED) or content is showing, and false when
	/// already connecting or connected. Tapjoy disabled in config also returns false.
	/// </summary>
	public static bool TapjoyFreeCoinsInitialize()
	{
		MassPack massPack = Instance;
		
		if (massPack.isTapjoyAvailable()) 
		{
			switch (massPack.tapjoyFreeCoinsState_)
			{
				case FreeCoinsState.NOT_LOADED:
					// InitializeTapjoy re-checks the config and starts a fresh connect, which
					// moves the state to LOADING.
					massPack.InitializeTapjoy();
            	return true;

				case FreeCoinsState.SHOWING:
            	return true;

				case FreeCoinsState.LOADING:
					MassUtils.Log("TapjoyFreeCoinsInitialize FreeCoinsState.LOADING");
            	return false;
            	
				case FreeCoinsState.LOADED:
					MassUtils.Log("TapjoyFreeCoinsInitialize FreeCoinsState.LOADED");
            	return false;
			}
		}
		else 
		{
			MassUtils.Log("TapjoyFreeCoinsInitialize !isTapjoyAvailable");
		}

		return false; 
	}
	
	/// <summary>
	/// Only LOADED opens the offer wall. NOT_LOADED or SHOWING start a reconnect and return false,
	/// so the caller has to try again later.
	/// </summary>
	public static bool TapjoyFreeCoinsShow()
	{
		MassPack massPack = Instance;
		if (!massPack.isTapjoyAvailable()) 
		{
			MassUtils.Log("TapjoyFreeCoinsShow !isTapjoyAvailable");
			return false;
		}

		if (massPack.tapjoyFreeCoinsState_ == FreeCoinsState.LOADED) 
		{
			TapjoyPlugin.ShowOfferWallPlacement("OfferWallPlacement"); 
			return true; 
		}
		
		if ((massPack.tapjoyFreeCoinsState_ == FreeCoinsState.SHOWING) || (massPack.tapjoyFreeCoinsState_ == FreeCoinsState.NOT_LOADED))
		{
			MassUtils.Log("TapjoyFreeCoinsShow initialize again");
			// This replaces the init callbacks with none, but leaves the show callbacks set by
			// FreeCoinsShowTapjoy.
			FreeCoinsInitialize(null, null);
		}
		else 
		{
			MassUtils.Log("TapjoyFreeCoinsShow FreeCoinsState.LOADING");
		}
		
		return false; 
	}

	/// <summary>
	/// Maps the game's action id to a Tapjoy id through the config. Unmapped ids are only logged.
	/// </summary>
	private void _TapjoyPayPerEngagmentAction(string _actionId)
	{
		if (!isTapjoyAvailable()) 
		{
			MassUtils.Log("_TapjoyPayPerEngagmentAction isTapjoyAvailable not");
			return;
		}
		
		string tapjoyActionId = massPackConfig_.GetTapjoyActionId(_actionId);
		if (string.IsNullOrEmpty(tapjoyActionId)) 
		{
			MassUtils.Log("_TapjoyPayPerEngagmentAction _tapjoyActionId is null");
			return;
		}
		
		MassUtils.Log("_TapjoyPayPerEngagmentAction _tapjoyActionId: " + tapjoyActionId);
		TapjoyPlugin.ActionComplete(tapjoyActionId);
	}

	public static void PayPerEngagmentAction(string _actionId)
	{
		MassPack massPack = Instance;
		massPack._TapjoyPayPerEngagmentAction(_actionId);
	}

	#endregion

	#region NetWork

	/// <summary>
	/// Any reachability other than NotReachable counts as connected.
	/// </summary>
	public static bool IsInternetConnection()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) return true;
		return false;    
	}

	/// <summary>
	/// True only for local area network reachability, not for a carrier data network.
	/// </summary>
	public static bool IsWifiInternetConnection()
	{
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) return true;
		return false;    
	}

	#endregion

	#region Crashlytics

	// Initialization

	private void InitializeCrashlytics()
	{
		if (massPackConfig_ != null)
		{
			InitializePlatformCrashlytics();
		}
	}

	private void InitializePlatformCrashlytics()
	{
		CrashlyticsInitialize();
	}

	private bool isCrashlyticsAvailable()
	{
		return massPackConfig_.isCrashlyticsEnabled();
	}

	private static void CrashlyticsInitialize()
	{
		MassPack massPack = Instance;
		
		if (!massPack.isCrashlyticsAvailable()) return;
		
		CrashlyticsManager.InitializeCrashlytics();
	}

	/// <summary>
	/// Calls the manager's crash method only when Crashlytics is enabled in config.
	/// </summary>
	public static void CrashlyticsCrash()
	{
		MassPack massPack = Instance;
		
		if (!massPack.isCrashlyticsAvailable()) return;
		
		CrashlyticsManager.CrashlyticsCrash();
	}
	
	#endregion

	#region VerifyIAPPurchase

	private void EventMassPackServerVerifyIapPurchaseSuccess(string _id)
	{
		if (eventsMassPackServerVerifyIapPurchaseSuccess_ != null) eventsMassPackServerVerifyIapPurchaseSuccess_(_id);
	}

	private void EventMassPackServerVerifyIapPurchaseError(string _id, int _errorCode, string _errorText)
	{
		if (eventsMassPackServerVerifyIapPurchaseError_ != null) eventsMassPackServerVerifyIapPurchaseError_(_id, _errorCode, _errorText);
	}

	public static void ServerVerifyIapPurchaseCancel()
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackServerVerifyIapPurchaseSuccess_ = null;
		massPack.eventsMassPackServerVerifyIapPurchaseError_ = null;
	}

	/// <summary>
	/// Always returns true. The outcome reaches the callbacks after the web request completes.
	/// </summary>
	public static bool ServerVerifyIapPurchase(System.Action<string> _successAction = null, System.Action<string, int, string> _errorAction = null)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackServerVerifyIapPurchaseSuccess_ = _successAction;
		massPack.eventsMassPackServerVerifyIapPurchaseError_ = _errorAction;

		massPack._ServerVerifyIapPurchase();
		
		return true;
	}

	/// <summary>
	/// Refreshes the push id first, then adds game and device fields. String fields are left out
	/// when empty, while time zone and screen size are always sent.
	/// </summary>
	public WWWForm DefaultDeviceServerDataForm()
	{
		WWWForm form = new WWWForm();
		
		PushNotificationIdRefresh();
		
		if (!string.IsNullOrEmpty(massPackConfig_.serverGameName_)) form.AddField("device_game_name", massPackConfig_.serverGameName_);
		if (!string.IsNullOrEmpty(massPackConfig_.serverGameVersion_)) form.AddField("device_game_version", massPackConfig_.serverGameVersion_);
		
		MassPack.DeviceData data = GetDeviceData();

		if (!string.IsNullOrEmpty(data.platform_)) form.AddField("device_platform", data.platform_);
		if (!string.IsNullOrEmpty(data.type_)) form.AddField("device_type", data.type_);
		if (!string.IsNullOrEmpty(data.uniqueId_)) form.AddField("device_unique_id", data.uniqueId_);
		if (!string.IsNullOrEmpty(data.pushId_)) form.AddField("device_push_id", data.pushId_);
		if (!string.IsNullOrEmpty(data.platformName_)) form.AddField("device_platform_name", data.platformName_);
		if (!string.IsNullOrEmpty(data.model_)) form.AddField("device_model", data.model_);
		if (!string.IsNullOrEmpty(data.name_)) form.AddField("device_name", data.name_);
		if (!string.IsNullOrEmpty(data.os_)) form.AddField("device_os", data.os_);
		form.AddField("device_time_zone", "" + data.timeZone_);
        form.AddField("device_width", "" + Screen.width);
        form.AddField("device_height", "" + Screen.height);

		return form;
	}

	/// <summary>
	/// Verifies whatever activeIAP_ holds, so call it after a buy succeeds or after
	/// SetActiveIAPRestore picks a restored purchase. A missing URL fails at once with code 0 and
	/// the text "Invalid Url".
	/// </summary>
	private void _ServerVerifyIapPurchase()
	{
		MassPackIAP iap = GetActiveIAP();

		string url = massPackConfig_.serverVerifyIapPurchaseUrl_;
		if (string.IsNullOrEmpty(url))
		{
			EventMassPackServerVerifyIapPurchaseError(iap.id_, 0, "Invalid Url");
			return;
		}


		WWWForm form = DefaultDeviceServerDataForm();

		if (!string.IsNullOrEmpty(iap.id_)) form.AddField("iap_id", iap.id_);
		if (!string.IsNullOrEmpty(iap.receipt_)) form.AddField("iap_receipt", iap.receipt_);
		if (!string.IsNullOrEmpty(iap.signature_)) form.AddField("iap_signature", iap.signature_);

		
		WWW www = new WWW(url, form);
		// The coroutine posts the form and calls back with no connection id.
		StartCoroutine(MassUtils.WaitForRequest(www, _ServerVerifyIapPurchaseResult, null));
	}


	private void _ServerVerifyIapPurchaseResult(WwwResult _result, string _connectionId)
	{
		// The active purchase is read again when the reply arrives, so the reported id belongs to
		// whatever purchase is active at that moment.
		MassPackIAP iap = GetActiveIAP();

		if (!string.IsNullOrEmpty(_result.Error))
		{
			MassUtils.Log("_ServerVerifyIapPurchaseResult Error Response:\n" + _result.Error);
			EventMassPackServerVerifyIapPurchaseError(iap.id_, 10, _result.Error);
		}
		else 
		{
			MassUtils.Log(_result.Text);
			// The reply is parsed as JSON, and the result is cast to a dictionary; a reply that is
			// not a JSON object gives null here.
			var dict = Json.Deserialize(_result.Text) as Dictionary<string, object>;

	    	if (_ParseVerifyIapPurchaseServerData(dict))
			{
				EventMassPackServerVerifyIapPurchaseSuccess(iap.id_);
			}
			else 
			{
				EventMassPackServerVerifyIapPurchaseError(iap.id_, 20, _result.Text);
			}
		}
		
	}

	/// <summary>
	/// Verification succeeds only when GetObjectFromDictionary finds a "purchase" value. Its
	/// contents are not examined.
	/// </summary>
	private bool _ParseVerifyIapPurchaseServerData(Dictionary<string, object> _dictionary)
	{
		object purchaseObject = MassUtils.GetObjectFromDictionary(_dictionary, "purchase");
		if (purchaseObject != null)
		{
			return true;
		}

		return false;
	}

	#endregion

	#region Store Products In App

	public static bool CanDisplayStoreProductInApp(string _id)
	{
		return Instance._CanDisplayStoreProductInApp(_id);
	}
	
	private bool _CanDisplayStoreProductInApp(string _id)
	{
		// Only an empty or null id blocks the store display.
		if (string.IsNullOrEmpty(_id)) return false;

		return true;
	}
	
	public static void DisplayStoreProductInApp(string _id)
	{
		Instance._DisplayStoreProductInApp(_id);
	}

	/// <summary>
	/// Opens the store app with an ACTION_VIEW intent on the market prefix plus package, flagged as
	/// a new task. Any exception falls back to opening the web prefix plus package through
	/// Application.OpenURL.
	/// </summary>
	public static void displayAndroidStoreWithProductId(string market, string web, string packageName)
	{
		try
		{
			// The using blocks dispose every Java reference when done, including when an exception
			// is thrown.
			using(var intentClass = new AndroidJavaClass("android.content.Intent"))
			using(var intentObject = new AndroidJavaObject("android.content.Intent")) {		
			    using(var uriClass = new AndroidJavaClass("android.net.Uri"))
			    using(var uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", market + packageName)) {
			        using(var currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			        using(var activityObject = currentActivity.GetStatic<AndroidJavaObject>("currentActivity")) {
			            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));
			            intentObject.Call<AndroidJavaObject>("setFlags", intentClass.GetStatic<int>("FLAG_ACTIVITY_NEW_TASK"));
			            intentObject.Call<AndroidJavaObject>("setData", uriObject);
			            activityObject.Call("startActivity", intentObject);
			        }
			    }
			}
		}
		catch(System.Exception e)
		{
			Application.OpenURL(web + packageName);
			MassUtils.Log("Exception: " + e.ToString());
		}
	}

	/// <summary>
	/// Amazon devices get the Amazon prefixes; every other platform gets the Google ones.
	/// </summary>
	private void _DisplayStoreProductInApp(string _id)
	{
		if (IsDevicePlatformAmazon())
		{
			displayAndroidStoreWithProductId(MARKET_AMAZON_URL, WEB_AMAZON_URL, _id);
		}
		else 
		{
			displayAndroidStoreWithProductId(MARKET_GOOGLE_URL, WEB_GOOGLE_URL, _id);
		}
	}

	public static void ShowRateUs()
	{
		Instance._ShowRateUs();
	}

	/// <summary>
	/// Uses the rate-us id from the config. An empty id does nothing.
	/// </summary>
	private void _ShowRateUs()
	{
		_ShowRateUs(massPackConfig_.GetRateUsId());
	}
	
	public static void ShowRateUs(string _id)
	{
		Instance._ShowRateUs(_id);
	}
	
	private void _ShowRateUs(string _id)
	{
		if (_CanDisplayStoreProductInApp(_id))
		{
			_DisplayStoreProductInApp(_id);
		}
	}

	#endregion

	#region BackButton

	/// <summary>
	/// Escape is the key Unity reports for the Android back button. While a full-screen ad is
	/// showing, the press goes to MoPub instead of the game's listeners.
	/// </summary>
	void Update() 
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
		    if (_isMopubInterstitialAdShowing() || _isMopubRewardedAdShowing())
		    {
		        MoPubBinding.onBackPressed();
		    }
		    else
		    {
    			EventBackButtonPressed();
        	}
		}
	}

    public void EventBackButtonPressed()
	{
		if (eventBackButtonPressed_ != null) eventBackButtonPressed_();
	}

    /// <summary>
    /// Removing first means a listener is registered at most once.
    /// </summary>
    public void AddBackButtonPressedListener(System.Action _eventBackButtonPressed)
    {
        RemoveBackButtonPressedListener(_eventBackButtonPressed);
		eventBackButtonPressed_ += _eventBackButtonPressed;
    }

    public void RemoveBackButtonPressedListener(System.Action _eventBackButtonPressed)
    {
        eventBackButtonPressed_ -= _eventBackButtonPressed;
    }

	#endregion

	#region UIAlertView

	private System.Action eventBackButtonPressed_;
	private System.Action nativeButtonDialogOk_;
	private System.Action nativeButtonDialogCancel_;

	/// <summary>
	/// The request is logged on every platform but takes effect only on Android. The two callbacks
	/// replace those of any earlier dialog.
	/// </summary>
	public void showNativeAlertDialog(
		string _title, 
		string _text, 
		string _buttonOkText, System.Action _nativeButtonDialogOk, 
		string _buttonCancelText, System.Action _nativeButtonDialogCancel)
	{
        MassUtils.Log("showNativeAlertDialog _title: " + _title + " _text: " + _text + " _buttonOkText: " + _buttonOkText + " _buttonCancelText: " + _buttonCancelText);
		if (Application.platform != RuntimePlatform.Android) return;

        nativeButtonDialogOk_ = _nativeButtonDialogOk;
        nativeButtonDialogCancel_ = _nativeButtonDialogCancel;
        
		AndroidShowNativeAlertDialog(_title, _text, _buttonOkText, _buttonCancelText);
	}

	/// <summary>
	/// Runs the stored Ok or Cancel callback. The string argument is not used.
	/// </summary>
	public void NativeAlertDialogOk(string empty)
	{
		if (nativeButtonDialogOk_ != null) nativeButtonDialogOk_();
	}

	public void NativeAlertDialogCancel(string empty)
	{
		if (nativeButtonDialogCancel_ != null) nativeButtonDialogCancel_();
	}

	/// <summary>
	/// Sets up the plugin if needed and gives up without a dialog if it stays invalid. The plugin
	/// call is posted to the Android UI thread with runOnUiThread, since Android requires UI work
	/// there.
	/// </summary>
	private void AndroidShowNativeAlertDialog(string _title, string _text, string _buttonOkText, string _buttonCancelText)
	{
		if (!ValidateMassPackPlugin()) InitMassPackPlugin();
		if (!ValidateMassPackPlugin()) return;

		activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
			androidMasspackPlugin_.Call("AndroidShowNativeAlertDialog",  _title, _text, _buttonOkText, _buttonCancelText);
        }
        ));
	}	

	#endregion

	#region AssetBundleResources

	private void InitializeAssetBundleResources()
	{
	}

	// Event
	private void EventMassPackResourcesPreloadSuccess()
	{
		// Progress 1.0 is sent before success, so progress listeners always finish at full.
		EventMassPackResourcesPreloadProgress(1.0f);
		if (eventsMassPackResourcesPreloadSuccess_ != null) eventsMassPackResourcesPreloadSuccess_();
	}
	
	private void EventMassPackResourcesPreloadError(int _errorCode)
	{
		if (eventsMassPackResourcesPreloadError_ != null) eventsMassPackResourcesPreloadError_(_errorCode);
	}

	private void EventMassPackResourcesPreloadProgress(float _progress)
	{
		if (eventsMassPackResourcesPreloadProgress_ != null) eventsMassPackResourcesPreloadProgress_(_progress);
	}

	public static void CancelResourcesPreload()
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackResourcesPreloadSuccess_ = null;
		massPack.eventsMassPackResourcesPreloadError_ = null;
        massPack.eventsMassPackResourcesPreloadProgress_ = null;
	}

	public static void ResourcesPreload(System.Action _successAction = null, System.Action<int> _errorAction = null, System.Action<float> _progressAction = null)
	{
		ResourcesPreload(null, _successAction, _errorAction, _progressAction);
	}

	public static void ResourcesPreload(List<string> _resourcesList, System.Action _successAction = null, System.Action<int> _errorAction = null, System.Action<float> _progressAction = null)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackResourcesPreloadSuccess_ = _successAction;
		massPack.eventsMassPackResourcesPreloadError_ = _errorAction;
		massPack.eventsMassPackResourcesPreloadProgress_ = _progressAction;

		massPack.EventMassPackResourcesPreloadSuccess();
	}



	public static void ResourcesPreloadInBackground(List<string> _resourcesList)
	{
		if ((_resourcesList == null) || (_resourcesList.Count == 0)) return;
	}

	public static bool AreResourcesPreloaded(List<string> _resourcesList)
	{
		return Instance._AreResourcesPreloaded(_resourcesList);
	}

	private bool _AreResourcesPreloaded(List<string> _resourcesList)
	{
		return true;
	}

	public static UnityEngine.Object ResourcesLoad(string path)
	{
		return ResourcesLoad(path, typeof(UnityEngine.Object));
	}
	/// <summary>
	/// Thin wrapper over Resources.Load, which returns null when nothing at the path matches the
	/// type.
	/// </summary>
	public static UnityEngine.Object ResourcesLoad(string path, System.Type systemTypeInstance)
	{
		return Resources.Load(path, systemTypeInstance);
	}

#region Config

	private void _LoadDownloadAssetBundleConfigData()
	{
	}
	
	private void _SaveDownloadAssetBundleConfigData(string _objectDownloadAssetBundleConfigDataOk)
	{
	}
#endregion


	// download

	public static void DownloadAssetBundleConfig(int _timeFromLastConnectionInSeconds, System.Action _successAction = null, System.Action<int> _errorAction = null, System.Action<float> _progressAction = null)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackDownloadAssetBundleConfigSuccess_ = _successAction;
		massPack.eventsMassPackDownloadAssetBundleConfigError_ = _errorAction;
        massPack.eventsMassPackDownloadAssetBundleConfigProgress_ = _progressAction;

		massPack.EventMassPackDownloadAssetBundleConfigSuccess();
	}

	/// <summary>
	/// Sends progress 1.0, then records the download time before the success callback runs.
	/// </summary>
	private void EventMassPackDownloadAssetBundleConfigSuccess()
	{	
		EventMassPackDownloadAssetBundleConfigProgress(1.0f);

		lastDownloadAssetBundleConfigTime_ = MassPack.GetSystemSeconds();
		
		if (eventsMassPackDownloadAssetBundleConfigSuccess_ != null) eventsMassPackDownloadAssetBundleConfigSuccess_();
	}
	
	private void EventMassPackDownloadAssetBundleConfigError(int _errorCode)
	{
		if (eventsMassPackDownloadAssetBundleConfigError_ != null) eventsMassPackDownloadAssetBundleConfigError_(_errorCode);
	}

	private void EventMassPackDownloadAssetBundleConfigProgress(float _progress)
	{
        if (eventsMassPackDownloadAssetBundleConfigProgress_ != null) eventsMassPackDownloadAssetBundleConfigProgress_(_progress);
	}


#endregion

	#region InputController

	public static GameControllerType GetCurrentGameController()
	{
		return GameControllerType.TOUCH;
	}
	
	#endregion

	#region Images

	private void EventMassPackGetImageSuccess(string _id, Texture _photo)
	{
		if (eventsMassPackGetImageSuccess_ != null) eventsMassPackGetImageSuccess_(_id, _photo);
	}
	
	private void EventMassPackGetImageError(string _id, int _errorCode)
	{
		if (eventsMassPackGetImageError_ != null) eventsMassPackGetImageError_(_id, _errorCode);
	}

	public static void GetImage(string _id, string _url, System.Action<string, Texture> _successAction = null, System.Action<string, int> _errorAction = null)
	{
		MassPack massPack = Instance;
		massPack.eventsMassPackGetImageSuccess_ = _successAction;
		massPack.eventsMassPackGetImageError_ = _errorAction;
		
		massPack._GetImage(_id, _url);
	}

	
	private void _GetImage(string _id, string _url)
	{
		EventMassPackGetImageError(_id, 0);
	}

	/// <summary>
	/// Same outcome mapping as the profile photo: 10 on a transfer error, success with a texture,
	/// and 20 when no texture came back.
	/// </summary>
	private void _GetImageResult(WwwResult _result, string _id)
	{
		if (!string.IsNullOrEmpty(_result.Error))
		{
			EventMassPackGetImageError(_id, 10);
		}
		else if (_result.Texture != null)
		{
			EventMassPackGetImageSuccess(_id, _result.Texture);
		}
		else 
		{
			EventMassPackGetImageError(_id, 20);
		}
	}

	#endregion
}
