/*
 * Drives the whole game through MenuFlow frame by frame: each test builds a seeded scene, taps and
 * runs frames, then checks the cube, terrain, save data and captured log lines. StartScene must
 * run first, since it fills flow_, cube_ and terrain_, which the other helpers read. RunUntil
 * fails the test with the scene status if its condition is not met in time. Every Unity log
 * message is kept in logs_, so assertions can look for lines the game writes, such as the menu and
 * summary messages. The last tests call GameSave and MassPack directly, without building a scene.
 */
using System;
using System.Collections.Generic;
using CubeTube;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game's jobs, through MenuFlow as the host builds and drives the scene.</summary>
    public class GameTests : SceneTest, IDisposable
    {
        /// <summary>
        /// Log texts received during this test. xUnit builds a new GameTests for each test, so the
        /// list starts empty every time.
        /// </summary>
        private readonly List<string> logs_ = new List<string>();
        /// <summary>
        /// Kept so that Dispose removes the very delegate that was added; a fresh lambda there
        /// would not match, and the handler would stay subscribed.
        /// </summary>
        private readonly Application.LogCallback onLog_;
        private MenuFlow flow_;
        private GameCube cube_;
        private GameTerrain terrain_;

        public GameTests()
        {
            onLog_ = (text, stack, type) => logs_.Add(text);
            Application.logMessageReceived += onLog_;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= onLog_;
            // cube_ is null when the test never called StartScene. Otherwise the cube is unpaused,
            // in case the test ended with it paused.
            if (cube_ != null) cube_.UnpauseGame();
        }

        /// <summary>
        /// The seed goes to GameScene.Build, and some tests pass 2 or 3 to get a different scene.
        /// Two frames run before returning, so every test starts from a scene that has already
        /// updated.
        /// </summary>
        private void StartScene(int seed = 1)
        {
            flow_ = GameScene.Build(seed);
            cube_ = flow_.gameRace_.gameCube_;
            terrain_ = flow_.gameRace_.gameTerrain_;
            GameScene.Frames(2);
        }

        /// <summary>
        /// Steps one frame at a time until done holds or maxFrames have passed; the default 60 * 60
        /// allows 3600 frames. The final assert checks done again, so a condition reached on the
        /// last frame still passes, and a failure message carries GameScene.Status.
        /// </summary>
        private void RunUntil(Func<bool> done, int maxFrames = 60 * 60)
        {
            for (int i = 0; i < maxFrames && !done(); i++) GameScene.Frames(1);
            Assert.True(done(), "not reached in " + maxFrames + " frames: " + GameScene.Status(flow_));
        }

        /// <summary>
        /// One tap leaves the menu and starts the intro. The cube counts as alive only once the
        /// intro is over.
        /// </summary>
        private void StartRun()
        {
            GameScene.Tap();
            RunUntil(() => cube_.IsAlive());
        }

        /// <summary>
        /// True while the ring under the cube is a left or right turn. Tests use it to wait for a
        /// corner, and then for the cube to leave it.
        /// </summary>
        private bool OnTurn()
        {
            GameTerrain.TerrainType type = terrain_.GetCurrentTerrainRingType(cube_.ringPosition_);
            return type == GameTerrain.TerrainType.TURN_LEFT || type == GameTerrain.TerrainType.TURN_RIGHT;
        }

        [Fact]
        public void StartReachesTheMainMenuWithTerrainAndCubeInMenuState()
        {
            StartScene();

            Assert.Equal(MenuFlow.State.MAIN_MENU, flow_.GetState());
            Assert.False(cube_.IsAlive() || cube_.IsMenuStart());
            Assert.Contains("StartMainMenu", logs_);
            Assert.NotNull(terrain_.gameTerrainConfig_);
            Assert.NotNull(terrain_.GetTerrainRingElement(0));
            Assert.NotNull(terrain_.GetTerrainRingElement(39));
            Assert.True(cube_.menuParticleSystem_.isPlaying);
            Assert.NotNull(cube_.activeCubeSkinScript_);
            Assert.Equal(new Vector3(0f, 4.5f, -8f), flow_.GetCameraPosition());
            // Sixty frames without a tap leave distance_ at 0, so the cube does not advance in the
            // main menu.
            GameScene.Frames(60);
            Assert.Equal(0f, cube_.distance_);
        }

        [Fact]
        public void TapRunsTheIntroThenTheCubeRunsOnTerrainBuiltAheadAndRecycledBehind()
        {
            StartScene();
            GameScene.Tap();
            Assert.Equal(MenuFlow.State.GAME, flow_.GetState());
            Assert.True(cube_.IsMenuStart());
            RunUntil(() => cube_.IsAlive(), 100);
            // The intro alone carries the cube 17 to 20 units before it counts as alive, and it
            // ends within 100 frames.
            Assert.InRange(cube_.distance_, 17f, 20f);

            float start = cube_.distance_;
            GameScene.Frames(60);
            Assert.True(cube_.IsAlive());
            // Sixty frames add 24.5 to 25.5 units, about 25/60 of a unit per frame.
            Assert.InRange(cube_.distance_ - start, 24.5f, 25.5f);
            // By now ring 0 is gone, while a ring 30 ahead of the cube already exists: rings are
            // built ahead and removed behind.
            Assert.Null(terrain_.GetTerrainRingElement(0));
            Assert.NotNull(terrain_.GetTerrainRingElement(cube_.ringPosition_ + 30));
            // The trail's first point is the cube's current position, and the trail holds 14 to 16
            // points after these frames.
            Assert.Equal(cube_.transform.position, cube_.realTrailRenderer_.GetPositions()[0]);
            Assert.InRange(cube_.realTrailRenderer_.GetPositions().Count, 14, 16);
            Assert.True(cube_.gameParticleSystem_.isPlaying);
        }

        [Fact]
        public void TapAtACornerTurnsAndCountsTheTurn()
        {
            StartScene();
            StartRun();
            RunUntil(OnTurn);
            Vector3 before = cube_.currentMoveDirection_;
            // The tap comes while the cube is on a turn ring. The test then waits until the cube
            // is past that ring, plus one frame, before checking.
            GameScene.Tap();
            RunUntil(() => !OnTurn());
            GameScene.Frames(1);

            Assert.True(cube_.IsAlive());
            Assert.Equal(1, cube_.turnsSuccessful_);
            // A dot product near 0 means the new direction is at right angles to the old one.
            Assert.InRange(Vector3.Dot(before, cube_.currentMoveDirection_), -0.01f, 0.01f);
        }

        [Fact]
        public void WithoutATapTheCubeFallsAndTheSummarySavesAndReportsTheScore()
        {
            StartScene();
            StartRun();
            // God mode turns by itself, so the run lasts until two turns are counted. Switching
            // god mode off then leaves the cube to miss the next corner.
            cube_.SetGodMode(true);
            RunUntil(() => cube_.turnsSuccessful_ == 2);
            cube_.SetGodMode(false);
            cube_.activeCubeSkinScript_.quadPosition_ = null;
            GameCubeDeath fall = cube_.cubeSkinDeathFallScript_;
            // Missing the corner ends in a fall within 240 frames. The fall effect is activated
            // and plays once, while the skin and the hit effect stay hidden.
            RunUntil(() => fall.gameObject.activeSelf, 240);

            Assert.Equal(1, fall.particleSystem_.playCount);
            Assert.False(cube_.cubeSkinDeathHitScript_.gameObject.activeSelf);
            Assert.False(cube_.activeCubeSkin_.activeSelf);
            Assert.Equal(new Color(0.2f, 0.6f, 1f), cube_.gameCubeSkinConfig_.skins[0].cubeDeathFallPrefab_.materials_[0].material_.GetColor("_Light"));
            // The state is still GAME right after the death; the summary follows within 70 more
            // frames.
            Assert.Equal(MenuFlow.State.GAME, flow_.GetState());

            RunUntil(() => flow_.GetState() == MenuFlow.State.SUMMARY, 70);
            // The saved score is the two turns made. One fall is counted, and it is also the only
            // death.
            Assert.Equal(1, GameSave.GetDieFall());
            Assert.Equal(1, GameSave.GetDieNumber());
            Assert.Equal(2, GameSave.GetBestScore());
            Assert.Contains("Summary score: 2 best: 2", logs_);
            Assert.Contains("StartSummaryMenu", logs_);
            // Ten more frames pass before checking that the leaderboard and achievement ids appear
            // in the log.
            GameScene.Frames(10);
            Assert.Contains(logs_, log => log.Contains("CgkI_leaderboard_best_score"));
            Assert.Contains(logs_, log => log.Contains("CgkI_achievement_oblivion"));
        }

        [Fact]
        public void AHitPlacesTheTintedHitEffectAtTheSkinWhenTheSkinHasNoQuadPosition()
        {
            StartScene();
            StartRun();
            GameCubeSkin skin = cube_.activeCubeSkinScript_;
            skin.quadPosition_ = null;
            cube_.StartDead();
            GameCubeDeath hit = cube_.cubeSkinDeathHitScript_;
            // StartDead kills the cube at once, and the hit effect is active within 2 frames.
            // Because quadPosition_ was cleared, the effect sits at the skin's own position.
            RunUntil(() => hit.gameObject.activeSelf, 2);

            Assert.Equal(skin.transform.position, hit.transform.position);
            Assert.Equal(new Color(1f, 0.3f, 0.2f), cube_.gameCubeSkinConfig_.skins[0].cubeDeathHitPrefab_.materials_[0].material_.GetColor("_Light"));
            RunUntil(() => flow_.GetState() == MenuFlow.State.SUMMARY, 70);
            // A hit counts as a death but not as a fall: DieFall stays 0 while DieNumber is 1.
            Assert.Equal(0, GameSave.GetDieFall());
            Assert.Equal(1, GameSave.GetDieNumber());
        }

        [Fact]
        public void GemsAddCoinsThatAreStillThereAtTheNextStart()
        {
            StartScene();
            List<int> added = new List<int>();
            Action<int> onCoins = amount => added.Add(amount);
            // The listener is removed in finally, so a failed wait does not leave it attached to
            // GameSave.Instance.
            GameSave.Instance.AddAddCoinsListener(onCoins);
            try
            {
                StartRun();
                cube_.SetGodMode(true);
                RunUntil(() => GameSave.GetCoins() >= 2);
            }
            finally
            {
                GameSave.Instance.RemoveAddCoinsListener(onCoins);
            }
            // Each gem adds one coin, and each coin is reported to the listener as its own call.
            Assert.Equal(new[] { 1, 1 }, added);
            Assert.Equal(2, GameSave.GetCoinsCollected());
            Assert.Equal(2, GameSave.GetLastGameCoins());

            // After StandIn.Reset() and a scene with another seed, the coin total is still 2.
            // LastGameCoins returns to 0 when the next run starts, while CoinsCollected stays 2.
            StandIn.Reset();
            StartScene(2);
            Assert.Equal(2, GameSave.GetCoins());
            StartRun();
            Assert.Equal(0, GameSave.GetLastGameCoins());
            Assert.Equal(2, GameSave.GetCoinsCollected());
        }

        [Fact]
        public void TapsLeaveTheSummaryForTheMenuAndStartASecondRunReusingSkinAndEffects()
        {
            StartScene();
            GameObject skin = cube_.activeCubeSkin_;
            // The skin starts as a direct child of the cube. After the second run starts, the test
            // checks for the same skin object, a single GameCubeSkin child and the same fall
            // effect, so these objects are reused rather than rebuilt.
            Assert.Same(cube_.transform, skin.transform.parent);
            StartRun();
            GameCubeDeath fall = cube_.cubeSkinDeathFallScript_;
            RunUntil(() => flow_.GetState() == MenuFlow.State.SUMMARY);
            // One tap on the summary returns to the main menu, where the skin is visible again and
            // ring 0 exists again.
            GameScene.Tap();
            Assert.Equal(MenuFlow.State.MAIN_MENU, flow_.GetState());
            Assert.True(cube_.activeCubeSkin_.activeSelf);
            Assert.NotNull(terrain_.GetTerrainRingElement(0));

            StartRun();
            Assert.Equal(MenuFlow.State.GAME, flow_.GetState());
            Assert.Same(skin, cube_.activeCubeSkin_);
            Assert.Single(Children<GameCubeSkin>(cube_.transform));
            Assert.Same(fall, cube_.cubeSkinDeathFallScript_);
            Assert.False(fall.gameObject.activeSelf);
            Assert.Equal(0, cube_.turnsSuccessful_);
            GameScene.Frames(30);
            Assert.True(cube_.IsAlive());
            // DieNumber stays 1 because the second run is still alive.
            Assert.Equal(1, GameSave.GetDieNumber());
        }

        [Fact]
        public void CameraFollowsColoursFadeEvery400UnitsAndBackgroundTrailsRun()
        {
            StartScene();
            GameTerrainColors colors = UnityEngine.Object.FindObjectOfType<GameTerrainColors>();
            GameCubeBackground background = UnityEngine.Object.FindObjectOfType<GameCubeBackground>();
            List<int> changes = new List<int>();
            // Records the id of every colour change.
            colors.AddChangeColorListener((id, previous, summary) => changes.Add(id));
            GameScene.Frames(1);
            List<TrailRenderer> trails = Children<TrailRenderer>(background.transform);
            // Starting widths of the 8 background trails, kept to show later that at least one
            // width has changed.
            float[] widths = trails.ConvertAll(t => t.startWidth).ToArray();
            Assert.Equal(8, trails.Count);

            StartRun();
            cube_.SetGodMode(true);
            // At 370 units no change has happened yet. Past 410 there is exactly one, and past 810
            // there are two, so colours change every 400 units.
            RunUntil(() => cube_.distance_ > 370f);
            Assert.Empty(changes);
            Vector3 camera = flow_.GetCameraPosition();
            // The camera sits about 14 units above the cube's terrain position and about 10 behind
            // it, and at most 6 to either side.
            Assert.InRange(camera.y - cube_.terrainPosition_.y, 13.5f, 14.5f);
            Assert.InRange(cube_.terrainPosition_.z - camera.z, 9.5f, 10.5f);
            Assert.InRange(Mathf.Abs(camera.x - cube_.terrainPosition_.x), 0f, 6f);
            // The background stays at the cube's position plus its offset position_.
            Assert.Equal(cube_.transform.position + background.position_, background.transform.position);
            Assert.Contains(trails, t => Array.IndexOf(widths, t.startWidth) < 0);

            RunUntil(() => cube_.distance_ > 410f);
            Assert.Single(changes);
            Assert.NotEqual(0, changes[0]);
            // Forty frames after the change, the tile colour, camera background and bloom blur
            // size all equal those of the new set.
            GameScene.Frames(40);
            GameTerrainColors.TerrainColorSet set = colors.TerrainColorSets[changes[0]];
            Assert.Equal(set.TileDefault.ToString(), colors.TileDefault.GetColor("_Light").ToString());
            Assert.Equal(set.CameraBg.ToString(), colors.Kamera.backgroundColor.ToString());
            Assert.Equal(set.BloomBlurSize, colors.Kamera.GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>().blurSize, 3);
            RunUntil(() => cube_.distance_ > 810f);
            Assert.Equal(2, changes.Count);
        }

        [Fact]
        public void PauseFreezesTheRunAndItsGemsUntilUnpaused()
        {
            StartScene();
            StartRun();
            cube_.SetGodMode(true);
            // Waits for a gem whose RotateCubeAround is enabled, which is the gem the test then
            // watches spin.
            RunUntil(() => SpinningGem() != null);
            Transform gem = SpinningGem().transform;

            cube_.PauseGame();
            float distance = cube_.distance_;
            Quaternion spin = gem.localRotation;
            // A tap while paused changes nothing. For 30 frames the distance and the gem's
            // rotation stay the same, and Status starts with [paused].
            GameScene.Tap();
            GameScene.Frames(30);
            Assert.Equal(distance, cube_.distance_);
            Assert.Equal(spin, gem.localRotation);
            Assert.StartsWith("[paused]", GameScene.Status(flow_));

            cube_.UnpauseGame();
            GameScene.Frames(30);
            // Thirty frames after unpausing add 12 to 13 units, half of the roughly 25 units that
            // 60 frames give.
            Assert.InRange(cube_.distance_ - distance, 12f, 13f);
            Assert.NotEqual(spin, gem.localRotation);
        }

        /// <summary>
        /// Looks only at direct children of parent, not deeper descendants, and keeps those that
        /// carry a T component.
        /// </summary>
        private static List<T> Children<T>(Transform parent)
        {
            List<T> found = new List<T>();
            for (int i = 0; i < parent.childCount; i++)
            {
                T component = parent.GetChild(i).GetComponent<T>();
                if (component != null) found.Add(component);
            }
            return found;
        }

        /// <summary>
        /// Returns the first GameCollectable found whose rotateCubeAround_ is enabled, or null when
        /// there is none.
        /// </summary>
        private RotateCubeAround SpinningGem()
        {
            foreach (GameCollectable gem in UnityEngine.Object.FindObjectsOfType(typeof(GameCollectable)))
            {
                if (gem.rotateCubeAround_.enabled) return gem.rotateCubeAround_;
            }
            return null;
        }

        [Fact]
        public void GodModeTurnsAtEveryCornerByItself()
        {
            StartScene(3);
            StartRun();
            cube_.SetGodMode(true);
            // 60 * 30 = 1800 frames in god mode cover 760 to 770 units and more than 30 turns
            // without a death.
            GameScene.Frames(60 * 30);

            Assert.True(cube_.IsAlive());
            Assert.InRange(cube_.distance_, 760f, 770f);
            Assert.True(cube_.turnsSuccessful_ > 30);
        }

        [Fact]
        public void TapsDuringTheRunAndTheIntroAreTheCubesNotTheMenus()
        {
            StartScene();
            GameScene.Tap();
            // A second tap during the intro goes to the cube, not the menu. The state stays GAME,
            // and once alive the cube still heads along Vector3.forward.
            GameScene.Tap();
            Assert.True(cube_.IsMenuStart());
            RunUntil(() => cube_.IsAlive());
            GameScene.Frames(10);
            Assert.True(cube_.IsAlive());
            Assert.Equal(Vector3.forward, cube_.currentMoveDirection_);
            Assert.Equal(MenuFlow.State.GAME, flow_.GetState());
        }

        [Fact]
        public void BestScoreKeepsTheHighestAndOnlyBeatingAnEarlierBestCounts()
        {
            // Saving 0 and then 5 makes the best score 5, but ScoreBeat stays 0. A lower 3 and an
            // equal 5 count nothing. Then 8 beats 5, and ScoreBeat becomes 1.
            GameSave.SaveScore(0);
            GameSave.SaveScore(5);
            Assert.Equal(5, GameSave.GetBestScore());
            Assert.Equal(0, GameSave.GetScoreBeat());
            GameSave.SaveScore(3);
            GameSave.SaveScore(5);
            Assert.Equal(0, GameSave.GetScoreBeat());
            GameSave.SaveScore(8);
            Assert.Equal(8, GameSave.GetBestScore());
            Assert.Equal(1, GameSave.GetScoreBeat());

            // Two crashes and one fall give DieFall 1 and DieNumber 3, so every kind of death adds
            // to DieNumber.
            GameSave.AddDieCrash();
            GameSave.AddDieFall();
            GameSave.AddDieCrash();
            Assert.Equal(1, GameSave.GetDieFall());
            Assert.Equal(3, GameSave.GetDieNumber());
        }

        [Fact]
        public void AdFreeOnlyOnceTheAdFreePurchaseIsMadeOrRestored()
        {
            Assert.False(GameSave.IsAdFree());
            // Asking to buy the product does not set the flag, even after ten frames.
            MassPack.IAPBuyProduct(MassGameCustom.AD_FREE);
            GameScene.Frames(10);
            Assert.False(GameSave.IsAdFree());

            MassPack massPack = MassPack.Instance;
            massPack.StartActiveIAP(MassGameCustom.AD_FREE);
            Assert.False(GameSave.IsAdFree());
            // The flag is set once a receipt arrives for an active ad-free purchase.
            massPack.SetActiveIAPReceipt("receipt", "signature");
            Assert.True(GameSave.IsAdFree());

            massPack.StartActiveIAP("Get Gems");
            massPack.SetActiveIAPReceipt("receipt", "signature");
            Assert.False(GameSave.IsAdFree());
            // Restoring the ad-free product id sets the flag again.
            massPack.AddActiveIAPRestore("com.cubetube.adfree", "receipt", "signature");
            Assert.True(GameSave.IsAdFree());
        }
    }
}
