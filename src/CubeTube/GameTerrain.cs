/*
 * Builds a procedurally generated track of rings for a cube to travel along, and moves the cube
 * over it. CreateNextTerrain extends the track one ring at a time from the previous ring's end
 * pose. It follows sections (forward runs that may pitch down or up, and 90-degree turns) chosen
 * at random or read from GameTerrainConfig lines, and spawns pooled tiles and occasional
 * collectables. Live rings sit in a fixed circular array keyed by consecutive ids, and spent ring
 * objects are recycled through a stack. MoveForward projects the cube onto its ring, advances past
 * finished rings, triggers creating a new ring and deleting the oldest, then resolves contact.
 * Tiles wait in a second circular buffer that Update animates each unpaused frame and releases to
 * the pool once finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SolvaVo.Collections;

namespace CubeTube
{
	public class GameTerrain : MonoBehaviour
	{
		// parameters
		private const int EMPTY_PROBABILITY = 50;
		/// <summary>
		/// Number of rings RestartGame fills the track with; the ring array gets
		/// DELETE_TERRAIN_NUMBER extra slots on top of this.
		/// </summary>
		private const int MAX_TERRAIN_NUMER = 40;
		/// <summary>
		/// MoveForward recycles the oldest ring once the cube's ring id exceeds the oldest id by
		/// more than this. The matching spare array slots hold the extra ring that exists between
		/// creation and deletion.
		/// </summary>
		private const int DELETE_TERRAIN_NUMBER = 4;
		/// <summary>
		/// Capacity of the animating-tile circular queue; read and write positions wrap modulo this
		/// value.
		/// </summary>
		private const int animatingTerrainElementsCountMax_ = 1000;
		/// <summary>
		/// Only used to seed previousTerrainRadiusEnd_ in ResetTerrain.
		/// </summary>
		private const float TERRAIN_RADIUS = 5.0f;
		/// <summary>
		/// World length of one ring along the track, and world width of one tile across it. A ring
		/// spans width_ * TERRAIN_WIDTH sideways.
		/// </summary>
		public const float TERRAIN_WIDTH = 2.0f;
		public GameTerrainConfig gameTerrainConfig_;

		/// <summary>
		/// A new section's angle target gets a random magnitude in [tubeAngleMin_, tubeAngleMax_]
		/// and a random sign.
		/// </summary>
		public float tubeAngleMin_;
		public float tubeAngleMax_;
		/// <summary>
		/// Amount currentRandomAngle_ moves toward its target on each created ring that does not
		/// start a section.
		/// </summary>
		public float tubeAngleStep_;
		public int tubeAngleLength_;

		// Active game terrain prefab id
		public static int activeGameTerrainPrefabId_;

		// terrain stuff
		private int gameTerrainArrayStartPosition_;
		/// <summary>
		/// Id of the oldest live ring; DeleteTerrain increments it.
		/// </summary>
		private int startTerrainNumber_;
		/// <summary>
		/// Id the next created ring will receive; ids are consecutive, so live ids run from
		/// startTerrainNumber_ to endTerrainNumber_ - 1.
		/// </summary>
		private int endTerrainNumber_;
		/// <summary>
		/// Count of live rings. Together with gameTerrainArrayStartPosition_ it bounds the slots
		/// GetTerrainRingElement scans.
		/// </summary>
		private int activeTerrainNumber_;
		/// <summary>
		/// Moved to the end pose of each newly created ring.
		/// </summary>
		public Transform terrainBackground_;
		/// <summary>
		/// Ring objects emptied by DeleteTerrain, popped by CreateNextTerrain before a new one is
		/// allocated.
		/// </summary>
		private Stack<TerrainRingElement> deletedGameTerrain_ = new Stack<TerrainRingElement> ();
		/// <summary>
		/// Circular buffer of live rings in id order, oldest at gameTerrainArrayStartPosition_.
		/// </summary>
		private TerrainRingElement[] gameTerrain_ = new TerrainRingElement[MAX_TERRAIN_NUMER + DELETE_TERRAIN_NUMBER];
		[HideInInspector]
		public bool isStartTerrainRight_ = false;
		/// <summary>
		/// Circular queue of tiles still animating. Entries from animatingTerrainElementsStart_ for
		/// animatingTerrainElementsCount_ slots are live.
		/// </summary>
		private GameTerrainElement[] animatingTerrainElements_ = new GameTerrainElement[animatingTerrainElementsCountMax_];
		private int animatingTerrainElementsStart_;
		private int animatingTerrainElementsCount_;

		/// <summary>
		/// Ring whose tiles StartMenu switches to the menu animation. It also sets how far back
		/// startPosition_ places the first ring.
		/// </summary>
		public int TERRAIN_MENU_RING_NUMBER = 2;
		/// <summary>
		/// Length in rings of the first section after a reset.
		/// </summary>
		public int TERRAIN_MENU_START_NUMBER = 30;
		/// <summary>
		/// Tile width of the first section after a reset.
		/// </summary>
		public int TERRAIN_MENU_START_WIDTH  = 3;

		/// <summary>
		/// Forward types advance one ring straight ahead, with the DOWN and UP variants pitched
		/// along a parabola. Turn types rotate the track 90 degrees. The LEFT or RIGHT family of a
		/// forward section decides which way the following turn goes.
		/// </summary>
		public enum TerrainType
		{
			FORWARD_RIGHT,
			FORWARD_LEFT,
			FORWARD_RIGHT_DOWN,
			FORWARD_LEFT_DOWN,
			FORWARD_RIGHT_UP,
			FORWARD_LEFT_UP, 
			TURN_RIGHT, 
			TURN_LEFT
		}

		/// <summary>
		/// One ring of track: a start and end pose one TERRAIN_WIDTH apart, plus the tiles across
		/// its width and its collectables.
		/// </summary>
		public class TerrainRingElement
		{
			public int id_;
			public int prefabId_;
			public TerrainType type_;

			public Vector3 positionStart_;
			public Quaternion rotationStart_;
			public Vector3 positionEnd_;
			public Quaternion rotationEnd_;
			public int width_;
			/// <summary>
			/// Indexed by tile position across the ring, 0 to width_ - 1. DeleteTerrain clears it,
			/// so a recycled ring starts empty.
			/// </summary>
			public List<GameTerrainElement> gameTerrainElements_ = new List<GameTerrainElement> ();
			public List<GameCollectable> gameCollectables_ = new List<GameCollectable> ();
		}

		/// <summary>
		/// End pose of the newest ring, used as the next ring's start pose.
		/// </summary>
		public Vector3 previousTerrainPositionEnd_;
		public Quaternion previousTerrainRotationEnd_;
		public float previousTerrainRadiusEnd_;
		/// <summary>
		/// Width of the section before the current one. Turns use it to offset the corner, and the
		/// config path keeps it for forward sections.
		/// </summary>
		private int previousRandomWidth_;
		private int currentRandomWidth_;
		private TerrainType currentRandomType_;
		/// <summary>
		/// Rings still to create in the current section after the latest one. It goes below zero to
		/// trigger a section switch.
		/// </summary>
		private int currentRandomTypeRemaining_;
		private int currentRandomTypeLength_;
		/// <summary>
		/// Pose at the first ring of the current section. The DOWN and UP pitch is applied to this
		/// rotation, not accumulated ring by ring.
		/// </summary>
		private Vector3 currentRandomTypeStartPosition_;
		private float currentRandomAngle_;
		private float currentRandomAngleTarget_;
		private Quaternion currentRandomStartRotation_;

		/// <summary>
		/// Index of the zig config being followed. It is also stored as each ring's prefabId_.
		/// </summary>
		private int currentConfigType_;
		private int currentConfigLength_;
		/// <summary>
		/// Next element to read from the current zig config. A new config is drawn once this
		/// reaches currentConfigLength_.
		/// </summary>
		private int currentConfigLine_;
		/// <summary>
		/// Count of turns generated since reset, passed to GetRandomType when choosing the next
		/// config.
		/// </summary>
		private int currentTurns_;
		private int currentConfigStartPosition_;
		private GameTerrainConfig.TerrainZigConfig currentZigConfig_;

		private int previousCollectableTerrainNumber_;
		/// <summary>
		/// Ring id that schedules the next collectable. It is advanced from its own previous value,
		/// so a deferred spawn does not shift later ones.
		/// </summary>
		private int nextCollectableTerrainNumber_;
		private int collectablesSpawnedInCurrentTerrain_;

		[HideInInspector]
		public float startPosition_;

		/// <summary>
		/// Builds the menu track as soon as the component starts.
		/// </summary>
		void Start ()
		{
			StartMenu ();
		}

		/// <summary>
		/// Rebuilds the track, then puts tiles into the menu animation, starting with the menu ring
		/// and then covering every live ring. A missing menu ring returns early and leaves all
		/// tiles as created.
		/// </summary>
		public void StartMenu ()
		{
			RestartGame ();
			TerrainRingElement gameTerrain = GetTerrainRingElement(TERRAIN_MENU_RING_NUMBER);
			if (gameTerrain == null)
				return;

			for (int elementId = 0; elementId < gameTerrain.gameTerrainElements_.Count; elementId++) {
				if (gameTerrain.gameTerrainElements_ [elementId] == null)
					continue;
				gameTerrain.gameTerrainElements_[elementId].SetAnimationType (GameTerrainElement.ANIMATION_TYPE_MENU);
			}
			for (int terrainId = startTerrainNumber_; terrainId < endTerrainNumber_; terrainId ++) {
				gameTerrain = GetTerrainRingElement(terrainId);
				if (gameTerrain != null) {
					for (int elementId = 0; elementId < gameTerrain.gameTerrainElements_.Count; elementId++) {
						if (gameTerrain.gameTerrainElements_ [elementId] == null)
							continue;
						gameTerrain.gameTerrainElements_[elementId].SetAnimationType (GameTerrainElement.ANIMATION_TYPE_MENU);
					}
				}
			}
		}

		/// <summary>
		/// Switches every tile of every live ring to the game animation.
		/// </summary>
		public void StartGame ()
		{
			for (int terrainId = startTerrainNumber_; terrainId < endTerrainNumber_; terrainId ++) {
				TerrainRingElement gameTerrain = GetTerrainRingElement(terrainId);
				if (gameTerrain != null) {
					for (int elementId = 0; elementId < gameTerrain.gameTerrainElements_.Count; elementId++) {
						if (gameTerrain.gameTerrainElements_ [elementId] == null)
							continue;
						gameTerrain.gameTerrainElements_[elementId].SetAnimationType (GameTerrainElement.ANIMATION_TYPE_GAME);
					}
				}
			}
		}

		public void StartMenuStart ()
		{
			// Only rings with ids from the oldest up to 15 get the menu-start animation; later
			// rings keep theirs.
			for (int terrainId = startTerrainNumber_; terrainId < 16; terrainId ++) {
				TerrainRingElement gameTerrain = GetTerrainRingElement(terrainId);
				if (gameTerrain != null) {
					for (int elementId = 0; elementId < gameTerrain.gameTerrainElements_.Count; elementId++) {
						if (gameTerrain.gameTerrainElements_ [elementId] == null)
							continue;
						gameTerrain.gameTerrainElements_[elementId].SetAnimationType (GameTerrainElement.ANIMATION_TYPE_MENU_START);
					}
				}
			}
		}

		/// <summary>
		/// Order matters here. Deleting uses the old ids, each DeleteTerrain call removes the
		/// oldest ring and raises startTerrainNumber_ until none are left, and only then are the
		/// counters zeroed. The track is then refilled with -1 so no ring is deleted while it is
		/// built.
		/// </summary>
		public void RestartGame ()
		{
			while (activeTerrainNumber_ > 0) {
				DeleteTerrain (startTerrainNumber_, false);
			}
			RestartAnimatingTerrainElements ();
			ResetTerrain ();
			while (activeTerrainNumber_ < MAX_TERRAIN_NUMER) {
				CreateNextTerrain (-1);
			}
		}

		/// <summary>
		/// Tile animation stops while the game is paused.
		/// </summary>
		void Update ()
		{
			if (GameCube.IsGamePaused ())
				return;
			AnimateTerrainElements (MassUtils.GetFrameTime (Time.smoothDeltaTime));
		}

		/// <summary>
		/// Assumes _id is the oldest live ring, since the array start slot and startTerrainNumber_
		/// advance regardless. An id that is not live returns with nothing changed. With
		/// _deleteAnimated, tiles play a delete animation and are released by
		/// AnimateTerrainElements when it ends; otherwise they are released now.
		/// </summary>
		public void DeleteTerrain (int _id, bool _deleteAnimated)
		{
			TerrainRingElement gameTerrain = GetTerrainRingElement(_id);
			if (gameTerrain == null)
				return;
			for (int elementId = 0; elementId < gameTerrain.gameTerrainElements_.Count; elementId++) {
				if (gameTerrain.gameTerrainElements_ [elementId] != null) {
					if (_deleteAnimated) {
						gameTerrain.gameTerrainElements_ [elementId].SetAnimationType (GameTerrainElement.ANIMATION_TYPE_GAME_DELETE);
						AddAnimateTerrainElement (gameTerrain.gameTerrainElements_ [elementId]);
					} else {
						gameTerrain.gameTerrainElements_ [elementId].DeleteCollectable ();
						PoolManager.ReleaseObject (gameTerrain.gameTerrainElements_ [elementId].gameObject);
					}
				}
			}
			gameTerrain.gameTerrainElements_.Clear ();
			for (int collectableId = 0; collectableId < gameTerrain.gameCollectables_.Count; collectableId++) {
				if (gameTerrain.gameCollectables_ [collectableId] != null) {
					gameTerrain.gameCollectables_ [collectableId] = null;
				}
			}
			gameTerrain.gameCollectables_.Clear ();

			// Put this terrain in the delete stack
			deletedGameTerrain_.Push (gameTerrain);
			RemoveGameTerrainWithId (_id);
			startTerrainNumber_ ++;
			activeTerrainNumber_ --;
		}

		/// <summary>
		/// Writes into the slot just after the newest ring, so it must run before
		/// activeTerrainNumber_ is incremented. Example: start slot 3, 40 active, 44 slots gives
		/// slot 43; with 41 active the next one wraps to (3 + 41) % 44 = 0.
		/// </summary>
		private void AddGameTerrainWithId (int _id, int _prefabId, TerrainRingElement _gameTerrain)
		{
			_gameTerrain.id_ = _id;
			_gameTerrain.prefabId_ = _prefabId;
			int position = (gameTerrainArrayStartPosition_ + activeTerrainNumber_) % gameTerrain_.Length;
			gameTerrain_ [position] = _gameTerrain;
		}

		/// <summary>
		/// Clears the oldest slot only if its id matches, but always advances the start slot.
		/// </summary>
		private void RemoveGameTerrainWithId (int _id)
		{
			if (gameTerrain_ [gameTerrainArrayStartPosition_].id_ == _id) {
				gameTerrain_ [gameTerrainArrayStartPosition_] = null;
			}
			gameTerrainArrayStartPosition_ ++;
			gameTerrainArrayStartPosition_ %= gameTerrain_.Length;
		}

		/// <summary>
		/// Scans all slots, not just the live range, releasing every tile still referenced, then
		/// starts a fresh empty queue.
		/// </summary>
		private void RestartAnimatingTerrainElements ()
		{
			if (animatingTerrainElements_ != null) {
				for (int animationId = animatingTerrainElementsCountMax_ - 1; animationId >= 0; animationId--) {
					if (animatingTerrainElements_ [animationId] != null && animatingTerrainElements_ [animationId].gameObject != null) {
						animatingTerrainElements_ [animationId].DeleteCollectable ();
						PoolManager.ReleaseObject (animatingTerrainElements_ [animationId].gameObject);
					}
				}
			}
			animatingTerrainElements_ = new GameTerrainElement[animatingTerrainElementsCountMax_];
			animatingTerrainElementsStart_ = 0;
			animatingTerrainElementsCount_ = 0;
		}

		/// <summary>
		/// Tiles that are not updating are never queued. Others are appended at start + count,
		/// wrapping at the capacity.
		/// </summary>
		private void AddAnimateTerrainElement (GameTerrainElement _gameTerrainElement)
		{
			if (_gameTerrainElement.isUpdating_) {
				int position = (animatingTerrainElementsStart_ + animatingTerrainElementsCount_) % animatingTerrainElementsCountMax_;
				animatingTerrainElements_[position] = _gameTerrainElement;
				animatingTerrainElementsCount_ ++;
			}
		}

		/// <summary>
		/// Updates every queued tile newest to oldest, then pops finished tiles from the front
		/// only. A finished tile behind one still updating stays queued and keeps receiving
		/// UpdateNow until everything ahead of it finishes. Popped tiles flagged mustDelete_ go
		/// back to the pool.
		/// </summary>
		private void AnimateTerrainElements (float _time)
		{
			int position;
			for (int animationId = animatingTerrainElementsCount_ - 1; animationId >= 0; animationId--) {
				position = (animatingTerrainElementsStart_ + animationId) % animatingTerrainElementsCountMax_;
				animatingTerrainElements_ [position].UpdateNow (_time);
			}
			bool change_stack = true;
			while (change_stack) {
				change_stack = false;
				if (animatingTerrainElementsCount_ > 0 && animatingTerrainElements_ [animatingTerrainElementsStart_].isUpdating_ == false) {
					if (animatingTerrainElements_ [animatingTerrainElementsStart_].mustDelete_) {
						PoolManager.ReleaseObject (animatingTerrainElements_ [animatingTerrainElementsStart_].gameObject);
					}
					animatingTerrainElements_ [animatingTerrainElementsStart_] = null;
					animatingTerrainElementsStart_ ++;
					animatingTerrainElementsStart_ %= animatingTerrainElementsCountMax_;
					animatingTerrainElementsCount_--;
					change_stack = true;
				}
			}
		}

		/// <summary>
		/// Zeroes the ring counters and prepares the config, initialising optimisation first if no
		/// config is assigned. It sets the first collectable gap and a 50/50 left or right opening
		/// section of TERRAIN_MENU_START_NUMBER rings at TERRAIN_MENU_START_WIDTH tiles. It then
		/// draws the first zig config with zero turns and places the first ring's start pose.
		/// </summary>
		private void ResetTerrain ()
		{
			startTerrainNumber_ = 0;
			endTerrainNumber_ = 0;
			activeTerrainNumber_ = 0;
			if(gameTerrainConfig_ == null)
			{
				GameOptimization.Initialization();
			}
			gameTerrainConfig_.Initialize ();

			previousCollectableTerrainNumber_ = 0;
			// The first gap is requested with true; later gaps in CreateNextTerrain pass false.
			nextCollectableTerrainNumber_ = previousCollectableTerrainNumber_ + gameTerrainConfig_.GetNextCollectableTerrainDistance(true);
			collectablesSpawnedInCurrentTerrain_ = 0;
			currentRandomAngle_ = 0f; 
			currentRandomAngleTarget_ = 0f;
			if(UnityEngine.Random.Range(0, 1000) < 500)
			{
				currentRandomType_ = GameTerrain.TerrainType.FORWARD_LEFT;
				isStartTerrainRight_ = false;
			}else
			{
				currentRandomType_ = GameTerrain.TerrainType.FORWARD_RIGHT;
				isStartTerrainRight_ = true;
			}
			currentRandomTypeLength_ = TERRAIN_MENU_START_NUMBER;
			currentRandomTypeRemaining_ = currentRandomTypeLength_;
			previousRandomWidth_ = TERRAIN_MENU_START_WIDTH;
			currentRandomWidth_ = previousRandomWidth_;

			currentTurns_ = 0;
			currentConfigType_ = gameTerrainConfig_.GetRandomType (currentTurns_, false);
			MassUtils.Log ("currentConfigType_: " + currentConfigType_);
			currentZigConfig_ = gameTerrainConfig_.GetZigConfig (currentConfigType_);
			currentConfigLength_ = currentZigConfig_.GetLength ();
			currentConfigLine_ = 0;
			currentConfigStartPosition_ = 0;

			// BEGIN
			startPosition_ = TERRAIN_WIDTH * (TERRAIN_MENU_RING_NUMBER + 0.5f);
			// The track starts at the origin moved back along -z by startPosition_, facing +z.
			previousTerrainPositionEnd_ = Vector3.zero;
			previousTerrainPositionEnd_ .z -= startPosition_;
			currentRandomTypeStartPosition_ = previousTerrainPositionEnd_;
			previousTerrainRotationEnd_ = Quaternion.identity;
			currentRandomStartRotation_ = previousTerrainRotationEnd_;
			previousTerrainRadiusEnd_ = TERRAIN_RADIUS;
		}

		/// <summary>
		/// Positions a standalone tile object using identity rotations and -1 as the final
		/// argument, where track tiles pass 0. Objects without a GameTerrainElement are left
		/// untouched.
		/// </summary>
		public void SetTerrainPrefabPosition (GameObject _obj, int _number, Vector3 _positionStart, Vector3 _positionEnd, int _width)
		{
			GameTerrainElement gameTerrainElement = _obj.GetComponent <GameTerrainElement> ();
			if (gameTerrainElement != null) {
				gameTerrainElement.SetTerrainPosition (MenuFlow.Instance.GetCameraPosition(), _number, _width, _positionStart, _positionEnd,
				                                       Quaternion.identity, Quaternion.identity, Quaternion.identity, TERRAIN_WIDTH, Quaternion.identity, -1);
			}
		}

		/// <summary>
		/// Appends one ring with id endTerrainNumber_. It starts at the previous end pose, switches
		/// section when the current one is used up, works out the end pose from the section type,
		/// and spawns tiles and maybe a collectable. It then advances the counters. A non-negative
		/// _deleteTerrainNumber also deletes that ring, with animation, after the new ring is
		/// added.
		/// </summary>
		private void CreateNextTerrain (int _deleteTerrainNumber)
		{
			TerrainRingElement gameTerrain = null;
			// Create new terrain element
			if (deletedGameTerrain_.Count > 0) {
				gameTerrain = deletedGameTerrain_.Pop ();
			} else {
				gameTerrain = new TerrainRingElement ();
			}

			// Set Terrain track start transform
			gameTerrain.positionStart_ = gameTerrain.positionEnd_ = previousTerrainPositionEnd_;
			gameTerrain.rotationStart_ = gameTerrain.rotationEnd_ = previousTerrainRotationEnd_;

			// Handle current type and length
			currentRandomTypeRemaining_--;
			// Switch to a new type if the current length is finished
			if (currentRandomTypeRemaining_ < 0) {
				// Random.Range(0, 2) yields 0 or 1, so the sign factor is -1 or +1.
				currentRandomAngle_ = 0f;
				currentRandomAngleTarget_ = ((2 * UnityEngine.Random.Range(0, 2)) - 1f) * UnityEngine.Random.Range (tubeAngleMin_, tubeAngleMax_);
				// Saves the outgoing width before either branch changes it, for use in the turn
				// corner offset.
				previousRandomWidth_ = currentRandomWidth_;
				if (currentZigConfig_.IsRandom()) {
					// Handle random generation
					if (currentRandomType_ == TerrainType.FORWARD_LEFT
					    || currentRandomType_ == TerrainType.FORWARD_LEFT_DOWN
					    || currentRandomType_ == TerrainType.FORWARD_LEFT_UP) { 
						// Switch from left to turn left
						currentConfigLine_ ++;
						currentTurns_ ++;
						// A turn lasts as many rings as the track it leaves was wide. Its new
						// width is drawn inclusively from widthMin_ to widthMax_, hence the + 1
						// for the exclusive integer Range.
						currentRandomTypeLength_ = currentRandomWidth_;
						currentRandomWidth_ = UnityEngine.Random.Range (currentZigConfig_.widthMin_, currentZigConfig_.widthMax_ + 1);
						currentRandomType_ = TerrainType.TURN_LEFT;
						
						// Move position to next terrain
						Vector3 verticalVector = previousTerrainRotationEnd_ * Vector3.forward;
						verticalVector.y = 0f;
						verticalVector = verticalVector.normalized;
						Vector3 horizontalVector = previousTerrainRotationEnd_ * Vector3.right;
						// Shifts the corner forward by half the new width and sideways by half the
						// old width. Example: old width 3, new width 4, TERRAIN_WIDTH 2, heading
						// +z gives 4 units forward and 3 units to the right before turning.
						gameTerrain.positionStart_ += verticalVector * ((currentRandomWidth_ * TERRAIN_WIDTH) * 0.5f) + horizontalVector * ((previousRandomWidth_ * TERRAIN_WIDTH) * 0.5f);
						gameTerrain.positionEnd_ = gameTerrain.positionStart_;
						// Rotate terrain
						Quaternion rotation = Quaternion.Euler (0f, -90f, 0f);
						gameTerrain.rotationStart_ = rotation * gameTerrain.rotationStart_;
						gameTerrain.rotationEnd_ = gameTerrain.rotationStart_;
					} else if (currentRandomType_ == TerrainType.FORWARD_RIGHT
					           || currentRandomType_ == TerrainType.FORWARD_RIGHT_DOWN
					           || currentRandomType_ == TerrainType.FORWARD_RIGHT_UP){ 
						// Switch from right to turn right
						currentConfigLine_ ++;
						currentTurns_ ++;
						currentRandomTypeLength_ = currentRandomWidth_;
						currentRandomWidth_ = UnityEngine.Random.Range (currentZigConfig_.widthMin_, currentZigConfig_.widthMax_ + 1);
						currentRandomType_ = TerrainType.TURN_RIGHT;
						
						// Move position to next terrain
						Vector3 verticalVector = previousTerrainRotationEnd_ * Vector3.forward;
						verticalVector.y = 0f;
						verticalVector = verticalVector.normalized;
						Vector3 horizontalVector = previousTerrainRotationEnd_ * Vector3.right;
						// Mirror of the left turn: the sideways shift is negated and the yaw is
						// +90 degrees.
						gameTerrain.positionStart_ += verticalVector * ((currentRandomWidth_ * TERRAIN_WIDTH) * 0.5f) + horizontalVector * (-(previousRandomWidth_ * TERRAIN_WIDTH) * 0.5f);
						gameTerrain.positionEnd_ = gameTerrain.positionStart_;
						// Rotate terrain
						Quaternion rotation = Quaternion.Euler (0f, 90f, 0f);
						gameTerrain.rotationStart_ = rotation * gameTerrain.rotationStart_;
						gameTerrain.rotationEnd_ = gameTerrain.rotationStart_;
					}else
					{ 
						// Switch from turn to forward
						currentConfigLine_ ++;
						// Choose length
						Vector3 verticalVector = previousTerrainRotationEnd_ * Vector3.forward;
						// Sections heading mostly along x take their length from the horizontal
						// range, others from the vertical range, each inclusive.
						if(Mathf.Abs(verticalVector.x) > Mathf.Abs(verticalVector.z))
						{
							currentRandomTypeLength_ = UnityEngine.Random.Range (currentZigConfig_.horizontalLengthMin_, currentZigConfig_.horizontalLengthMax_ + 1);
						}else
						{
							currentRandomTypeLength_ = UnityEngine.Random.Range (currentZigConfig_.verticalLengthMin_, currentZigConfig_.verticalLengthMax_ + 1);
						}

						// Choose family
						if (UnityEngine.Random.Range(0, 1000) < 500) {
							currentRandomType_ = TerrainType.FORWARD_LEFT_DOWN;
						} else {
							currentRandomType_ = TerrainType.FORWARD_RIGHT_DOWN;
						}

						// Reset width
						currentRandomWidth_ = previousRandomWidth_;
					}
				}else
				{
					// Handle data
					GameTerrainConfig.TerrainZigConfigElement currentElement = currentZigConfig_.GetElement(currentConfigLine_);
					TerrainType newType = currentElement.type_;
					switch(currentRandomType_)
					{
					case TerrainType.FORWARD_LEFT:
					case TerrainType.FORWARD_LEFT_DOWN:
					case TerrainType.FORWARD_LEFT_UP:
						if (newType == TerrainType.TURN_RIGHT)
						{
							newType = TerrainType.TURN_LEFT;
						}
						break;
					case TerrainType.FORWARD_RIGHT:
					case TerrainType.FORWARD_RIGHT_DOWN:
					case TerrainType.FORWARD_RIGHT_UP:
						if (newType == TerrainType.TURN_LEFT)
						{
							newType = TerrainType.TURN_RIGHT;
						}
						break;
					case TerrainType.TURN_LEFT:
						break;
					case TerrainType.TURN_RIGHT:
						break;
					}

					currentRandomType_ = newType;
					switch(currentRandomType_)
					{
					case TerrainType.FORWARD_LEFT:
					case TerrainType.FORWARD_LEFT_DOWN:
					case TerrainType.FORWARD_LEFT_UP:
						currentRandomTypeLength_ = currentElement.length_;
						currentRandomWidth_ = previousRandomWidth_;
						break;
					case TerrainType.FORWARD_RIGHT:
					case TerrainType.FORWARD_RIGHT_DOWN:
					case TerrainType.FORWARD_RIGHT_UP:
						currentRandomTypeLength_ = currentElement.length_;
						currentRandomWidth_ = previousRandomWidth_;
						break;
					case TerrainType.TURN_LEFT:
						currentTurns_ ++;
						currentRandomTypeLength_ = currentRandomWidth_;
						// For config turns the element's length_ becomes the new track width,
						// while the turn itself lasts the old width in rings.
						currentRandomWidth_ = currentElement.length_;
						
						// Move position to next terrain
						Vector3 verticalVectorTL = previousTerrainRotationEnd_ * Vector3.forward;
						verticalVectorTL.y = 0f;
						verticalVectorTL = verticalVectorTL.normalized;
						Vector3 horizontalVectorTL = previousTerrainRotationEnd_ * Vector3.right;
						gameTerrain.positionStart_ += verticalVectorTL * ((currentRandomWidth_ * TERRAIN_WIDTH) * 0.5f) + horizontalVectorTL * ((previousRandomWidth_ * TERRAIN_WIDTH) * 0.5f);
						gameTerrain.positionEnd_ = gameTerrain.positionStart_;
						// Rotate terrain
						Quaternion rotationTL = Quaternion.Euler (0f, -90f, 0f);
						gameTerrain.rotationStart_ = rotationTL * gameTerrain.rotationStart_;
						gameTerrain.rotationEnd_ = gameTerrain.rotationStart_;
						break;
					case TerrainType.TURN_RIGHT:
						currentTurns_ ++;
						currentRandomTypeLength_ = currentRandomWidth_;
						currentRandomWidth_ = currentElement.length_;
						
						// Move position to next terrain
						Vector3 verticalVectorTR = previousTerrainRotationEnd_ * Vector3.forward;
						verticalVectorTR.y = 0f;
						verticalVectorTR = verticalVectorTR.normalized;
						Vector3 horizontalVectorTR = previousTerrainRotationEnd_ * Vector3.right;
						gameTerrain.positionStart_ += verticalVectorTR * ((currentRandomWidth_ * TERRAIN_WIDTH) * 0.5f) + horizontalVectorTR * (-(previousRandomWidth_ * TERRAIN_WIDTH) * 0.5f);
						gameTerrain.positionEnd_ = gameTerrain.positionStart_;
						// Rotate terrain
						Quaternion rotationTR = Quaternion.Euler (0f, 90f, 0f);
						gameTerrain.rotationStart_ = rotationTR * gameTerrain.rotationStart_;
						gameTerrain.rotationEnd_ = gameTerrain.rotationStart_;
						break;
					}
					// Each section switch consumes one config line.
					currentConfigLine_ ++;
				}
				// Set start data
				currentRandomTypeRemaining_ = currentRandomTypeLength_ - 1;
				currentRandomTypeStartPosition_ = gameTerrain.positionStart_;
				currentRandomStartRotation_ = gameTerrain.rotationStart_;
			} else if (currentRandomAngle_ < currentRandomAngleTarget_) {
				currentRandomAngle_ += tubeAngleStep_;
				if(currentRandomAngle_ > currentRandomAngleTarget_)
				{
					currentRandomAngle_ = currentRandomAngleTarget_;
				}
			} else if (currentRandomAngle_ > currentRandomAngleTarget_) {
				currentRandomAngle_ -= tubeAngleStep_;
				if(currentRandomAngle_ < currentRandomAngleTarget_)
				{
					currentRandomAngle_ = currentRandomAngleTarget_;
				}
			}

			// Once the config's lines are used up, a new config is drawn based on the turns so
			// far.
			if (currentConfigLine_ >= currentConfigLength_) {
				currentConfigType_ = gameTerrainConfig_.GetRandomType (currentTurns_, false);
				MassUtils.Log ("currentConfigType_: " + currentConfigType_);
				currentZigConfig_ = gameTerrainConfig_.GetZigConfig (currentConfigType_);
				currentConfigLength_ = currentZigConfig_.GetLength ();
				currentConfigLine_ = 0;
				currentConfigStartPosition_ = 0;
			}
			bool spawnCollectable = false;
			// Spawns once this ring's id has passed the scheduled number. If the ring is not
			// valid, the spawn is deferred to a later ring.
			if (nextCollectableTerrainNumber_ < endTerrainNumber_ ) {
				bool spawnValid = true;
				switch(currentRandomType_)
				{
				case TerrainType.FORWARD_LEFT:
				case TerrainType.FORWARD_LEFT_DOWN:
				case TerrainType.FORWARD_LEFT_UP:
					break;
				case TerrainType.FORWARD_RIGHT:
				case TerrainType.FORWARD_RIGHT_DOWN:
				case TerrainType.FORWARD_RIGHT_UP:
					break;
				case TerrainType.TURN_LEFT:
				case TerrainType.TURN_RIGHT:
					// On turns, collectables only appear in the later half. Length 4 gives a limit
					// of (4 - 1) / 2 = 1, so only the rings with remaining 1 and 0 qualify.
					if(currentRandomTypeRemaining_ > ((currentRandomTypeLength_ - 1) / 2))
					{
						spawnValid = false;
					}
					break;
				}

				if (spawnValid) {
					collectablesSpawnedInCurrentTerrain_ = 0;
					previousCollectableTerrainNumber_ = nextCollectableTerrainNumber_;
					nextCollectableTerrainNumber_ += gameTerrainConfig_.GetNextCollectableTerrainDistance (false);
					spawnCollectable = true;
				}
			}
		
			// modifier1 always stays identity; modifier2 carries the pitch of DOWN and UP rings
			// and is passed on to the tiles.
			Quaternion modifier1 = Quaternion.identity, modifier2 = Quaternion.identity;
			switch (currentRandomType_) {
			case TerrainType.FORWARD_RIGHT_DOWN:
			case TerrainType.FORWARD_LEFT_DOWN:
				float length1 = currentRandomTypeLength_ * 3f;
				// t is the fraction through the section at this ring's centre, and the angle is 12
				// * length * t * (1 - t), zero at both ends. Example: length 10 with remaining 4
				// gives t = 0.55 and about 29.7 degrees.
				float current1 = 1f - ((currentRandomTypeRemaining_ + 0.5f) / currentRandomTypeLength_);
				float rotationVal1 = -4 * current1 * (current1 - 1) * length1;
				Vector3 forwardCurrentStart1 = currentRandomStartRotation_ * Vector3.forward;
				// Picks the world axis and sign from the quadrant of the section's starting
				// heading (+z, -z, -x, else +x), so the same angle bends the track the same way
				// for every heading.
				if (forwardCurrentStart1.z > forwardCurrentStart1.x && forwardCurrentStart1.z > -forwardCurrentStart1.x) {
					modifier2 = Quaternion.Euler (rotationVal1, 0, 0);
				} else if (forwardCurrentStart1.z < forwardCurrentStart1.x && forwardCurrentStart1.z < -forwardCurrentStart1.x) {
					modifier2 = Quaternion.Euler (-rotationVal1, 0, 0);
				} else if (forwardCurrentStart1.z > forwardCurrentStart1.x && forwardCurrentStart1.z < -forwardCurrentStart1.x) {
					modifier2 = Quaternion.Euler (0, 0, rotationVal1);
				} else {
					modifier2 = Quaternion.Euler (0, 0, -rotationVal1);
				}
				gameTerrain.rotationEnd_ = modifier2 * currentRandomStartRotation_;
				Vector3 forward1 = gameTerrain.rotationEnd_ * Vector3.forward * TERRAIN_WIDTH;
				gameTerrain.positionEnd_ += forward1;
				break;
			case TerrainType.FORWARD_RIGHT_UP:
			case TerrainType.FORWARD_LEFT_UP:
				float length2 = currentRandomTypeLength_ * 3f;
				float current2 = 1f - ((currentRandomTypeRemaining_ + 0.5f) / currentRandomTypeLength_);
				// Same profile as DOWN, with the sign flipped.
				float rotationVal2 = 4 * current2 * (current2 - 1) * length2;
				Vector3 forwardCurrentStart2 = currentRandomStartRotation_ * Vector3.forward;
				if (forwardCurrentStart2.z > forwardCurrentStart2.x && forwardCurrentStart2.z > -forwardCurrentStart2.x) {
					modifier2 = Quaternion.Euler (rotationVal2, 0, 0);
				} else if (forwardCurrentStart2.z < forwardCurrentStart2.x && forwardCurrentStart2.z < -forwardCurrentStart2.x) {
					modifier2 = Quaternion.Euler (-rotationVal2, 0, 0);
				} else if (forwardCurrentStart2.z > forwardCurrentStart2.x && forwardCurrentStart2.z < -forwardCurrentStart2.x) {
					modifier2 = Quaternion.Euler (0, 0, rotationVal2);
				} else {
					modifier2 = Quaternion.Euler (0, 0, -rotationVal2);
				}
				gameTerrain.rotationEnd_ = modifier2 * currentRandomStartRotation_;
				Vector3 forward2 = gameTerrain.rotationEnd_ * Vector3.forward * TERRAIN_WIDTH;
				gameTerrain.positionEnd_ += forward2;
				break;
			default:
				// Flatten pitch and move one terrain forward
				Vector3 flatAngles = gameTerrain.rotationEnd_.eulerAngles;
				flatAngles.x = 0f;
				gameTerrain.rotationEnd_.eulerAngles = flatAngles;
				Vector3 forwardFlat = gameTerrain.rotationEnd_ * Vector3.forward;
				Vector3 forwardStep = forwardFlat * TERRAIN_WIDTH;
				gameTerrain.positionEnd_ += forwardStep;
				break;
			}
			// Handle data
			gameTerrain.width_ = currentRandomWidth_;
			gameTerrain.type_ = currentRandomType_;
			GameObject obj = null;
			GameTerrainElement gameTerrainElement = null;
			GameCollectable gameCollectable = null;
			GameObject objPrefabCollectable = null;
			int collectablesSpawned = 0;
			GameObject prefab = null;
			TerrainRingElement deleteGameTerrain = null;
			if (_deleteTerrainNumber >= 0) {
				deleteGameTerrain = GetTerrainRingElement (_deleteTerrainNumber);
			}
			Vector3 cameraPosition = MenuFlow.Instance.GetCameraPosition ();
			int inWidth = gameTerrain.width_;
			// Index of the single tile that gets the collectable, if one spawns on this ring.
			int randomCollectableNumber = UnityEngine.Random.Range(0, inWidth);
			for (int widthNumber = 0; widthNumber < inWidth; widthNumber++) {
				// The prefab depends on the ring id, config, config line, tile index and section
				// type.
				prefab = gameTerrainConfig_.GetPrefab (endTerrainNumber_, currentConfigType_, currentConfigLine_, widthNumber, currentRandomType_);
				gameTerrainElement = prefab.GetComponent<GameTerrainElement> ();
				obj = null;
				if (obj == null) {
					obj = PoolManager.SpawnObject (prefab);
					gameTerrainElement = obj.GetComponent <GameTerrainElement> ();
					obj.transform.SetParent (transform);
				}
				// Grows the recycled list only as far as needed, then overwrites the slot for this
				// tile index.
				if (gameTerrain.gameTerrainElements_.Count <= widthNumber) {
					gameTerrain.gameTerrainElements_.Add (gameTerrainElement);
				}
				gameTerrain.gameTerrainElements_ [widthNumber] = gameTerrainElement;
				gameTerrainElement.SetTerrainPosition (cameraPosition, widthNumber, inWidth, gameTerrain.positionStart_, gameTerrain.positionEnd_,
				                                       gameTerrain.rotationStart_, gameTerrain.rotationEnd_, modifier1, TERRAIN_WIDTH, modifier2, 0);
				// Every new tile joins the animation queue if it reports it is updating.
				AddAnimateTerrainElement (gameTerrainElement);
				if (spawnCollectable && (widthNumber == randomCollectableNumber)) {
					objPrefabCollectable = gameTerrainConfig_.GetCollectablePrefab (endTerrainNumber_, currentConfigType_, currentConfigLine_, widthNumber);
					if (objPrefabCollectable != null) {
						// Choose if collectable must be spawned
						bool spawnValid = true;
						if (spawnValid) {
							collectablesSpawnedInCurrentTerrain_ ++;
							collectablesSpawned ++;
							obj = PoolManager.SpawnObject (objPrefabCollectable);
							gameCollectable = obj.GetComponent <GameCollectable> ();
							obj.transform.SetParent (transform);
							// The collectable sits at the ring's midpoint with the halfway
							// rotation, and is tied to the tile it was spawned on.
							Vector3 collectablePosition = (gameTerrain.positionStart_ + gameTerrain.positionEnd_) * 0.5f;
							Quaternion collectableRotation = Quaternion.Slerp (gameTerrain.rotationStart_, gameTerrain.rotationEnd_, 0.5f);
							gameCollectable.SetCollectablePosition (gameTerrainElement, widthNumber, inWidth, TERRAIN_WIDTH, collectablePosition, collectableRotation);
							gameTerrain.gameCollectables_.Add (gameCollectable);
						}
					}
				}
			}
			// Stores the config type as the ring's prefab id. This runs before the counters
			// advance, so the slot lands after the newest ring.
			AddGameTerrainWithId (endTerrainNumber_, currentConfigType_, gameTerrain);
		
			previousTerrainPositionEnd_ = gameTerrain.positionEnd_;
			previousTerrainRotationEnd_ = gameTerrain.rotationEnd_;

			endTerrainNumber_++;
			activeTerrainNumber_++;

			terrainBackground_.position = previousTerrainPositionEnd_;
			terrainBackground_.rotation = previousTerrainRotationEnd_;

			// Deleting after creating keeps the count at MAX_TERRAIN_NUMER, with 41 rings live
			// only briefly.
			if (_deleteTerrainNumber >= 0) {
				DeleteTerrain (_deleteTerrainNumber, true);
			}
		}

		/// <summary>
		/// Falls back to FORWARD_LEFT when the id is not live.
		/// </summary>
		public TerrainType GetCurrentTerrainRingType (int _ringPosition)
		{
			TerrainRingElement gameTerrain = GetTerrainRingElement(_ringPosition);
			if (gameTerrain == null) {
				return TerrainType.FORWARD_LEFT;
			}
			return gameTerrain.type_;
		}

		/// <summary>
		/// Linear scan of the live slots from oldest to newest, matching on id_. It returns null
		/// for ids already deleted or not yet created.
		/// </summary>
		public TerrainRingElement GetTerrainRingElement (int _id) 
		{
			TerrainRingElement gameTerrain = null;
			int position = 0;
			int length = gameTerrain_.Length;
			for (int gameTerrainId = 0; gameTerrainId < activeTerrainNumber_; gameTerrainId++)
			{
				position = (gameTerrainArrayStartPosition_ + gameTerrainId) % length;
				gameTerrain = gameTerrain_ [position];
				if (gameTerrain.id_ == _id)
					return gameTerrain;
			}
			return null;
		}

		/// <summary>
		/// Treats x as an angle in degrees about the forward axis, y as a distance from that axis
		/// and z as depth. Example: x 0, y 5, z 3 gives position (0, 5, 3) and identity rotation.
		/// </summary>
		public void SetPositionInRing (Vector3 _positionInRing, out Vector3 _outPosition, out Quaternion _outQuaternion)
		{
			Vector3 start = Vector3.zero;
			start.z = _positionInRing.z;
			
			Quaternion rotation = Quaternion.identity;
			
			Quaternion rotationZ = Quaternion.AngleAxis(_positionInRing.x, rotation * Vector3.forward);
			rotation = rotationZ * rotation;
			
			_outPosition = start + rotation * (_positionInRing.y* Vector3.up);
			_outQuaternion = rotation;
		}

		/// <summary>
		/// Solves position - start = alpha * (end - start) + beta * right in the XZ plane by
		/// Cramer's rule, ignoring height. Alpha is 0 at the ring start and 1 at its end, and beta
		/// is the sideways offset along the unit right vector. Example: start (0,0,0), end (0,0,2),
		/// identity rotation and point (0.5,0,1.5) give alpha 0.75 and beta 0.5.
		/// </summary>
		private Vector3 GetPositionInRing (TerrainRingElement _gameTerrain, Vector3 _position)
		{
			Vector3 positionInRing = Vector3.zero;
			
			Vector3 ring_start_end = _gameTerrain.positionEnd_ - _gameTerrain.positionStart_;
			Vector3 ring_vector_right = _gameTerrain.rotationEnd_ * Vector3.right;
			Vector3 position_start = _position - _gameTerrain.positionStart_;
			
			float alpha;
			float beta;
			
			float ring_start_end_X = ring_start_end.x;
			float ring_start_end_Z = ring_start_end.z;
			float ring_vector_right_X= ring_vector_right.x;
			float ring_vector_right_Z = ring_vector_right.z;
			float position_start_X = position_start.x;
			float position_start_Z = position_start.z;
			
			float denominator = (ring_start_end_X * ring_vector_right_Z - ring_vector_right_X * ring_start_end_Z);
			float numeratorAlpha = (position_start_X * ring_vector_right_Z - ring_vector_right_X * position_start_Z);
			float numeratorBeta = (ring_start_end_X * position_start_Z - position_start_X * ring_start_end_Z);
			
			alpha = numeratorAlpha / denominator;
			beta = numeratorBeta / denominator;
			
			positionInRing.x = alpha;
			positionInRing.y = beta;
			return positionInRing;
		}
		
		/// <summary>
		/// Does nothing unless the cube is alive or in menu start. It advances the cube's terrain
		/// position along its move direction and applies vertical speed. It then walks the ring id
		/// forward while the projected alpha lies outside 0 to 1, extending the track as it goes,
		/// before setting rotation, resolving collisions and placing the transform.
		/// </summary>
		public void MoveForward (GameCube _gameCube, float _moveForward, float _time)
		{
			if (!_gameCube.IsAlive () && !_gameCube.IsMenuStart ())
				return;
			
			float size = _gameCube.radius_;
			
			// Get RingFront
			TerrainRingElement gameTerrain = GetTerrainRingElement (_gameCube.ringPosition_);
			if (gameTerrain == null) {
				return;
			}
			// Move position on Terrain
			_gameCube.terrainPosition_ += _gameCube.currentMoveDirection_ * (_moveForward * _time);

			// Generate Terrain Effect
			_gameCube.terrainPosition_ += Vector3.up * (_gameCube.speedDown_ * _time);
			_gameCube.distance_ += _moveForward * _time;

			// Get Position on RingFront
			Vector3 position = GetPositionInRing (gameTerrain, _gameCube.terrainPosition_);

			// Move RingFront
			int i = 0;
			while (position.x > 1f || position.x < 0f) {
				// The ring id only ever increases here, whether alpha fell below 0 or above 1.
				_gameCube.ringPosition_ ++;
				// Example: with the oldest ring at 0, reaching ring 5 creates a new ring and
				// deletes ring 0 with animation.
				if(_gameCube.ringPosition_ > startTerrainNumber_ + DELETE_TERRAIN_NUMBER)
				{
					CreateNextTerrain(startTerrainNumber_);
				}
				
				gameTerrain = GetTerrainRingElement (_gameCube.ringPosition_);
				// A ring not yet created ends the move before the cube's transform is updated.
				if (gameTerrain == null) {
					return;
				}
				
				position = GetPositionInRing (gameTerrain, _gameCube.terrainPosition_);
				// Stops advancing once the cube is off the side. Example: width 3 and
				// TERRAIN_WIDTH 2 give a half-width of 3, so a radius of 0.5 stops at |beta| >=
				// 2.5.
				if(position.y >= gameTerrain.width_ * TERRAIN_WIDTH * 0.5f - size || position.y <= -(gameTerrain.width_ * TERRAIN_WIDTH * 0.5f - size))
					break;
				i++;
				// Caps the walk at 101 ring advances per call.
				if(i > 100)
				{
					break;
				}
			}
			// Quaternion.Slerp clamps t, so an alpha left outside 0 to 1 by a break gives the
			// start or end rotation.
			_gameCube.terrainRotation_ = Quaternion.Slerp (gameTerrain.rotationStart_, gameTerrain.rotationEnd_, position.x);
			if (_gameCube.IsAlive () || _gameCube.IsMenuStart ()) {
				activeGameTerrainPrefabId_ = gameTerrain.prefabId_;
				CollideGameCubeWithTerrain (_gameCube, size);
				CollideGameCubeWithCollectables (_gameCube);
			}
			// Set Cube Position
			_gameCube.transform.position = _gameCube.terrainPosition_;
		}

		private GameTerrainElement GetTerrainElementCollision (GameCube _gameCube)
		{
			return null;
		}

		/// <summary>
		/// Checks collectables on the cube's ring and the next one, so items near the boundary
		/// still register. If the cube's own ring is missing, neither is checked.
		/// </summary>
		public void CollideGameCubeWithCollectables (GameCube _gameCube)
		{
			TerrainRingElement gameTerrain = GetTerrainRingElement (_gameCube.ringPosition_);
			if (gameTerrain == null) {
				return;
			}
			for(int gameCollectableId = 0; gameCollectableId < gameTerrain.gameCollectables_.Count; gameCollectableId ++)
			{
				if(gameTerrain.gameCollectables_[gameCollectableId] != null)
				{
					if(gameTerrain.gameCollectables_[gameCollectableId].CheckCollision(_gameCube))
					{
						_gameCube.CollideWithCollectable (gameTerrain.gameCollectables_[gameCollectableId]);
					}
				}
			}

			gameTerrain = GetTerrainRingElement (_gameCube.ringPosition_ + 1);
			if (gameTerrain == null) {
				return;
			}
			for(int gameCollectableId = 0; gameCollectableId < gameTerrain.gameCollectables_.Count; gameCollectableId ++)
			{
				if(gameTerrain.gameCollectables_[gameCollectableId] != null)
				{
					if(gameTerrain.gameCollectables_[gameCollectableId].CheckCollision(_gameCube))
					{
						_gameCube.CollideWithCollectable (gameTerrain.gameCollectables_[gameCollectableId]);
					}
				}
			}
		}

		/// <summary>
		/// The surface height is interpolated linearly between the ring's start and end heights by
		/// alpha. Example: start y 0, end y -1 and alpha 0.25 give -0.25. Within the full
		/// half-width, a cube whose bottom is below the surface is snapped on top with its vertical
		/// speed zeroed. A centre more than _radius below the surface starts a fall.
		/// </summary>
		public void CollideGameCubeWithTerrain (GameCube _gameCube, float _radius)
		{
			TerrainRingElement gameTerrain = GetTerrainRingElement (_gameCube.ringPosition_);
			if (gameTerrain == null) {
				return;
			}
			
			float itsLowerCorner = 0f;
			float sizey = gameTerrain.width_ * TERRAIN_WIDTH * 0.5f;
			Vector3 position = GetPositionInRing (gameTerrain, _gameCube.terrainPosition_);
			
			float y = gameTerrain.positionStart_.y + position.x * (gameTerrain.positionEnd_.y - gameTerrain.positionStart_.y);
			_gameCube.collidingWithTerrain_ = false;
			if (position.y <= sizey + itsLowerCorner && position.y >= -(sizey + itsLowerCorner)
				&& _gameCube.terrainPosition_.y - _gameCube.radius_ < y) {
				_gameCube.terrainPosition_.y = y + _gameCube.radius_;
				_gameCube.speedDown_ = 0f;
				_gameCube.collidingWithTerrain_ = true;
			}
			
			if (_gameCube.terrainPosition_.y < y - _radius) {
				// Start Falling
				_gameCube.StartFalling ();
			}
		}
		
		public void SetCamera (GameCamera _gameCamera, GameCube _gameCube, float _distance, float _time)
		{
		}
	}
}
