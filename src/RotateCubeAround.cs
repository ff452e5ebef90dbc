using UnityEngine;

/// <summary>
/// Spins its transform about its local axes while enabled; a pickup turns it off when paused.
/// </summary>
public class RotateCubeAround : MonoBehaviour
{
    // Degrees per second about each local axis.
    public Vector3 speed_ = new Vector3(0.0f, 90.0f, 0.0f);

    void Update()
    {
        transform.localRotation = transform.localRotation * Quaternion.Euler(speed_ * MassUtils.GetFrameTime(Time.deltaTime));
    }
}
