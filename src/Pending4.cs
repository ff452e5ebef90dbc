// TEMPORARY compile-only, inert declarations for issue 4 (the game's start and game classes).
// Each is replaced by the real class in its own file; this file is then deleted.
using System;
using UnityEngine;
using CubeTube;

public class GameCubeSkinConfig
{
    public class MaterialColor { public string colorName_; public Color color_; }
    public class MaterialEntry { public MaterialColor[] materialColors_; public Material material_; }
    public class PrefabConfig { public MaterialEntry[] materials_; }
    public class Skin { public PrefabConfig cubeDeathFallPrefab_; public PrefabConfig cubeDeathHitPrefab_; public PrefabConfig cubeUnknownUnlockPrefab_; }
    public Skin[] skins;
    public static string GetStringFromMaterialColorName(string colorName) { return default; }
    public void SetDeathSkin(GameCube gameCube, int skinId) { }
    public void SetSkin(GameCube gameCube, int skinId) { }
}

public static class GameOptimization { public static void Initialization() { } }

public class GameSave
{
    public static GameSave Instance { get { return default; } }
    public static void AddCoins(int amount) { }
    public static void AddDieCrash() { }
    public static void AddDieFall() { }
    public void EventAddCoins(int amount) { }
    public static int GetCoinsCollected() { return default; }
    public static int GetDieFall() { return default; }
    public static int GetDieNumber() { return default; }
    public static int GetLastGameCoins() { return default; }
    public static int GetScoreBeat() { return default; }
    public static bool IsAdFree() { return default; }
    public static void ResetLastGameCoins() { }
}

public class MainMenu
{
    public static Vector3 startSkinPosition_;
    public class MenuCubeSkin { public int skinId_; }
}

public class MenuFlow
{
    public class GameRace { public GameCube gameCube_; }
    public GameRace gameRace_;
    public static MenuFlow Instance { get { return default; } }
    public Vector3 GetCameraPosition() { return default; }
}

public class PageSwipeController
{
    public void AddEndMoveListener(Action<Vector2> listener) { }
    public void AddMoveListener(Action<Vector2> listener) { }
    public void AddStartMoveListener(Action<Vector2> listener) { }
    public void AddSwipeListener(Action<Vector2> listener) { }
    public void RemoveEndMoveListener(Action<Vector2> listener) { }
    public void RemoveMoveListener(Action<Vector2> listener) { }
    public void RemoveStartMoveListener(Action<Vector2> listener) { }
    public void RemoveSwipeListener(Action<Vector2> listener) { }
}

public class RealTrailRenderer
{
    public void Play() { }
    public void ResetTrail() { }
    public void Stop() { }
    public void UpdateTrail(float time) { }
}

public class RotateCubeAround : MonoBehaviour { }

public static class MassPackShare
{
    public static void ResetScreenshot() { }
    public static void SaveScreenshotToRam(Camera camera) { }
}

namespace UnityStandardAssets.ImageEffects
{
    public class BloomOptimized : MonoBehaviour { public float blurSize; public float intensity; public float threshold; }
}
