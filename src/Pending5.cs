// TEMPORARY compile-only, inert declarations for issue 5 (MassPack's platform services).
// Each is replaced by the real class in its own file; this file is then deleted.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace BrataDor.GooglePlay
{
    public static class GooglePlayManager { public static void Init(bool isCloudAvailable) { } }
    public class GooglePlaySocialPlatform : ISocialPlatform
    {
        public static GooglePlaySocialPlatform Instance { get { return default; } }
        public ILocalUser localUser { get { return default; } }
        public void ReportScore(long score, string board, Action<bool> callback) { }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { }
        public void ShowAchievementsUI() { }
        public void ShowLeaderboardUI() { }
    }
}

public class GameCircleManager : MonoBehaviour { }
public class GameCircleSocial : ISocialPlatform
{
    public static GameCircleSocial Instance { get { return default; } }
    public ILocalUser localUser { get { return default; } }
    public void ReportScore(long score, string board, Action<bool> callback) { }
    public void ReportProgress(string achievementID, double progress, Action<bool> callback) { }
    public void ShowAchievementsUI() { }
    public void ShowLeaderboardUI() { }
}

namespace AndroidPushNotification
{
    public static class NotificationServices
    {
        public static bool isGooglePlayAvailable_;
        public static string deviceToken { get; set; }
        public static void CancelLocalNotificationWithId(int id) { }
        public static void ClearLocalNotifications() { }
        public static void ClearRemoteNotifications() { }
        public static void IsGooglePlayAvailable() { }
        public static void RegisterForLocalNotificationTypes(string senderId, bool isPushNotificationAvailable) { }
        public static void RegisterForRemoteNotificationTypes() { }
        public static void ScheduleLocalNotification(string message, int seconds, string sound, int badge) { }
        public static void ScheduleLocalNotificationWithId(int id, string message, int seconds, string sound, int badge) { }
    }
}

namespace AmazonPushNotification
{
    public static class NotificationServices
    {
        public static bool isAmazonGameCircleAvailable_;
        public static bool isAmazonInAppPurchaseAvailable_;
        public static string deviceToken { get; set; }
        public static void CancelLocalNotificationWithId(int id) { }
        public static void ClearLocalNotifications() { }
        public static void ClearRemoteNotifications() { }
        public static void IsAmazonGameCircleAvailable() { }
        public static void IsAmazonInAppPurchaseAvailable() { }
        public static void IsAmazonPushNotificationAvailable() { }
        public static void RegisterForLocalNotificationTypes(string senderId, bool isPushNotificationAvailable) { }
        public static void ScheduleLocalNotification(string message, int seconds, string sound, int badge) { }
        public static void ScheduleLocalNotificationWithId(int id, string message, int seconds, string sound, int badge) { }
    }
}

public static class IcloudBinding
{
    public static void IcloudDisable() { }
    public static void IcloudEnable() { }
    public static void IcloudInitialize(string id) { }
    public static bool IcloudIsLoggedIn() { return default; }
    public static bool IcloudIsSupported() { return default; }
    public static void IcloudReadFile(string fileName) { }
    public static void IcloudWriteFile(string fileName, string fileText) { }
}

public class IcloudManager : MonoBehaviour
{
    public static event Action<string, int> onReadFileFailureEvent;
    public static event Action<string, string> onReadFileSuccessEvent;
    public static event Action<string, int> onWriteFileFailureEvent;
    public static event Action<string> onWriteFileSuccessEvent;
}

public static class MassMoviePlayer
{
    public static void StartMovie(string name) { }
    public static void StartMovieTapToSkip(string name) { }
}

public static class MassWebView
{
    public static void PreloadWebView(string url, WWWForm form, Action onSuccess, Action onFailure) { }
    public static void ShowWebView(Action onStart, Action onEnd) { }
}
