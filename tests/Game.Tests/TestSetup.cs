using UnityEngine;
using Xunit;

// The engine stand-in is one scene per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts from an empty scene, a fresh clock and no saved data.</summary>
    public abstract class SceneTest
    {
        protected SceneTest()
        {
            StandIn.Reset();
            PlayerPrefs.DeleteAll();
        }

        protected static void RunFrames(int count, float seconds = 1f / 60f)
        {
            for (int i = 0; i < count; i++) StandIn.RunFrame(seconds);
        }
    }
}
