/*
 * Bridges C# calls to a Java plugin object on Android, passing sign-in, lifecycle, achievement,
 * leaderboard and cloud-file requests to it by method name. Three static fields hold the Unity
 * activity, the plugin's Java class and the plugin instance. Every public method first runs
 * Validate, fills any missing field through InitPlugin, then checks again and returns quietly (or
 * returns false) if any field is still null. Commands are posted to the Android UI thread with
 * runOnUiThread, so they run after the C# call has returned. The boolean queries and OnDestroy
 * instead call the plugin directly on the calling thread.
 */
using UnityEngine;

namespace BrataDor.GooglePlay {
	public class GooglePlayBinding {
		#region Private Variables

		/// <summary>
		/// Plugin instance fetched from the Java class. InitPlugin sets it once and nothing here
		/// clears it, so every later call reuses it.
		/// </summary>
		private static AndroidJavaObject androidGooglePlayPlugin_ = null;
		/// <summary>
		/// Current Android activity. It is the context handed to the plugin, and its runOnUiThread
		/// schedules most of the commands.
		/// </summary>
		private static AndroidJavaObject activityContext_ = null;
		/// <summary>
		/// Java class handle, used only to fetch the plugin instance through its static instance
		/// method.
		/// </summary>
		private static AndroidJavaClass pluginClass_ = null;

		#endregion

		#region Initialization Methods

		/// <summary>
		/// True only when all three fields are set. Callers check it before and after InitPlugin,
		/// so one missing piece turns a method into a no-op.
		/// </summary>
		private static bool Validate() {
			bool validate = true;
			if (androidGooglePlayPlugin_ == null) {
				validate = false;
			}
			
			if (activityContext_ == null) {
				validate = false;
			}
			
			if (pluginClass_ == null) {
				validate = false;
			}

			return validate;
		}

		/// <summary>
		/// Fills only fields that are still null, so repeated calls never replace a live object.
		/// The activity is read first because setContext needs it. The instance is fetched only
		/// when the class handle exists.
		/// </summary>
		private static void InitPlugin() {
			if (activityContext_ == null) {
				using (AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					activityContext_ = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
				}
			}
			
			if (pluginClass_ == null) {
				pluginClass_ = new AndroidJavaClass("com.solvavo.unityandroidgoogleplayplugin.GooglePlayPlugin");
			}
			
			if (pluginClass_ != null && androidGooglePlayPlugin_ == null) {
				androidGooglePlayPlugin_ = pluginClass_.CallStatic<AndroidJavaObject>("instance");
				androidGooglePlayPlugin_.Call("setContext", activityContext_);
			}
		}

		#endregion

		#region Init Methods

		/// <summary>
		/// Passes the cloud flag to the plugin's Init on the UI thread. Like the other posted
		/// commands, it returns before the Java side has run.
		/// </summary>
		public static void Init(bool _isCloudAvailable) {
			if (Validate() == false) InitPlugin();
			if (Validate() == false) return;

			activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() => {
                androidGooglePlayPlugin_.Call("Init", _isCloudAvailable);
			}));
		}
		
		public static void Authenticate() {
			if (Validate() == false) InitPlugin();
			if (Validate() == false) return;
			
			activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				androidGooglePlayPlugin_.Call("Authenticate");
			}));
		}
		
		/// <summary>
		/// Unlike the commands, this calls the plugin synchronously and returns its answer. A false
		/// result also covers a binding that could not be set up.
		/// </summary>
		public static bool IsAuthenticated() {
			if (Validate() == false) InitPlugin();
			if (Validate() == false) return false;

			return androidGooglePlayPlugin_.Call<bool>("IsAuthenticated");
		}

		public static void OnPause() {
			if (Validate() == false) InitPlugin();
			if (Validate() == false) return;
			
			activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				androidGooglePlayPlugin_.Call("OnPause");
			}));
		}
		
		public static void OnResume() {
			if (Validate() == false) InitPlugin();
			if (Validate() == false) return;
			
			activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				androidGooglePlayPlugin_.Call("OnResume");
			}));
		}
		
		/// <summary>
		/// Called directly rather than through runOnUiThread, so the plugin's OnDestroy runs before
		/// this method returns.
		/// </summary>
		public static void OnDestroy() {
			if (Validate() == false) InitPlugin();
			if (Validate() == false) return;
			
			androidGooglePlayPlugin_.Call("OnDestroy");
		}

		#endregion 

		#region Achievements and Leaderboards Methods

		public static void ShowAchievementsUI() {
			if (Validate() == false) InitPlugin();
			if (Validate() == false) return;
			
			activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				androidGooglePlayPlugin_.Call("ShowAchievementsUI");
			}));
		}
		
		public static void ShowLeaderboardUI() {
			if (Validate() == false) InitPlugin();
			if (Validate() == false) return;
			
			activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				androidGooglePlayPlugin_.Call("ShowLeaderboardUI");
			}));
		}
		
		public static void UpdateAchievementProgress(string achievementId, float progress, int userData = 0) {
			if (Validate() == false) InitPlugin();
			if (Validate() == false) return;

			activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				androidGooglePlayPlugin_.Call("UpdateAchievementProgress", achievementId, progress, userData);
			}));
		}
		
		public static void SubmitScore(string leaderboardId, long score, int userData = 0) {
			if (Validate() == false) InitPlugin();
			if (Validate() == false) return;

			activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				androidGooglePlayPlugin_.Call("SubmitScore", leaderboardId, score, userData);
			}));
		}

		#endregion 

		#region Cloud Methods

		public static bool IcloudIsSupported() {
			if (Validate() == false) InitPlugin();
			if (Validate() == false) return false;
			
			return androidGooglePlayPlugin_.Call<bool>("_IcloudIsSupported");
		}

		public static bool IcloudIsLoggedIn() {
			if (Validate() == false) InitPlugin();
			if (Validate() == false) return false;
			
			return androidGooglePlayPlugin_.Call<bool>("_IcloudIsLoggedIn");
		}

        public static void IcloudInitialize(string _id) {
			if (Validate() == false) InitPlugin();
			if (Validate() == false) return;
			
			activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				androidGooglePlayPlugin_.Call("_IcloudInitialize", _id);
			}));
		}
		

        public static void IcloudEnable() {
			if (Validate() == false) InitPlugin();
			if (Validate() == false) return;
			 
			activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				androidGooglePlayPlugin_.Call("_IcloudEnable");
			}));
		}

        public static void IcloudDisable() {
			if (Validate() == false) InitPlugin();
			if (Validate() == false) return;
			
			activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				androidGooglePlayPlugin_.Call("_IcloudDisable");
			}));
		}

        public static void IcloudReadFile(string fileName) {
			if (Validate() == false) InitPlugin();
			if (Validate() == false) return;

			activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				androidGooglePlayPlugin_.Call("_IcloudReadFile", fileName);
			}));
		}

        public static void IcloudWriteFile(string fileName, string fileText) {
			if (Validate() == false) InitPlugin();
			if (Validate() == false) return;
			
			activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				androidGooglePlayPlugin_.Call("_IcloudWriteFile", fileName, fileText);
			}));
		}

		#endregion 
	}
}
