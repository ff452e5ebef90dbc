/*
 * Places one tile of a terrain line and animates it in or out. SetTerrainPosition resets the tile,
 * offsets it sideways by its column, and either shows it at rest (menu/none) or starts a show
 * animation that rises from below while scaling up from zero. SetAnimationType switches modes
 * later: hidden collapses the scale, menu snaps the tile to rest, and game-delete starts a hide
 * that lifts and shrinks it. The owner calls UpdateNow with elapsed time each frame; it drives the
 * wait/run state machine, keeps an attached collectable following the tile, and returns whether
 * more updates are needed. Once a hide finishes, UpdateNow sets mustDelete_ and returns the
 * collectable to its pool.
 */
using System;

using UnityEngine;

using SolvaVo;
using SolvaVo.Collections;

using CubeTube;

public class GameTerrainElement : MonoBehaviour
{
	/// <summary>
	/// In UpdateNow, GAME and GAME_DELETE run the state machine, MENU and MENU_START keep updating
	/// without moving the tile, and NONE or any other value such as HIDDEN stops updating.
	/// </summary>
	public const int ANIMATION_TYPE_GAME = 0;
	public const int ANIMATION_TYPE_MENU = 10;
	public const int ANIMATION_TYPE_MENU_START = 20;
	public const int ANIMATION_TYPE_NONE = -1;
	public const int ANIMATION_TYPE_GAME_DELETE = 30;
	public const int ANIMATION_TYPE_HIDDEN = -10;

	public enum AnimationState
	{
		NONE = 0,
		SHOW_WAIT,
		SHOW_RUN,
		HIDE_WAIT,
		HIDE_RUN
	};

	public enum ElementType
	{
		GROUND = 0,
		EMPTY,
		ENEMY,
		UNKNOWN
	};

	public bool AnimCreation;

	/// <summary>
	/// timer_ is reset to 0 at each state change, so it measures time spent in the current wait or
	/// run state.
	/// </summary>
	private float timer_, animationStateWaitTime_, animationStateRunTime_;

	/// <summary>
	/// meshLocalPosition_ is assigned to transform.position, so it serves as the world rest
	/// position; animationStateVector_ is the offset from that rest position at the far end of an
	/// animation.
	/// </summary>
	private Vector3 animationStateVector_, meshLocalPosition_;

	private AnimationState animationState_ = AnimationState.NONE;

	public ElementType elementType_;

	public MeshFilter meshFilter2_;
	private Mesh mesh_;
	private Transform meshFilter2Transform_;

	public int id_;

	private Vector3 _rightStart, _rightEnd, _upStart, _upEnd;
	private Vector3 point0, point1, point2, point3;

	private int animationType_;
	private bool animationDown_;
	private float animationSpeed_;
	private float size_;

	/// <summary>
	/// Read by the owner: isUpdating_ tells whether UpdateNow still has work, and mustDelete_ is
	/// set when a hide animation completes.
	/// </summary>
	[HideInInspector]
	public bool isUpdating_, mustDelete_;
	private float distance_;
	private bool isPreloaded_;

	private GameCollectable activeCollectable_;

	// Raycasting
	private static Ray ray = new Ray();

	/// <summary>
	/// Static scratch values shared by every instance; they carry nothing meaningful between calls.
	/// </summary>
	private static Vector3 _positionCenter, _normal0, _normal1, _normal2, _normal3, _temp0, _temp1, _temp2, _temp3, _posStart, _posEnd;
	private static Vector3 _startX, _endX;

	private static float _mag, _ftempX, _ftempZ, _ftempX1, _ftempZ1, _ftempY;

	private static float _x, _x1, _x2;

	private Plane plane_;

	private void StartUpdating()
	{
		isUpdating_ = true;
	}

	private void EndUpdating()
	{
		isUpdating_ = false;
	}

	public void SetAnimationType(int _animationType)
	{
		if (animationType_ != _animationType)
		{
			int preAnimType = animationType_;
			animationType_ = _animationType;

			// A hidden tile sits at rest with zero scale, which makes it invisible.
			if (animationType_ == ANIMATION_TYPE_HIDDEN)
			{
				animationState_ = AnimationState.NONE;
				transform.position = meshLocalPosition_;
				meshFilter2Transform_.localScale = Vector3.zero;

				EndUpdating();
			}
			else if (animationType_ == ANIMATION_TYPE_MENU && preAnimType != ANIMATION_TYPE_HIDDEN)
			{
				animationState_ = AnimationState.NONE;
				transform.position = meshLocalPosition_;
				meshFilter2Transform_.localScale = Vector3.one;
				
				EndUpdating();
			}
			else if (animationType_ == ANIMATION_TYPE_GAME_DELETE)
			{
				animationState_ = AnimationState.HIDE_WAIT;
				// The delete animation waits 0–0.3 s, then over 0.25–0.5 s rises by 1–2.5 tile
				// sizes while shrinking.
				animationStateWaitTime_ = UnityEngine.Random.Range(0.0f, 0.3f);
				animationStateRunTime_ = UnityEngine.Random.Range(0.25f, 0.5f);

				animationStateVector_.x = 0.0f;
				animationStateVector_.y = size_ * UnityEngine.Random.Range(1.0f, 2.5f);
				animationStateVector_.z = 0.0f;
				
				StartUpdating();
			}

			if (activeCollectable_ != null)
			{
				RefreshCollectablePosition();
			}
		}
	}

	public bool UpdateNow(float _time)
	{
		// Even when idle, the collectable is re-synced to the tile, and the method returns false.
		if (!isUpdating_)
		{
			if (activeCollectable_ != null)
			{
				RefreshCollectablePosition();
			}

			return isUpdating_;
		}

		timer_ += _time;

		switch (animationType_)
		{
		case ANIMATION_TYPE_NONE:
			isUpdating_ = false;
			break;
		case ANIMATION_TYPE_MENU:
			break;
		case ANIMATION_TYPE_MENU_START:
			break;
		case ANIMATION_TYPE_GAME:
		case ANIMATION_TYPE_GAME_DELETE:
			switch (animationState_)
			{
			case AnimationState.NONE:
				EndUpdating();
				break;
			case AnimationState.SHOW_WAIT:
				if (timer_ >= animationStateWaitTime_)
				{
					animationState_ = AnimationState.SHOW_RUN;
					timer_ = 0.0f;
				}
				break;
			case AnimationState.SHOW_RUN:
				// Mathf.SmoothStep clamps and eases the ratio, and the offset is scaled by (1 -
				// t). For example, with a run time of 0.4 and timer_ 0.2, t is 0.5, giving half
				// the offset and half the scale; the final frame lands exactly at rest with scale
				// 1.
				float timeSpeed = Mathf.SmoothStep(0.0f, 1.0f, timer_ / animationStateRunTime_);
				transform.position = meshLocalPosition_ + animationStateVector_ * (1.0f - timeSpeed);
				meshFilter2Transform_.localScale = Vector3.one * timeSpeed;
				
				if (timer_ >= animationStateRunTime_)
				{
					animationState_ = AnimationState.NONE;
					timer_ = 0.0f;
					
					EndUpdating();
				}

				if (activeCollectable_ != null)
				{
					RefreshCollectablePosition();
				}
				break;
			case AnimationState.HIDE_WAIT:
				if (timer_ >= animationStateWaitTime_)
				{
					animationState_ = AnimationState.HIDE_RUN;
					timer_ = 0.0f;
				}
				break;
			case AnimationState.HIDE_RUN:
				
				// SmoothStep runs from 1 down to 0, so (1 - t) grows from 0 to 1: the tile moves
				// from rest toward rest plus the vector as its scale falls to zero.
				float timeSpeed2 = Mathf.SmoothStep(1.0f, 0.0f, timer_ / animationStateRunTime_);
				transform.position = meshLocalPosition_ + animationStateVector_ * (1.0f - timeSpeed2);
				meshFilter2Transform_.localScale = Vector3.one * timeSpeed2;

				if (activeCollectable_ != null)
				{
					RefreshCollectablePosition();
				}
				
				if (timer_ >= animationStateRunTime_)
				{
					animationState_ = AnimationState.NONE;
					timer_ = 0.0f;

					// The flag signals the owner to remove the tile; the collectable is released
					// here so it does not outlive the tile.
					mustDelete_ = true;
					
					EndUpdating();

					if (activeCollectable_ != null)
					{
						DeleteCollectable();
					}
				}
				break;
			}
			break;
		default:
			isUpdating_ = false;
			break;
		}

		return isUpdating_;
	}

	public void Preload()
	{
		if (!isPreloaded_ && meshFilter2_ != null)
		{
			if (mesh_ == null)
			{
				// Reading MeshFilter.mesh gives this renderer its own mesh instance.
				mesh_ = meshFilter2_.mesh;
			}

			if (meshFilter2Transform_ == null)
			{
				meshFilter2Transform_ = meshFilter2_.transform;
			}

			isPreloaded_ = true;
		}
	}

	private void RefreshCollectablePosition()
	{
		if (activeCollectable_ != null)
		{
			activeCollectable_.RefreshPosition(transform.position, meshFilter2Transform_.localScale);
		}
	}

	public void DeleteCollectable()
	{
		if (activeCollectable_ != null && activeCollectable_.gameObject != null)
		{
			// The collectable goes back to the pool instead of being destroyed, and clearing the
			// reference makes later calls do nothing.
			PoolManager.ReleaseObject(activeCollectable_.gameObject);

			activeCollectable_ = null;
		}
	}

	public void AddCollectable(GameCollectable _collectable)
	{
		activeCollectable_ = _collectable;
		// Snaps the new collectable straight to the tile's current position and scale.
		RefreshCollectablePosition();
	}

	public void SetTerrainPosition(Vector3 _cameraPosition, int _id, int _width, Vector3 _positionStart, Vector3 _positionEnd, Quaternion _rotationStart, Quaternion _rotationEnd, Quaternion _averageRotation, float _size, Quaternion _rotation, int _animationType = ANIMATION_TYPE_MENU)
	{
		if (!isPreloaded_)
		{
			Preload();
		}

		if (activeCollectable_ != null)
		{
			DeleteCollectable();
		}

		activeCollectable_ = null;

		animationType_ = _animationType;
		size_ = _size;

		_upStart = _rotationStart * Vector3.up;
		_upEnd = _rotationEnd * Vector3.up;
		
		// The midpoint of the line segment is the centre around which the columns are spread.
		_positionCenter.x = (_positionStart.x + _positionEnd.x) * 0.5f;
		_positionCenter.y = (_positionStart.y + _positionEnd.y) * 0.5f;
		_positionCenter.z = (_positionStart.z + _positionEnd.z) * 0.5f;

		transform.localRotation = _rotation;

		transform.localScale = Vector3.one * size_;

		_rightStart = _rotationStart * Vector3.right;

		// The column offset is (_id - (width - 1) / 2) * size along the start rotation's right
		// axis. For example, width 3 and size 2 give offsets -2, 0 and +2 for ids 0, 1 and 2.
		Vector3 position = _positionCenter + _rightStart * ((_id - (_width - 1) * 0.5f) * size_);

		meshLocalPosition_ = position;

		timer_ = 0;
		mustDelete_ = false;


		if (animationType_ == ANIMATION_TYPE_MENU || animationType_ == ANIMATION_TYPE_NONE)
		{
			animationState_ = AnimationState.NONE;
			transform.position = meshLocalPosition_;
			meshFilter2Transform_.localScale = Vector3.one;

			EndUpdating();
		}
		else if (animationType_ == ANIMATION_TYPE_GAME)
		{
			animationState_ = AnimationState.SHOW_WAIT;
			animationStateWaitTime_ = UnityEngine.Random.Range(0.0f, 0.3f);
			animationStateRunTime_ = UnityEngine.Random.Range(0.25f, 0.5f);

			animationStateVector_.x = 0.0f;
			// The show animation starts 2–4 tile sizes below rest with zero scale and eases up to
			// full size.
			animationStateVector_.y = -size_ * UnityEngine.Random.Range(2.0f, 4.0f);
			animationStateVector_.z = 0.0f;

			transform.position = meshLocalPosition_ + animationStateVector_;
			meshFilter2Transform_.localScale = Vector3.zero;

			StartUpdating();
		}
		else
		{
			// Other types are only logged; the animation state and the transform keep their
			// earlier values.
			MassUtils.Log("SetTerrainPosition state unknown: " + animationType_);
		}
	}

	/// <summary>
	/// Tests only against plane_, an infinite plane, so the tile's edges play no part in the
	/// result.
	/// </summary>
	public bool ColideWithSphere(Vector3 _position, Vector3 _up, float _radius)
	{
		ray.origin = _position;
		ray.direction = -_up;

		float enter;

		// Counts as a hit when the plane lies within _radius either way along the ray cast
		// opposite to _up; a plane behind the origin fails Raycast with a negative enter.
		if ((plane_.Raycast(ray, out enter) || enter < 0.0f) && enter <= _radius && enter >= -_radius)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns the squared distance to the tile position offset by the midpoint of point0 and
	/// point1, so callers must compare it against squared thresholds.
	/// </summary>
	public float GetDistanceFromPosition(Vector3 _position)
	{
		return (_position - (transform.position + (point0 + point1) * 0.5f)).sqrMagnitude;
	}
}
