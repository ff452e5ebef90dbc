// TEMPORARY compile-only declarations for issue 5 (MassPack's platform services).
// Each is replaced by the real class in its own file; this file is then deleted.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace BrataDor.GooglePlay
{
    public static class GooglePlayManager { public static void Init(bool isCloudAvailable) { throw new NotImplementedException(); } }
    public class GooglePlaySocialPlatform : ISocialPlatform
    {
        public static GooglePlaySocialPlatform Instance { get { throw new NotImplementedException(); } }
        public ILocalUser localUser { get { throw new NotImplementedException(); } }
        public void ReportScore(long score, string board, Action<bool> callback) { throw new NotImplementedException(); }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { throw new NotImplementedException(); }
        public void ShowAchievementsUI() { throw new NotImplementedException(); }
        public void ShowLeaderboardUI() { throw new NotImplementedException(); }
    }
}

public class GameCircleManager : MonoBehaviour { }
public class GameCircleSocial : ISocialPlatform
{
    public static GameCircleSocial Instance { get { throw new NotImplementedException(); } }
    public ILocalUser localUser { get { throw new NotImplementedException(); } }
    public void ReportScore(long score, string board, Action<bool> callback) { throw new NotImplementedException(); }
    public void ReportProgress(string achievementID, double progress, Action<bool> callback) { throw new NotImplementedException(); }
    public void ShowAchievementsUI() { throw new NotImplementedException(); }
    public void ShowLeaderboardUI() { throw new NotImplementedException(); }
}

namespace AndroidPushNotification
{
    public static class NotificationServices
    {
        public static bool isGooglePlayAvailable_;
        public static string deviceToken { get; set; }
        public static void CancelLocalNotificationWithId(int id) { throw new NotImplementedException(); }
        public static void ClearLocalNotifications() { throw new NotImplementedException(); }
        public static void ClearRemoteNotifications() { throw new NotImplementedException(); }
        public static void IsGooglePlayAvailable() { throw new NotImplementedException(); }
        public static void RegisterForLocalNotificationTypes(string senderId, bool isPushNotificationAvailable) { throw new NotImplementedException(); }
        public static void RegisterForRemoteNotificationTypes() { throw new NotImplementedException(); }
        public static void ScheduleLocalNotification(string message, int seconds, string sound, int badge) { throw new NotImplementedException(); }
        public static void ScheduleLocalNotificationWithId(int id, string message, int seconds, string sound, int badge) { throw new NotImplementedException(); }
    }
}

namespace AmazonPushNotification
{
    public static class NotificationServices
    {
        public static bool isAmazonGameCircleAvailable_;
        public static bool isAmazonInAppPurchaseAvailable_;
        public static string deviceToken { get; set; }
        public static void CancelLocalNotificationWithId(int id) { throw new NotImplementedException(); }
        public static void ClearLocalNotifications() { throw new NotImplementedException(); }
        public static void ClearRemoteNotifications() { throw new NotImplementedException(); }
        public static void IsAmazonGameCircleAvailable() { throw new NotImplementedException(); }
        public static void IsAmazonInAppPurchaseAvailable() { throw new NotImplementedException(); }
        public static void IsAmazonPushNotificationAvailable() { throw new NotImplementedException(); }
        public static void RegisterForLocalNotificationTypes(string senderId, bool isPushNotificationAvailable) { throw new NotImplementedException(); }
        public static void ScheduleLocalNotification(string message, int seconds, string sound, int badge) { throw new NotImplementedException(); }
        public static void ScheduleLocalNotificationWithId(int id, string message, int seconds, string sound, int badge) { throw new NotImplementedException(); }
    }
}

public static class IcloudBinding
{
    public static void IcloudDisable() { throw new NotImplementedException(); }
    public static void IcloudEnable() { throw new NotImplementedException(); }
    public static void IcloudInitialize(string id) { throw new NotImplementedException(); }
    public static bool IcloudIsLoggedIn() { throw new NotImplementedException(); }
    public static bool IcloudIsSupported() { throw new NotImplementedException(); }
    public static void IcloudReadFile(string fileName) { throw new NotImplementedException(); }
    public static void IcloudWriteFile(string fileName, string fileText) { throw new NotImplementedException(); }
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
    public static void StartMovie(string name) { throw new NotImplementedException(); }
    public static void StartMovieTapToSkip(string name) { throw new NotImplementedException(); }
}

public static class MassWebView
{
    public static void PreloadWebView(string url, WWWForm form, Action onSuccess, Action onFailure) { throw new NotImplementedException(); }
    public static void ShowWebView(Action onStart, Action onEnd) { throw new NotImplementedException(); }
}
