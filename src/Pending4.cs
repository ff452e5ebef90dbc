// TEMPORARY compile-only declarations for issue 4 (the game's start and game classes).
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
    public static string GetStringFromMaterialColorName(string colorName) { throw new NotImplementedException(); }
    public void SetDeathSkin(GameCube gameCube, int skinId) { throw new NotImplementedException(); }
    public void SetSkin(GameCube gameCube, int skinId) { throw new NotImplementedException(); }
}

public static class GameOptimization { public static void Initialization() { throw new NotImplementedException(); } }

public class GameSave
{
    public static GameSave Instance { get { throw new NotImplementedException(); } }
    public static void AddCoins(int amount) { throw new NotImplementedException(); }
    public static void AddDieCrash() { throw new NotImplementedException(); }
    public static void AddDieFall() { throw new NotImplementedException(); }
    public void EventAddCoins(int amount) { throw new NotImplementedException(); }
    public static int GetCoinsCollected() { throw new NotImplementedException(); }
    public static int GetDieFall() { throw new NotImplementedException(); }
    public static int GetDieNumber() { throw new NotImplementedException(); }
    public static int GetLastGameCoins() { throw new NotImplementedException(); }
    public static int GetScoreBeat() { throw new NotImplementedException(); }
    public static bool IsAdFree() { throw new NotImplementedException(); }
    public static void ResetLastGameCoins() { throw new NotImplementedException(); }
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
    public static MenuFlow Instance { get { throw new NotImplementedException(); } }
    public Vector3 GetCameraPosition() { throw new NotImplementedException(); }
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
