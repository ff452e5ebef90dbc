/*
 * Blends the scene's look (camera background, tunnel and gradient materials, fog, tile materials,
 * overlay, logo and bloom) between entries of TerrainColorSets. Start applies set 0 at once and
 * subscribes to the distance and summary-menu events. When the distance enters the 380–400 window
 * of each 400-unit stretch, or the summary menu opens, a random set different from the last one is
 * chosen. ChangeColor then records the previous and new ids, notifies listeners and starts a
 * repeating "Updating" invoke that steps the blend every 0.02 s until ChangeTime has passed.
 * ForceChangeColor skips the blend and cancels any running one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace CubeTube
{
	public class GameTerrainColors : MonoBehaviour
	{
		private const int MinSec = 15;
		private const int MaxSec = 15;
		/// <summary>
		/// EventChangeDistance takes the distance modulo 400 and fires inside [380, 400]; for
		/// example, distance 785 gives 385, which triggers a change.
		/// </summary>
		private const float colorChangedDistanceMin_ = 380.0f;
		private const float colorChangedDistanceMax_ = 400.0f;
		private const float colorChangedDistanceMod_ = 400.0f;

		public int PreviousColorId;
		public int CurrentColorId;
		public TerrainColorSet[] TerrainColorSets;

		/// <summary>
		/// Holds the seconds elapsed in the current transition, not a 0–1 fraction; Updating
		/// divides it by ChangeTime.
		/// </summary>
		private float Lerp;
		private float ChangeTime;

		public Camera Kamera;
		public Material TunelBg;
		public Material KameraBg;
		public Material KameraGradient;
		public Transform Gradient;
		public Material TileDefault;
		public Material TileEnemy;
		public Material TileHole;
		public Material OverlayStandardMaterial;
		public Image Logo;

		/// <summary>
		/// Last index applied or chosen; InvokedChangeColor steps past it so the same set is not
		/// picked twice in a row.
		/// </summary>
		private int _previousColor = -1;
		private bool colorChanged_;
		/// <summary>
		/// Stays null when the camera has no BloomOptimized component, and UpdateColors then skips
		/// the bloom settings.
		/// </summary>
		private BloomOptimized bloomScript;

		/// <summary>
		/// Listeners receive the new set id, the previous set id, and whether the change came from
		/// the summary menu.
		/// </summary>
		private Action<int, int, bool> eventChangeColor_;

		[System.Serializable]
		public class TerrainColorSet
		{
			public Color TunelBg = Color.white;
			public Color CameraBg = Color.white;
			public Color CameraGradient = Color.white;
			public Color CameraGradientUp = Color.white;
			public float CameraGradientSize = 1.1f;
			public Color FogColor = Color.white;
			public Vector2 FogDistance = new Vector2(20, 140);
			public Color TileDefault = Color.white;
			public Color TileDefaultShadow = Color.white;
			public Color TileEnemy = Color.white;
			public Color TileEnemyShadow = Color.white;
			public Color TileHole = Color.white;
			public Color TileHoleShadow = Color.white;
			public Color OverlayAdditive = Color.white;
			public Color OverlayStandard = Color.white;
			public Color Logo = Color.white;
			public float BloomThreshhold;
			public float BloomIntensivity;
			public float BloomBlurSize;
		}

		// Use this for initialization
		void Start()
		{
			// Fetched before ForceChangeColor so that the first applied set already includes the
			// bloom values.
			bloomScript = Kamera.GetComponent<BloomOptimized>();

			ForceChangeColor(0);
			EnableListeners();
		}

		void OnDisable()
		{
			// Stops a running transition, leaving the colours at the last blended step.
			CancelInvoke("Updating");

			DisableListeners();
		}

		void OnEnable()
		{
			EnableListeners();
		}

		public void EnableListeners()
		{
			MassGameCustomActions.AddStartSummaryMenuListener(StartSummaryMenu);
			MassGameCustomActions.AddChangeDistanceListener(EventChangeDistance);
		}

		private void DisableListeners()
		{
			MassGameCustomActions.RemoveStartSummaryMenuListener(StartSummaryMenu);
			MassGameCustomActions.RemoveChangeDistanceListener(EventChangeDistance);
		}

		private void StartSummaryMenu(int _score, bool _canShowAds)
		{
			// The summary menu always starts a new set, independent of the distance window.
			InvokedChangeColor(true);
		}

		private void EventChangeDistance(float _distance)
		{
			float mod = (_distance % colorChangedDistanceMod_);

			if (mod >= colorChangedDistanceMin_ && mod <= colorChangedDistanceMax_)
			{
				// colorChanged_ latches so that only one change fires per window; the else branch
				// clears it once the distance leaves the window, arming the next one.
				if (!colorChanged_)
				{
					colorChanged_ = true;

					InvokedChangeColor(false);
				}
			}
			else
			{
				colorChanged_ = false;
			}
		}

		private void InvokedChangeColor(bool _inSummary)
		{
			// The integer Random.Range excludes its maximum, so index falls in [0, Length). A
			// repeat is bumped to the next index with wrap-around: with 4 sets and a previous
			// index of 3, a roll of 3 becomes 0. With a single set, the wrap lands on the same
			// index.
			int index = UnityEngine.Random.Range(0, TerrainColorSets.Length);

			if (index == _previousColor)
			{
				index = (index + 1) % TerrainColorSets.Length;
			}

			_previousColor = index;

			// A range of 0.5 to 0.5 always yields 0.5, so summary and distance changes blend over
			// half a second.
			ChangeColor(_previousColor, UnityEngine.Random.Range(0.5f, 0.5f), _inSummary);
		}

		public void ChangeColor(int id, float ChangeColorTime = 1.5f, bool _inSummary = false)
		{
			// Cancels first so that two repeating invokes never advance the same Lerp.
			CancelInvoke("Updating");

			// A non-positive time is replaced by 3 s, which keeps Lerp / ChangeTime finite.
			if (ChangeColorTime <= 0)
				ChangeColorTime = 3f;

			PreviousColorId = CurrentColorId;
			CurrentColorId = id;

			// Listeners are notified before any colour has moved.
			EventChangeColor(CurrentColorId, PreviousColorId, _inSummary);

			Lerp = 0.0f;
			ChangeTime = ChangeColorTime;

			// With 0.5 s the blend takes about 25 ticks. Float accumulation can add one more tick
			// with a ratio just above 1, which is harmless because Color.Lerp and Mathf.Lerp clamp
			// t to [0, 1].
			InvokeRepeating("Updating", 0.02f, 0.02f);
		}

		public void ForceChangeColor(int id)
		{
			_previousColor = id;
			CurrentColorId = id;

			CancelInvoke("Updating");
			// Using the same index for both ends with t 0 writes that set exactly.
			UpdateColors(id, id, 0);
		}

		void Updating()
		{
			Lerp += 0.02f;
			UpdateColors(PreviousColorId, CurrentColorId, Lerp / ChangeTime);

			if (Lerp >= ChangeTime)
				CancelInvoke("Updating");
		}

		/// <summary>
		/// Both indices must be valid in TerrainColorSets. The writes go to Material assets and
		/// RenderSettings, so every renderer sharing those materials changes together.
		/// </summary>
		private void UpdateColors(int from = 0, int to = 0, float colorLerp = 0)
		{
			Kamera.backgroundColor = Color.Lerp(TerrainColorSets[from].CameraBg, TerrainColorSets[to].CameraBg, colorLerp);
			TunelBg.color = Color.Lerp(TerrainColorSets[from].TunelBg, TerrainColorSets[to].TunelBg, colorLerp);
			KameraGradient.SetColor("_Light", Color.Lerp(TerrainColorSets[from].CameraGradient, TerrainColorSets[to].CameraGradient, colorLerp));
			KameraGradient.SetColor("_Dark", Color.Lerp(TerrainColorSets[from].CameraGradientUp, TerrainColorSets[to].CameraGradientUp, colorLerp));
			// Only the z scale of the gradient varies; x and y stay 1.
			Gradient.localScale = new Vector3(1, 1, Mathf.Lerp(TerrainColorSets[from].CameraGradientSize, TerrainColorSets[to].CameraGradientSize, colorLerp));

			RenderSettings.fogColor = Color.Lerp(TerrainColorSets[from].FogColor, TerrainColorSets[to].FogColor, colorLerp);
			RenderSettings.fogStartDistance = Mathf.Lerp(TerrainColorSets[from].FogDistance.x, TerrainColorSets[to].FogDistance.x, colorLerp);
			RenderSettings.fogEndDistance = Mathf.Lerp(TerrainColorSets[from].FogDistance.y, TerrainColorSets[to].FogDistance.y, colorLerp);

			TileDefault.SetColor("_Light", Color.Lerp(TerrainColorSets[from].TileDefault, TerrainColorSets[to].TileDefault, colorLerp));
			TileEnemy.SetColor("_Light", Color.Lerp(TerrainColorSets[from].TileEnemy, TerrainColorSets[to].TileEnemy, colorLerp));
			TileHole.SetColor("_Light", Color.Lerp(TerrainColorSets[from].TileHole, TerrainColorSets[to].TileHole, colorLerp));
			TileDefault.SetColor("_Dark", Color.Lerp(TerrainColorSets[from].TileDefaultShadow, TerrainColorSets[to].TileDefaultShadow, colorLerp));
			TileEnemy.SetColor("_Dark", Color.Lerp(TerrainColorSets[from].TileEnemyShadow, TerrainColorSets[to].TileEnemyShadow, colorLerp));
			TileHole.SetColor("_Dark", Color.Lerp(TerrainColorSets[from].TileHoleShadow, TerrainColorSets[to].TileHoleShadow, colorLerp));

			OverlayStandardMaterial.SetColor("_Color", Color.Lerp(TerrainColorSets[from].OverlayStandard, TerrainColorSets[to].OverlayStandard, colorLerp));
			Logo.color = Color.Lerp(TerrainColorSets[from].Logo, TerrainColorSets[to].Logo, colorLerp);

			if (bloomScript != null)
			{
				bloomScript.threshold = Mathf.Lerp(TerrainColorSets[from].BloomThreshhold, TerrainColorSets[to].BloomThreshhold, colorLerp);
				bloomScript.intensity = Mathf.Lerp(TerrainColorSets[from].BloomIntensivity, TerrainColorSets[to].BloomIntensivity, colorLerp);
				bloomScript.blurSize = Mathf.Lerp(TerrainColorSets[from].BloomBlurSize, TerrainColorSets[to].BloomBlurSize, colorLerp);
			}
		}

		private void EventChangeColor(int _colorId, int _previousColorId, bool _summary)
		{
			if (eventChangeColor_ != null)
				eventChangeColor_(_colorId, _previousColorId, _summary);
		}

		public void AddChangeColorListener(Action<int, int, bool> _eventChangeColor)
		{
			// Removing first keeps a delegate from being registered twice; removing an
			// unregistered delegate does nothing.
			RemoveChangeColorListener(_eventChangeColor);

			eventChangeColor_ += _eventChangeColor;
		}

		public void RemoveChangeColorListener(Action<int, int, bool> _eventChangeColor)
		{
			eventChangeColor_ -= _eventChangeColor;
		}
	}
}
