/*
 * Moves a touch-controlled camera through three state objects, for no, one and two fingers, which
 * share the CameraController given to their constructor and read and write its fields. Entering
 * captures the starting touch, camera position and ground points. Update projects screen points to
 * the ground with ConvertScreenPointToGroundPointForCamera, moves the camera and clamps it with
 * RestrictCameraPositionWithinBoundary. A one-finger drag builds CameraManualMovementSpeed, which
 * the no-touch state turns into a fading glide, alongside auto movement and an ease back from
 * over-zoom. Two fingers pinch the field of view and pan by their midpoint, and leaving that state
 * stamps the frame count that the one-touch state checks before sampling speed.
 */
using System;
using UnityEngine;

#region camera

[Serializable]
public class CameraShakeParam
{
	public float magnitude = 0.3f; // The magnitude of the shake
	public float duration = 0.3f; // How long the camera was shake
	public float speed = 5.0f; // The speed of the shake
}

[Serializable]
public class CameraControllerParams
{
    public bool IsWorldMap = false;

    public float camMaxFOV = 22f;
    public float camMinFOV = 4f;
    public float camOverZoomFOV = 3f;
    public float camOverZoomSpeed = 2f;
    public float camDefaultFOV = 10f;

    public float camMaxDistance = 175f;
    public float camMinDistance = 175f;

    public float startUpZoomInSourceFov = 23f;
    public float startUpZoomInDelay = 0.3f;
    public float startUpZoomInSpeed = 2.2f;
    public float StartUpZoomOutTargetFov = 15f;
    public float StartUpZoomOutDelay = 0.3f;
    public float StartUpZoomOutSpeed = 50f;
    public float CamDecelerationCoefficient = 0.8f;
    public float CamDecelerationExponent = 20.0f;
    public float CamDecelerationMaxInitialSpeed = 100.0f;
    public float CamDecelerationMaxTimeUntilFullStop = 1.0f;

    public Vector2 _boundaryH = new Vector2(-100, 100);
    public Vector2 _boundaryV = new Vector2(-100, 100);

    public Vector3 MainCameraLocalPosition = new Vector3(0, 0, -175);
    public Vector3 MainCameraLocalRotation = new Vector3(0, 0, 0);
    public Vector3 CameraTranslateGoLocalPosition = new Vector3(0, 0, 141);
    public Vector3 CameraTranslateGoLocalRotation = new Vector3(46.0f, 0, 0);
    public Vector3 CameraControllerLocalPosition = new Vector3(90, 0, 90);
    public Vector3 CameraControllerLocalRotation = new Vector3(0, 225, 0);    
}

/// <summary>
/// Base for the touch states, each bound to one controller; a state's Update reads fields that its
/// own Entering fills in, so Entering must run first.
/// </summary>
public abstract class CameraTouchState
{
	public static readonly int MaxTouchCount = 2;

	protected CameraController camCon;

	public abstract int TouchCount { get; }

	public abstract ECameraTouchStatus Status { get; }

	public abstract void Entering();

	public abstract void Leaving();

	public abstract void Update();

	public CameraTouchState(CameraController cc)
	{
		camCon = cc;
	}
}

public class CameraNoTouchState : CameraTouchState
{
	protected float initialTimeOfMovement;

	protected Vector3 initialCameraMoveSpeed;

	/// <summary>
	/// Glide length in seconds; zero or less means no glide is running, and auto movement or an
	/// unconfirmed touch set it to zero to stop one.
	/// </summary>
	protected float breakTimeOfMovement;

	protected float initialTimeOfZooming;

	protected float initialTangentOfFov;

	protected float breakTimeOfZooming;

	public CameraNoTouchState(CameraController cc)
		: base(cc)
	{
		breakTimeOfMovement = 0.0f;
	}

	public override int TouchCount
	{
		get { return 0; }
	}

	public override ECameraTouchStatus Status
	{
		get { return ECameraTouchStatus.NoTouch; }
	}

	public override void Entering()
	{
		if (camCon.CameraManualMovementSpeed != Vector3.zero)
		{
			initialTimeOfMovement = Time.time;
			initialCameraMoveSpeed = Mathf.Min(camCon.CameraManualMovementSpeed.magnitude, camCon.CamDecelerationMaxInitialSpeed) * Vector3.Normalize(camCon.CameraManualMovementSpeed);
			// Glide time is CamDecelerationCoefficient times the log, base
			// CamDecelerationExponent, of the capped speed, and is at most
			// CamDecelerationMaxTimeUntilFullStop. For example, with coefficient 0.8 and base 20,
			// speed 20 gives 0.8 s and speed 100 gives about 1.23 s, which a 1.0 s cap cuts to 1.0
			// s; a speed of 1 or less gives zero or less, so no glide starts.
			breakTimeOfMovement = Mathf.Min(camCon.CamDecelerationCoefficient * Mathf.Log(initialCameraMoveSpeed.magnitude, camCon.CamDecelerationExponent), camCon.CamDecelerationMaxTimeUntilFullStop);
		}
		else
		{
			breakTimeOfMovement = 0.0f;
		}
		// Entering also cancels any auto movement still set on the controller.
		camCon.TimeLengthOfAutoMovement = 0.0f;
	}

	public override void Leaving()
	{
	}

	public override void Update()
	{
		if (camCon.UnconfirmedTouch != null) // Block the breaking if there's an unconfirmed touch which might become a click.
		{
			breakTimeOfMovement = 0.0f;
		}

		// Auto movement.		
		if (camCon.TimeLengthOfAutoMovement > 0.0f)
		{
			// Refer to http://upload.wikimedia.org/wikipedia/commons/2/2a/Sine_singlehumpfunction.svg to understand the following smoothing algorithm.
			float timeElapsed = Time.time - camCon.InitialTimeOfAutoMovement;
			if (timeElapsed < camCon.TimeLengthOfAutoMovement)
			{
				// Eases from 0 to 1 along half a cosine: t is 0 at the start, 0.5 at half the
				// duration and 1 at the end.
				float t = Mathf.Clamp01(-0.5f * Mathf.Cos(timeElapsed / camCon.TimeLengthOfAutoMovement * Mathf.PI) + 0.5f);
				Vector3 locPosition = new Vector3(Mathf.Lerp(camCon.SourceLocalPositionOfAutoMovement.x, camCon.TargetLocalPositionOfAutoMovement.x, t), Mathf.Lerp(camCon.SourceLocalPositionOfAutoMovement.y, camCon.TargetLocalPositionOfAutoMovement.y,  t), Mathf.Lerp(camCon.SourceLocalPositionOfAutoMovement.z, camCon.TargetLocalPositionOfAutoMovement.z, t));
                locPosition = camCon.RestrictCameraPositionWithinBoundary(locPosition);
				camCon.TranslateCamera(camCon.RestrictCameraPositionWithinBoundary(locPosition));
			}
			else
			{
				// Past the duration it snaps to the clamped target, clears the length so this
				// branch stops, and raises the reached event.
				camCon.TimeLengthOfAutoMovement = 0.0f;
				camCon.TranslateCamera(camCon.RestrictCameraPositionWithinBoundary(camCon.TargetLocalPositionOfAutoMovement));
				camCon.OnTargetReachedEvent();
			}
			// Because this branch runs first, auto movement cancels any glide before the branch
			// below checks it.
			breakTimeOfMovement = 0.0f;
		}

		// Deceleration movement.
		if (breakTimeOfMovement > 0.0f)
		{
			float timeElapsed = Time.time - initialTimeOfMovement;
			if (timeElapsed < breakTimeOfMovement)
			{
				// This cosine falls from 1 to 0, scaling the release speed from full to nothing
				// over breakTimeOfMovement; multiplied by Time.deltaTime it becomes this frame's
				// step.
				float t = Mathf.Clamp01(0.5f * Mathf.Cos(timeElapsed / breakTimeOfMovement * Mathf.PI) + 0.5f);
                Vector3 camMoveSpeedOrigin = initialCameraMoveSpeed * t * Time.deltaTime;
                // Mixes x and z through the LogicalCore.MinusSqrt2Over2 factor into the camera's
                // local axes, the same mix the drag code uses, and adds nothing to y.
                Vector3 camMoveSpeed = new Vector3((camMoveSpeedOrigin.z) * LogicalCore.MinusSqrt2Over2 - (camMoveSpeedOrigin.x) * LogicalCore.MinusSqrt2Over2,
                                                    0,
                                                    -(camMoveSpeedOrigin.z) * LogicalCore.MinusSqrt2Over2 - (camMoveSpeedOrigin.x) * LogicalCore.MinusSqrt2Over2);
				Vector3 locPosition = camCon.CameraLocalPosition + camMoveSpeed;
                locPosition = camCon.RestrictCameraPositionWithinBoundary(locPosition);
                camCon.TranslateCamera(locPosition);
			}
			else
			{
				breakTimeOfMovement = 0.0f;
			}
		}

		// Auto zoom out.
		if (camCon.CurrentFov < camCon.camMinFOV)
		{
			// A pinch may leave the view below camMinFOV, down to camOverZoomFOV. Here it climbs
			// back at camOverZoomSpeed degrees per second and stops at camMinFOV; for example,
			// going from 3 to 4 at speed 2 takes half a second.
			float fov = System.Math.Min(camCon.CurrentFov + Time.deltaTime * camCon.camOverZoomSpeed, camCon.camMinFOV);
			camCon.ZoomCamera(fov);
		}
	}
}

/// <summary>
/// OneTouchState is used when CameraController detects only one touch since last status change.
/// </summary>
public class CameraOneTouchState : CameraTouchState
{
	protected Vector2 initialPointOnScreen;

	protected Vector3 initialCameraLocalPosition;

	protected Vector3 initialPointOnGround;

	/// <summary>
	/// The new sample gets speedLerpFactor = 4 / 5 = 0.8 of the weight in the Lerp below and the
	/// old speed gets 0.2; for example, old 10 and new 20 give 18.
	/// </summary>
	protected static readonly int oldSpeedWeight = 4;
	protected static readonly float speedLerpFactor = (float)oldSpeedWeight / (oldSpeedWeight + 1);
	/// <summary>
	/// Number of frames after leaving the two-touch state during which drag speed is not sampled.
	/// </summary>
	protected static readonly int interpolationOfSpeedFrameThreshold = 5;

	protected Vector2 previousPointOnScreen;

	protected Vector3 previousCameraLocalPosition;

	protected Vector3 previousPointOnGround;

	protected UnityEngine.Touch[] InitialTouchList = new UnityEngine.Touch[1];

	public CameraOneTouchState(CameraController cc)
		: base(cc)
	{
	}

	public override int TouchCount
	{
		get { return InitialTouchList.Length; }
	}

	public override ECameraTouchStatus Status
	{
		get { return ECameraTouchStatus.OneTouch; }
	}

	public override void Entering()
	{
		// Index 0 of StateManagedTouches is the touch this state follows, so at least one touch
		// must be present.
		UnifiedTouch touch = camCon.StateManagedTouches[0];
		initialPointOnScreen = touch.Position;

		initialCameraLocalPosition = new Vector3(camCon.CameraLocalPosition.x, camCon.CameraLocalPosition.y, camCon.CameraLocalPosition.z);
		initialPointOnGround = camCon.ConvertScreenPointToGroundPointForCamera(touch.Position);

		previousPointOnScreen = initialPointOnScreen;
		previousCameraLocalPosition = initialCameraLocalPosition;
		previousPointOnGround = initialPointOnGround;

		// Speed restarts at zero for each drag, so a later glide comes only from this drag's
		// samples.
		camCon.CameraManualMovementSpeed = Vector3.zero;
	}

	public override void Leaving()
	{
	}

	public override void Update()
	{
		UnifiedTouch touch = camCon.StateManagedTouches[0];
		// Only an Ongoing touch moves the camera; in any other phase nothing changes, including
		// the stored previous values.
		if (touch.Phase == UnifiedTouchPhase.Ongoing)
		{
			Vector3 previousPointOnGround0;
			// ImmediateDrawBack picks per-frame measuring, from last frame's screen point, or
			// total measuring, from the touch-down point. Both points are projected with the
			// current camera so they share one pose.
			if (camCon.ImmediateDrawBack)
			{
				previousPointOnGround0 = camCon.ConvertScreenPointToGroundPointForCamera(previousPointOnScreen);
			}
			else
			{
				previousPointOnGround0 = camCon.ConvertScreenPointToGroundPointForCamera(initialPointOnScreen);
			}
			Vector3 currentPointOnGround = camCon.ConvertScreenPointToGroundPointForCamera(touch.Position);
			Vector3 pointOnGroundOffset = currentPointOnGround - previousPointOnGround0;
			pointOnGroundOffset.y = 0;

			Vector3 currentPointOnGround0;
			if (camCon.ImmediateDrawBack)
			{
				currentPointOnGround0 = previousPointOnGround + pointOnGroundOffset;
			}
			else
			{
				currentPointOnGround0 = initialPointOnGround + pointOnGroundOffset;
			}
			
			// currentPointOnGround0 accumulates the drag on the ground, so this difference is only
			// this frame's step in either mode; divided by the touch's DeltaTime it becomes a
			// velocity.
			Vector3 pointOnGroundOffset0 = currentPointOnGround0 - previousPointOnGround;
			Vector3 cameraMovementVelocity = pointOnGroundOffset0 / touch.DeltaTime;

			Vector3 locPosition;
			// The flattened offset is added to last frame's camera position in per-frame mode, or
			// to the touch-down position in total mode, and the camera keeps its current height.
			if (camCon.ImmediateDrawBack)
			{
				locPosition = new Vector3(previousCameraLocalPosition.x + (pointOnGroundOffset.z) * LogicalCore.MinusSqrt2Over2 - (pointOnGroundOffset.x) * LogicalCore.MinusSqrt2Over2,
											camCon.CameraLocalPosition.y,
											previousCameraLocalPosition.z + (-pointOnGroundOffset.z) * LogicalCore.MinusSqrt2Over2 - (pointOnGroundOffset.x) * LogicalCore.MinusSqrt2Over2);
			}
			else
			{
				locPosition = new Vector3(initialCameraLocalPosition.x + (pointOnGroundOffset.z) * LogicalCore.MinusSqrt2Over2 - (pointOnGroundOffset.x) * LogicalCore.MinusSqrt2Over2,
											camCon.CameraLocalPosition.y,
											initialCameraLocalPosition.z + (-pointOnGroundOffset.z) * LogicalCore.MinusSqrt2Over2 - (pointOnGroundOffset.x) * LogicalCore.MinusSqrt2Over2);
			}
			locPosition = camCon.RestrictCameraPositionWithinBoundary(locPosition);

			// Within 5 frames of a pinch ending, the speed stays at the zero that Entering set, so
			// lifting the last finger that soon starts no glide.
			if (LogicalWorld.Instance.FrameCount - camCon.FrameCountWhenLeavingTwoTouchesState >= interpolationOfSpeedFrameThreshold)
			{
				camCon.CameraManualMovementSpeed.x = Mathf.Lerp(camCon.CameraManualMovementSpeed.x, cameraMovementVelocity.x, speedLerpFactor);
				camCon.CameraManualMovementSpeed.y = Mathf.Lerp(camCon.CameraManualMovementSpeed.y, cameraMovementVelocity.y, speedLerpFactor);
				camCon.CameraManualMovementSpeed.z = Mathf.Lerp(camCon.CameraManualMovementSpeed.z, cameraMovementVelocity.z, speedLerpFactor);
			}

			camCon.TranslateCamera(locPosition);

			previousPointOnScreen = touch.Position;
			previousCameraLocalPosition = locPosition;
			previousPointOnGround = currentPointOnGround0;
		}
	}
}

/// <summary>
/// TwoTouchesState is used when CameraController detects two touches at the same time.
/// </summary>
public class CameraTwoTouchesState : CameraTouchState
{
	protected Vector2 initialPoint0OnScreen;

	protected Vector2 initialPoint1OnScreen;

	protected Vector2 initialCentralPointOnScreen;

	protected Vector3 initialCameraLocalPosition;

	protected Vector3 initialPoint0OnGround;

	protected Vector3 initialPoint1OnGround;

	protected Vector3 initialCentralPointOnGround;

	protected float initialDistanceOnGround;

	/// <summary>
	/// The pinch scales this tangent rather than the angle itself.
	/// </summary>
	protected float initialTangentOfFov;

	protected Vector3 previousCentralPointOnGround;

	protected UnityEngine.Touch[] InitialTouchList = new UnityEngine.Touch[2];

	public CameraTwoTouchesState(CameraController cc)
		: base(cc)
	{
	}

	protected static readonly int oldSpeedWeight = 4;
	protected static readonly float speedLerpFactor = (float)oldSpeedWeight / (oldSpeedWeight + 1);

	public override int TouchCount
	{
		get { return InitialTouchList.Length; }
	}

	public override ECameraTouchStatus Status
	{
		get { return ECameraTouchStatus.TwoTouches; }
	}

	public override void Entering()
	{
		// Needs two managed touches; their positions at entry stay the reference for the whole
		// gesture.
		UnifiedTouch touch0 = camCon.StateManagedTouches[0];
		UnifiedTouch touch1 = camCon.StateManagedTouches[1];

		initialPoint0OnScreen = touch0.Position;
		initialPoint1OnScreen = touch1.Position;

		initialCentralPointOnScreen = (initialPoint0OnScreen + initialPoint1OnScreen) * 0.5f;

		initialCameraLocalPosition = new Vector3(camCon.CameraLocalPosition.x, camCon.CameraLocalPosition.y, camCon.CameraLocalPosition.z);

		initialPoint0OnGround = camCon.ConvertScreenPointToGroundPointForCamera(initialPoint0OnScreen);
		initialPoint1OnGround = camCon.ConvertScreenPointToGroundPointForCamera(initialPoint1OnScreen);
		initialCentralPointOnGround = (initialPoint0OnGround + initialPoint1OnGround) * 0.5f;
		initialDistanceOnGround = (initialPoint1OnGround - initialPoint0OnGround).magnitude;

		initialTangentOfFov = Mathf.Tan(camCon.CurrentFov * Mathf.Deg2Rad);

		previousCentralPointOnGround = initialCentralPointOnGround;
	}

	public override void Leaving()
	{
		// The one-touch state counts its 5-frame hold-off from this frame stamp.
		camCon.FrameCountWhenLeavingTwoTouchesState = LogicalWorld.Instance.FrameCount;
	}

	public override void Update()
	{
		UnifiedTouch touch0 = camCon.StateManagedTouches[0];
		UnifiedTouch touch1 = camCon.StateManagedTouches[1];

		// Acts only while both touches report an action and at least one of them is Ongoing.
		if (touch0.Phase != UnifiedTouchPhase.NoAction && touch1.Phase != UnifiedTouchPhase.NoAction)
		{
			if (touch0.Phase == UnifiedTouchPhase.Ongoing || touch1.Phase == UnifiedTouchPhase.Ongoing)
			{
                // If the start-up target is not above the source, it becomes camMaxFOV; otherwise
                // it becomes the current view. StartUpZooming turns off once the view is at or
                // below that target. While StartUpZooming is on, the pinch is capped at
                // startUpZoomInSourceFov instead of camMaxFOV.
                if (camCon.StartUpZoomingTargetFov <= camCon.StartUpZoomingSourceFov)
                {
                    camCon.StartUpZoomingTargetFov = camCon.camMaxFOV;
                }
                else
                {
                    camCon.StartUpZoomingTargetFov = camCon.CurrentFov;
                }

				// The touch-down points are projected again with the current camera so that start
				// and current ground points share one pose.
				Vector3 pointOnGround0 = camCon.ConvertScreenPointToGroundPointForCamera(initialPoint0OnScreen);
				Vector3 pointOnGround1 = camCon.ConvertScreenPointToGroundPointForCamera(initialPoint1OnScreen);
				Vector3 initialCentralPointOnGround0 = (pointOnGround0 + pointOnGround1) * 0.5f;

				Vector3 currentPointOnGround0 = camCon.ConvertScreenPointToGroundPointForCamera(touch0.Position);
				Vector3 currentPointOnGround1 = camCon.ConvertScreenPointToGroundPointForCamera(touch1.Position);
				Vector3 currentCentralPointOnGround0 = (currentPointOnGround0 + currentPointOnGround1) * 0.5f;

				float previousDistanceOnGround = (pointOnGround1 - pointOnGround0).magnitude;
				float currentDistanceOnGround = (currentPointOnGround1 - currentPointOnGround0).magnitude;
				// Spreading the fingers shrinks the tangent in proportion: from 10 degrees (tan ≈
				// 0.176), twice the ground distance gives tan ≈ 0.088, about 5.04 degrees. Fingers
				// that meet give an infinite ratio and 90 degrees, which the clamp caps.
				float tan0 = initialTangentOfFov * previousDistanceOnGround / currentDistanceOnGround;
				float fov = Mathf.Atan(tan0) * Mathf.Rad2Deg;

                if (camCon.CurrentFov <= camCon.StartUpZoomingTargetFov)
                {
                    camCon.StartUpZooming = false;
                }

			    //Zoom.
			    fov = Mathf.Clamp(fov, camCon.camOverZoomFOV, (camCon.StartUpZooming ? camCon.startUpZoomInSourceFov : camCon.camMaxFOV));
			    camCon.ZoomCamera(fov);

                // Pans by the midpoint's flattened movement since touch-down, applied to the
                // touch-down camera position with the same x/z mix, then kept inside the boundary.
                Vector3 pointOnGroundOffset = currentCentralPointOnGround0 - initialCentralPointOnGround0;
                pointOnGroundOffset.y = 0;
                Vector3 currentCentralPointOnGround1 = initialCentralPointOnGround + pointOnGroundOffset;
			
                Vector3 locPosition = new Vector3(initialCameraLocalPosition.x + pointOnGroundOffset.z * LogicalCore.MinusSqrt2Over2 - pointOnGroundOffset.x * LogicalCore.MinusSqrt2Over2,
                                                    camCon.CameraLocalPosition.y,
                                                    initialCameraLocalPosition.z + (-pointOnGroundOffset.z) * LogicalCore.MinusSqrt2Over2 - pointOnGroundOffset.x * LogicalCore.MinusSqrt2Over2);
                locPosition = camCon.RestrictCameraPositionWithinBoundary(locPosition);
                camCon.TranslateCamera(locPosition);

                previousCentralPointOnGround = currentCentralPointOnGround1;
			}
		}
	}
}
#endregion
