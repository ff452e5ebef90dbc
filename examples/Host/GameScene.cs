/*
 * Runs the game scene as a text console: Run builds it with the fixed seed, prints every coin
 * grant, runs one frame, prints a status line, then applies one command per input line until quit,
 * end of input or StandIn.QuitRequested. Every command only ever moves time forward in whole
 * frames through Frames, so all game time passes in steps of FRAME_TIME. Tap and Key each change
 * the input, run a frame, undo the change and run one more frame, so the game sees the press and
 * the release in separate frames. Build wires every component while its objects are inactive and
 * switches on only the root at the end. Status reduces MenuFlow and GameCube state to one line
 * after each command.
 */
using System;
using System.Globalization;
using System.IO;
using BrataDor.Controls;
using CubeTube;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Host
{
    /// <summary>
    /// Does Unity's part for the game scene: builds its objects with the values the scene and the
    /// inspector would give them (blank placeholders stand for the art), runs frames of 1/60 s of
    /// game time, and delivers the taps and keys typed on standard input.
    /// </summary>
    public static class GameScene
    {
        /// <summary>
        /// Each call to StandIn.RunFrame gets this value, so "frames 60" moves the game forward by
        /// 60 × 1/60 = 1 s of game time.
        /// </summary>
        public const float FRAME_TIME = 1f / 60f;
        /// <summary>
        /// Run always builds with this seed, so UnityEngine.Random gives the same sequence on every
        /// run.
        /// </summary>
        public const int SEED = 1;

        /// <summary>
        /// Returns 0 on every path: quit, end of input, or a quit request seen after a command.
        /// </summary>
        public static int Run(TextReader input, TextWriter output)
        {
            MenuFlow menuFlow = Build(SEED);
            // Registered after Build has switched the root on, so grants made in the first frame
            // and later are printed, each as "coins +N" ahead of the status line of the command
            // that caused it.
            GameSave.Instance.AddAddCoinsListener(amount => output.WriteLine("coins +" + amount));
            // One frame before the first status so that Start has run when the scene is first
            // read.
            Frames(1);
            output.WriteLine(Status(menuFlow));

            string line;
            while ((line = input.ReadLine()) != null)
            {
                // Dropping empty entries lets extra spaces through: "  frames   3 " gives
                // ["frames", "3"], and a blank line gives no words and is skipped.
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                int count;
                KeyCode key;
                // Checked before every other command, and it exits without printing a status.
                if (words[0] == "quit") return 0;
                // tap ignores any extra words after it; frames and key need exactly one argument,
                // and for key Enum.TryParse ignores case, so "key escape" also works.
                if (words[0] == "tap") Tap();
                else if (words[0] == "frames" && words.Length == 2 && int.TryParse(words[1], out count)) Frames(count);
                else if (words[0] == "key" && words.Length == 2 && Enum.TryParse(words[1], true, out key)) Key(key);
                else
                {
                    // The continue skips the status print and the quit check for a line that was
                    // not understood.
                    output.WriteLine("commands: tap | frames N | key NAME (e.g. Escape) | quit");
                    continue;
                }
                output.WriteLine(Status(menuFlow));
                // Checked only after a command, so a quit request raised in Run's first frame is
                // noticed only after the first command.
                if (StandIn.QuitRequested) return 0;
            }
            return 0;
        }

        public static void Frames(int count)
        {
            // A count of zero or less runs no frames, yet Run still prints the status for that
            // command.
            for (int i = 0; i < count; i++) StandIn.RunFrame(FRAME_TIME);
        }

        /// <summary>A finger down at the screen's centre for a frame, then up.</summary>
        public static void Tap()
        {
            // Halves of the screen size: on an 800 × 600 screen the touch lands at (400, 300).
            Vector2 centre = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
            // The same touch id 0 is used for both phases, so the Ended touch belongs to the same
            // finger as the Began one.
            Input.AddTouch(0, centre, TouchPhase.Began);
            // The frame in between lets the game see the finger down before it lifts; a tap thus
            // costs two frames, 2/60 s of game time.
            Frames(1);
            Input.AddTouch(0, centre, TouchPhase.Ended);
            Frames(1);
        }

        public static void Key(KeyCode key)
        {
            // Same pattern as Tap: one frame with the key held and one after its release, two
            // frames in all.
            Input.PressKey(key);
            Frames(1);
            Input.ReleaseKey(key);
            Frames(1);
        }

        public static string Status(MenuFlow menuFlow)
        {
            // This is the cube that Build handed to the race, reached through MenuFlow.
            GameCube cube = menuFlow.gameRace_.gameCube_;
            // The first match wins: the main menu and summary states come before the paused check,
            // so a game paused while in the main menu still reads "menu".
            string state = menuFlow.GetState() == MenuFlow.State.MAIN_MENU ? "menu"
                : menuFlow.GetState() == MenuFlow.State.SUMMARY ? "summary"
                : GameCube.IsGamePaused() ? "paused"
                : cube.IsMenuStart() ? "intro"
                : cube.IsAlive() ? "alive" : "dead";
            // InvariantCulture keeps a dot as the decimal mark on any machine locale; a distance
            // of 12.34 prints as "12.3".
            return string.Format(CultureInfo.InvariantCulture, "[{0}] distance {1:0.0} turns {2} coins {3}",
                state, cube.distance_, cube.turnsSuccessful_, GameSave.GetCoins());
        }

        /// <summary>
        /// The scene as Unity loads it: every object built and filled in while the root is inactive,
        /// then the root switched on, so Awake and OnEnable see their fields set. Start runs in the
        /// first frame.
        /// </summary>
        public static MenuFlow Build(int seed)
        {
            // Seeded before any object is built, so anything drawn from Random while the scene is
            // built or later starts from the seed.
            UnityEngine.Random.InitState(seed);
            // Build never switches this holder on, so the templates under it stay inactive and
            // serve only as objects handed to the scene's components.
            Transform prefabs = new GameObject("Prefabs").transform;
            prefabs.gameObject.SetActive(false);
            GameObject root = new GameObject("GameScene");
            root.SetActive(false);

            // Prefabs: terrain tiles (straight, turn left, turn right; the same for low-end), the gem
            // with its collect effect, the cube skin with its death effects, a background trail.
            GameObject[] tiles = new GameObject[3], tilesLow = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                tiles[i] = Tile("Tile" + i, prefabs);
                tilesLow[i] = Tile("TileLow" + i, prefabs);
            }
            // The gem's collect effect is a half-second particle effect, half the 1 s that Death
            // gives the cube's death effects.
            GameCubeCollect collect = Child("GemCollect", prefabs).AddComponent<GameCubeCollect>();
            collect.deathAnimationTime_ = 0.5f;
            collect.particleSystem_ = collect.gameObject.AddComponent<ParticleSystem>();
            GameCollectable gem = Child("Gem", prefabs).AddComponent<GameCollectable>();
            gem.type_ = GameCollectable.Type.COINS;
            gem.amount_ = 1;
            gem.radius_ = 0.5f;
            gem.position_ = new Vector3(0.5f, 0.5f, 0.5f);
            gem.collectPrefab_ = collect.gameObject;
            // The rotating mesh is a child of the gem, not a separate template.
            gem.rotateCubeAround_ = Child("GemMesh", gem.transform).AddComponent<RotateCubeAround>();

            // The skin template carries an Animator and three child transforms for its trail
            // target, quad and quad position.
            GameCubeSkin skin = Child("CubeSkin", prefabs).AddComponent<GameCubeSkin>();
            skin.gameObject.AddComponent<Animator>();
            skin.trailTarget_ = Child("TrailTarget", skin.transform).transform;
            skin.quad_ = Child("Quad", skin.transform).transform;
            skin.quadPosition_ = Child("QuadPosition", skin.transform).transform;

            // The race: cube, terrain and its config.
            GameRace race = Child("GameRace", root.transform).AddComponent<GameRace>();
            GameCube cube = Child("GameCube", race.transform).AddComponent<GameCube>();
            GameTerrain terrain = Child("GameTerrain", race.transform).AddComponent<GameTerrain>();
            GameTerrainConfig config = Child("GameTerrainConfig", race.transform).AddComponent<GameTerrainConfig>();
            SmartController smartController = Child("SmartController", root.transform).AddComponent<SmartController>();
            GameCubeSkinConfig skinConfig = Child("GameCubeSkinConfig", root.transform).AddComponent<GameCubeSkinConfig>();
            Camera camera = Child("GameCamera", root.transform).AddComponent<Camera>();
            camera.gameObject.AddComponent<BloomOptimized>();
            GameCamera gameCamera = camera.gameObject.AddComponent<GameCamera>();

            // The race and the cube get the same GameCamera and GameTerrain, and the one
            // SmartController goes both to the cube as its swipe controller and to MenuFlow, so
            // they all share single instances.
            race.gameCube_ = cube;
            race.gameTerrain_ = terrain;
            race.gameCamera_ = gameCamera;
            cube.gameCamera_ = gameCamera;
            cube.gameCubeSkinConfig_ = skinConfig;
            // skinConfig.skins below holds exactly one skin, at index 0.
            cube.defaultSkinId_ = 0;
            cube.realTrailRenderer_ = cube.gameObject.AddComponent<RealTrailRenderer>();
            // Both particle systems sit under the race, not under the cube.
            cube.menuParticleSystem_ = Child("MenuParticles", race.transform).AddComponent<ParticleSystem>();
            cube.gameParticleSystem_ = Child("GameParticles", race.transform).AddComponent<ParticleSystem>();
            cube.swipeController_ = smartController;
            cube.gameTerrain_ = terrain;
            cube.radius_ = 0.5f;

            terrain.tubeAngleMin_ = 10f;
            terrain.tubeAngleMax_ = 30f;
            terrain.tubeAngleStep_ = 2f;
            terrain.terrainBackground_ = Child("TerrainBackground", race.transform).transform;

            config.collectableType_ = GameTerrainConfig.CollectableType.ALL;
            config.collectableStartDistanceMin_ = 20;
            config.collectableStartDistanceMax_ = 30;
            config.collectableDistanceMin_ = 6;
            config.collectableDistanceMax_ = 12;
            // Both arrays follow the same order of three tiles, each made by Tile with a mesh
            // child.
            config.standardTerrainPrefabs = tiles;
            config.standardTerrainPrefabsLow = tilesLow;
            // Empty rather than null, as an inspector list with no entries would be.
            config.customPrefabs = new GameTerrainConfig.TerrainPrefab[0];
            // The one gem object serves as both the normal and the low-end prefab for type "$".
            config.collectablePrefabs = new[] { new GameTerrainConfig.TerrainPrefab { type = "$", prefab = gem.gameObject, prefabLow = gem.gameObject } };
            // The difficulty values listed here, 0 and 1, are exactly the difficulties of the two
            // lines in config.config below.
            config.difficultyConfig = new[]
            {
                new GameTerrainConfig.TerrainDifficultyConfig { distanceMax = 0, difficulty = new[] { 0 } },
                new GameTerrainConfig.TerrainDifficultyConfig { distanceMax = 5, difficulty = new[] { 0, 1 } }
            };
            // Difficulty 0 gives widths 2 to 3 and lengths 4 to 8; difficulty 1 is narrower and
            // shorter, with widths 1 to 2 and lengths 3 to 6.
            config.config = new[] { Line(0, 2, 3, 4, 8), Line(1, 1, 2, 3, 6) };

            // Skins: one, tinting its death effects' materials.
            skinConfig.skins = new[]
            {
                new GameCubeSkinConfig.Skin
                {
                    // The cube prefab is the CubeSkin template built above; the unknown-unlock
                    // entry has no prefab and an empty material list.
                    cubePrefab_ = skin.gameObject,
                    cubeDeathHitPrefab_ = Death("CubeDeathHit", prefabs, new Color(1f, 0.3f, 0.2f)),
                    cubeDeathFallPrefab_ = Death("CubeDeathFall", prefabs, new Color(0.2f, 0.6f, 1f)),
                    cubeUnknownUnlockPrefab_ = new GameCubeSkinConfig.PrefabConfig { materials_ = new GameCubeSkinConfig.MaterialConfig[0] }
                }
            };

            // The camera follows the cube and pans past the screen bands of two UI rectangles, seen
            // by the canvas camera at 10 units.
            gameCamera.target_ = cube;
            gameCamera.gameTerrain_ = terrain;
            // Two poses: in the menu the camera sits at (0, 4, -8) tilted 20°, in play at (0, 14,
            // -10) tilted 50°, higher and steeper.
            gameCamera.menuCameraPosition_ = new Vector3(0f, 4f, -8f);
            gameCamera.menuCameraRotationAngles_ = new Vector3(20f, 0f, 0f);
            gameCamera.gameCameraPosition_ = new Vector3(0f, 14f, -10f);
            gameCamera.gameCameraRotationAngles_ = new Vector3(50f, 0f, 0f);
            gameCamera.gameCamera_ = camera;
            gameCamera.canvasCamera_ = Child("CanvasCamera", root.transform).AddComponent<Camera>();
            // With Band's width of 1.3 and height of 4, the right-up band spans x 1.3 to 2.6 and
            // the left-down band x -2.6 to -1.3, mirror images about x = 0, both from y -2 to 2.
            gameCamera.cameraRectangleRightUp_ = Band("CameraRectangleRightUp", gameCamera.canvasCamera_.transform, 1.3f);
            gameCamera.cameraRectangleLeftDown_ = Band("CameraRectangleLeftDown", gameCamera.canvasCamera_.transform, -2.6f);

            GameCubeBackground background = Child("GameCubeBackground", root.transform).AddComponent<GameCubeBackground>();
            background.position_ = new Vector3(0f, 0f, 10f);
            // The trail template is a bare object with only a TrailRenderer, built under the
            // inactive prefab holder.
            background.trailPrefab_ = GameTrail(prefabs);
            background.timeRandom_ = new Vector2(1f, 3f);
            background.sizeStartRandom_ = new Vector2(0.05f, 0.2f);
            background.sizeEndRandom_ = new Vector2(0f, 0.05f);
            background.positionStartRandom_ = new Vector3(8f, 5f, 10f);
            background.trailTimeRandom_ = new Vector2(0.2f, 0.6f);
            background.trailCount_ = 8;

            GameTerrainColors colors = Child("GameTerrainColors", root.transform).AddComponent<GameTerrainColors>();
            colors.Kamera = camera;
            // Blank materials with no colours set, one for each surface that the palettes below
            // name.
            colors.TunelBg = new Material();
            colors.KameraBg = new Material();
            colors.KameraGradient = new Material();
            colors.Gradient = Child("Gradient", camera.transform).transform;
            colors.TileDefault = new Material();
            colors.TileEnemy = new Material();
            colors.TileHole = new Material();
            colors.OverlayStandardMaterial = new Material();
            colors.Logo = Child("Logo", root.transform).AddComponent<Image>();
            // Three palettes from a dark and a light colour each: dark blue with pink, dark green
            // with yellow, and dark red with cyan.
            colors.TerrainColorSets = new[]
            {
                Palette(new Color(0.1f, 0.1f, 0.3f), new Color(0.9f, 0.3f, 0.5f)),
                Palette(new Color(0.1f, 0.3f, 0.1f), new Color(0.9f, 0.8f, 0.2f)),
                Palette(new Color(0.3f, 0.1f, 0.1f), new Color(0.2f, 0.8f, 0.9f))
            };

            // Added last, once the race and the SmartController it is given are fully wired.
            MenuFlow menuFlow = Child("MenuFlow", root.transform).AddComponent<MenuFlow>();
            menuFlow.gameRace_ = race;
            menuFlow.smartController_ = smartController;

            // The prefab holder is a separate object, not under the root, so it stays inactive
            // after this.
            root.SetActive(true);
            return menuFlow;
        }

        private static GameObject Child(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            // Passing false keeps the new object's own local position, rotation and scale relative
            // to the parent, so every child starts at its parent's origin.
            go.transform.SetParent(parent, false);
            return go;
        }

        private static GameObject Tile(string name, Transform parent)
        {
            GameTerrainElement tile = Child(name, parent).AddComponent<GameTerrainElement>();
            // The mesh filter sits on a "Mesh" child, not on the tile object itself.
            tile.meshFilter2_ = Child("Mesh", tile.transform).AddComponent<MeshFilter>();
            return tile.gameObject;
        }

        private static GameObject GameTrail(Transform parent)
        {
            GameObject trail = Child("BackgroundTrail", parent);
            trail.AddComponent<TrailRenderer>();
            return trail;
        }

        private static GameCubeSkinConfig.PrefabConfig Death(string name, Transform parent, Color color)
        {
            GameCubeDeath death = Child(name, parent).AddComponent<GameCubeDeath>();
            // The death effect lasts 1 s, twice the collect effect's 0.5 s.
            death.deathAnimationTime_ = 1f;
            death.particleSystem_ = death.gameObject.AddComponent<ParticleSystem>();
            return new GameCubeSkinConfig.PrefabConfig
            {
                prefab_ = death.gameObject,
                materials_ = new[]
                {
                    new GameCubeSkinConfig.MaterialConfig
                    {
                        // Each material is named after its death prefab and has its "Light" colour
                        // set to the colour passed in, red-orange for a hit and blue for a fall.
                        material_ = new Material { name = name },
                        materialColors_ = new[] { new GameCubeSkinConfig.MaterialColor { colorName_ = "Light", color_ = color } }
                    }
                }
            };
        }

        /// <summary>
        /// Length is always 5 and the element list always empty; the same length range goes to both
        /// directions, so Line(0, 2, 3, 4, 8) gives horizontal and vertical lengths of 4 to 8 and
        /// widths of 2 to 3.
        /// </summary>
        private static GameTerrainConfig.TerrainLineConfig Line(int difficulty, int widthMin, int widthMax, int lengthMin, int lengthMax)
        {
            return new GameTerrainConfig.TerrainLineConfig
            {
                difficulty = difficulty,
                config_ = new GameTerrainConfig.TerrainZigConfig
                {
                    length_ = 5,
                    widthMin_ = widthMin,
                    widthMax_ = widthMax,
                    horizontalLengthMin_ = lengthMin,
                    horizontalLengthMax_ = lengthMax,
                    verticalLengthMin_ = lengthMin,
                    verticalLengthMax_ = lengthMax,
                    elements_ = new GameTerrainConfig.TerrainZigConfigElement[0]
                }
            };
        }

        private static RectTransform Band(string name, Transform canvas, float x)
        {
            RectTransform band = Child(name, canvas).AddComponent<RectTransform>();
            // Both bands sit 10 units in front of the canvas camera, the distance at which it sees
            // them.
            band.localPosition = new Vector3(0f, 0f, 10f);
            // The rect starts at x and spans 1.3 wide and 4 high from y -2, so x alone decides
            // which side a band lies on.
            band.rect = new Rect(x, -2f, 1.3f, 4f);
            return band;
        }

        private static GameTerrainColors.TerrainColorSet Palette(Color dark, Color light)
        {
            // Dark goes to the backgrounds, the upper gradient, fog, shadows and holes; light goes
            // to the gradient, tiles, overlay and logo; the bloom values are the same for every
            // palette.
            return new GameTerrainColors.TerrainColorSet
            {
                TunelBg = dark, CameraBg = dark, CameraGradient = light, CameraGradientUp = dark, FogColor = dark,
                TileDefault = light, TileDefaultShadow = dark, TileEnemy = light, TileEnemyShadow = dark,
                TileHole = dark, TileHoleShadow = dark, OverlayStandard = light, Logo = light,
                BloomThreshhold = 0.5f, BloomIntensivity = 1f, BloomBlurSize = 2f
            };
        }
    }
}
