using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace BrataDor.GooglePlay {
	/// <summary>
	/// Social.Active on Google Play builds, over GooglePlayBinding. Each report is sent with its
	/// own number as the plugin's userData, and its callback is called when the plugin's answer
	/// with that number reaches GooglePlayManager.
	/// </summary>
	public class GooglePlaySocialPlatform : ISocialPlatform {
		#region Private Variables

		private static GooglePlaySocialPlatform instance_ = null;

		private GooglePlayLocalUser localUser_ = new GooglePlayLocalUser();
		private Dictionary<int, Action<bool>> requests_ = new Dictionary<int, Action<bool>>();
		private int lastRequest_ = 0;

		#endregion

		public static GooglePlaySocialPlatform Instance {
			get {
				if (instance_ == null) instance_ = new GooglePlaySocialPlatform();
				return instance_;
			}
		}

		public ILocalUser localUser {
			get { return localUser_; }
		}

		public void ReportScore(long score, string board, Action<bool> callback) {
			GooglePlayBinding.SubmitScore(board, score, AddRequest(callback));
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			GooglePlayBinding.UpdateAchievementProgress(achievementID, (float)progress, AddRequest(callback));
		}

		public void ShowAchievementsUI() {
			GooglePlayBinding.ShowAchievementsUI();
		}

		public void ShowLeaderboardUI() {
			GooglePlayBinding.ShowLeaderboardUI();
		}

		#region Plugin Answers

		internal void OnAuthenticated(bool _success, string _id, string _name) {
			if (_success) {
				localUser_.id = _id;
				localUser_.userName = _name;
			}
			localUser_.Answer(_success);
		}

		internal void OnRequestAnswered(int _userData, bool _success) {
			Action<bool> callback;
			if (!requests_.TryGetValue(_userData, out callback)) return;

			requests_.Remove(_userData);
			if (callback != null) callback(_success);
		}

		private int AddRequest(Action<bool> _callback) {
			lastRequest_++;
			requests_[lastRequest_] = _callback;
			return lastRequest_;
		}

		#endregion

		/// <summary>
		/// Signed in is what the plugin says; the id and name come with its sign-in answer.
		/// </summary>
		private class GooglePlayLocalUser : ILocalUser {
			private Action<bool> callbacks_;

			public string id { get; set; }
			public string userName { get; set; }

			public bool authenticated {
				get { return GooglePlayBinding.IsAuthenticated(); }
			}

			public void Authenticate(Action<bool> callback) {
				callbacks_ += callback;
				GooglePlayBinding.Authenticate();
			}

			public void Answer(bool _success) {
				Action<bool> callbacks = callbacks_;
				callbacks_ = null;
				if (callbacks != null) callbacks(_success);
			}
		}
	}
}
