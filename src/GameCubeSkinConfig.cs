using System.Collections.Generic;
using UnityEngine;

using CubeTube;

/// <summary>
/// The cube's skins: for each, the cube prefab and its death and unlock effects with the colours
/// their materials are tinted with. Each skin and effect is built once and then reused.
/// </summary>
public class GameCubeSkinConfig : MonoBehaviour
{
    [System.Serializable]
    public class MaterialColor
    {
        public string colorName_;           // shader colour name without the underscore, e.g. "Light"
        public Color color_;
    }

    [System.Serializable]
    public class MaterialConfig
    {
        public Material material_;
        public MaterialColor[] materialColors_;
    }

    [System.Serializable]
    public class PrefabConfig
    {
        public GameObject prefab_;
        public MaterialConfig[] materials_;
    }

    [System.Serializable]
    public class Skin
    {
        public GameObject cubePrefab_;      // carries GameCubeSkin and the skin's Animator
        public PrefabConfig cubeDeathHitPrefab_;
        public PrefabConfig cubeDeathFallPrefab_;
        public PrefabConfig cubeUnknownUnlockPrefab_;
    }

    public Skin[] skins;

    private Dictionary<int, GameObject> cubeSkins_ = new Dictionary<int, GameObject>();
    private Dictionary<int, GameCubeDeath> deathHits_ = new Dictionary<int, GameCubeDeath>();
    private Dictionary<int, GameCubeDeath> deathFalls_ = new Dictionary<int, GameCubeDeath>();

    public static string GetStringFromMaterialColorName(string _colorName)
    {
        return "_" + _colorName;
    }

    /// <summary>
    /// Shows skin _skinId under the cube, -1 for the cube's default skin, and hides the one shown
    /// before.
    /// </summary>
    public void SetSkin(GameCube _gameCube, int _skinId)
    {
        if (_skinId < 0)
        {
            _skinId = _gameCube.defaultSkinId_;
        }

        GameObject cubeSkin;
        if (!cubeSkins_.TryGetValue(_skinId, out cubeSkin))
        {
            cubeSkin = Instantiate(skins[_skinId].cubePrefab_);
            cubeSkin.transform.SetParent(_gameCube.transform, false);
            cubeSkins_[_skinId] = cubeSkin;
        }

        if (_gameCube.activeCubeSkin_ != null && _gameCube.activeCubeSkin_ != cubeSkin)
        {
            _gameCube.activeCubeSkin_.SetActive(false);
        }
        cubeSkin.SetActive(true);

        _gameCube.activeCubeSkin_ = cubeSkin;
        _gameCube.activeCubeSkinScript_ = cubeSkin.GetComponent<GameCubeSkin>();
        _gameCube.animator_ = cubeSkin.GetComponentInChildren<Animator>();
    }

    /// <summary>
    /// Gives the cube the hit and fall effects of skin _skinId, hidden until it dies.
    /// </summary>
    public void SetDeathSkin(GameCube _gameCube, int _skinId)
    {
        _gameCube.cubeSkinDeathHitScript_ = GetDeath(deathHits_, skins[_skinId].cubeDeathHitPrefab_, _gameCube, _skinId);
        _gameCube.cubeSkinDeathFallScript_ = GetDeath(deathFalls_, skins[_skinId].cubeDeathFallPrefab_, _gameCube, _skinId);
    }

    private GameCubeDeath GetDeath(Dictionary<int, GameCubeDeath> _deaths, PrefabConfig _prefabConfig, GameCube _gameCube, int _skinId)
    {
        GameCubeDeath death;
        if (!_deaths.TryGetValue(_skinId, out death))
        {
            // Beside the cube, not under it, so the effect stays where the cube died.
            GameObject effect = Instantiate(_prefabConfig.prefab_);
            effect.transform.SetParent(_gameCube.transform.parent, false);
            death = effect.GetComponent<GameCubeDeath>();
            _deaths[_skinId] = death;
        }

        death.gameObject.SetActive(false);
        return death;
    }
}
