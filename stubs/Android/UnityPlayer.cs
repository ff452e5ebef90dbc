// Stand-in for the device's com.unity3d.player.UnityPlayer: the running activity (currentActivity) and
// UnitySendMessage, by which the Java plug-ins answer the scripts. As on the device, a message is
// queued and handed to GameObject.Find(name).SendMessage(method, message) on the next frame; one to
// an object that is gone is dropped with a log line.
using System.Collections.Generic;
using UnityEngine;

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static readonly android.app.Activity currentActivity = new android.app.Activity();

        private static Courier courier_;

        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            if (courier_ == null) courier_ = new GameObject("UnityPlayer", typeof(Courier)).GetComponent<Courier>();
            courier_.queue_.Add(new Message { frame_ = Time.frameCount, object_ = gameObjectName, method_ = methodName, text_ = message });
        }

        private struct Message
        {
            public int frame_;
            public string object_, method_, text_;
        }

        /// <summary>The hidden object that delivers the queued messages; the engine has no other hook
        /// into its frame loop.</summary>
        private sealed class Courier : MonoBehaviour
        {
            internal readonly List<Message> queue_ = new List<Message>();

            private void Update()
            {
                List<Message> due = queue_.FindAll(m => m.frame_ < Time.frameCount);
                queue_.RemoveAll(m => m.frame_ < Time.frameCount);
                foreach (Message m in due)
                {
                    GameObject target = GameObject.Find(m.object_);
                    if (target == null) Debug.Log("UnitySendMessage: no object " + m.object_ + " for " + m.method_);
                    else target.SendMessage(m.method_, m.text_);
                }
            }
        }
    }
}

namespace android.app
{
    /// <summary>The activity: the UI thread is the frame loop's own, and the intents it was asked to
    /// start are kept.</summary>
    public sealed class Activity
    {
        public readonly List<android.content.Intent> startedIntents = new List<android.content.Intent>();

        public void runOnUiThread(AndroidJavaRunnable runnable) { runnable(); }

        public void startActivity(android.content.Intent intent)
        {
            startedIntents.Add(intent);
            Debug.Log("startActivity: " + intent);
        }
    }
}
