/*
 * Prepares the cube's death and unlock effects from the skin configuration. The two death methods
 * first align this effect with the cube's active skin, then copy the configured colors of the skin
 * at the cube's defaultSkinId_ onto the hit or fall prefab's materials. The unlock method colors
 * the unknown-unlock materials of the menu skin's id and falls back to that skin's death-hit
 * materials when the unlock entry lists none. Each coloring pass visits every material and every
 * configured color in it, setting the shader property whose name GameCubeSkinConfig derives from
 * the color name.
 */
using UnityEngine;

namespace CubeTube
{
    public class GameCubeDeath : MonoBehaviour
    {
		public float deathAnimationTime_;

        public ParticleSystem particleSystem_;

        public void SetDeathHitMaterialsFromConfig(GameCube _gameCube, GameCubeSkinConfig _skinConfig)
        {
            if (_gameCube.activeCubeSkinScript_ != null)
            {
                // Without an active skin the effect keeps its current transform; a skin without a quad
                // position places it at the skin itself.
                transform.position = (_gameCube.activeCubeSkinScript_.quadPosition_ != null ? _gameCube.activeCubeSkinScript_.quadPosition_ : _gameCube.activeCubeSkinScript_.transform).position;
                // Inside this branch the rotation always comes from trailTarget_, so any active
                // skin needs that transform assigned.
                transform.rotation = _gameCube.activeCubeSkinScript_.trailTarget_.rotation;
            }

			// Colors come from defaultSkinId_, not from the active skin object used for placement,
			// and the id must be a valid index into skins.
			int id = _gameCube.defaultSkinId_;
			{
				// An empty materials_ or materialColors_ array simply skips the write.
				for (int i = 0; i < _skinConfig.skins[id].cubeDeathHitPrefab_.materials_.Length; i++)
                {
					for (int j = 0; j < _skinConfig.skins[id].cubeDeathHitPrefab_.materials_[i].materialColors_.Length; j++)
                    {
						_skinConfig.skins[id].cubeDeathHitPrefab_.materials_[i].material_.SetColor(GameCubeSkinConfig.GetStringFromMaterialColorName(_skinConfig.skins[id].cubeDeathHitPrefab_.materials_[i].materialColors_[j].colorName_), _skinConfig.skins[id].cubeDeathHitPrefab_.materials_[i].materialColors_[j].color_);
                    }
                }
            }
        }

        public void SetDeathFallMaterialsFromConfig(GameCube _gameCube, GameCubeSkinConfig _skinConfig)
        {
            if (_gameCube.activeCubeSkinScript_ != null)
            {
                // Placement matches the hit effect: the quad position if present, otherwise the
                // skin's own transform.
                transform.position = (_gameCube.activeCubeSkinScript_.quadPosition_ != null ? _gameCube.activeCubeSkinScript_.quadPosition_ : _gameCube.activeCubeSkinScript_.transform).position;
                transform.rotation = _gameCube.activeCubeSkinScript_.trailTarget_.rotation;
            }

			// This pass matches the hit pass except that it reads cubeDeathFallPrefab_.
			int id = _gameCube.defaultSkinId_;
			{
				for (int i = 0; i < _skinConfig.skins[id].cubeDeathFallPrefab_.materials_.Length; i++)
                {
					for (int j = 0; j < _skinConfig.skins[id].cubeDeathFallPrefab_.materials_[i].materialColors_.Length; j++)
                    {
						_skinConfig.skins[id].cubeDeathFallPrefab_.materials_[i].material_.SetColor(GameCubeSkinConfig.GetStringFromMaterialColorName(_skinConfig.skins[id].cubeDeathFallPrefab_.materials_[i].materialColors_[j].colorName_), _skinConfig.skins[id].cubeDeathFallPrefab_.materials_[i].materialColors_[j].color_);
                    }
                }
            }
        }

        public void SetUnknownUnlockMaterialsFromConfig(MainMenu.MenuCubeSkin _menuCubeSkin, GameCubeSkinConfig _skinConfig)
        {
            // The menu skin's id is cast to int and used directly as an index into skins.
            int id = (int)_menuCubeSkin.skinId_;

            // Only the material count picks the branch, so an unlock entry whose materials have
            // empty color lists still blocks the death-hit fallback.
            if (_skinConfig.skins[id].cubeUnknownUnlockPrefab_.materials_.Length > 0)
            {
                for (int i = 0; i < _skinConfig.skins[id].cubeUnknownUnlockPrefab_.materials_.Length; i++)
                {
                    for (int j = 0; j < _skinConfig.skins[id].cubeUnknownUnlockPrefab_.materials_[i].materialColors_.Length; j++)
                    {
                        _skinConfig.skins[id].cubeUnknownUnlockPrefab_.materials_[i].material_.SetColor(GameCubeSkinConfig.GetStringFromMaterialColorName(_skinConfig.skins[id].cubeUnknownUnlockPrefab_.materials_[i].materialColors_[j].colorName_), _skinConfig.skins[id].cubeUnknownUnlockPrefab_.materials_[i].materialColors_[j].color_);
                    }
                }
            }
            else
            {
                for (int i = 0; i < _skinConfig.skins[id].cubeDeathHitPrefab_.materials_.Length; i++)
                {
                    for (int j = 0; j < _skinConfig.skins[id].cubeDeathHitPrefab_.materials_[i].materialColors_.Length; j++)
                    {
                        _skinConfig.skins[id].cubeDeathHitPrefab_.materials_[i].material_.SetColor(GameCubeSkinConfig.GetStringFromMaterialColorName(_skinConfig.skins[id].cubeDeathHitPrefab_.materials_[i].materialColors_[j].colorName_), _skinConfig.skins[id].cubeDeathHitPrefab_.materials_[i].materialColors_[j].color_);
                    }
                }
            }
        }
    }
}
