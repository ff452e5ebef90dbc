using System.Collections.Generic;
using UnityEngine;

using CubeTube;

public class GameTerrainConfig : MonoBehaviour
{
	public enum CollectableType {
		ALL = 0,
		FIRST,
		FIRST_RING
	};

	[System.Serializable]
	public class TerrainPrefab
	{
		public string type;
		public GameObject prefab;
		public GameObject prefabLow;
	}

	[System.Serializable]
	public class TerrainDifficultyConfig
	{
		// Distance in tunel in meter
		public int distanceMax;

		// Types of terrain for distance. Minus values for collecable terrains (include 0).
		public int[] difficulty;
	}

	[System.Serializable]
	public class TerrainZigConfigElement
	{
		public GameTerrain.TerrainType type_;			// Type of line (collecable, trap..)
		public int length_;								// Length of the line in terrains
	}

	[System.Serializable]
	public class TerrainZigConfig
	{
		public int length_;
		public int widthMin_, widthMax_;				// width
		public int horizontalLengthMin_, horizontalLengthMax_;			// horizontal (skewed)
		public int verticalLengthMin_, verticalLengthMax_;				// vertical length (skewed)

		public TerrainZigConfigElement[] elements_;

		public int GetLength()
		{
			return length_ * 2;
		}

		public bool IsRandom()
		{
			return true;
		}

		public TerrainZigConfigElement GetElement(int _number)
		{
			return null;
		}
	}

	[System.Serializable]
	public class TerrainLineConfig
	{
		public int difficulty;
		public TerrainZigConfig config_;				
	}

	// Is it prefab for low end device
	[HideInInspector]
	public bool isPrefabLow_;
	
	public CollectableType collectableType_;														// How many collectables can be generated in one line

	// Distance for generating collectables in meters.
	public int collectableStartDistanceMin_, collectableStartDistanceMax_;			// First collectable generate in distance
	public int collectableDistanceMin_, collectableDistanceMax_;									// Next collectable

	public GameObject[] standardTerrainPrefabs;
	public GameObject[] standardTerrainPrefabsLow;
	
	public TerrainPrefab[] customPrefabs;
	public TerrainPrefab[] collectablePrefabs;
	
	public TerrainDifficultyConfig[] difficultyConfig;
	public TerrainLineConfig[] config;

	private Dictionary<int, List<int>> configDictionary_ = new Dictionary<int, List<int>>();
	private Dictionary<char, GameObject> collectablePrefabsOptimized_ = new Dictionary<char, GameObject>();
	private Dictionary<char, GameObject> customPrefabsOptimized_ = new Dictionary<char, GameObject>();

	public void Initialize()
	{
		// Create collectable prefabs presets
		collectablePrefabsOptimized_.Clear();

		if (isPrefabLow_)
		{
			for (int i = 0; i < collectablePrefabs.Length; i++)
			{
				// Each type string is keyed by its first character only, so it must not be empty,
				// and a later entry with the same first letter replaces an earlier one.
				collectablePrefabsOptimized_[collectablePrefabs[i].type[0]] = collectablePrefabs[i].prefabLow;
			}
		}
		else
		{
			for (int i = 0; i < collectablePrefabs.Length; i++)
			{
				collectablePrefabsOptimized_[collectablePrefabs[i].type[0]] = collectablePrefabs[i].prefab;
			}
		}
		
		// Create custom terrain prefabs presets

		customPrefabsOptimized_.Clear();

		if (isPrefabLow_)
		{
			for (int i = 0; i < customPrefabs.Length; i++)
			{
				customPrefabsOptimized_[customPrefabs[i].type[0]] = customPrefabs[i].prefabLow;
			}
		}
		else
		{
			for (int i = 0; i < customPrefabs.Length; i++)
			{
				customPrefabsOptimized_[customPrefabs[i].type[0]] = customPrefabs[i].prefab;
			}
		}


		// Optimize collectables generating
		for (int i = 0; i < config.Length; i++)
		{
			// Groups indexes of config entries that share a difficulty, e.g. difficulties {2, 5,
			// 2} give 2 -> [0, 2] and 5 -> [1]. Once a difficulty is already keyed it is skipped,
			// so a second Initialize call keeps the lists built the first time.
			if (configDictionary_.ContainsKey(config[i].difficulty))
			{
				continue;
			}

			// Create same lines list
			List<int> lines = new List<int>();
			lines.Add(i);

			for (int j = i + 1; j < config.Length; j++)
			{
				if (config[j].difficulty == config[i].difficulty)
				{
					lines.Add(j);
				}
			}

			configDictionary_[config[i].difficulty] = lines;
		}
	}

	// Get standard terrain prefab.
	public GameObject GetStandardPrefab(int _lineNumber, int _positionInLine, GameTerrain.TerrainType _randomType = GameTerrain.TerrainType.FORWARD_LEFT)
	{
		// Index 0 is the straight tile, 1 the left turn and 2 the right turn; any other type uses
		// 0, so each prefab array needs at least three entries.
		int idPrefab = 0;

		switch (_randomType)
		{
		case GameTerrain.TerrainType.TURN_LEFT:
			idPrefab = 1;
			break;
		case GameTerrain.TerrainType.TURN_RIGHT:
			idPrefab = 2;
			break;
		}
		
		if (isPrefabLow_)
			return standardTerrainPrefabsLow[idPrefab];
		
		return standardTerrainPrefabs[idPrefab]; // Standard, straight architecture
	}

	// Take prefab custom terrain known as _letter.
	private GameObject GetCustomPrefab(int _lineNumber, int _positionInLine, char _letter)
	{
		GameObject go = null;
		
		if (customPrefabsOptimized_.TryGetValue(_letter, out go))
			return go;
		
		return GetStandardPrefab(_lineNumber, _positionInLine); // Custom slot is empty!
	}

	// Take custom terrain you can create in Unity.
	public GameObject GetPrefab(int _lineNumber, int _type, int _line, int _positionInLine, GameTerrain.TerrainType _randomType)
	{
		return GetStandardPrefab(_lineNumber, _positionInLine, _randomType);
	}

	// Take custom collectable terrain you can create in Unity.
	public GameObject GetCollectablePrefab(int _lineNumber, int _type, int _line, int _positionInLine)
	{
		if (_type < 0 || _type >= config.Length)
			return null;

		// Every collectable uses the '$' entry no matter which type is asked for; the type is only
		// range-checked.
		char ch = '$';

		GameObject go = null;
		
		if (collectablePrefabsOptimized_.TryGetValue(ch, out go))
			return go;
		
		return null;
	}

	// Random configuration type
	public int GetRandomType(int _currentTerrainNumber, bool _isCollectable)
	{
		// If config not exist
		if (config.Length == 0)
			return -1;
		
		// If difficulty config not exist
		if (difficultyConfig.Length == 0)
			return -1;
		
		int distanceIndex = -1;
		int distanceByDouble = 0;

		// Scans from the last entry back, so difficultyConfig should be sorted by distanceMax
		// ascending. Terrain numbers are two per metre, e.g. distanceMax 50 matches terrain 100
		// and beyond.
		for (int i = difficultyConfig.Length - 1; i >= 0; i--)
		{
			distanceByDouble = difficultyConfig[i].distanceMax * 2;

			if (_currentTerrainNumber >= distanceByDouble)
			{
				distanceIndex = i;
				break;
			}
		}

		// With no matching entry distanceIndex stays -1, so the first entry needs distanceMax 0 to
		// cover the start of the run.
		if (difficultyConfig[distanceIndex].difficulty.Length == 0)
			return -1;

		int rndType;

		if (_isCollectable)
		{
			// Without a negative value in the list, a random entry is chosen and a 0 means no
			// collectable.
			bool hasNegative = false;
			
			for (int i = 0; i < difficultyConfig[distanceIndex].difficulty.Length; i++)
			{
				if (difficultyConfig[distanceIndex].difficulty[i] < 0)
				{
					hasNegative = true;
					break;
				}
			}
			
			if (!hasNegative)
			{
				rndType = UnityEngine.Random.Range(0, difficultyConfig[distanceIndex].difficulty.Length);
				
				if (difficultyConfig[distanceIndex].difficulty[rndType] == 0)
					return -1;
				
				List<int> lines;
				
				if (configDictionary_.TryGetValue(difficultyConfig[distanceIndex].difficulty[rndType], out lines))
					return lines[UnityEngine.Random.Range(0, lines.Count)];
				
				return -1;
			}
			
			// Rerolls until a negative entry comes up; the check above guarantees one exists, so
			// the loop ends.
			while (true)
			{
				rndType = UnityEngine.Random.Range(0, difficultyConfig[distanceIndex].difficulty.Length);
				
				if (difficultyConfig[distanceIndex].difficulty[rndType] < 0)
				{
					List<int> lines;
					
					if (configDictionary_.TryGetValue(difficultyConfig[distanceIndex].difficulty[rndType], out lines))
						return lines[UnityEngine.Random.Range(0, lines.Count)];
					
					return -1;
				}
			}
		}
		else
		{
			// Rerolls until an entry of zero or more comes up; a list with only negative values
			// never leaves this loop.
			while (true)
			{
				rndType = UnityEngine.Random.Range(0, difficultyConfig[distanceIndex].difficulty.Length);

				if (difficultyConfig[distanceIndex].difficulty[rndType] >= 0)
				{
					List<int> lines;
					
					if (configDictionary_.TryGetValue(difficultyConfig[distanceIndex].difficulty[rndType], out lines))
						return lines[UnityEngine.Random.Range(0, lines.Count)];
					
					return -1;
				}
			}
		}
	}

	public TerrainZigConfig GetZigConfig(int _type)
	{
		// An out-of-range type falls back to a 5-step, one-wide layout.
		if (_type < 0 || _type >= config.Length)
			return new TerrainZigConfig() {
				length_ = 5,
				widthMin_ = 1,
				widthMax_ = 1,
				horizontalLengthMin_ = 1,
				horizontalLengthMax_ = 1,
				verticalLengthMin_ = 1,
				verticalLengthMax_ = 1
			};

		return config[_type].config_;
	}

	// Take next distance when we can generate new collectable.
	public int GetNextCollectableTerrainDistance(bool _start)
	{
		if (_start)
		{
			// The upper bound is raised by one because the int Random.Range excludes its maximum,
			// so both limits can be returned.
			return UnityEngine.Random.Range(collectableStartDistanceMin_, collectableStartDistanceMax_ + 1);
		}
		else
		{
			return UnityEngine.Random.Range(collectableDistanceMin_, collectableDistanceMax_ + 1);
		}
	}
}
