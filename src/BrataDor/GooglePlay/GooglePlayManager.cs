using System.Collections.Generic;
using UnityEngine;
using SolvaVo.Collections;
using MassUtilsCollection.MiniJSON;

namespace BrataDor.GooglePlay {
	/// <summary>
	/// The object the Java plugin answers: each answer is a JSON message sent to this object's name
	/// and handed on to GooglePlaySocialPlatform.
	/// </summary>
	public class GooglePlayManager : Singleton<GooglePlayManager> {

		/// <summary>
		/// Creates the receiving object before the plugin can answer, then starts the plugin.
		/// </summary>
		public static void Init(bool _isCloudAvailable) {
			GooglePlayManager manager = Instance;
			if (manager == null) MassUtils.Log("GooglePlayManager gameObject not created");

			GooglePlayBinding.Init(_isCloudAvailable);
		}

		void OnAuthenticated(string _message) {
			Dictionary<string, object> answer = Json.Deserialize(_message) as Dictionary<string, object>;
			GooglePlaySocialPlatform.Instance.OnAuthenticated(IsSuccess(answer),
				MassUtils.GetStringValueFromDictionary(answer, "id"), MassUtils.GetStringValueFromDictionary(answer, "name"));
		}

		void OnScoreSubmitted(string _message) {
			OnRequestAnswered(_message);
		}

		void OnAchievementUpdated(string _message) {
			OnRequestAnswered(_message);
		}

		private void OnRequestAnswered(string _message) {
			Dictionary<string, object> answer = Json.Deserialize(_message) as Dictionary<string, object>;
			GooglePlaySocialPlatform.Instance.OnRequestAnswered(MassUtils.GetIntValueFromDictionary(answer, "userData"), IsSuccess(answer));
		}

		private static bool IsSuccess(Dictionary<string, object> _answer) {
			return MassUtils.GetObjectFromDictionary(_answer, "success") as bool? == true;
		}
	}
}
