using UnityEngine;

namespace AndroidPushNotification
{
	/// <summary>
	/// Google Play notifications through the MassPack plug-in. The device answers a push
	/// registration with its token, sent to MassPack.AndroidPushNotificationSetDeviceToken, which
	/// keeps it in deviceToken.
	/// </summary>
	public static class NotificationServices
	{
		public static bool isGooglePlayAvailable_ = false;

		public static string deviceToken { get; set; }

		public static void IsGooglePlayAvailable()
		{
			isGooglePlayAvailable_ = Ask("_IsGooglePlayAvailable");
		}

		public static void RegisterForLocalNotificationTypes(string senderId, bool isPushNotificationAvailable)
		{
			Call("_RegisterForLocalNotificationTypes", senderId, isPushNotificationAvailable);
		}

		public static void RegisterForRemoteNotificationTypes()
		{
			Call("_RegisterForRemoteNotificationTypes");
		}

		public static void ClearLocalNotifications()
		{
			Call("_ClearLocalNotifications");
		}

		public static void ClearRemoteNotifications()
		{
			Call("_ClearRemoteNotifications");
		}

		public static void ScheduleLocalNotification(string message, int seconds, string sound, int badge)
		{
			Call("_ScheduleLocalNotification", message, seconds, sound, badge);
		}

		public static void ScheduleLocalNotificationWithId(int id, string message, int seconds, string sound, int badge)
		{
			Call("_ScheduleLocalNotificationWithId", id, message, seconds, sound, badge);
		}

		public static void CancelLocalNotificationWithId(int id)
		{
			Call("_CancelLocalNotificationWithId", id);
		}

		/// <summary>
		/// Asked at once, not on the UI thread, because the caller needs the answer.
		/// </summary>
		internal static bool Ask(string method)
		{
			if (!MassPack.ValidateMassPackPlugin()) MassPack.InitMassPackPlugin();
			if (!MassPack.ValidateMassPackPlugin()) return false;

			return MassPack.androidMasspackPlugin_.Call<bool>(method);
		}

		/// <summary>
		/// Posted to the Android UI thread, as the other MassPack plug-in calls are.
		/// </summary>
		internal static void Call(string method, params object[] args)
		{
			if (!MassPack.ValidateMassPackPlugin()) MassPack.InitMassPackPlugin();
			if (!MassPack.ValidateMassPackPlugin()) return;

			MassPack.activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(() =>
			{
				MassPack.androidMasspackPlugin_.Call(method, args);
			}));
		}
	}
}
