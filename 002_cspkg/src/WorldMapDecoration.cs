/*
 * Moves a decoration sprite around the world map in straight segments and drives its Animator. It
 * uses a small state machine of idle, wander and glide states that share this component's movement
 * fields. Each Update first advances the current segment and applies any pending direction change,
 * then ticks the current state, which may start a new segment or switch state. A segment set by
 * BeginNextMovement lasts its distance divided by Velocity seconds, and its compass direction
 * chooses a sprite flip and the animator's dirX and dirY. The main object must be assigned,
 * because movement writes to its transform.
 */
using UnityEngine;

public class WorldMapDecoration : MonoBehaviour
{
#region Action States
	public enum EWorldMapDecorationDirection
	{
		None,
		Right,
		UpRight,
		Up,
		UpLeft,
		Left,
		DownLeft,
		Down,
		DownRight,
	}

	protected WorldMapDecorationIdleState worldMapDecorationIdleState;
	protected WorldMapDecorationWanderState worldMapDecorationWanderState;
	protected WorldMapDecorationGlideState worldMapDecorationGlideState;
	protected WorldMapDecorationActionState currentActionState;
	public WorldMapDecorationActionState CurrentActionState
	{
		get
		{
			return this.currentActionState;
		}
	}

	public EWorldMapDecorationActionStatus CurrentActionStatus
	{
		get
		{
			// With no current state, this casts zero to the status enum.
			return (EWorldMapDecorationActionStatus)(this.CurrentActionState == null ? 0 : this.CurrentActionState.Status);
		}
	}
#endregion

#region Position and Movement Process
	/*
		Properties related to Position:
		(>) Relative to the center of the map.
		(>) In float precision.
		(>) In world map's local coordinate.
*/
	[HideInInspector]
	public float Velocity;

	[HideInInspector]
	public float IdleTime;

	protected Transform cachedMainTransform;

	protected Vector3 currentRelativeStartPosition;
	protected Vector3 currentRelativeEndPosition;
	protected float leftTimeOfMovement;
	protected float totalTimeOfMovement;

	protected WorldMapDecoration.EWorldMapDecorationDirection currentDirection;
	protected WorldMapDecoration.EWorldMapDecorationDirection targetDirection;

	protected float lastTimeOfDirectionChange;

	public Vector3 CurrentRelativeStartPosition
	{
		get
		{
			return this.currentRelativeStartPosition;
		}
	}

	public Vector3 CurrentRelativeEndPosition
	{
		get
		{
			return this.currentRelativeEndPosition;
		}
	}

	public Vector3 CurrentRelativePosition
	{
		get
		{
			return (this.cachedMainTransform == null) ?
				Vector3.zero : this.cachedMainTransform.localPosition;
		}
	}

	public float LeftTimeOfMovement
	{
		get
		{
			return this.leftTimeOfMovement;
		}
	}

	public float TotalTimeOfMovement
	{
		get
		{
			return this.totalTimeOfMovement;
		}
	}

	/// <summary>
	/// Reads return the applied direction, but writes only set the target, which ProcessMovement
	/// applies on the next Update.
	/// </summary>
	public WorldMapDecoration.EWorldMapDecorationDirection WorldMapDecorationDirection
	{
		get
		{
			return this.currentDirection;
		}
		set
		{
			this.targetDirection = value;
		}
	}
#endregion

#region Animation Date
	protected Animator anim;
	protected int dirXHash;
	protected int dirYHash;
	protected int idleAnimationHash;
	protected int walkAnimationHash;
#endregion

	protected float minimumTimePerDirection = 0.2f;
	/// <summary>
	/// These are indexed by the result of GetSpriteDirectionFromOrientation and give unit-length
	/// animator directions on the right-hand side, from straight down (0) to straight up (4).
	/// Left-facing directions reuse them with a flipped sprite.
	/// </summary>
	protected float[] directionsX = new float[] { 0, 0.707f, 1, 0.707f, 0 };
	protected float[] directionsY = new float[] { -1, -0.707f, 0, 0.707f, 1 };

	public GameObject main;

	void Awake()
	{
		anim = GetComponent<Animator>();
		dirXHash = Animator.StringToHash("dirX");
		dirYHash = Animator.StringToHash("dirY");
		idleAnimationHash = Animator.StringToHash("idle");
		walkAnimationHash = Animator.StringToHash("walk");

		if (main != null)
		{
			cachedMainTransform = main.transform;
		}
		else
		{
			cachedMainTransform = null;
		}

		Initialize();
	}

	public void Update()
	{
		// Process current critical time.
		this.ProcessMovement();

		// Ticking after ProcessMovement lets a state see a segment that finished this frame within
		// the same Update.
		this.currentActionState.Tick();
	}

	public void Initialize()
	{
		this.worldMapDecorationIdleState = new WorldMapDecorationIdleState(this);
		this.worldMapDecorationWanderState = new WorldMapDecorationWanderState(this);
		this.worldMapDecorationGlideState = new WorldMapDecorationGlideState(this);
		// Starts in Wander without calling Entering. With no movement time left, the first Wander
		// tick switches to Idle.
		this.currentActionState = worldMapDecorationWanderState;

		this.Velocity = 1f;
		this.IdleTime = 0;
	}

	protected virtual WorldMapDecorationActionState GetActionStateByStatus(EWorldMapDecorationActionStatus status)
	{
		switch (status)
		{
		case EWorldMapDecorationActionStatus.Idle:
			return this.worldMapDecorationIdleState;
		case EWorldMapDecorationActionStatus.Wander:
			return this.worldMapDecorationWanderState;
		case EWorldMapDecorationActionStatus.Glide:
			return this.worldMapDecorationGlideState;
		default:
			WICore.InternalWarning(string.Format("In {0}.{1}(status={2}), status is invalid.",
				"WorldMapDecoration", "GetActionStateByStatus", status));
			break;
		}
		return null;
	}

	public virtual bool SwitchActionStatus(EWorldMapDecorationActionStatus toStatus)
	{
		WorldMapDecorationActionState toState = GetActionStateByStatus(toStatus);
		if (toState != null)
		{
			return this.SwitchActionState(toState);
		}
		WICore.InternalWarning(string.Format("In {0}.{1}(toStatus={2}), toStatus is invalid.",
			"WorldMapDecoration", "SwitchActionStatus", toStatus));
		return false;
	}

	/// <summary>
	/// Allowed moves are None to any status, Idle to Wander, Wander to Idle or Glide, and Glide to
	/// Idle or Wander. Anything else, including switching a status to itself, is refused with a
	/// warning and leaves the state unchanged.
	/// </summary>
	protected virtual bool SwitchActionState(WorldMapDecorationActionState toState)
	{
		var fromStatus = CurrentActionStatus;
		var toStatus = toState.Status;
		var result = false;

		// Validation for action status switching.
		switch (fromStatus)
		{
		case EWorldMapDecorationActionStatus.None:
			result = true;
			break;
		case EWorldMapDecorationActionStatus.Idle:
			switch (toStatus)
			{
				case EWorldMapDecorationActionStatus.Wander:
					result = true;
					break;
				default:
					break;
			}
			break;
		case EWorldMapDecorationActionStatus.Wander:
			switch (toStatus)
			{
				case EWorldMapDecorationActionStatus.Idle:
					result = true;
					break;
				case EWorldMapDecorationActionStatus.Glide:
					result = true;
					break;
				default:
					break;
			}
			break;
		case EWorldMapDecorationActionStatus.Glide:
			switch (toStatus)
			{
				case EWorldMapDecorationActionStatus.Idle:
					result = true;
					break;
				case EWorldMapDecorationActionStatus.Wander:
					result = true;
					break;
				default:
					break;
			}
			break;
		default:
			break;
		}

		// Process action status switching.
		if (result)
		{
			// On success the old state leaves, the field changes, the animation trigger fires, and
			// then the new state enters, so Entering already sees itself as current.
			if (currentActionState != null)
			{
				currentActionState.Leaving();
			}
			currentActionState = toState;
			OnActionStatusChanged(fromStatus, toStatus);
			currentActionState.Entering();
		}
		else
		{
			WICore.InternalWarning(string.Format("In WorldMapDecoration.SwitchActionState(), failed to switch from {1} to {2}.",
				(this), fromStatus, toStatus));
		}
		return result;
	}

	protected virtual void OnActionStatusChanged(EWorldMapDecorationActionStatus fromStatus, EWorldMapDecorationActionStatus toStatus)
	{
		switch (toStatus)
		{
		case EWorldMapDecorationActionStatus.Idle:
		case EWorldMapDecorationActionStatus.Glide:
			// Glide shares the idle animation trigger.
			anim.SetTrigger(idleAnimationHash);
			break;
		case EWorldMapDecorationActionStatus.Wander:
			anim.SetTrigger(walkAnimationHash);
			break;
		}
	}

	public void BeginNextMovement(Vector3 relativeStartPosition, Vector3 relativeEndPosition)
	{
		this.currentRelativeStartPosition = relativeStartPosition;
		this.currentRelativeEndPosition = relativeEndPosition;

		Vector3 deltaPosition = this.CurrentRelativeEndPosition - this.CurrentRelativeStartPosition;
		float movementLength = deltaPosition.magnitude;
		// Duration is distance over Velocity: from (0,0,0) to (0.6,0.8,0) at Velocity 1 gives 1
		// second.
		this.totalTimeOfMovement = movementLength / this.Velocity;
		this.leftTimeOfMovement = this.totalTimeOfMovement;

		// Process the rotation, when the center of the circle will not be seen as moving.
		if (movementLength > 0)
		{
			this.UpdateWorldMapDecorationDirection(
				this.currentRelativeStartPosition, this.currentRelativeEndPosition);
		}
		else
		{
			this.WorldMapDecorationDirection = WorldMapDecoration.EWorldMapDecorationDirection.None;
		}
	}

	protected void ProcessMovement()
	{
		// Process the movement.
		if (LeftTimeOfMovement > 0)
		{
			this.ProcessCurrentMovement();
		}

		// Process the rotation, when the center of the circle will not be seen as moving.
		if (currentDirection != targetDirection)
		{
			currentDirection = targetDirection;
			if (currentDirection != WorldMapDecoration.EWorldMapDecorationDirection.None)
			{
				OnDirectionChanged();
			}
		}
	}

	/*
	 * Calculate the method by ([0, |(currentDistanceToEnd / totalDistance)|)] region.
	 */
	public Vector3 CalcNextPosition()
	{
		// Lerp runs from end to start by the fraction of time left, so the position begins at the
		// segment start and reaches the end at zero. With 2 seconds total and 0.5 left, t = 0.25,
		// which is three quarters of the way along.
		return Vector3.Lerp(this.CurrentRelativeEndPosition, this.CurrentRelativeStartPosition,
			this.LeftTimeOfMovement / TotalTimeOfMovement);
	}

	public void ProcessCurrentMovement()
	{
		// Clamping at zero lets the last frame land exactly on the end point, and the total is
		// then reset to zero.
		this.leftTimeOfMovement =
			System.Math.Max(0, leftTimeOfMovement - Time.deltaTime);

		cachedMainTransform.localPosition = CalcNextPosition();

		if (this.LeftTimeOfMovement == 0)
		{
			this.totalTimeOfMovement = 0;
		}
	}

	public void OnDirectionChanged()
	{
		bool bFlipSprite = ShouldSpriteFlipInDirection(this.WorldMapDecorationDirection);
		int t = GetSpriteDirectionFromOrientation(this.WorldMapDecorationDirection);
		if (cachedMainTransform != null)
		{
			Vector3 localScale = cachedMainTransform.localScale;
			// The x scale is set to exactly 1 or -1, replacing any other horizontal scale on the
			// main transform.
			localScale.x = bFlipSprite ? -1 : 1;
			cachedMainTransform.localScale = localScale;
		}
		if (anim != null)
		{
			anim.SetFloat(dirXHash, directionsX[t]);
			anim.SetFloat(dirYHash, directionsY[t]);
		}
	}

	protected bool ShouldSoldierAnimFlip(HundredfoldIntPosition dir)
	{
		// Returns false only when R is greater than S.
		return (dir.R > dir.S) ? false : true;
	}

	public void UpdateWorldMapDecorationDirection(Vector3 from, Vector3 to)
	{
		float changeX = (to.x - from.x);
		float changeY = (to.y - from.y);

		double cutAngle = System.Math.Atan2(changeY, changeX);
		while (cutAngle < 0.0)
		{
			cutAngle += System.Math.PI * 2;
		}
		// The angle, normalized to [0, 2π), is split into eight 45 degree sectors centred on each
		// direction. For example, 0 radians gives 1.5, truncated to 1 (Right), and π/2 gives 3.5,
		// so 3 (Up). Angles in the last half sector reach 9 and wrap to 1.
		int v = (int)(cutAngle * 4.0 / System.Math.PI + 1.5);
		while (v > 8)
		{
			v -= 8;
		}
		this.WorldMapDecorationDirection = (WorldMapDecoration.EWorldMapDecorationDirection)v;
	}

	public bool ShouldSpriteFlipInDirection(WorldMapDecoration.EWorldMapDecorationDirection direction)
	{
		switch (direction)
		{
		case WorldMapDecoration.EWorldMapDecorationDirection.DownLeft:
		case WorldMapDecoration.EWorldMapDecorationDirection.Left:
		case WorldMapDecoration.EWorldMapDecorationDirection.UpLeft:
			return true;
		}
		return false;
	}

	/*
	 * Get the value(position) in float2 of sprite.
	 * This value will be passed to sprite rendering process.
	 * 
	 * Many different Direction use the same Orientation, amazingly.
	 * Just Return the Orientation.
	 */
	protected virtual int GetSpriteDirectionFromOrientation(WorldMapDecoration.EWorldMapDecorationDirection direction)
	{
		// Left and right variants share an index and differ only by the flip from
		// ShouldSpriteFlipInDirection; None falls through to 0.
		int t = 0;
		switch (direction)
		{
		case WorldMapDecoration.EWorldMapDecorationDirection.Up:
			t = 4;
			break;
		case WorldMapDecoration.EWorldMapDecorationDirection.Right:
			t = 2;
			break;
		case WorldMapDecoration.EWorldMapDecorationDirection.UpRight:
			t = 3;
			break;
		case WorldMapDecoration.EWorldMapDecorationDirection.Left:
			t = 2;
			break;
		case WorldMapDecoration.EWorldMapDecorationDirection.Down:
			t = 0;
			break;
		case WorldMapDecoration.EWorldMapDecorationDirection.DownLeft:
			t = 1;
			break;
		case WorldMapDecoration.EWorldMapDecorationDirection.UpLeft:
			t = 3;
			break;
		case WorldMapDecoration.EWorldMapDecorationDirection.DownRight:
			t = 1;
			break;
		}
		return t;
	}
}
