using UnityEngine;

using CubeTube;

/// <summary>
/// Hands the scene's terrain config to the terrain and picks the low-detail prefabs on small devices.
/// </summary>
public static class GameOptimization
{
    // Devices with at most this much memory, in MB, get the low-detail prefab set.
    private const int LOW_END_MEMORY_SIZE = 1024;

    public static void Initialization()
    {
        GameTerrainConfig gameTerrainConfig = Object.FindObjectOfType<GameTerrainConfig>();
        gameTerrainConfig.isPrefabLow_ = SystemInfo.systemMemorySize <= LOW_END_MEMORY_SIZE;

        foreach (GameTerrain gameTerrain in Object.FindObjectsOfType(typeof(GameTerrain)))
        {
            gameTerrain.gameTerrainConfig_ = gameTerrainConfig;
        }
    }
}
