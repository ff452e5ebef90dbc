using System.Collections.Generic;
using System.IO;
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
            holder.SetActive(false);
            GameObject prefab = new GameObject("Collect", typeof(GameCubeCollect));
            prefab.transform.SetParent(holder.transform);

            GameObject first = PoolManager.SpawnObject(prefab);
            Assert.True(first.activeInHierarchy);
            first.GetComponent<GameCubeCollect>().Stop();
            Assert.False(first.activeSelf);

            GameObject second = PoolManager.SpawnObject(prefab);
            Assert.Same(first, second);
            Assert.True(second.activeSelf);
            Assert.NotSame(first, PoolManager.SpawnObject(prefab));
        }

        [Fact]
        public void SingletonIsCreatedOnceAndAwake()
        {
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
            queue.StartNextAction();
            queue.AddAction(() => ran.Add("first"));
            queue.AddAction(() => ran.Add("second"));
            queue.StartNextAction();
            Assert.Equal(new[] { "first" }, ran);
            queue.StartNextAction();
            queue.StartNextAction();
            Assert.Equal(new[] { "first", "second" }, ran);

            ActionQueueBool queueBool = new ActionQueueBool();
            queueBool.AddAction(value => ran.Add("bool " + value));
            queueBool.StartNextAction(true);
            queueBool.StartNextAction(false);
            Assert.Equal("bool True", ran[2]);
            Assert.Equal(3, ran.Count);
        }

        [Fact]
        public void NestedJsonRoundTrips()
        {
            string text = "{\"config\":{\"mopub\":{\"ad\":[{\"id\":\"Summary\",\"time\":60,\"scale\":1.5,\"on\":true,\"none\":null}]}}}";
            var parsed = Json.Deserialize(text) as Dictionary<string, object>;
            var ad = ((List<object>)((Dictionary<string, object>)((Dictionary<string, object>)parsed["config"])["mopub"])["ad"])[0] as Dictionary<string, object>;
            Assert.Equal(60L, ad["time"]);
            Assert.Equal(1.5, ad["scale"]);
            Assert.Equal(true, ad["on"]);
            Assert.Null(ad["none"]);
            Assert.Equal(text, Json.Serialize(parsed));
            Assert.Null(Json.Deserialize("{not json"));
        }

        [Fact]
        public void DictionaryValuesFallBackWhenMissing()
        {
            var values = Json.Deserialize("{\"plays\":12,\"ratio\":2.9,\"name\":\"x\"}") as Dictionary<string, object>;
            Assert.Equal(12, MassUtils.GetIntValueFromDictionary(values, "plays"));
            Assert.Equal(2, MassUtils.GetIntValueFromDictionary(values, "ratio"));
            Assert.Equal(0, MassUtils.GetIntValueFromDictionary(values, "missing"));
            Assert.Equal("", MassUtils.GetStringValueFromDictionary(values, "missing"));
            Assert.Null(MassUtils.GetObjectFromDictionary(null, "plays"));
        }

        [Fact]
        public void BundleOperationIsPendingThenDoneAndManifestIsStored()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(folder, "levels"), "{\"AssetBundleManifest\":[\"levels\",\"skins\"]}");

            AssetBundleLoadAssetBundleOperation bundle = new AssetBundleLoadAssetBundleOperation("levels");
            Assert.True(bundle.Update());
            Assert.False(bundle.IsDone());
            AssetBundleManager.LoadAssetBundle(folder, "levels");
            while (bundle.Update()) System.Threading.Thread.Sleep(5);
            Assert.True(bundle.IsDone());
            Assert.Equal(1f, bundle.Progress());

            AssetBundleLoadManifestOperation manifest = new AssetBundleLoadManifestOperation("levels", "AssetBundleManifest", typeof(AssetBundleManifest));
            Assert.False(manifest.Update());
            Assert.Equal(new[] { "levels", "skins" }, AssetBundleManager.AssetBundleManifestObject.GetAllAssetBundles());
        }

        [Fact]
        public void MissingBundleEndsWithTheErrorLogged()
        {
            List<string> errors = new List<string>();
            Application.LogCallback onLog = (text, stack, type) => { if (type == LogType.Error) errors.Add(text); };
            Application.logMessageReceived += onLog;
            try
            {
                AssetBundleManager.LoadAssetBundle(Directory.CreateTempSubdirectory().FullName, "missing");
                AssetBundleLoadAssetBundleOperation bundle = new AssetBundleLoadAssetBundleOperation("missing");
                while (bundle.Update() && !bundle.IsDone()) System.Threading.Thread.Sleep(5);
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
