// Stand-in for Unity's engine services: Social (UnityEngine.SocialPlatforms), Analytics
// (UnityEngine.Analytics), asset bundles and Handheld. Social forwards to Social.Active, the platform
// the scripts set; the others keep a record of what was asked of them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>What was sent: custom events and transactions, by name or product id.</summary>
        public static readonly List<string> sent = new List<string>();

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            // Returns nothing and only records the name, dropping eventData. Unity's
            // Analytics.CustomEvent returns an AnalyticsResult and sends the data.
            sent.Add(customEventName);
        }

        public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
            sent.Add(productId + " " + amount + " " + currency);
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }

    public class AsyncOperation
    {
        internal Task task_;

        public bool isDone { get { return task_ == null || task_.IsCompleted; } }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle bundle_;

        public AssetBundle assetBundle { get { return isDone ? bundle_ : null; } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class AssetBundleManifest : Object
    {
        internal string[] bundles_ = new string[0];

        public string[] GetAllAssetBundles() { return bundles_; }
    }

    /// <summary>A bundle file here is a JSON object of asset name to content: a string for a
    /// TextAsset, a list of bundle names for the AssetBundleManifest.</summary>
    public class AssetBundle : Object
    {
        private Dictionary<string, JsonElement> assets_;

        public bool unloaded { get; private set; }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            AssetBundleCreateRequest request = new AssetBundleCreateRequest();
            request.task_ = Task.Run(() => request.bundle_ = LoadFromFile(path));
            return request;
        }

        /// <summary>Null, with an error logged, when the file is missing or is not a bundle.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            try
            {
                AssetBundle bundle = new AssetBundle { assets_ = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) };
                bundle.name = Path.GetFileName(path);
                return bundle;
            }
            catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
        }

        public Object LoadAsset(string name, Type type)
        {
            JsonElement value;
            if (unloaded || !assets_.TryGetValue(name, out value)) return null;
            Object asset = null;
            if (type == typeof(AssetBundleManifest))
            {
                asset = new AssetBundleManifest { bundles_ = JsonSerializer.Deserialize<string[]>(value.GetRawText()) };
            }
            else if (type == typeof(TextAsset) || type == typeof(Object))
            {
                asset = new TextAsset(value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText());
            }
            if (asset != null) asset.name = name;
            return asset;
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            // The asset is loaded before the request is returned, so isDone is already true. Unity
            // completes LoadAssetAsync over later frames.
            return new AssetBundleRequest { asset = LoadAsset(name, type) };
        }

        /// <summary>
        /// The argument is ignored and loaded assets stay usable. In Unity, true also destroys the
        /// objects loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { unloaded = true; }
    }

    public enum FullScreenMovieControlMode
    {
        Full,
        Minimal,
        CancelOnInput,
        Hidden
    }

    public enum FullScreenMovieScalingMode
    {
        None,
        AspectFit,
        AspectFill,
        Fill
    }

    public static class Handheld
    {
        /// <summary>The movies played, with the control mode each was played with.</summary>
        public static readonly List<string> playedMovies = new List<string>();

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            // Plays nothing and always returns true, ignoring the colour and scaling mode. Unity
            // plays the movie on the device.
            playedMovies.Add(path + " (" + controlMode + ")");
            Debug.Log("Handheld.PlayFullScreenMovie " + path + " " + controlMode);
            return true;
        }
    }
}
