using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The trail behind the cube: its transform's positions of the last time_ seconds, newest first.
/// The cube updates it after moving, so the trail never lags a frame behind.
/// </summary>
public class RealTrailRenderer : MonoBehaviour
{
    public float time_ = 0.25f;

    private List<Vector3> positions_ = new List<Vector3>();
    private List<float> ages_ = new List<float>();
    private bool playing_ = false;

    public List<Vector3> GetPositions()
    {
        return positions_;
    }

    public void ResetTrail()
    {
        positions_.Clear();
        ages_.Clear();
    }

    public void Play()
    {
        playing_ = true;
    }

    /// <summary>
    /// Stops adding points; the ones left fade out as they age.
    /// </summary>
    public void Stop()
    {
        playing_ = false;
    }

    public void UpdateTrail(float _time)
    {
        for (int i = 0; i < ages_.Count; i++)
        {
            ages_[i] += _time;
        }

        // The oldest points are at the end, so the expired ones come off the back.
        while (ages_.Count > 0 && ages_[ages_.Count - 1] > time_)
        {
            ages_.RemoveAt(ages_.Count - 1);
            positions_.RemoveAt(positions_.Count - 1);
        }

        if (playing_)
        {
            positions_.Insert(0, transform.position);
            ages_.Insert(0, 0.0f);
        }
    }
}
