// Stand-in for Amazon's GameCircle SDK (GameCircleManager, the object its plug-in answers, and
// GameCircleSocial, its ISocialPlatform): the device's Amazon account signs in, and the scores and
// achievement progress it is given are kept.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCircleManager : MonoBehaviour { }

public class GameCircleSocial : ISocialPlatform
{
    private sealed class LocalUser : ILocalUser
    {
        public string userName { get; private set; }
        public string id { get; private set; }
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            id = "amzn-" + SystemInfo.deviceUniqueIdentifier;
            userName = Environment.UserName;
            if (callback != null) callback(true);
        }
    }

    public static GameCircleSocial Instance { get; } = new GameCircleSocial();

    /// <summary>Best score per leaderboard and highest progress per achievement.</summary>
    public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
    public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
    public readonly List<string> shownUIs = new List<string>();

    private readonly LocalUser localUser_ = new LocalUser();

    public ILocalUser localUser { get { return localUser_; } }

    public void ReportScore(long score, string board, Action<bool> callback)
    {
        if (localUser_.authenticated && (!scores.ContainsKey(board) || scores[board] < score)) scores[board] = score;
        if (callback != null) callback(localUser_.authenticated);
    }

    public void ReportProgress(string achievementID, double progress, Action<bool> callback)
    {
        if (localUser_.authenticated && (!achievements.ContainsKey(achievementID) || achievements[achievementID] < progress)) achievements[achievementID] = progress;
        if (callback != null) callback(localUser_.authenticated);
    }

    public void ShowAchievementsUI() { shownUIs.Add("achievements"); }
    public void ShowLeaderboardUI() { shownUIs.Add("leaderboards"); }
}
