/*
 * Surrounds the player's cube with a pool-spawned cloud of trail renderers that follow it and keep
 * renewing themselves. Start clears any old trails, spawns trailCount_ new ones with random
 * offset, width, lifetime and trail length, and caches the cube from MenuFlow. Each LateUpdate
 * moves this object to the cube plus position_, then UpdateTrails ages every trail, shrinks
 * expired ones and swaps fully faded ones for fresh pooled trails. A large jump of the cube
 * expires all trails at once, so they are replaced rather than carried across the jump.
 */
using UnityEngine;
using System.Collections.Generic;
using SolvaVo.Collections;

namespace CubeTube
{
    public class GameCubeBackground : MonoBehaviour
    {
        /// <summary>
        /// Offset added to the cube's world position to place this object each LateUpdate.
        /// </summary>
        public Vector3 position_;

        private GameCube gameCube_;

        public GameObject trailPrefab_;

        /// <summary>
        /// Min (x) and max (y) of the countdown a trail runs before it starts to fade.
        /// </summary>
        public Vector2 timeRandom_;
        /// <summary>
        /// These ranges, min in x and max in y, give each spawned trail's start and end width.
        /// </summary>
        public Vector2 sizeStartRandom_;
        public Vector2 sizeEndRandom_;
        /// <summary>
        /// Half-extents of the box of local spawn offsets; each axis is drawn from (-v, v) and then
        /// truncated to whole units.
        /// </summary>
        public Vector3 positionStartRandom_;
        /// <summary>
        /// Min and max of the TrailRenderer time a trail is given once it is active.
        /// </summary>
        public Vector2 trailTimeRandom_;
        public int trailCount_;

        private List<ParticleConfig> particles_ = new List<ParticleConfig>();

        /// <summary>
        /// Per-trail state; timeLeft_ goes negative once a trail expires and then measures how far
        /// its fade has gone.
        /// </summary>
        private class ParticleConfig
        {
            public TrailRenderer trail_;
            public float timeLeft_;
            public float trailTime_;
        }

        void Start()
        {
            DeleteAll();
            CreateAll();

            // MenuFlow and its race cube must exist by Start, because LateUpdate reads gameCube_
            // every frame.
            gameCube_ = MenuFlow.Instance.gameRace_.gameCube_;
            gameCube_.AddRestartListener(EventRestart);
            gameCube_.AddStartDeadListener(EventStartDead);
        }

        void DeleteAll()
        {
            for (int i = 0; i < particles_.Count; i++)
            {
                if (particles_[i].trail_ != null)
                {
                    particles_[i].trail_.time = 0.0f;
                    SolvaVo.Collections.PoolManager.ReleaseObject(particles_[i].trail_.gameObject);
                    particles_[i].trail_ = null;
                }
            }

            // Entries are dropped only after their trails are released, so CreateAll always starts
            // from an empty list.
            particles_.Clear();
        }

        void CreateAll()
        {
            {
                for (int i = 0; i < trailCount_; i++)
                {
                    ParticleConfig pc = new ParticleConfig();
                    GameObject trail = SolvaVo.Collections.PoolManager.SpawnObject(trailPrefab_);
                    trail.transform.parent = transform;
                    // The cast truncates toward zero, so offsets are whole units; with an x extent
                    // of 5, a draw of -3.7 becomes -3.
                    float xRand = (int)Random.Range(-positionStartRandom_.x, positionStartRandom_.x);
                    float yRand = (int)Random.Range(-positionStartRandom_.y, positionStartRandom_.y);
                    float zRand = (int)Random.Range(-positionStartRandom_.z, positionStartRandom_.z);
                    trail.transform.localPosition = new Vector3(xRand, yRand, zRand);
                    trail.transform.localScale = Vector3.one;

                    TrailRenderer tr = trail.GetComponent<TrailRenderer>();
                    tr.startWidth = Random.Range(sizeStartRandom_.x, sizeStartRandom_.y);
                    tr.endWidth = Random.Range(sizeEndRandom_.x, sizeEndRandom_.y);
                    float timeRand = Random.Range(timeRandom_.x, timeRandom_.y);
                    pc.timeLeft_ = timeRand;
                    timeRand = Random.Range(trailTimeRandom_.x, trailTimeRandom_.y);
                    // Starting at time 0 lets UpdateTrails recognise the trail as new and give it
                    // trailTime_ on its next pass.
                    tr.time = 0.0f;
                    pc.trailTime_ = timeRand;

                    pc.trail_ = tr;

                    particles_.Add(pc);
                }
            }
        }

        void DisableAll()
        {
            for (int i = 0; i < particles_.Count; i++)
            {
                ParticleConfig pc = particles_[i];
                // Shifting every countdown down by 1000 puts it past the -trailTime_/4 replacement
                // threshold whenever timeLeft_ + trailTime_/4 was under 1000, so the following
                // UpdateTrails swaps those trails for fresh ones.
                pc.timeLeft_ -= 1000.0f;
                particles_[i] = pc;
            }
        }

        void EventRestart()
        {
        }

        void EventStartDead()
        {
        }

        void LateUpdate()
        {
            Vector3 currentPosition = transform.position;
            Vector3 newPosition = gameCube_.transform.position;
            newPosition += position_;

            Vector3 dist = currentPosition - newPosition;
            // A squared distance above 3, about 1.73 units, between the old and new position
            // counts as a jump, and every trail is expired so it gets respawned.
            if (dist.sqrMagnitude > 3.0f)
            {
                DisableAll();
            }

            transform.position = newPosition;

            float frameTime = MassUtils.GetFrameTime(Time.smoothDeltaTime);

            UpdateTrails(frameTime);
        }

        void UpdateTrails(float _frameTime)
        {
            for (int i = 0; i < particles_.Count; i++)
            {
                ParticleConfig pc = particles_[i];
                pc.timeLeft_ -= _frameTime;
                // A time of exactly 0 marks a freshly spawned trail; it gets its length here.
                if (pc.trail_.time == 0.0f)
                {
                    pc.trail_.time = pc.trailTime_;
                }

                if (pc.timeLeft_ <= 0.0f)
                {
                    // The fade is linear: each second past expiry removes 4 seconds of trail,
                    // reaching 0 at timeLeft_ = -trailTime_/4; for example, trailTime_ 2 and
                    // timeLeft_ -0.25 give a time of 1.
                    pc.trail_.time = pc.trailTime_ + 4.0f * pc.timeLeft_;
                }

                particles_[i] = pc;
            }

            bool trailReplaced = true;
            int index = -1;

            // Each scan replaces only the first faded trail and then rescans until none qualifies;
            // a replaced entry gets a new countdown from timeRandom_ and so stops matching once
            // that value is above its new -trailTime_/4.
            while (trailReplaced)
            {
                trailReplaced = false;

                index = -1;
                for (int i = 0; i < particles_.Count; i++)
                {
                    ParticleConfig pc = particles_[i];
                    if (pc.timeLeft_ <= (-pc.trailTime_ / 4.0f) && pc.trail_ != null)
                    {
                        index = i;
                        break;
                    }
                }

                if (index >= 0)
                {
                    trailReplaced = true;

                    ParticleConfig pc = particles_[index];

                    // The old trail is zeroed and returned to the pool before a new one takes over
                    // the same list slot.
                    pc.trail_.time = 0.0f;
                    SolvaVo.Collections.PoolManager.ReleaseObject(pc.trail_.gameObject);

                    GameObject trail = SolvaVo.Collections.PoolManager.SpawnObject(trailPrefab_);
                    trail.transform.parent = transform;
                    float xRand = (int)Random.Range(-positionStartRandom_.x, positionStartRandom_.x);
                    float yRand = (int)Random.Range(-positionStartRandom_.y, positionStartRandom_.y);
                    float zRand = (int)Random.Range(-positionStartRandom_.z, positionStartRandom_.z);
                    trail.transform.localPosition = new Vector3(xRand, yRand, zRand);
                    trail.transform.localScale = Vector3.one;

                    TrailRenderer tr = trail.GetComponent<TrailRenderer>();
                    tr.startWidth = Random.Range(sizeStartRandom_.x, sizeStartRandom_.y);
                    tr.endWidth = Random.Range(sizeEndRandom_.x, sizeEndRandom_.y);
                    float timeRand = Random.Range(timeRandom_.x, timeRandom_.y);
                    pc.timeLeft_ = timeRand;
                    timeRand = Random.Range(trailTimeRandom_.x, trailTimeRandom_.y);
                    // The new trail receives its trailTime_ in the first loop of the next frame's
                    // UpdateTrails.
                    tr.time = 0.0f;
                    pc.trailTime_ = timeRand;

                    pc.trail_ = tr;

                    particles_[index] = pc;
                }
            }
        }
    }
}
