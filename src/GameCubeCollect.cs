/*
 * Runs a timed, pooled collect effect. Play restarts the particles and the timer, the caller feeds
 * elapsed time to UpdateAnimation, and the effect counts as playing until the timer reaches
 * deathAnimationTime_. Nothing here stops or releases it automatically; Stop halts the particles
 * and returns the object to the pool.
 */
using UnityEngine;

public class GameCubeCollect : MonoBehaviour
{
    public float deathAnimationTime_;

    public ParticleSystem particleSystem_;

    private State state_;
    private float timer_;

    private enum State
    {
        ALIVE,
        DEAD
    }

    public void Play()
    {
        state_ = State.ALIVE;
        timer_ = 0.0f;

        if (particleSystem_ != null)
        {
            particleSystem_.Play();
        }
    }

    public void UpdateAnimation(float _time)
    {
        timer_ += _time;

        switch (state_)
        {
            case State.ALIVE:
                {
                    // If deathAnimationTime_ is 0, the first update already ends the effect.
                    if (timer_ >= deathAnimationTime_)
                    {
                        state_ = State.DEAD;
                    }
                }
                break;
            case State.DEAD:
                {
                }
                break;
        }
    }

    public bool isPlaying()
    {
        return state_ == State.ALIVE;
    }

    public void Stop()
    {
        if (particleSystem_ != null)
        {
            particleSystem_.Stop();
        }

        state_ = State.DEAD;
        SolvaVo.Collections.PoolManager.ReleaseObject(gameObject);
    }
}
