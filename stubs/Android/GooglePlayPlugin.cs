// Stand-in for the device side of the Google Play plug-in (Java class
// com.solvavo.unityandroidgoogleplayplugin.GooglePlayPlugin): sign-in, score and achievement
// submits, the leaderboard and achievement UIs, and the cloud files. It keeps what it is given and
// answers the C# side as the device does, by UnitySendMessage to GooglePlayManager and IcloudManager.
using System;
using System.Collections.Generic;
using System.Text.Json;
using com.unity3d.player;
using UnityEngine;

namespace com.solvavo.unityandroidgoogleplayplugin
{
    public sealed class GooglePlayPlugin
    {
        public const int CLOUD_ERROR_NOT_ENABLED = 1;
        public const int CLOUD_ERROR_NO_FILE = 2;

        private static readonly GooglePlayPlugin instance_ = new GooglePlayPlugin();

        public object context;
        public bool signedIn;
        public bool cloudAvailable;
        public bool cloudEnabled;
        /// <summary>
        /// A new player ID is made on every run here, while a real Google Play account keeps the
        /// same player ID across sessions.
        /// </summary>
        public readonly string playerId = "player-" + Guid.NewGuid().ToString("N").Substring(0, 12);
        public readonly string playerName = Environment.UserName;
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public readonly Dictionary<string, float> achievements = new Dictionary<string, float>();
        public readonly Dictionary<string, string> files = new Dictionary<string, string>();
        public readonly List<string> shownUIs = new List<string>();

        public static GooglePlayPlugin instance() { return instance_; }

        public void setContext(object activity) { context = activity; }

        public void Init(bool isCloudAvailable) { cloudAvailable = isCloudAvailable; }

        /// <summary>The device's account signs in.</summary>
        public void Authenticate()
        {
            // Sign-in succeeds at once here with no account prompt and never fails, while Google
            // Play sign-in on a device can fail or wait for the user.
            signedIn = true;
            Answer("GooglePlayManager", "OnAuthenticated", new { success = true, id = playerId, name = playerName });
        }

        public bool IsAuthenticated() { return signedIn; }

        public void OnPause() { }
        public void OnResume() { }
        public void OnDestroy() { }

        public void ShowAchievementsUI() { ShowUI("achievements"); }
        public void ShowLeaderboardUI() { ShowUI("leaderboards"); }

        /// <summary>A leaderboard keeps the player's best score.</summary>
        public void SubmitScore(string leaderboardId, long score, int userData)
        {
            if (signedIn && (!scores.ContainsKey(leaderboardId) || scores[leaderboardId] < score)) scores[leaderboardId] = score;
            Debug.Log("GooglePlayPlugin SubmitScore " + leaderboardId + " " + score + " signed in: " + signedIn);
            Answer("GooglePlayManager", "OnScoreSubmitted", new { userData, success = signedIn });
        }

        /// <summary>An achievement keeps its highest progress (percent).</summary>
        public void UpdateAchievementProgress(string achievementId, float progress, int userData)
        {
            if (signedIn && (!achievements.ContainsKey(achievementId) || achievements[achievementId] < progress)) achievements[achievementId] = progress;
            Debug.Log("GooglePlayPlugin UpdateAchievementProgress " + achievementId + " " + progress + " signed in: " + signedIn);
            Answer("GooglePlayManager", "OnAchievementUpdated", new { userData, success = signedIn });
        }

        public bool _IcloudIsSupported() { return cloudAvailable; }
        public bool _IcloudIsLoggedIn() { return signedIn; }
        public void _IcloudInitialize(string id) { }
        public void _IcloudEnable() { cloudEnabled = cloudAvailable; }
        public void _IcloudDisable() { cloudEnabled = false; }

        public void _IcloudReadFile(string fileName)
        {
            string text;
            if (!cloudEnabled) Answer("IcloudManager", "onReadFileFailure", new { name = fileName, error = CLOUD_ERROR_NOT_ENABLED });
            else if (!files.TryGetValue(fileName, out text)) Answer("IcloudManager", "onReadFileFailure", new { name = fileName, error = CLOUD_ERROR_NO_FILE });
            else Answer("IcloudManager", "onReadFileSuccess", new { name = fileName, text });
        }

        public void _IcloudWriteFile(string fileName, string fileText)
        {
            if (!cloudEnabled)
            {
                Answer("IcloudManager", "onWriteFileFailure", new { name = fileName, error = CLOUD_ERROR_NOT_ENABLED });
                return;
            }
            files[fileName] = fileText;
            Answer("IcloudManager", "onWriteFileSuccess", new { name = fileName });
        }

        private void ShowUI(string ui)
        {
            shownUIs.Add(ui);
            Debug.Log("GooglePlayPlugin shows the " + ui + " UI");
        }

        private static void Answer(string gameObjectName, string methodName, object message)
        {
            UnityPlayer.UnitySendMessage(gameObjectName, methodName, JsonSerializer.Serialize(message));
        }
    }
}
