// Stand-in for Unity's engine (UnityEngine): the frame loop, Time, Debug and Application.
// StandIn is not a Unity type: it is what the host (examples/Host, the tests) calls to run frames.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class StandIn
    {
        public static bool QuitRequested { get; internal set; }

        /// <summary>One frame of the given length, in Unity's order: Start of new scripts, Update,
        /// invokes, coroutines, then LateUpdate.</summary>
        public static void RunFrame(float seconds)
        {
            Time.Advance(seconds);
            Input.BeginFrame();
            foreach (MonoBehaviour mb in Scene.Behaviours())
            {
                if (mb.live_ && !mb.started_ && !mb.destroyed_)
                {
                    mb.started_ = true;
                    Scene.Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in Scene.Behaviours())
            {
                if (mb.live_ && mb.started_ && !mb.destroyed_) Scene.Send(mb, "Update");
            }
            Scene.RunInvokes();
            Scene.RunCoroutines();
            foreach (MonoBehaviour mb in Scene.Behaviours())
            {
                if (mb.live_ && mb.started_ && !mb.destroyed_) Scene.Send(mb, "LateUpdate");
            }
        }

        /// <summary>Sends OnApplicationPause to every live script, as when the app goes to the
        /// background (true) or comes back (false).</summary>
        public static void ApplicationPause(bool pause)
        {
            foreach (MonoBehaviour mb in Scene.Behaviours())
            {
                if (mb.live_) Scene.Send(mb, "OnApplicationPause", pause);
            }
        }

        /// <summary>An empty scene and a fresh clock, input and PlayerPrefs cache, for a new start
        /// within the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Scene.objects_.ToArray())
            {
                if (go.transform.parent == null) Scene.DestroyNow(go);
            }
            Scene.objects_.Clear();
            Scene.invokes_.Clear();
            Scene.coroutines_.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
            QuitRequested = false;
        }
    }

    public static class Time
    {
        private static float timeScale_ = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float smoothDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

        /// <summary>Host time: it advances by each frame's length, so a run can be repeated.</summary>
        public static float realtimeSinceStartup { get; private set; }

        public static float timeScale
        {
            get { return timeScale_; }
            set { timeScale_ = value < 0f ? 0f : value; }
        }

        internal static void Advance(float seconds)
        {
            deltaTime = seconds * timeScale_;
            time += deltaTime;
            realtimeSinceStartup += seconds;
            smoothDeltaTime = frameCount == 0 ? deltaTime : smoothDeltaTime * 0.8f + deltaTime * 0.2f;
            frameCount++;
        }

        internal static void Reset()
        {
            time = deltaTime = smoothDeltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale_ = 1f;
        }
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    /// <summary>Everything goes to standard output, and to Application.logMessageReceived.</summary>
    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogError(object message) { Write(message, LogType.Error); }

        public static void LogException(Exception exception)
        {
            Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace);
        }

        private static void Write(object message, LogType type, string stackTrace = "")
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.RaiseLog(text, stackTrace ?? "", type);
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }

        /// <summary>The scripts are built for Android, so the player reports Android.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>UNITY_PERSISTENT_DATA_PATH if set, else persistent/ beside the program.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        public static void Quit() { StandIn.QuitRequested = true; }
    }
}
