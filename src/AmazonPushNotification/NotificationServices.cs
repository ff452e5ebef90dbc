using Device = AndroidPushNotification.NotificationServices;

namespace AmazonPushNotification
{
	/// <summary>
	/// Amazon notifications through the same MassPack plug-in as Google Play's. A token given to
	/// MassPack.AmazonPushNotificationSetDeviceToken is kept in deviceToken.
	/// </summary>
	public static class NotificationServices
	{
		public static bool isAmazonGameCircleAvailable_ = false;
		public static bool isAmazonInAppPurchaseAvailable_ = false;

		public static string deviceToken { get; set; }

		public static void IsAmazonGameCircleAvailable()
		{
			isAmazonGameCircleAvailable_ = Device.Ask("_IsAmazonGameCircleAvailable");
		}

		public static void IsAmazonInAppPurchaseAvailable()
		{
			isAmazonInAppPurchaseAvailable_ = Device.Ask("_IsAmazonInAppPurchaseAvailable");
		}

		/// <summary>
		/// Nothing reads the answer: MassPack's Amazon push registration is still to do.
		/// </summary>
		public static void IsAmazonPushNotificationAvailable()
		{
			Device.Ask("_IsAmazonPushNotificationAvailable");
		}

		public static void RegisterForLocalNotificationTypes(string senderId, bool isPushNotificationAvailable)
		{
			Device.RegisterForLocalNotificationTypes(senderId, isPushNotificationAvailable);
		}

		public static void ClearLocalNotifications()
		{
			Device.ClearLocalNotifications();
		}

		public static void ClearRemoteNotifications()
		{
			Device.ClearRemoteNotifications();
		}

		public static void ScheduleLocalNotification(string message, int seconds, string sound, int badge)
		{
			Device.ScheduleLocalNotification(message, seconds, sound, badge);
		}

		public static void ScheduleLocalNotificationWithId(int id, string message, int seconds, string sound, int badge)
		{
			Device.ScheduleLocalNotificationWithId(id, message, seconds, sound, badge);
		}

		public static void CancelLocalNotificationWithId(int id)
		{
			Device.CancelLocalNotificationWithId(id);
		}
	}
}
