using UnityEngine;

namespace CubeTube
{
/// <summary>
/// Follows the target cube and pans sideways once the cube enters an edge band marked by two UI
/// rectangles.
/// </summary>
public class GameCamera : MonoBehaviour {
	public GameCube target_ = null;
	public float cameraDistance_ = 10.0f;
	public float cameraAngleX_ = 0.0f;
	public float cameraPositionX_ = 0.0f;
	public float cameraMoveRight_ = 0.0f;
	private float currentCameraRight_ = 0.0f;


	private Camera camera_;
	public GameTerrain gameTerrain_;
	public Vector3 menuCameraPosition_ = Vector3.zero;
	public Vector3 menuCameraRotationAngles_ = Vector3.zero;
	public Vector3 gameCameraPosition_ = Vector3.zero;
	public Vector3 gameCameraRotationAngles_ = Vector3.zero;
	public Transform backgroundAmbient_ = null;
	public Transform backgroundAmbientMenuPosition_ = null;
	public Transform backgroundAmbientGamePosition_ = null;

	public Camera gameCamera_ = null;
	public Camera canvasCamera_ = null;
	public RectTransform cameraRectangleRightUp_ = null;
	public RectTransform cameraRectangleLeftDown_ = null;

	private Vector2 size_ = Vector2.one;
	private Vector3 rightCenterRightUp_ = Vector3.zero;
	private Vector3 rightCenterLeftDown_ = Vector3.zero;
	private Vector3 leftCenterRightUp_ = Vector3.zero;
	private Vector3 leftCenterLeftDown_ = Vector3.zero;
	private Vector3 center_ = Vector3.zero;

	private Vector3 previousTargetViewportPosition_ = Vector3.zero;
	private Vector3 previousGameCameraPosition_ = Vector3.zero;

	// Use this for initialization
	void Start () {
		camera_ = GetComponent<Camera>();

		// GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so [0] and [2] are
		// the band's diagonal corners. Needs both rectangles and canvasCamera_ assigned.
		Vector3[] corners = new Vector3[4];
		cameraRectangleRightUp_.GetWorldCorners ( corners);
		rightCenterRightUp_ = canvasCamera_.WorldToViewportPoint (corners [2]);
		rightCenterLeftDown_ = canvasCamera_.WorldToViewportPoint (corners [0]);


		// The same array is refilled here, so the right band's corners must be converted before
		// this call.
		cameraRectangleLeftDown_.GetWorldCorners ( corners);
		leftCenterRightUp_ = canvasCamera_.WorldToViewportPoint (corners [2]);
		leftCenterLeftDown_ = canvasCamera_.WorldToViewportPoint (corners [0]);

		center_ = (rightCenterLeftDown_ + leftCenterRightUp_) * 0.5f;

	}

	void OnEnable()
	{
		camera_ = GetComponent<Camera>();
	}

	public void RestartCamera()
	{
		if (backgroundAmbient_ != null && backgroundAmbientGamePosition_ != null) {
			backgroundAmbient_.transform.position = backgroundAmbientGamePosition_.transform.position;
			backgroundAmbient_.transform.rotation = backgroundAmbientGamePosition_.transform.rotation;
			backgroundAmbient_.transform.localScale = backgroundAmbientGamePosition_.transform.localScale;
		}
	}

	public void RestartMenuCamera()
	{
		previousTargetViewportPosition_ = Vector3.zero;
		// The x offset restarts at zero, while height and depth come from the game offsets.
		previousGameCameraPosition_ = previousTargetViewportPosition_ + Vector3.forward * gameCameraPosition_.z + Vector3.up * gameCameraPosition_.y;
		currentCameraRight_ = 0.0f;

		Vector3 v = Vector3.zero;
		v.y = target_.radius_;
		// Lifts the menu view by the cube's radius.
		transform.position = v + menuCameraPosition_;
		transform.eulerAngles = menuCameraRotationAngles_;

		if (backgroundAmbient_ != null && backgroundAmbientMenuPosition_ != null) {
			backgroundAmbient_.transform.position = backgroundAmbientMenuPosition_.transform.position;
			backgroundAmbient_.transform.rotation = backgroundAmbientMenuPosition_.transform.rotation;
			backgroundAmbient_.transform.localScale = backgroundAmbientMenuPosition_.transform.localScale;
		}

	}



	/// <summary>
	/// Holds y and z at a fixed offset from the terrain and lets x build up frame by frame.
	/// </summary>
	private Vector3 GetGameCameraPosition(float _time)
	{

		Vector3 v;
		Vector3 targetPosition = target_.GetCameraTargetPosition();
		Vector3 playerDirection = target_.GetCameraMoveDirection();



		Vector3 targetViewportPosition = gameCamera_.WorldToViewportPoint(targetPosition);
		Vector3 maVector3 = targetPosition;
		// This stores the target's world position, not a viewport point, so the difference is
		// world movement since the last call.
		Vector3 vector3 = maVector3 - previousTargetViewportPosition_;
		previousTargetViewportPosition_ = maVector3;

		Vector3 moveTarget = Vector3.zero;

		float movevecX = playerDirection.x;
		float movevecZ  = playerDirection.z;
		// With zero time there is no velocity, so the camera does not pan.
		if (_time > 0.0f) {
			moveTarget = vector3 / _time;
			float mamuz = 0.0f;
			float rx = 0.0f;
		GameTerrain.TerrainType t = target_.gameTerrain_.GetCurrentTerrainRingType(target_.ringPosition_);
			switch(t) {
				case GameTerrain.TerrainType.FORWARD_RIGHT:
				case GameTerrain.TerrainType.FORWARD_RIGHT_DOWN:
				case GameTerrain.TerrainType.FORWARD_RIGHT_UP:
				// 0.01 is a dead zone, so tiny direction noise does not count as movement.
				if (movevecX < -0.01f) {
					mamuz = 1.0f;
				} else if (movevecX > 0.01f) {
					mamuz = -1.0f;
				} else if (movevecZ < -0.01f) {
					rx = -1.0f;
				} else if (movevecZ > 0.01f) {
					rx = 1.0f;
				}
				break;
			case GameTerrain.TerrainType.FORWARD_LEFT:
			case GameTerrain.TerrainType.FORWARD_LEFT_DOWN:
			case GameTerrain.TerrainType.FORWARD_LEFT_UP:
				if (movevecX < -0.01f) {
					mamuz = -1.0f;
				} else if (movevecX > 0.01f) {
					mamuz = 1.0f;
				} else if (movevecZ < -0.01f) {
					rx = 1.0f;
				} else if (movevecZ > 0.01f) {
					rx = -1.0f;
				}
				break;
			case GameTerrain.TerrainType.TURN_RIGHT:
				break;
			case GameTerrain.TerrainType.TURN_LEFT:
				break;
			}

			// On curved segments, depth movement adds 200 units per second sideways. At _time 0.02
			// that is 4.
			if (rx > 0.0f) {
				moveTarget.x += _time * 200;
				movevecX = 1.0f;
			} else if (rx < 0.0f) {
				moveTarget.x -= _time * 200;
				movevecX = -1.0f;
			}

		}

		v = previousGameCameraPosition_;
		v.y = target_.terrainPosition_.y + gameCameraPosition_.y;
		v.z = target_.terrainPosition_.z + gameCameraPosition_.z;


		if (movevecX > 0.01f) {
			// Pans only past the band's inner edge. With edges 0.7 and 0.9 and the cube at 0.8,
			// the factor is 0.5.
			if (targetViewportPosition.x > rightCenterLeftDown_.x) {
				float mamuz = 1.0f * (targetViewportPosition.x - rightCenterLeftDown_.x) / (rightCenterRightUp_.x - rightCenterLeftDown_.x);
				float r = mamuz * moveTarget.x;
				v.x += r * _time;
			}
		} else if (movevecX < -0.01f) {
			if (targetViewportPosition.x < leftCenterRightUp_.x) {
				// Mirrors the right side: the factor grows from 0 at the inner edge as the cube
				// moves further left.
				float mamuz = -1.0f * (targetViewportPosition.x - leftCenterRightUp_.x)/(leftCenterRightUp_.x - leftCenterLeftDown_.x);
				float r = mamuz * moveTarget.x;
				v.x += r * _time;
			}
		}



		previousGameCameraPosition_ = v;

		return v;
	}
	
	public void UpdateCamera (float _time) {
		Quaternion rotationQuaternion = Quaternion.identity;
		
		Quaternion cameraRotationY = rotationQuaternion;
		Quaternion cameraRotationX = rotationQuaternion;
		
		// All rotations are identity, so these are the world axes.
		Vector3 v3Forward = cameraRotationX * cameraRotationY * Vector3.forward;
		Vector3 v3Up = cameraRotationX * cameraRotationY * Vector3.up;
		Vector3 v3Right = cameraRotationX * cameraRotationY * Vector3.right;
		
		Vector3 v3RingPosition = target_.terrainPosition_;
		
		Vector3 cameraPosition = GetGameCameraPosition(_time);
		
		Vector3 maVector3 = target_.transform.position;
		
		Vector3 vecACmera = transform.position - maVector3;
		Vector3 vvvv = cameraPosition - maVector3;
		
		// Slerp with 0.97 moves the offset around the cube most of the way to the goal on each
		// call. The smoothing therefore depends on how often this is called.
		vvvv = Vector3.Slerp (vecACmera, vvvv, 0.97f);
		transform.position = maVector3 + vvvv;
		
		
		
		
		Quaternion rotat = cameraRotationX * cameraRotationY * Quaternion.Euler (gameCameraRotationAngles_);
		rotat = Quaternion.Slerp (transform.rotation, rotat, 0.97f);
		transform.rotation = rotat;
		return;
	}

		
		
		
	public void UpdateCameraMenuStart(float _percent)	
	{
		Quaternion rotationQuaternion = Quaternion.identity;

			Quaternion cameraRotationY = rotationQuaternion;
			Quaternion cameraRotationX = rotationQuaternion;

			Vector3 v3Forward = cameraRotationX * cameraRotationY * Vector3.forward;
			Vector3 v3Up = cameraRotationX * cameraRotationY * Vector3.up;
			Vector3 v3Right = cameraRotationX * cameraRotationY * Vector3.right;

		Vector3 v3RingPosition = target_.terrainPosition_;

		// Scaling the time by _percent makes the pan grow as the transition proceeds. The tracking
		// state still advances on every call.
		Vector3 cameraPosition = GetGameCameraPosition (_percent * MassUtils.GetFrameTime(Time.smoothDeltaTime));


		{
			Vector3 vec = v3RingPosition + v3Forward * (menuCameraPosition_.z - MainMenu.startSkinPosition_.z) + v3Up * menuCameraPosition_.y;


			Quaternion v0 = cameraRotationX * cameraRotationY * Quaternion.Euler(menuCameraRotationAngles_);

			Quaternion rotat = cameraRotationX * cameraRotationY * Quaternion.Euler(gameCameraRotationAngles_);
		
			// Lerp and Slerp clamp _percent to [0,1], so 0 gives the menu view and 1 the game
			// view.
			transform.position = Vector3.Lerp (vec, cameraPosition, _percent);

			transform.rotation = Quaternion.Slerp (v0, rotat, _percent);
		}

		if (backgroundAmbient_ != null && backgroundAmbientGamePosition_ != null && backgroundAmbientMenuPosition_ != null) {
			// Blends local transforms, while the restart methods copy world ones.
			backgroundAmbient_.transform.localPosition = Vector3.Lerp(backgroundAmbientMenuPosition_.transform.localPosition, backgroundAmbientGamePosition_.transform.localPosition, _percent);
			backgroundAmbient_.transform.localRotation = Quaternion.Slerp(backgroundAmbientMenuPosition_.transform.localRotation, backgroundAmbientGamePosition_.transform.localRotation, _percent);
			backgroundAmbient_.transform.localScale = Vector3.Lerp(backgroundAmbientMenuPosition_.transform.localScale, backgroundAmbientGamePosition_.transform.localScale, _percent);
		}
		
		return;
	}


}
}
