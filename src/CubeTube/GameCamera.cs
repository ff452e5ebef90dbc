/*
 * Positions a follow camera for a target cube and blends it between a menu pose and a gameplay
 * pose. Start turns two UI rectangles into viewport-space pan zones. The camera shifts sideways
 * only when the target's viewport x enters the zone on the side it is moving toward.
 * GetGameCameraPosition keeps the previous target and camera positions between calls, so
 * RestartMenuCamera resets them before a run. Start must run before any update so the zone bounds
 * exist.
 */
using UnityEngine;

namespace CubeTube
{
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
	/// <summary>
	/// Pan zone bounds in viewport fractions (0 to 1), filled in Start: the right zone comes from
	/// cameraRectangleRightUp_ and the left zone from cameraRectangleLeftDown_.
	/// </summary>
	private Vector3 rightCenterRightUp_ = Vector3.zero;
	private Vector3 rightCenterLeftDown_ = Vector3.zero;
	private Vector3 leftCenterRightUp_ = Vector3.zero;
	private Vector3 leftCenterLeftDown_ = Vector3.zero;
	private Vector3 center_ = Vector3.zero;

	/// <summary>
	/// The target position gives a per-call velocity. The camera position carries the accumulated x
	/// pan, because only y and z are recomputed each call.
	/// </summary>
	private Vector3 previousTargetPosition_ = Vector3.zero;
	private Vector3 previousGameCameraPosition_ = Vector3.zero;

	// Use this for initialization
	void Start () {
		camera_ = GetComponent<Camera>();

		// GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so index 0 is the
		// lower-left corner and index 2 is the upper-right.
		Vector3[] corners = new Vector3[4];
		cameraRectangleRightUp_.GetWorldCorners ( corners);
		rightCenterRightUp_ = canvasCamera_.WorldToViewportPoint (corners [2]);
		rightCenterLeftDown_ = canvasCamera_.WorldToViewportPoint (corners [0]);


		cameraRectangleLeftDown_.GetWorldCorners ( corners);
		leftCenterRightUp_ = canvasCamera_.WorldToViewportPoint (corners [2]);
		leftCenterLeftDown_ = canvasCamera_.WorldToViewportPoint (corners [0]);

		center_ = (rightCenterLeftDown_ + leftCenterRightUp_) * 0.5f;

	}

	void OnEnable()
	{
		camera_ = GetComponent<Camera>();
	}

	/// <summary>
	/// Moves only the background to its game marker; the camera and the stored history are left
	/// untouched. The background is optional, hence the null checks.
	/// </summary>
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
		// Clears the history so the next pan starts at x = 0, with the game offset applied on y
		// and z.
		previousTargetPosition_ = Vector3.zero;
		previousGameCameraPosition_ = previousTargetPosition_ + Vector3.forward * gameCameraPosition_.z + Vector3.up * gameCameraPosition_.y;
		currentCameraRight_ = 0.0f;

		Vector3 radiusOffset = Vector3.zero;
		// Raises the menu pose by the target's radius_.
		radiusOffset.y = target_.radius_;
		transform.position = radiusOffset + menuCameraPosition_;
		transform.eulerAngles = menuCameraRotationAngles_;

		if (backgroundAmbient_ != null && backgroundAmbientMenuPosition_ != null) {
			backgroundAmbient_.transform.position = backgroundAmbientMenuPosition_.transform.position;
			backgroundAmbient_.transform.rotation = backgroundAmbientMenuPosition_.transform.rotation;
			backgroundAmbient_.transform.localScale = backgroundAmbientMenuPosition_.transform.localScale;
		}

	}



	/// <summary>
	/// Turns the target's displacement into a velocity. For example, 0.5 units moved in 0.02 s
	/// gives 25 units/s. When _time is 0 the division is skipped, moveTarget stays zero and no pan
	/// happens, but the stored target position still updates.
	/// </summary>
	private Vector3 GetGameCameraPosition(float _time)
	{

		Vector3 cameraPosition;
		Vector3 targetPosition = target_.GetCameraTargetPosition();
		Vector3 playerDirection = target_.GetCameraMoveDirection();



		Vector3 targetViewportPosition = gameCamera_.WorldToViewportPoint(targetPosition);
		// The difference is the target's world movement since the last call.
		Vector3 targetMove = targetPosition - previousTargetPosition_;
		previousTargetPosition_ = targetPosition;

		Vector3 moveTarget = Vector3.zero;

		float moveDirectionX = playerDirection.x;
		float moveDirectionZ  = playerDirection.z;
		if (_time > 0.0f) {
			moveTarget = targetMove / _time;
			float sideSign = 0.0f;
			float depthSign = 0.0f;
		GameTerrain.TerrainType terrainType = target_.gameTerrain_.GetCurrentTerrainRingType(target_.ringPosition_);
			// X movement is tested first, so depthSign is set only when |x| is at most 0.01. On
			// FORWARD_RIGHT pieces, moving toward +z gives +1. On FORWARD_LEFT pieces the sign is
			// mirrored. Turn pieces leave it zero.
			switch(terrainType) {
				case GameTerrain.TerrainType.FORWARD_RIGHT:
				case GameTerrain.TerrainType.FORWARD_RIGHT_DOWN:
				case GameTerrain.TerrainType.FORWARD_RIGHT_UP:
				if (moveDirectionX < -0.01f) {
					sideSign = 1.0f;
				} else if (moveDirectionX > 0.01f) {
					sideSign = -1.0f;
				} else if (moveDirectionZ < -0.01f) {
					depthSign = -1.0f;
				} else if (moveDirectionZ > 0.01f) {
					depthSign = 1.0f;
				}
				break;
			case GameTerrain.TerrainType.FORWARD_LEFT:
			case GameTerrain.TerrainType.FORWARD_LEFT_DOWN:
			case GameTerrain.TerrainType.FORWARD_LEFT_UP:
				if (moveDirectionX < -0.01f) {
					sideSign = -1.0f;
				} else if (moveDirectionX > 0.01f) {
					sideSign = 1.0f;
				} else if (moveDirectionZ < -0.01f) {
					depthSign = 1.0f;
				} else if (moveDirectionZ > 0.01f) {
					depthSign = -1.0f;
				}
				break;
			case GameTerrain.TerrainType.TURN_RIGHT:
				break;
			case GameTerrain.TerrainType.TURN_LEFT:
				break;
			}

			// Depth movement is turned into a sideways pan: 200 units/s are added to the x
			// velocity and the direction is forced. At _time 0.02 that adds 4 to moveTarget.x.
			if (depthSign > 0.0f) {
				moveTarget.x += _time * 200;
				moveDirectionX = 1.0f;
			} else if (depthSign < 0.0f) {
				moveTarget.x -= _time * 200;
				moveDirectionX = -1.0f;
			}

		}

		// Starts from the last camera position to keep the accumulated x, while y and z follow
		// terrainPosition_ plus the game offset.
		cameraPosition = previousGameCameraPosition_;
		cameraPosition.y = target_.terrainPosition_.y + gameCameraPosition_.y;
		cameraPosition.z = target_.terrainPosition_.z + gameCameraPosition_.z;


		if (moveDirectionX > 0.01f) {
			if (targetViewportPosition.x > rightCenterLeftDown_.x) {
				// Fraction of the way into the right zone. With the zone at 0.6–0.9 and the target
				// at 0.75, this gives 0.5. Past the zone's edge it exceeds 1, so the pan speeds
				// up.
				float panFactor = 1.0f * (targetViewportPosition.x - rightCenterLeftDown_.x) / (rightCenterRightUp_.x - rightCenterLeftDown_.x);
				float pan = panFactor * moveTarget.x;
				cameraPosition.x += pan * _time;
			}
		} else if (moveDirectionX < -0.01f) {
			if (targetViewportPosition.x < leftCenterRightUp_.x) {
				// Mirror of the right case. The distance below the zone's right edge is divided by
				// the zone width and negated to stay positive. With the zone at 0.1–0.4 and the
				// target at 0.25, this gives 0.5, and the negative moveTarget.x moves the camera
				// left.
				float panFactor = -1.0f * (targetViewportPosition.x - leftCenterRightUp_.x)/(leftCenterRightUp_.x - leftCenterLeftDown_.x);
				float pan = panFactor * moveTarget.x;
				cameraPosition.x += pan * _time;
			}
		}



		previousGameCameraPosition_ = cameraPosition;

		return cameraPosition;
	}
	
	/// <summary>
	/// Moves 97% of the way toward the goal on every call, whatever _time is. The offset from the
	/// target is slerped, so both its direction and its length blend. The rotation blends the same
	/// way and, with both extra rotations at identity, equals gameCameraRotationAngles_.
	/// </summary>
	public void UpdateCamera (float _time) {
		Quaternion cameraRotationY = Quaternion.identity;
		Quaternion cameraRotationX = Quaternion.identity;
		
		Vector3 cameraPosition = GetGameCameraPosition(_time);
		
		// Uses the transform position, not GetCameraTargetPosition, as the pivot for the offset
		// blend.
		Vector3 targetPosition = target_.transform.position;
		
		Vector3 cameraOffset = transform.position - targetPosition;
		Vector3 goalOffset = cameraPosition - targetPosition;
		
		goalOffset = Vector3.Slerp (cameraOffset, goalOffset, 0.97f);
		transform.position = targetPosition + goalOffset;
		
		
		
		
		Quaternion rotation = cameraRotationX * cameraRotationY * Quaternion.Euler (gameCameraRotationAngles_);
		rotation = Quaternion.Slerp (transform.rotation, rotation, 0.97f);
		transform.rotation = rotation;
		return;
	}

		
		
		
	/// <summary>
	/// _percent 0 gives the menu pose, 1 the game pose, and 0.5 the halfway point. The frame time
	/// passed on is scaled by _percent, so at 0 no pan velocity is built.
	/// </summary>
	public void UpdateCameraMenuStart(float _percent)	
	{
			Quaternion cameraRotationY = Quaternion.identity;
			Quaternion cameraRotationX = Quaternion.identity;

			// Both rotations are identity, so these are the world axes.
			Vector3 v3Forward = cameraRotationX * cameraRotationY * Vector3.forward;
			Vector3 v3Up = cameraRotationX * cameraRotationY * Vector3.up;

		Vector3 v3RingPosition = target_.terrainPosition_;

		Vector3 cameraPosition = GetGameCameraPosition (_percent * MassUtils.GetFrameTime(Time.smoothDeltaTime));


		{
			// Anchored to the target's terrainPosition_, with the z offset reduced by
			// MainMenu.startSkinPosition_.z.
			Vector3 menuPosition = v3RingPosition + v3Forward * (menuCameraPosition_.z - MainMenu.startSkinPosition_.z) + v3Up * menuCameraPosition_.y;


			Quaternion menuRotation = cameraRotationX * cameraRotationY * Quaternion.Euler(menuCameraRotationAngles_);

			Quaternion gameRotation = cameraRotationX * cameraRotationY * Quaternion.Euler(gameCameraRotationAngles_);
		
			transform.position = Vector3.Lerp (menuPosition, cameraPosition, _percent);

			transform.rotation = Quaternion.Slerp (menuRotation, gameRotation, _percent);
		}

		// Blends in local space between the two markers and needs all three transforms; otherwise
		// the background is left as is.
		if (backgroundAmbient_ != null && backgroundAmbientGamePosition_ != null && backgroundAmbientMenuPosition_ != null) {
			backgroundAmbient_.transform.localPosition = Vector3.Lerp(backgroundAmbientMenuPosition_.transform.localPosition, backgroundAmbientGamePosition_.transform.localPosition, _percent);
			backgroundAmbient_.transform.localRotation = Quaternion.Slerp(backgroundAmbientMenuPosition_.transform.localRotation, backgroundAmbientGamePosition_.transform.localRotation, _percent);
			backgroundAmbient_.transform.localScale = Vector3.Lerp(backgroundAmbientMenuPosition_.transform.localScale, backgroundAmbientGamePosition_.transform.localScale, _percent);
		}
		
		return;
	}


}
}
