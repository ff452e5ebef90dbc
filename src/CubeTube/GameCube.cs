/*
 * Runs the player cube as a state machine: MENU, MENU_START, ALIVE, FALLING, DEAD and
 * DEATH_ANIMATION. Update calls run once a frame, and each state pushes the cube along the track
 * by calling gameTerrain_.MoveForward with its own speed. A touch from the smart controller sets
 * startMoving_, and moveTapToTurn reads and clears it on the next ALIVE frame; on a matching
 * terrain ring it yaws the move direction by 90 degrees, and runMoveRotation blends into that over
 * moveDirectionTimeMax_. A static pause flag stops run, the trail update and the collect updates.
 * Other components subscribe through Add/Remove listener pairs, and RestartGame resets position,
 * terrain, turn state and animator crossfade times before a run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace CubeTube
{
    public class GameCube : MonoBehaviour
    {
        /// <summary>
        /// Added to speedDown_ each ALIVE and FALLING frame, scaled by frame time; at 1/60 s a
        /// frame, speedDown_ drops by 5 per frame.
        /// </summary>
        public const float GRAVITY_ACCELERATION = -300.0f;
        private const int CAMERA_MOVE_FORWARD = 10;
        /// <summary>
        /// Together with the next two constants, this makes a screenshot window: a capture is taken
        /// once each time distance_ modulo 500 enters the range 200 to 250.
        /// </summary>
        private const float screenshotDistanceMin_ = 200.0f;
        private const float screenshotDistanceMax_ = 250.0f;
        private const float screenshotDistanceMod_ = 500.0f;
        /// <summary>
        /// Speed passed to MoveForward in ALIVE and FALLING, and the end value of the MENU_START
        /// ramp.
        /// </summary>
        public const float FORWARD_SPEED = 25.0f;

        /// <summary>
        /// runMove and runRotation switch on this type, so a value without a case in them would
        /// leave the cube without turn or rotation logic.
        /// </summary>
        public enum GameType
        {
            TYPE_TAP_TO_TURN = 0
        }

        /// <summary>
        /// State of the game cube.
        /// </summary>
        private enum State
        {
            /// <summary>
            /// ALIVE has the value zero, so state_ reads ALIVE on a new component until StartState
            /// is first called.
            /// </summary>
            ALIVE,
            FALLING,
            DEAD,
            DEATH_ANIMATION,
            MENU,
            MENU_START
        }

        /// <summary>
        /// Chooses which movement and rotation branch runMove and runRotation take.
        /// </summary>
        public GameType gameType_ = GameType.TYPE_TAP_TO_TURN;


        /// <summary>
        /// Camera.
        /// Separate camera that follows the player.
        /// </summary>

        public GameCamera gameCamera_;

        /// <summary>
        /// Cube skins.
        /// </summary>

        public GameCubeSkinConfig gameCubeSkinConfig_;
        /// <summary>
        /// Passed to the skin config's SetDeathSkin when MENU_START begins.
        /// </summary>
        public int defaultSkinId_;

        /// <summary>
        /// Hidden when the death animation starts, so that only the death visual is seen.
        /// </summary>
        [HideInInspector]
        public GameObject activeCubeSkin_;

        /// <summary>
        /// Its quadPosition_ transform becomes the parent of each collect animation added through
        /// AddCollectAnimation.
        /// </summary>
        [HideInInspector]
        public GameCubeSkin activeCubeSkinScript_;


        /// Used to update TrailRenderer before previous position.
        public RealTrailRenderer realTrailRenderer_;


        /// <summary>
        /// Animator to control the animations of the gamecube.
        /// </summary>

        [HideInInspector]
        public Animator animator_;
        /// <summary>
        /// Both crossfade durations are read from animator float parameters in RestartGame and stay
        /// at zero until then; the next field is the length used for turn crossfades.
        /// </summary>
        float animatorCrossFadeStartTime_;
        float animatorCrossFadeTurnTime_;
        /// <summary>
        /// Hashes are computed once per instance, so SetBool, SetTrigger and CrossFade calls skip
        /// string lookups.
        /// </summary>
        int animatorHashMoveRightBool_ = Animator.StringToHash("MoveRight");
        int animatorHashStartGameTrigger_ = Animator.StringToHash("StartGame");
        int animatorHashStartMenuTrigger_ = Animator.StringToHash("StartMenu");

        /// <summary>
        /// When the animator is in the Start or Menu state, turn crossfades are skipped, so a turn
        /// cannot cut off the intro or menu clip.
        /// </summary>
        int animatorHashMenuState_ = Animator.StringToHash("Menu");
        int animatorHashStartState_ = Animator.StringToHash("Start");
        int animatorHashTurnLeftState_ = Animator.StringToHash("turn_left");
        int animatorHashTurnRightState_ = Animator.StringToHash("turn_right");

        /// <summary>
        /// If the player hits an obstacle.
        /// </summary>

        float deathAnimationTime_ = 0;

        /// <summary>
        /// Shown and played when deathType_ is HIT; its deathAnimationTime_ then sets how long
        /// DEATH_ANIMATION waits.
        /// </summary>
        [HideInInspector]
        public GameCubeDeath cubeSkinDeathHitScript_;

        /// <summary>
        /// If the player falls in the gap between terrains.
        /// </summary>

        [HideInInspector]
        public GameCubeDeath cubeSkinDeathFallScript_;


        /// <summary>
        /// Particle system.
        /// </summary>

        public ParticleSystem menuParticleSystem_;
        /// <summary>
        /// Played when ALIVE begins and stopped when MENU begins; the menu system does the
        /// opposite.
        /// </summary>
        public ParticleSystem gameParticleSystem_;

        /// <summary>
        /// Set by the cube if collide.
        /// </summary>
        [HideInInspector]
        public bool collidingWithTerrain_ = false;

        /// <summary>
        /// Game state and time in current state.
        /// </summary>
        private State state_;
        /// <summary>
        /// StartState sets this to zero, and run adds frame time to it while not paused; it times
        /// the MENU_START ramp, the FALLING delay and the death animation.
        /// </summary>
        private float stateTimer_ = 0;

        /// <summary>
        /// Set to HIT when MENU_START and ALIVE begin and to FALL by the FALLING branch;
        /// DEATH_ANIMATION uses it to pick the hit or the fall visual.
        /// </summary>
        private DeathType deathType_;
        private enum DeathType
        {
            FALL,
            HIT
        }

        /// <summary>
        /// Input controller.
        /// </summary>

        public BrataDor.Controls.SmartController swipeController_ = null;

        /// <summary>
        /// Reference to the other objects in the scene.
        /// </summary>

        public GameTerrain gameTerrain_;

        public float radius_;

        [HideInInspector]
        public Vector3 speed_;

        public float speedForward_ = 1.0f;

        /// <summary>
        /// Index of the terrain ring the cube is on; GetCurrentTerrainRingType looks up the ring
        /// type with it.
        /// </summary>
        [HideInInspector]
        public int ringPosition_;

        /// <summary>
        /// Offset of the cube inside its ring; RestartGame sets z to the remainder left after whole
        /// two-unit rings.
        /// </summary>
        [HideInInspector]
        public Vector3 positionInRing_;

        /// <summary>
        /// Walked distance.
        /// </summary>

        [HideInInspector]
        public float distance_ = 0;

        /// <summary>
        /// Successful parkur elements.
        /// </summary>

        [HideInInspector]
        public int turnsSuccessful_ = 0;

        /// <summary>
        /// Control to pass pendulum values to inductor.
        /// </summary>

        [HideInInspector]
        public float pendulumXN1_ = 0;

        [HideInInspector]
        public float pendulumYN1_ = 0;

        /// <summary>
        /// Speed along the y-axis.
        /// </summary>

        [HideInInspector]
        public float speedDown_ = 0;

        //
        // PLAYER INPUT
        //

        private bool moveDirectionActive_ = false;
        /// <summary>
        /// Time since the current turn blend started, capped at moveDirectionTimeMax_; the next
        /// field is the blend length and must stay above zero, because runMoveRotation divides by
        /// it.
        /// </summary>
        private float moveDirectionTime_ = 0.0f;
        public float moveDirectionTimeMax_ = 0.1f;

        private const float SWIPE_MOVE_TIME_MAX = 0.25f;
        private const float MOVE_RIGHT_SPEED_MAX = 240.0f;
        private const float MOVE_RIGHT_SPEED_ALWAYS_MAX = 160.0f;
        private const float MOVE_RIGHT_ACCELERATION_ALWAYS_MAX = 1000.0f * 2.0f;

        /// <summary>
        /// Copied from the terrain's isStartTerrainRight_ on restart and written to the animator's
        /// MoveRight bool.
        /// </summary>
        private bool moveRight_ = true;

        /// <summary>
        /// Latch that allows one screenshot per distance window; it clears when distance leaves the
        /// window.
        /// </summary>
        private bool screenshotTaken_ = false;

        /// <summary>
        /// Pending turn request, set by a touch start or by god mode; moveTapToTurn clears it the
        /// first time it reads it, and EventEndMove clears it on release.
        /// </summary>
        private bool startMoving_ = false;
        private float moveRightSpeed_ = 0;
        private float startSwipeAngle_ = 0;
        private float endSwipeAngle_ = 0;
        private bool swiping_ = false;

        /// <summary>
        /// StartCubeState keeps the previous value to decide whether a turn animation plays.
        /// </summary>
        private CubeState cubeState_ = CubeState.JUMP_RIGHT;
        /// <summary>
        /// FORWARD on straight travel; LEFT or RIGHT after a sideways turn, until a turn back or a
        /// turn ring returns it to FORWARD.
        /// </summary>
        private MoveState moveState_ = MoveState.FORWARD;


        /// <summary>
        /// Returned to the camera as its target, rather than this object's transform position.
        /// </summary>
        [HideInInspector]
        public Vector3 terrainPosition_ = Vector3.zero;

        /// <summary>
        /// Copied into currentCubeTargetRotation_ on forward rings while moveState_ is FORWARD.
        /// </summary>
        [HideInInspector]
        public Quaternion terrainRotation_ = Quaternion.identity;

        // For 3D rotation only.
        [HideInInspector]
        public Quaternion currentTerrainRotation_ = Quaternion.identity;

        // For 3D rotation only.
        [HideInInspector]
        public Quaternion currentCubeRotation_ = Quaternion.identity;

        /// <summary>
        /// End rotation of a turn blend; each turn multiplies a 90 degree yaw onto it.
        /// </summary>
        [HideInInspector]
        public Quaternion currentCubeTargetRotation_ = Quaternion.identity;
        /// <summary>
        /// Start rotation of a turn blend, captured in startMoveRotation.
        /// </summary>
        private Quaternion startCubeTargetRotation_ = Quaternion.identity;

        /// <summary>
        /// Target move direction; each turn rotates it by plus or minus 90 degrees around the y
        /// axis.
        /// </summary>
        [HideInInspector]
        public Vector3 moveDirection_ = Vector3.forward;

        /// <summary>
        /// Blended move direction that is handed to the camera; it moves from startMoveDirection_
        /// toward moveDirection_ during a turn.
        /// </summary>
        [HideInInspector]
        public Vector3 currentMoveDirection_ = Vector3.forward;
        private Vector3 startMoveDirection_ = Vector3.forward;


        // Physics pendulum for movement.
        private float pendulumXN_ = 0;
        private float pendulumYN_ = 0;

        private float pendulumConstant_ = 0;
        private float pendulumConstantStandard_;
        private float pendulumConstantFast_;

        private float pendulumStartY_ = 0;
        private float pendulumStartX_ = 0;

        private float pendulumStartFastY_ = 0;


        /// <summary>
        /// Collect effects attached to the cube; finished ones are removed in
        /// UpdateCollectAnimations, and all are removed on restart, menu and death.
        /// </summary>
        private List<GameCubeCollect> collectAnimations_ = new List<GameCubeCollect>();

        public float deathFallDepth_ = 0.2f;

        // Used for gap death.
        private GameTerrain.TerrainType previousTerrainType_;


        /// <summary>
        /// When true, moveTapToTurn sets startMoving_ by itself on rings where a turn is due.
        /// </summary>
        private bool isGodModeOn_ = false;

        public bool IsGodMode()
        {
            return isGodModeOn_;
        }

        public void SetGodMode(bool _isGodModeOn)
        {
            isGodModeOn_ = _isGodModeOn;
        }

        /// <summary>
        /// Definitions for the Events.
        /// </summary>
        private Action<float> eventChangeDistance_;
        /// <summary>
        /// Each delegate has an Add/Remove pair below, and a private raise method that checks for
        /// null before invoking.
        /// </summary>
        private Action<int> eventChangeTurnsSuccessful_;
        private Action eventRestart_;
        private Action eventDie_;
        private Action eventDieFall_;
        private Action eventStartDead_;
        private Action<bool> eventChangeDirection_;
        private Action<float, float, float, float> eventChangeCurrentAngle_;
        /// <summary>
        /// Static, so pause listeners are shared by every GameCube, just as the pause flag is.
        /// </summary>
        private static Action<bool> eventPause_;
        private Action eventCollideWithCollectable_;


        void Start ( )
        {
            // Asks the engine to aim for 60 frames per second.
            Application.targetFrameRate = 60;
        }

        // GETTERS //



        public Vector3 GetCameraTargetPosition( )
        {
            // The camera follows the terrain-side position kept by the terrain code, not this
            // transform.
            return terrainPosition_;
        }

        /// <summary>
        /// Returns the blended direction, so the camera turns smoothly during a turn.
        /// </summary>
        public Vector3 GetCameraMoveDirection( )
        {
            return currentMoveDirection_;
        }

        //
        // MENU STATE //
        //

        public void StartMenu( )
        {
            // Entering MENU resets the cube transform, skin, trail and particles; see StartState.
            StartState( State.MENU );
        }

        // DEFAULT STATE //

        /// <summary>
        /// Restarts game.
        /// </summary>

        public void RestartGame( )
        {
            // Default start at x 0, y -4, z 10.
            Vector3 pos = Vector3.zero;
            pos.z = 10;
            pos.y = -4;
            RestartGame(pos);
        }
        public void RestartGame( Vector3 _startPosition )
        {
            // Unpausing first clears the static pause flag, adds the input listeners again, sets
            // animator speed back to 1 and tells pause listeners.
            UnpauseGame();

            int animatorHashCrossFadeStartTime = Animator.StringToHash("CrossFadeStartTime");
            int animatorHashCrossFadeTurnTime = Animator.StringToHash("CrossFadeTurnTime");

            // Without an animator, the crossfade times keep their earlier values, which are zero
            // on a first restart.
            if (animator_ != null) {
                animatorCrossFadeStartTime_ = animator_.GetFloat(animatorHashCrossFadeStartTime);
                animatorCrossFadeTurnTime_ = animator_.GetFloat(animatorHashCrossFadeTurnTime);
            }

            InitParticles();

            speedDown_ = -1;

            // Entering MENU_START sets speedDown_ to 7.5, death type HIT, starts the trail and the
            // Start animation, and calls the terrain's StartMenuStart before the position fields
            // below are reset.
            StartState( State.MENU_START );

            distance_ = 0;
            turnsSuccessful_ = 0;

            ringPosition_ = 2;
            terrainPosition_ = _startPosition;

            positionInRing_ = Vector3.zero;
            positionInRing_.y = -4;
            positionInRing_.x = 0.0f;
            collidingWithTerrain_ = false;

            // Rounds to closest incremental position along the z-axis.
            float startPosition = gameTerrain_.startPosition_;
            // Splits the start z into a ring index and an offset inside the ring, with rings two
            // units long. Example: startPosition 0 and z 10 give ring 5 and offset 0; a sum of 11
            // gives ring 5 and offset 1.
            ringPosition_ = (int)((startPosition+_startPosition.z) / 2);
            positionInRing_.z = (startPosition+_startPosition.z) - ringPosition_ * 2;

            // Copies x and y from the start position, replacing the defaults set above.
            positionInRing_.x = _startPosition.x;
            positionInRing_.y = _startPosition.y;
            
            // Set up initial terrain size and ground type.
            gameTerrain_.MoveForward( this, 0, 0 );

            // RestartTapToTurn puts the cube back to identity rotation, facing and moving along
            // +z.
            moveRightSpeed_ = 0;
            moveRight_ = gameTerrain_.isStartTerrainRight_;
            RestartTapToTurn(moveRight_);
            swiping_ = false;

            // Both swipe angles begin at the starting x offset.
            startSwipeAngle_ = positionInRing_.x;
            endSwipeAngle_ = positionInRing_.x;
            // Removes collect effects and trail points from the previous run, so nothing carries
            // over.
            ResetCollectAnimations();
            ResetTrailRenderer();

            // The restart event fires after all state is reset; then distance and successful
            // turns, both zero now, are sent to listeners.
            EventRestart();

            EventChangeDistance(GetDistance());
            EventChangeTurnsSuccessful(GetTurnsSuccessful());

            // Sets the MoveRight bool from the start terrain side once the restart is done.
            if (animator_ != null) {
                animator_.SetBool(animatorHashMoveRightBool_, moveRight_);
            }
        }

        private float GetDistance()
        {
            return distance_;
        }

        private int GetTurnsSuccessful()
        {
            return turnsSuccessful_;
        }

        void ResetTrailRenderer()
        {
            realTrailRenderer_.ResetTrail();
        }

        /// <summary>
        /// Stops each live entry, then clears the list; null or destroyed entries are dropped
        /// without a Stop call.
        /// </summary>
        void ResetCollectAnimations()
        {
            for (int i = 0; i < collectAnimations_.Count; i++) {
                if (collectAnimations_[i] != null && collectAnimations_[i].gameObject != null) {
                    collectAnimations_[i].Stop();
                }
            }
            collectAnimations_.Clear();
        }

        /// <summary>
        /// A null argument is ignored. Without an active skin script, the effect is neither
        /// parented nor played, but it is still added to the list.
        /// </summary>
        public void AddCollectAnimation(GameCubeCollect _gameCubeCollect)
        {
            if (_gameCubeCollect == null) {
                return;
            }

            // Need to attach to player, otherwise the collectable would stay at the collided position.
            if (activeCubeSkinScript_ != null) {
                _gameCubeCollect.transform.SetParent(activeCubeSkinScript_.quadPosition_);
                _gameCubeCollect.transform.localPosition = Vector3.zero;
                _gameCubeCollect.transform.localRotation = Quaternion.identity;

                _gameCubeCollect.Play();
            }

            collectAnimations_.Add(_gameCubeCollect);
        }

        /// <summary>
        /// Advances every live effect, then takes out the first finished one, stopping it, and
        /// scans again from the start, so indices stay valid after each RemoveAt. Null entries are
        /// skipped and stay in the list until ResetCollectAnimations clears it.
        /// </summary>
        void UpdateCollectAnimations(float _time)
        {
            if (IsGamePaused()) {
                return;
            }

            for (int i = 0; i < collectAnimations_.Count; i++) {
                if (collectAnimations_[i] != null && collectAnimations_[i].gameObject != null) {
                    collectAnimations_[i].UpdateAnimation(_time);
                }
            }

            bool removeAnimation = true;
            int removeIndex = -1;
            while (removeAnimation) {
                removeAnimation = false;
                for (int i = 0; i < collectAnimations_.Count; i++) {
                    if (collectAnimations_[i] != null && collectAnimations_[i].gameObject != null && !collectAnimations_[i].isPlaying()) {
                        removeAnimation = true;
                        removeIndex = i;
                        break;
                    }
                }

                if (removeAnimation) {
                    var gameCubeCollect = collectAnimations_[removeIndex];
                    collectAnimations_.RemoveAt(removeIndex);

                    if (gameCubeCollect != null) {
                        gameCubeCollect.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Input listeners follow the component's enabled state; pause and unpause add and remove
        /// them too.
        /// </summary>
        void OnEnable ( )
        {
            EnableInput();
        }

        void OnDisable ( )
        {
            DisableInput();
        }

        /// <summary>
        /// Uses the swipe controller to create input events.
        /// </summary>
        private void EnableInput( )
        {
            // Without a controller, touches never set startMoving_, so only god mode can turn the
            // cube.
            if (swipeController_ != null) {
                swipeController_.AddSwipeListener( EventSwipe );
                swipeController_.AddStartMoveListener(EventStartMove);
                swipeController_.AddEndMoveListener(EventEndMove);
                swipeController_.AddMoveListener(EventMove);
            }
        }

        private void DisableInput( )
        {
            if (swipeController_ != null) {
                swipeController_.RemoveSwipeListener( EventSwipe );
                swipeController_.RemoveStartMoveListener(EventStartMove);
                swipeController_.RemoveEndMoveListener(EventEndMove);
                swipeController_.RemoveMoveListener(EventMove);
            }
        }

        /// <summary>
        /// Static, so every GameCube instance and the static IsGamePaused read the same flag.
        /// </summary>
        private static bool gamePaused_ = false;

        /// <summary>
        /// Removing the input listeners keeps touches from queuing a turn while paused, and
        /// animator speed 0 freezes the current clip.
        /// </summary>
        public void PauseGame()
        {
            gamePaused_ = true;
            DisableInput();

            if (animator_ != null) {
                animator_.speed = 0;
            }
            EventPause(true);
        }

        public void UnpauseGame()
        {
            gamePaused_ = false;
            EnableInput();

            if (animator_ != null) {
                animator_.speed = 1;
            }
            EventPause(false);
        }

        public static bool IsGamePaused()
        {
            return gamePaused_;
        }

        void Update ( )
        {
            // MassUtils turns smoothDeltaTime into the step used for the whole frame update.
            float time = MassUtils.GetFrameTime(Time.smoothDeltaTime);

            run(time);
        }

        /// <summary>
        /// While paused, nothing runs here, and stateTimer_ does not advance either.
        /// </summary>
        void run ( float _time )
        {
            if (IsGamePaused()) {
                return;
            }

            stateTimer_ += _time;

            switch ( state_ )
            {
                //
                // MENU
                //

                case State.MENU:
                    break;
                case State.MENU_START:
                    float animationTime = 0;

                    // Ramp over 1.5 s: speedPercent goes from 0 to 1, and the camera blend stays 0
                    // for the first 0.75 s, then goes from 0 to 1. At stateTimer_ 1.125 this gives
                    // speedPercent 0.75, animationTime 0.5 and speed 18.75.
                    float speedPercent = (stateTimer_ / 1.5f);
                    if (stateTimer_ >= 0.75f) {
                        animationTime = (speedPercent - 0.5f) * 2.0f;
                    }

                    float speed = 0;

                    // Move forward and move cube down.
                    if (stateTimer_ < 0.75f) {

                        speed = FORWARD_SPEED * speedPercent;

                        speedDown_ -= 15 * _time;
                    } else {

                        // Always forward motion.
                        speed = FORWARD_SPEED * speedPercent;

                        speedDown_ -= 30 * _time;
                    }

                    gameTerrain_.MoveForward( this, speed, _time );

                    EventChangeDistance(GetDistance());
                    // SmoothStep eases the camera blend, so it starts and ends with zero rate of
                    // change.
                    gameCamera_.UpdateCameraMenuStart(Mathf.SmoothStep(0.0f, 1.0f, animationTime));

                    // The check comes after the move, so the last MENU_START frame still moves the
                    // cube before ALIVE begins.
                    if ( stateTimer_ >= 1.5f ) {
                        StartState( State.ALIVE );
                    }
                    break;

                //
                // ALIVE
                //

                case State.ALIVE :
                    // Order: turn handling first, then gravity, then forward motion along the
                    // terrain, then rotation, so MoveForward sees the direction changed this
                    // frame.
                    runMove( _time );

                    // Apply gravity.
                    speedDown_ += GRAVITY_ACCELERATION * _time;

                    // Move forward along the level, always at full speed.
                    gameTerrain_.MoveForward( this, FORWARD_SPEED, _time );

                    // Update rotation and move direction.
                    runRotation( _time );

                    EventChangeDistance(GetDistance());

                    // Take screenshot for sharing.
                    if (IsAlive()) {
                        // Example: distance 720 gives 220, which is inside the window, so one
                        // capture is taken; at 760 the result is 260 and the latch resets for the
                        // next window.
                        float mod = distance_ % screenshotDistanceMod_;
                        if (mod >= screenshotDistanceMin_ && mod <= screenshotDistanceMax_) {
                            if (!screenshotTaken_) {
                                screenshotTaken_ = true;

                                MassPackShare.SaveScreenshotToRam(gameCamera_.GetComponent<Camera>());
                            }
                        } else {
                            screenshotTaken_ = false;
                        }
                    }
                    break;

                //
                // FALLING
                //
                // After a short delay the cube switches to the dead state.
                //

                case State.FALLING :
                    // Apply gravity.
                    speedDown_ += GRAVITY_ACCELERATION * _time;

                    // Move forward along the level, always at full speed.
                    gameTerrain_.MoveForward( this, FORWARD_SPEED, _time );

                    // Waits until more than 0.01 s have passed, usually one frame, then dies with
                    // type FALL. StartDead does not fire the die event here, because the state is
                    // not ALIVE.
                    if (stateTimer_ > 0.01f) {
                        deathType_ = DeathType.FALL;
                        StartDead( );
                    }
                    break;

                //
                // DEAD
                //

                case State.DEAD :
                    break;
                case State.DEATH_ANIMATION :
                    // Setting the timer to -1000 makes the condition fail afterward, so
                    // EventStartDead fires once and not on every following frame.
                    if (stateTimer_ > deathAnimationTime_) {
                        stateTimer_ = -1000;

                        EventStartDead();
                    }
                    break;
            }

            // Camera moves around player cube, so we always need to update camera. 
            if (IsAlive()) {
                // Runs only while ALIVE; during MENU_START the camera is driven through
                // UpdateCameraMenuStart, and other states leave it alone.
                gameCamera_.UpdateCamera( _time );
            }
        }

        void LateUpdate ( )
        {
            // Trail and collect effects update after every Update call, with the same frame-time
            // source; both return early while paused.
            float time = MassUtils.GetFrameTime(Time.smoothDeltaTime);

            UpdateParticles(time);
            UpdateCollectAnimations(time);
        }

        ///
        /// STATE CHANGE //
        /// 

        /// <summary>
        /// Starts the state and timer.
        /// </summary>
        private void StartState ( State _state )
        {
            // State and timer are set before the entry actions run, so an entry action that calls
            // StartState again, as DEAD does, gets its own fresh timer.
            state_ = _state;
            stateTimer_ = 0.0f;

            switch (state_) {
                case State.MENU:
                    // Menu Particles.
                    if (menuParticleSystem_ != null) {
                        menuParticleSystem_.Play();
                    }
                    // Game Particles.
                    if (gameParticleSystem_ != null) {
                        gameParticleSystem_.Stop();
                    }

                    // Puts the cube back at its parent's origin with no rotation, reapplies the
                    // skin through the config, and clears the trail and collect effects before
                    // stopping the trail.
                    transform.localPosition = Vector3.zero;
                    transform.localRotation = Quaternion.identity;

                    gameCubeSkinConfig_.SetSkin(this, -1);
                    ResetTrailRenderer();
                    ResetCollectAnimations();

                    if (realTrailRenderer_ != null) {
                        realTrailRenderer_.Stop();
                    }

                    // The menu trigger is sent only when the animator is active and enabled.
                    if (animator_ != null && animator_.isActiveAndEnabled) {
                        animator_.SetTrigger(animatorHashStartMenuTrigger_);
                    }
                    break;
                case State.MENU_START:
                    // Starting value of the downward speed, which MENU_START then lowers over
                    // time.
                    speedDown_ = 7.5f;
                    deathType_ = DeathType.HIT;

                    ResetTrailRenderer();

                    if (realTrailRenderer_ != null) {
                        realTrailRenderer_.Play();
                    }

                    if (animator_ != null) {
                        animator_.SetTrigger(animatorHashStartGameTrigger_);
                        // Crossfades into the Start state using the duration read in RestartGame.
                        animator_.CrossFade(animatorHashStartState_, animatorCrossFadeStartTime_);
                    }


                    gameCubeSkinConfig_.SetDeathSkin(this, defaultSkinId_);
                    gameTerrain_.StartMenuStart();
                    break;
                case State.ALIVE:
                    // Menu Particles.
                    if (menuParticleSystem_ != null) {
                        menuParticleSystem_.Stop();
                    }
                    // Game Particles.
                    if (gameParticleSystem_ != null) {
                        gameParticleSystem_.Play();
                    }

                    // Resets death type to HIT, so a StartDead call during play shows the hit
                    // visual; then the terrain is started and the shared screenshot is reset and
                    // taken again.
                    deathType_ = DeathType.HIT;

                    gameTerrain_.StartGame();

                    MassPackShare.ResetScreenshot();
                    MassPackShare.SaveScreenshotToRam(gameCamera_.GetComponent<Camera>());
                    break;
                case State.FALLING:
                    break;
                case State.DEAD:
                    // DEAD lasts no frames: it clears collect effects and enters DEATH_ANIMATION
                    // at once.
                    ResetCollectAnimations();
                    StartState(State.DEATH_ANIMATION);
                    break;
                case State.DEATH_ANIMATION:
                    // Reset to zero, so if the matching death script is missing, EventStartDead
                    // fires on the first frame the timer is above zero.
                    deathAnimationTime_ = 0;

                    if (activeCubeSkin_ != null) {
                        activeCubeSkin_.SetActive(false);
                    }

                    switch ( deathType_ ) {
                        case DeathType.HIT:
                            if (cubeSkinDeathHitScript_ != null) {
                                cubeSkinDeathHitScript_.SetDeathHitMaterialsFromConfig(this, gameCubeSkinConfig_);
                                cubeSkinDeathHitScript_.gameObject.SetActive(true);
                                // Stop followed by Play restarts the effect from its beginning,
                                // even if it was still playing.
                                if (cubeSkinDeathHitScript_.particleSystem_ != null) {
                                    cubeSkinDeathHitScript_.particleSystem_.Stop();
                                    cubeSkinDeathHitScript_.particleSystem_.Play();
                                }
                                deathAnimationTime_ = cubeSkinDeathHitScript_.deathAnimationTime_;
                            }
                        break;
                        case DeathType.FALL:
                            if (cubeSkinDeathFallScript_ != null) {
                                cubeSkinDeathFallScript_.SetDeathFallMaterialsFromConfig(this, gameCubeSkinConfig_);
                                cubeSkinDeathFallScript_.gameObject.SetActive(true);
                                if (cubeSkinDeathFallScript_.particleSystem_ != null) {
                                    cubeSkinDeathFallScript_.particleSystem_.Stop();
                                    cubeSkinDeathFallScript_.particleSystem_.Play();
                                }
                                deathAnimationTime_ = cubeSkinDeathFallScript_.deathAnimationTime_;
                            }
                        break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Makes the cube fall.
        /// </summary>
        public void StartFalling ( )
        {
            // The state changes before the fall event fires, so listeners already see the FALLING
            // state.
            StartState( State.FALLING );
            EventDieFall();
        }

        /// <summary>
        /// Makes the cube explode.
        /// </summary>
        public void StartDead ( )
        {
            // The die event fires only from ALIVE. A fall reaches this point from FALLING, and a
            // second call finds DEATH_ANIMATION, so neither fires it.
            if (state_ == State.ALIVE) {
                EventDie();
            }
            StartState( State.DEAD );
        }

        public bool IsAlive ( )
        {
            return ( state_ == State.ALIVE );
        }

        public bool IsMenuStart( )
        {
            return ( state_ == State.MENU_START );
        }


        void EventSwipe( Vector2 _swipeDirection )
        {
        }

        void EventStartMove( Vector2 _startMove )
        {
            // Set in any state, but read only on ALIVE frames. A touch started during MENU_START
            // and still held when ALIVE begins triggers a turn on the first ALIVE frame.
            startMoving_ = true;
            if (!IsAlive()) {
                return;
            }
        }

        void EventEndMove( Vector2 _endMove, Vector2 _startMove, float _time )
        {
            // Releasing the touch drops a tap that has not been handled yet.
            startMoving_ = false;
        }

        void EventMove( Vector2 _swipeMove, Vector2 _startMove )
        {
        }

        void EventJoystickMove( Vector2 _joystickMove )
        {
        }

        /// <summary>
        /// Decides whether a turn animation plays by whether the new state is on the other side
        /// from the previous one; for example, JUMP_RIGHT followed by FALL_RIGHT plays the left
        /// turn. With no side change, animationRight stays true, and MoveRight is still set to
        /// true.
        /// </summary>
        private void StartCubeState(CubeState _cubeState)
        {
            var prevCubeState = cubeState_;
            cubeState_ = _cubeState;

            bool playTurnAnimation = false;
            bool animationRight = true;
            switch (cubeState_) {
                case CubeState.FALL_RIGHT_FAST:
                case CubeState.FALL_RIGHT:
                case CubeState.JUMP_LEFT:

                    if (prevCubeState == CubeState.JUMP_RIGHT 
                        || prevCubeState == CubeState.FALL_LEFT 
                        || prevCubeState == CubeState.FALL_LEFT_FAST) {

                        playTurnAnimation = true;
                        animationRight = false;
                    }
                    break;
                case CubeState.JUMP_RIGHT:
                case CubeState.FALL_LEFT_FAST:
                case CubeState.FALL_LEFT:

                    if (prevCubeState == CubeState.JUMP_LEFT 
                        || prevCubeState == CubeState.FALL_RIGHT 
                        || prevCubeState == CubeState.FALL_RIGHT_FAST) {

                        playTurnAnimation = true;
                        animationRight = true;
                    }
                    break;
            }

            if (animator_ != null) {
                animator_.SetBool(animatorHashMoveRightBool_, animationRight);

                if (playTurnAnimation == true && IsAlive()) {
                    var currentState = animator_.GetCurrentAnimatorStateInfo(0);

                    // Skips the crossfade while the Start or Menu clip is playing.
                    if (currentState.shortNameHash != animatorHashStartState_ && currentState.shortNameHash != animatorHashMenuState_) {
                        
                        if (animationRight) {
                            animator_.CrossFade(animatorHashTurnRightState_, animatorCrossFadeTurnTime_);
                        } else {
                            animator_.CrossFade(animatorHashTurnLeftState_, animatorCrossFadeTurnTime_);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Game logic per game type.
        /// </summary>
        /// <param name="_time"></param>
        void runMove ( float _time )
        {
            // Only ALIVE calls this, so turn logic never runs in other states.
            switch ( gameType_ )
            {
                case GameType.TYPE_TAP_TO_TURN:
                    moveTapToTurn( _time );
                    break;
            }
        }

        void runRotation ( float _time )
        {
            switch ( gameType_ )
            {
                case GameType.TYPE_TAP_TO_TURN:
                    rotationTapToTurn( _time );
                    break;
            }
        }

        public enum MoveState
        {
            FORWARD,
            LEFT,
            RIGHT
        }

        /// <summary>
        /// Seeds previousTerrainType_ with a forward type, so the first ALIVE frame never counts a
        /// successful turn and sees a ring change only if the start ring has another type.
        /// </summary>
        private void RestartTapToTurn(bool _right)
        {
            moveState_ = MoveState.FORWARD;
            previousTerrainType_ = GameTerrain.TerrainType.FORWARD_LEFT_DOWN;

            // Rotation, target and blend start all become identity, and the three direction fields
            // become +z, so no turn blend carries over.
            currentCubeRotation_ = Quaternion.identity;
            currentCubeTargetRotation_ = currentCubeRotation_;
            transform.rotation = currentCubeRotation_;

            startCubeTargetRotation_ = currentCubeRotation_;
            moveDirection_ = Vector3.forward;
            currentMoveDirection_ = moveDirection_;
            startMoveDirection_ = moveDirection_;
        }

        // Used when turning and startup.
        void StartAnimation(bool _animationRight)
        {
            if (animator_ != null) {
                animator_.SetBool(animatorHashMoveRightBool_, _animationRight);

                if (IsAlive()) {
                    var currentState = animator_.GetCurrentAnimatorStateInfo(0);
                    if (currentState.shortNameHash != animatorHashStartState_ && currentState.shortNameHash != animatorHashMenuState_) {

                        if (_animationRight) {
                            animator_.CrossFade(animatorHashTurnRightState_, animatorCrossFadeTurnTime_);
                        } else {
                            animator_.CrossFade(animatorHashTurnLeftState_, animatorCrossFadeTurnTime_);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Move cube for tap to turn.
        /// </summary>
        /// <param name="_time"></param>
        void moveTapToTurn ( float _time )
        {
            // Each ALIVE frame: detect a ring change and count a finished turn, update moveState_
            // on entering a turn ring, let god mode request a turn, handle any pending turn
            // request, then advance the rotation blend.
            GameTerrain.TerrainType terrainType = gameTerrain_.GetCurrentTerrainRingType( ringPosition_ );

            // Entered a new terrain line.
            if (previousTerrainType_ != terrainType) {

                switch (previousTerrainType_) {
                    case GameTerrain.TerrainType.TURN_RIGHT:
                    case GameTerrain.TerrainType.TURN_LEFT:            
                        // Counted when the ring type changes away from a turn ring, whatever the
                        // cube did there.
                        turnsSuccessful_ ++;
                        EventChangeTurnsSuccessful(GetTurnsSuccessful());
                        break;
                }

                switch ( terrainType )
                {
                    case GameTerrain.TerrainType.FORWARD_RIGHT:
                    case GameTerrain.TerrainType.FORWARD_RIGHT_DOWN:
                    case GameTerrain.TerrainType.FORWARD_RIGHT_UP:
                        break;
                    case GameTerrain.TerrainType.FORWARD_LEFT:
                    case GameTerrain.TerrainType.FORWARD_LEFT_DOWN:
                    case GameTerrain.TerrainType.FORWARD_LEFT_UP:
                        break;

                    // New TURN_RIGHT line.
                    case GameTerrain.TerrainType.TURN_RIGHT :

                        // Enter right turn, moveState_ should be FORWARD.
                        if (moveState_ == MoveState.FORWARD) {
                              moveState_ = MoveState.RIGHT;
                        } else if (moveState_ == MoveState.RIGHT) {
                            moveState_ = MoveState.FORWARD;
                        }
                        break;

                    // New TURN_LEFT line.
                    case GameTerrain.TerrainType.TURN_LEFT :

                        // Enter left turn, moveState_ should be FORWARD.
                        if (moveState_ == MoveState.FORWARD) {
                            moveState_ = MoveState.LEFT;
                        } else if (moveState_ == MoveState.LEFT) {
                            moveState_ = MoveState.FORWARD;
                        }
                        break;
                }
            }

            // God mode turns automatically.
            if (isGodModeOn_ && IsAlive()) {
                switch ( terrainType )
                {
                    case GameTerrain.TerrainType.FORWARD_RIGHT :
                    case GameTerrain.TerrainType.FORWARD_RIGHT_DOWN :
                    case GameTerrain.TerrainType.FORWARD_RIGHT_UP :                    
                        if (moveState_ == MoveState.FORWARD) {
                        } else if ( moveState_ == MoveState.RIGHT ) {
                            startMoving_ = true;
                        }
                        break;
                    case GameTerrain.TerrainType.FORWARD_LEFT :
                    case GameTerrain.TerrainType.FORWARD_LEFT_DOWN :
                    case GameTerrain.TerrainType.FORWARD_LEFT_UP :
                        if (moveState_ == MoveState.FORWARD) {
                        } else if (moveState_ == MoveState.LEFT) {
                            startMoving_ = true;
                        }
                        break;

                    // New TURN_RIGHT line.
                    case GameTerrain.TerrainType.TURN_RIGHT :                    
                        if ( moveState_ == MoveState.RIGHT ) {
                            startMoving_ = true;
                        }
                        break;

                    // New TURN_LEFT line.
                    case GameTerrain.TerrainType.TURN_LEFT :                    
                        if (moveState_ == MoveState.LEFT) {
                            startMoving_ = true;
                        }
                        break;
                }
            }

            if (startMoving_) {
                startMoving_ = false;
                if (IsAlive()) {
                    switch ( terrainType )
                    {
                        case GameTerrain.TerrainType.FORWARD_RIGHT :
                        case GameTerrain.TerrainType.FORWARD_RIGHT_DOWN :
                        case GameTerrain.TerrainType.FORWARD_RIGHT_UP :                    
                            if (moveState_ == MoveState.FORWARD) {
                                moveState_ = MoveState.RIGHT;

                                // A yaw of 90 degrees turns +z into +x. Multiplying on the left
                                // applies the yaw about the world y axis to both direction and
                                // target.
                                Quaternion _moveAngle = Quaternion.Euler(0, 90, 0);
                                moveDirection_ = _moveAngle * moveDirection_;

                                currentCubeTargetRotation_ = _moveAngle * currentCubeTargetRotation_;

                                // Called after the targets change; it captures the present
                                // direction and rotation as the starting point of the blend.
                                startMoveRotation();

                                // The argument tells which side of terrain the turn happened on,
                                // not its direction: both turns on right-side rings send true, and
                                // both on left-side rings send false.
                                EventChangeDirection(true);
                                StartAnimation(true);
                            } else if ( moveState_ == MoveState.RIGHT ) {
                                // A second tap on the same right-side ring yaws back by 90 degrees
                                // and returns to FORWARD.
                                moveState_ = MoveState.FORWARD;

                                Quaternion _moveAngle = Quaternion.Euler(0, -90, 0);
                                moveDirection_ = _moveAngle * moveDirection_;

                                currentCubeTargetRotation_ = _moveAngle * currentCubeTargetRotation_;

                                startMoveRotation();

                                EventChangeDirection(true);
                                StartAnimation(false);
                            }
                            break;
                        case GameTerrain.TerrainType.FORWARD_LEFT :
                        case GameTerrain.TerrainType.FORWARD_LEFT_DOWN :
                        case GameTerrain.TerrainType.FORWARD_LEFT_UP :
                            if (moveState_ == MoveState.FORWARD) {
                                moveState_ = MoveState.LEFT;

                                Quaternion _moveAngle = Quaternion.Euler(0, -90, 0);
                                moveDirection_ = _moveAngle * moveDirection_;

                                currentCubeTargetRotation_ = _moveAngle * currentCubeTargetRotation_;

                                startMoveRotation();

                                EventChangeDirection(false);
                                StartAnimation(false);
                            } else if (moveState_ == MoveState.LEFT) {
                                moveState_ = MoveState.FORWARD;

                                Quaternion _moveAngle = Quaternion.Euler(0, 90, 0);
                                moveDirection_ = _moveAngle * moveDirection_;

                                currentCubeTargetRotation_ = _moveAngle * currentCubeTargetRotation_;

                                startMoveRotation();

                                EventChangeDirection(false);
                                StartAnimation(true);
                            }
                            break;

                        // New TURN_RIGHT line.
                        case GameTerrain.TerrainType.TURN_RIGHT :                    
                            // On a turn ring entered from FORWARD, moveState_ is already RIGHT, so
                            // a tap here yaws right and returns to FORWARD.
                            if ( moveState_ == MoveState.RIGHT ) {
                                moveState_ = MoveState.FORWARD;

                                Quaternion _moveAngle = Quaternion.Euler(0, 90, 0);
                                moveDirection_ = _moveAngle * moveDirection_;

                                currentCubeTargetRotation_ = _moveAngle * currentCubeTargetRotation_;

                                startMoveRotation();

                                EventChangeDirection(true);
                                StartAnimation(true);
                            }
                            break;

                        // New TURN_LEFT line.
                        case GameTerrain.TerrainType.TURN_LEFT :                    
                            if (moveState_ == MoveState.LEFT) {
                                moveState_ = MoveState.FORWARD;

                                Quaternion _moveAngle = Quaternion.Euler(0, -90, 0);
                                moveDirection_ = _moveAngle * moveDirection_;

                                currentCubeTargetRotation_ = _moveAngle * currentCubeTargetRotation_;

                                startMoveRotation();

                                EventChangeDirection(false);
                                StartAnimation(false);
                            }
                            break;
                    }
                }
            }

            // Saved after handling, so the next frame detects a ring change against this frame's
            // type.
            previousTerrainType_ = terrainType;
            runMoveRotation(_time);
        }


        private void startMoveRotation()
        {
            // Starting from the present blended values, not the old targets, lets a turn begun
            // mid-blend continue from where the cube is.
            moveDirectionActive_ = true;
            startMoveDirection_ = currentMoveDirection_;

            moveDirectionTime_ = 0.0f;

            startCubeTargetRotation_ = currentCubeRotation_;
        }

        /// <summary>
        /// With t equal to elapsed time divided by the maximum, capped at 1: at 0.1 s and 1/60 s
        /// frames, t is about 0.167 after the first frame and reaches 1 on the sixth, which ends
        /// the blend. Halfway from +z to +x, the lerp gives (0.5, 0, 0.5), which normalizes to
        /// about (0.707, 0, 0.707).
        /// </summary>
        private void runMoveRotation(float _time)
        {
            if (moveDirectionActive_) {
                moveDirectionTime_ += _time;

                if (moveDirectionTime_ >= moveDirectionTimeMax_) {
                    moveDirectionActive_ = false;
                    moveDirectionTime_ = moveDirectionTimeMax_;
                }

                currentMoveDirection_ = Vector3.Lerp(startMoveDirection_, moveDirection_, moveDirectionTime_ / moveDirectionTimeMax_).normalized;

                currentCubeRotation_ = Quaternion.Slerp(startCubeTargetRotation_, currentCubeTargetRotation_, moveDirectionTime_ / moveDirectionTimeMax_);
            }
        }

        /// <summary>
        /// On forward rings while FORWARD, the turn target becomes terrainRotation_, and later
        /// turns compose onto it. currentCubeRotation_ changes only during an active blend, so the
        /// new target reaches the transform only through a blend.
        /// </summary>
        void rotationTapToTurn ( float _time )
        {
            if (IsAlive()) {

                // Rotate towards position if we are not turning 90°.
                GameTerrain.TerrainType terrainType = gameTerrain_.GetCurrentTerrainRingType( ringPosition_ );
                switch ( terrainType )
                {
                    case GameTerrain.TerrainType.FORWARD_RIGHT :
                    case GameTerrain.TerrainType.FORWARD_LEFT :
                    case GameTerrain.TerrainType.FORWARD_RIGHT_DOWN :
                    case GameTerrain.TerrainType.FORWARD_LEFT_DOWN :
                    case GameTerrain.TerrainType.FORWARD_RIGHT_UP :
                    case GameTerrain.TerrainType.FORWARD_LEFT_UP :
                        if (moveState_ == MoveState.FORWARD) {
                            currentCubeTargetRotation_ = terrainRotation_;
                        }
                        break;
                    case GameTerrain.TerrainType.TURN_RIGHT :
                        break;
                    case GameTerrain.TerrainType.TURN_LEFT :
                        break;
                }
            }

            // Always move towards move direction.
            transform.rotation = currentCubeRotation_;
        }

        // GENERIC //

        /// <summary>
        /// Initializes the particle system(s).
        /// </summary>

        private void InitParticles ( )
        {
        }

        /// <summary>
        /// Updates the current particle system(s).
        /// </summary>
        /// <param name="_time"></param>

        private void UpdateParticles ( float _time )
        {
            if (IsGamePaused()) {
                return;
            }

            // The trail is advanced by the same frame time used for the rest of the late update.
            realTrailRenderer_.UpdateTrail(_time);
        }

        /// <summary>
        /// FIRE GAME EVENTS //
        /// </summary>

        public void CollideWithCollectable( GameCollectable _gameCollectable ) {
            // Only the COINS type does anything: the amount is added and announced through
            // GameSave, then local listeners are told. Any other type is ignored.
            switch ( _gameCollectable.type_ ) {
                case GameCollectable.Type.COINS :
                    GameSave.AddCoins( _gameCollectable.amount_ );
                    GameSave.Instance.EventAddCoins(_gameCollectable.amount_);
                    EventCollideWithCollectable();
                    break;
            }
        }

        private void EventChangeDistance( float _distance ) {
            // The distance also goes to MassGameCustomActions, before local listeners, on every
            // MENU_START and ALIVE frame.
            MassGameCustomActions.EventChangeDistance(_distance);

            if ( eventChangeDistance_ != null ) {
                eventChangeDistance_( _distance );
            }
        }

        /// <summary>
        /// Removing before adding keeps a delegate that is added twice from being called twice;
        /// removing one that is not present leaves the delegate unchanged. The other Add methods
        /// follow the same pattern.
        /// </summary>
        public void AddChangeDistanceListener( Action<float> _eventChangeDistance ) {
            RemoveChangeDistanceListener( _eventChangeDistance );
            eventChangeDistance_ += _eventChangeDistance;
        }

        public void RemoveChangeDistanceListener( Action<float> _eventChangeDistance ) {
            eventChangeDistance_ -= _eventChangeDistance;
        }

        private void EventChangeTurnsSuccessful( int _turnsSuccessful ) {
            if ( eventChangeTurnsSuccessful_ != null ) {
                eventChangeTurnsSuccessful_( _turnsSuccessful );
            }
        }

        public void AddChangeTurnsSuccessfulListener( Action<int> _eventChangeTurnsSuccessful ) {
            RemoveChangeTurnsSuccessfulListener( _eventChangeTurnsSuccessful );
            eventChangeTurnsSuccessful_ += _eventChangeTurnsSuccessful;
        }

        public void RemoveChangeTurnsSuccessfulListener( Action<int> _eventChangeTurnsSuccessful ) {
            eventChangeTurnsSuccessful_ -= _eventChangeTurnsSuccessful;
        }

        private void EventRestart( ) {
            if ( eventRestart_ != null ) {
                eventRestart_( );
            }
        }

        public void AddRestartListener( Action _eventRestart ) {
            RemoveRestartListener( _eventRestart );
            eventRestart_ += _eventRestart;
        }

        public void RemoveRestartListener( Action _eventRestart ) {
            eventRestart_ -= _eventRestart;
        }

        private void EventDie( ) {
            if ( eventDie_ != null ) {
                eventDie_( );
            }
        }

        public void AddDieListener( Action _eventDie ) {
            RemoveDieListener( _eventDie );
            eventDie_ += _eventDie;
        }

        public void RemoveDieListener( Action _eventDie ) {
            eventDie_ -= _eventDie;
        }

        private void EventDieFall( ) {
            if ( eventDieFall_ != null ) {
                eventDieFall_( );
            }
        }

        public void AddDieFallListener( Action _eventDieFall ) {
            RemoveDieFallListener( _eventDieFall );
            eventDieFall_ += _eventDieFall;
        }

        public void RemoveDieFallListener( Action _eventDieFall ) {
            eventDieFall_ -= _eventDieFall;
        }

        private void EventStartDead( ) {
            if ( eventStartDead_ != null ) {
                eventStartDead_( );
            }
        }

        public void AddStartDeadListener( Action _eventStartDead ) {
            RemoveStartDeadListener( _eventStartDead );
            eventStartDead_ += _eventStartDead;
        }

        public void RemoveStartDeadListener( Action _eventStartDead ) {
            eventStartDead_ -= _eventStartDead;
        }

        private void EventChangeDirection( bool _directionRight ) {
            if ( eventChangeDirection_ != null ) {
                eventChangeDirection_( _directionRight );
            }
        }

        public void AddChangeDirectionListener( Action<bool> _eventChangeDirection ) {
            RemoveChangeDirectionListener( _eventChangeDirection );
            eventChangeDirection_ += _eventChangeDirection;
        }

        public void RemoveChangeDirectionListener( Action<bool> _eventChangeDirection ) {
            eventChangeDirection_ -= _eventChangeDirection;
        }

        /// <summary>
        /// Public, so other components can raise the angle event on this cube.
        /// </summary>
        public void EventChangeCurrentAngle( float _currentAngle, float _currentAngleTarget, float _angleMin, float _angleMax ) {
            if ( eventChangeCurrentAngle_ != null ) {
                eventChangeCurrentAngle_( _currentAngle, _currentAngleTarget, _angleMin, _angleMax );
            }
        }

        public void AddChangeCurrentAngleListener( Action<float, float, float, float> _eventChangeCurrentAngle ) {
            RemoveChangeCurrentAngleListener( _eventChangeCurrentAngle );
            eventChangeCurrentAngle_ += _eventChangeCurrentAngle;
        }

        public void RemoveChangeCurrentAngleListener( Action<float, float, float, float> _eventChangeCurrentAngle ) {
            eventChangeCurrentAngle_ -= _eventChangeCurrentAngle;
        }

        /// <summary>
        /// Static, so all GameCube instances share the pause listeners.
        /// </summary>
        public static void EventPause(bool _pauseStart) {
            if ( eventPause_ != null ) {
                eventPause_( _pauseStart );
            }
        }

        public static void AddPauseListener(Action<bool> _eventPause) {
            RemovePauseListener(_eventPause);
            eventPause_ += _eventPause;
        }

        public static void RemovePauseListener(Action<bool> _eventPause) {
            eventPause_ -= _eventPause;
        }

        private void EventCollideWithCollectable( ) {
            if ( eventCollideWithCollectable_ != null ) {
                eventCollideWithCollectable_( );
            }
        }

        public void AddCollideWithCollectableListener( Action _eventCollideWithCollectable ) {
            RemoveCollideWithCollectableListener( _eventCollideWithCollectable );
            eventCollideWithCollectable_ += _eventCollideWithCollectable;
        }

        public void RemoveCollideWithCollectableListener( Action _eventCollideWithCollectable ) {
            eventCollideWithCollectable_ -= _eventCollideWithCollectable;
        }

        /// <summary>
        /// StartCubeState sorts these into two sides, FALL_RIGHT, FALL_RIGHT_FAST and JUMP_LEFT on
        /// one and JUMP_RIGHT, FALL_LEFT and FALL_LEFT_FAST on the other; a move from one side to
        /// the other plays a turn.
        /// </summary>
        private enum CubeState
        {
            JUMP_RIGHT = 0,
            FALL_RIGHT = 1,
            FALL_RIGHT_FAST = 2,
            JUMP_LEFT = 3,
            FALL_LEFT = 4,
            FALL_LEFT_FAST = 5
        }
    }
}
