/*
 * Checks the shared helpers one at a time, with no game scene: object pooling, the singleton,
 * action queues, SmartController input, MiniJSON parsing and dictionary lookups, and asset bundle
 * loading. Input is fed through Input.AddTouch, PressKey and SetAxis while RunFrames steps the
 * frames, so move durations come out as whole numbers of 1/60 s frames. The bundle tests load from
 * fresh temporary folders and poll their operations with short sleeps.
 */
using System.Collections.Generic;
using System.IO;
using BrataDor.Controls;
using BrataDor.OnDemandResources;
using BrataDor.Utils;
using CubeTube;
using MassUtilsCollection.MiniJSON;
using SolvaVo.Collections;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class UtilitiesTests : SceneTest
    {
        [Fact]
        public void PooledCollectEffectComesBackAsTheSameObject()
        {
            GameObject holder = new GameObject("Prefabs");
            // The holder is inactive, so the prefab under it is inactive in the hierarchy and
            // serves only as a template.
            holder.SetActive(false);
            GameObject prefab = new GameObject("Collect", typeof(GameCubeCollect));
            prefab.transform.SetParent(holder.transform);

            GameObject first = PoolManager.SpawnObject(prefab);
            Assert.True(first.activeInHierarchy);
            // Stop deactivates the spawned effect, which frees it for the next spawn.
            first.GetComponent<GameCubeCollect>().Stop();
            Assert.False(first.activeSelf);

            GameObject second = PoolManager.SpawnObject(prefab);
            Assert.Same(first, second);
            Assert.True(second.activeSelf);
            // A third spawn, made while the second object is still active, returns a new object.
            Assert.NotSame(first, PoolManager.SpawnObject(prefab));
        }

        [Fact]
        public void SingletonIsCreatedOnceAndAwake()
        {
            // Called twice, yet only one MassGameAchievements exists, and it is named after its
            // type.
            MassGameAchievements.Initialization();
            MassGameAchievements.Initialization();

            Object[] found = Object.FindObjectsOfType(typeof(MassGameAchievements));
            Assert.Single(found);
            Assert.Same(found[0], MassGameAchievements.Instance);
            Assert.Equal("MassGameAchievements", MassGameAchievements.Instance.gameObject.name);
        }

        [Fact]
        public void ActionQueuesRunAppendedActionsInOrderOneAtATime()
        {
            List<string> ran = new List<string>();
            ActionQueue queue = new ActionQueue();
            // Starting an empty queue runs nothing and does not stop later actions from running.
            queue.StartNextAction();
            queue.AddAction(() => ran.Add("first"));
            queue.AddAction(() => ran.Add("second"));
            // Each StartNextAction runs one queued action, and the last call finds the queue
            // empty.
            queue.StartNextAction();
            Assert.Equal(new[] { "first" }, ran);
            queue.StartNextAction();
            queue.StartNextAction();
            Assert.Equal(new[] { "first", "second" }, ran);

            ActionQueueBool queueBool = new ActionQueueBool();
            queueBool.AddAction(value => ran.Add("bool " + value));
            queueBool.StartNextAction(true);
            // The value given is passed to the action. The second call, with nothing queued, adds
            // no entry.
            queueBool.StartNextAction(false);
            Assert.Equal("bool True", ran[2]);
            Assert.Equal(3, ran.Count);
        }

        [Fact]
        public void SmartControllerReportsTouchMouseAndPadMovesWithTheirDurations()
        {
            SmartController controller = new GameObject("SmartController", typeof(SmartController)).GetComponent<SmartController>();
            int starts = 0, moves = 0;
            List<float> durations = new List<float>();
            List<int> controllers = new List<int>();
            controller.AddStartMoveListener(start => starts++);
            controller.AddMoveListener((move, fromStart) => moves++);
            controller.AddEndMoveListener((end, start, time) => durations.Add(time));
            controller.AddControllerChangeListener(controllers.Add);

            // Touch: Began, nine Moved frames and Ended give one start, nine moves and a duration
            // of 10 frames, which is 10/60 s.
            Input.AddTouch(0, new Vector2(100f, 100f), TouchPhase.Began);
            RunFrames(1);
            for (int i = 0; i < 9; i++)
            {
                Input.AddTouch(0, new Vector2(100f, 100f + 10f * i), TouchPhase.Moved);
                RunFrames(1);
            }
            Input.AddTouch(0, new Vector2(100f, 200f), TouchPhase.Ended);
            RunFrames(1);
            Assert.Equal(1, starts);
            Assert.Equal(9, moves);
            Assert.Equal(10f / 60f, durations[0], 3);

            // Mouse: pressed for 1 frame plus 19 more and released on the next. This adds 19 moves
            // (9 + 19 = 28) and lasts 20/60 s.
            Input.PressKey(KeyCode.Mouse0);
            RunFrames(1);
            Input.mousePosition = new Vector3(500f, 500f, 0f);
            RunFrames(19);
            Input.ReleaseKey(KeyCode.Mouse0);
            RunFrames(1);
            Assert.Equal(2, starts);
            Assert.Equal(28, moves);
            Assert.Equal(20f / 60f, durations[1], 3);

            // Gamepad: the joystick named "Gamepad" is reported as UNKNOWN_JOYSTICK. Thirty frames
            // with the axis held give 30/60 s.
            Input.SetJoystickNames("Gamepad");
            Input.PressKey(KeyCode.Joystick1Button0);
            Input.SetAxis("Horizontal", 1f);
            RunFrames(30);
            Input.SetAxis("Horizontal", 0f);
            RunFrames(1);
            Assert.Equal(new[] { SmartController.UNKNOWN_JOYSTICK }, controllers);
            Assert.Equal(3, starts);
            Assert.True(moves > 28);
            Assert.Equal(30f / 60f, durations[2], 3);

            // A touch after the pad switches the reported controller to MOUSE_AND_KEYBOARD and
            // starts a fourth move.
            Input.AddTouch(0, new Vector2(100f, 100f), TouchPhase.Began);
            RunFrames(1);
            Assert.Equal(new[] { SmartController.UNKNOWN_JOYSTICK, SmartController.MOUSE_AND_KEYBOARD }, controllers);
            Assert.Equal(4, starts);
        }

        [Fact]
        public void NestedJsonRoundTrips()
        {
            string text = "{\"config\":{\"mopub\":{\"ad\":[{\"id\":\"Summary\",\"time\":60,\"scale\":1.5,\"on\":true,\"none\":null}]}}}";
            var parsed = Json.Deserialize(text) as Dictionary<string, object>;
            var ad = ((List<object>)((Dictionary<string, object>)((Dictionary<string, object>)parsed["config"])["mopub"])["ad"])[0] as Dictionary<string, object>;
            // Whole numbers come back as long and decimals as double; null stays null.
            Assert.Equal(60L, ad["time"]);
            Assert.Equal(1.5, ad["scale"]);
            Assert.Equal(true, ad["on"]);
            Assert.Null(ad["none"]);
            // Serializing returns the exact input text, so key order and number formats survive.
            // Malformed text deserializes to null.
            Assert.Equal(text, Json.Serialize(parsed));
            Assert.Null(Json.Deserialize("{not json"));
        }

        [Fact]
        public void DictionaryValuesFallBackWhenMissing()
        {
            var values = Json.Deserialize("{\"plays\":12,\"ratio\":2.9,\"name\":\"x\"}") as Dictionary<string, object>;
            Assert.Equal(12, MassUtils.GetIntValueFromDictionary(values, "plays"));
            // 2.9 gives 2, so the fraction is dropped. A missing key gives 0 or an empty string,
            // and a null dictionary gives null.
            Assert.Equal(2, MassUtils.GetIntValueFromDictionary(values, "ratio"));
            Assert.Equal(0, MassUtils.GetIntValueFromDictionary(values, "missing"));
            Assert.Equal("", MassUtils.GetStringValueFromDictionary(values, "missing"));
            Assert.Null(MassUtils.GetObjectFromDictionary(null, "plays"));
        }

        [Fact]
        public void BundleOperationIsPendingThenDoneAndManifestIsStored()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            // The file named after the bundle holds a JSON manifest that lists two bundles.
            File.WriteAllText(Path.Combine(folder, "levels"), "{\"AssetBundleManifest\":[\"levels\",\"skins\"]}");

            AssetBundleLoadAssetBundleOperation bundle = new AssetBundleLoadAssetBundleOperation("levels");
            // Before the bundle is loaded, the operation is pending: Update returns true and
            // IsDone is false.
            Assert.True(bundle.Update());
            Assert.False(bundle.IsDone());
            AssetBundleManager.LoadAssetBundle(folder, "levels");
            while (bundle.Update()) System.Threading.Thread.Sleep(5);
            // The loop above polls every 5 ms until Update returns false. The operation is then
            // done, with progress 1.
            Assert.True(bundle.IsDone());
            Assert.Equal(1f, bundle.Progress());

            AssetBundleLoadManifestOperation manifest = new AssetBundleLoadManifestOperation("levels", "AssetBundleManifest", typeof(AssetBundleManifest));
            // The bundle is already loaded, so the manifest operation finishes on its first
            // Update, and the bundle list comes from the file.
            Assert.False(manifest.Update());
            Assert.Equal(new[] { "levels", "skins" }, AssetBundleManager.AssetBundleManifestObject.GetAllAssetBundles());
        }

        [Fact]
        public void MissingBundleEndsWithTheErrorLogged()
        {
            List<string> errors = new List<string>();
            // Keeps only Error messages; the handler is removed in finally.
            Application.LogCallback onLog = (text, stack, type) => { if (type == LogType.Error) errors.Add(text); };
            Application.logMessageReceived += onLog;
            try
            {
                AssetBundleManager.LoadAssetBundle(Directory.CreateTempSubdirectory().FullName, "missing");
                AssetBundleLoadAssetBundleOperation bundle = new AssetBundleLoadAssetBundleOperation("missing");
                while (bundle.Update() && !bundle.IsDone()) System.Threading.Thread.Sleep(5);
                // The wait above stops once Update returns false or IsDone holds. A failed load
                // ends done, with progress 0 and the error logged.
                Assert.True(bundle.IsDone());
                Assert.Equal(0f, bundle.Progress());
                Assert.Contains("Failed loading AssetBundle missing", errors);
            }
            finally
            {
                Application.logMessageReceived -= onLog;
            }
        }
    }
}
