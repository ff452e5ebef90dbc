/*
 * A pickup placed either on a ring-shaped tube segment between two cross-sections or on a terrain
 * element, and removed when a cube touches it. The first SetCollectablePosition overload computes
 * a world pose from position_ used as local coordinates: x across an angular slice, y along the
 * surface normal, z along the segment. The second stores a height offset and registers with the
 * terrain element, and RefreshPosition applies that offset to a given position. CheckCollision
 * runs a sphere-overlap test, hands a pooled collect effect to the cube and switches to DEAD,
 * which deactivates the object.
 */
using UnityEngine;
public class GameCollectable : MonoBehaviour
{
    public enum Type
    {
        COINS,
    }
    public enum State
    {
        ALIVE,
        DEAD,
    }
    public Type type_;
    public int amount_;
    public Vector3 position_;
    public float radius_;
    private State state_;
    public GameObject collectPrefab_;
    private Vector3 positionToTerrain_;
    public RotateCubeAround rotateCubeAround_;
    /// <summary>
    /// The ring is cut into _idMax equal angular slices and _id picks one; both end circles lie in
    /// the plane of their rotation's right and up axes.
    /// </summary>
    public void SetCollectablePosition(int _id, int _idMax, Vector3 _positionStart, Vector3 _positionEnd, Quaternion _rotationStart, Quaternion _rotationEnd, float _radiusStart, float _radiusEnd)
    {
        StartState(State.ALIVE);
        Vector3 start_vector_x = _rotationStart * Vector3.right;
        Vector3 end_vector_x = _rotationEnd * Vector3.right;
        Vector3 start_vector_y = _rotationStart * Vector3.up;
        Vector3 end_vector_y = _rotationEnd * Vector3.up;
        // Example: _id 1 of _idMax 4 gives a centre angle of π/2, so the slice edges computed
        // below sit at π/4 and 3π/4.
        float start_angle = 2.0f * Mathf.PI * _id / _idMax;
        float temp_current_angle = start_angle - Mathf.PI / _idMax;
        float cos_1 = Mathf.Cos(temp_current_angle);
        float sin_1 = Mathf.Sin(temp_current_angle);
        float temp_current_angle_1 = start_angle + Mathf.PI / _idMax;
        float cos_2 = Mathf.Cos(temp_current_angle_1);
        float sin_2 = Mathf.Sin(temp_current_angle_1);
        // Slice edge points on the start and end circles; the start and end pairs share the same
        // angles.
        Vector3 box_start_1 = _positionStart + _radiusStart * start_vector_x * cos_1 + _radiusStart * start_vector_y * sin_1;
        Vector3 box_start_2 = _positionStart + _radiusStart * start_vector_x * cos_2 + _radiusStart * start_vector_y * sin_2;
        Vector3 box_end_1 = _positionEnd + _radiusEnd * end_vector_x * cos_1 + _radiusEnd * end_vector_y * sin_1;
        Vector3 box_end_2 = _positionEnd + _radiusEnd * end_vector_x * cos_2 + _radiusEnd * end_vector_y * sin_2;
        float temp_convert = 0.0f;
        Vector3 current_start = Vector3.zero;
        // Blends along the straight chord between the two edges by position_.x, relative to the
        // circle centre; a chord point lies inside the circle.
        current_start.x = box_start_1.x - _positionStart.x + position_.x * (box_start_2.x - box_start_1.x);
        current_start.y = box_start_1.y - _positionStart.y + position_.x * (box_start_2.y - box_start_1.y);
        current_start.z = box_start_1.z - _positionStart.z + position_.x * (box_start_2.z - box_start_1.z);
        // Rescaling to _radiusStart pushes the chord point back out onto the circle, so the point
        // follows the arc rather than the chord.
        temp_convert = _radiusStart / current_start.magnitude;
        current_start.x *= temp_convert;
        current_start.y *= temp_convert;
        current_start.z *= temp_convert;
        current_start.x += _positionStart.x;
        current_start.y += _positionStart.y;
        current_start.z += _positionStart.z;
        Vector3 current_end = Vector3.zero;
        current_end.x = box_end_1.x - _positionEnd.x + position_.x * (box_end_2.x - box_end_1.x);
        current_end.y = box_end_1.y - _positionEnd.y + position_.x * (box_end_2.y - box_end_1.y);
        current_end.z = box_end_1.z - _positionEnd.z + position_.x * (box_end_2.z - box_end_1.z);
        temp_convert = _radiusEnd / current_end.magnitude;
        current_end.x *= temp_convert;
        current_end.y *= temp_convert;
        current_end.z *= temp_convert;
        current_end.x += _positionEnd.x;
        current_end.y += _positionEnd.y;
        current_end.z += _positionEnd.z;
        // Each normal points from the surface point toward its circle centre.
        Vector3 normal_start = (_positionStart - current_start).normalized;
        Vector3 normal_end = (_positionEnd - current_end).normalized;
        // position_.z moves the point from the start circle (0) to the end circle (1).
        Vector3 final_point_middle = current_start + (current_end - current_start) * position_.z;
        Vector3 final_normal_middle = (normal_start + (normal_end - normal_start) * position_.z).normalized;
        // A positive position_.y therefore moves the point inward, toward the tube axis.
        final_point_middle += final_normal_middle * position_.y;
        transform.position = final_point_middle;
        // Rolls about local z by the angle interpolated between the slice edges, converted from
        // radians to degrees, then applies the slerped cross-section rotation.
        Quaternion temp_rotation_z = Quaternion.Euler(0.0f, 0.0f, (temp_current_angle + (temp_current_angle_1 - temp_current_angle) * position_.x) * 180.0f / Mathf.PI);
        Quaternion rotation_middle = Quaternion.Slerp(_rotationStart, _rotationEnd, position_.z);
        transform.rotation = rotation_middle * temp_rotation_z;
    }
    public void SetCollectablePosition(GameTerrainElement _element, int _collectableNumber, int _width, float _terrainWidth, Vector3 _position, Quaternion _rotation)
    {
        StartState(State.ALIVE);
        // Only position_.y is used here, as a height along _rotation's up axis.
        positionToTerrain_ = _rotation * Vector3.up * position_.y;
        _element.AddCollectable(this);
    }
    public void RefreshPosition(Vector3 _position, Vector3 _scale)
    {
        transform.position = _position + positionToTerrain_;
        transform.localScale = _scale;
    }
    /// <summary>
    /// The state decides whether the GameObject is active: ALIVE shows it, DEAD hides it.
    /// </summary>
    void StartState(State _state)
    {
        state_ = _state;
        switch (state_)
        {
            case State.ALIVE:
                MassUtils.SetActive(gameObject, true);
                break;
            case State.DEAD:
                MassUtils.SetActive(gameObject, false);
                break;
        }
    }
    bool IsAlive()
    {
        return state_ == State.ALIVE;
    }
    public bool CheckCollision(CubeTube.GameCube _gameCube)
    {
        // A dead collectable never collides again, so each one is picked up at most once.
        if (IsAlive() == false)
        {
            return false;
        }

        var distance = (_gameCube.transform.position - transform.position).magnitude;
        // Spheres overlap when the centre distance is below the sum of the radii.
        if (distance < _gameCube.radius_ + radius_)
        {
            AddCollectToCube(_gameCube);
            StartState(State.DEAD);
            return true;
        }
        return false;
    }
    void AddCollectToCube(CubeTube.GameCube _gameCube)
    {
        // If the prefab is missing, the pool returns nothing, or the instance lacks
        // GameCubeCollect, no animation is added, but the collectable still dies.
        GameCubeCollect collect = null;
        if (collectPrefab_ != null)
        {
            GameObject instance = SolvaVo.Collections.PoolManager.SpawnObject(collectPrefab_);
            if (instance != null)
            {
                collect = instance.GetComponent<GameCubeCollect>();
                if (collect != null)
                {
                    _gameCube.AddCollectAnimation(collect);
                }
            }
        }
    }
    void OnEnable()
    {
        // OnEnable and OnDisable pair registration and removal of the pause listener, so
        // deactivation on death also unregisters it.
        rotateCubeAround_.enabled = true;
        CubeTube.GameCube.AddPauseListener(EventPause);
    }
    void OnDisable()
    {
        rotateCubeAround_.enabled = false;
        CubeTube.GameCube.RemovePauseListener(EventPause);
    }
    void EventPause(bool _pauseStart)
    {
        // Rotation stops while the game is paused and resumes when the pause ends.
        rotateCubeAround_.enabled = !_pauseStart;
    }
}
