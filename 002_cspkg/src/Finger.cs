/*
 * A pointing finger sprite for tutorials. StartGesture picks a Gesture entry by type and sets up a
 * TweenPosition that moves from zero to the given offset with that entry's curve, duration and
 * style. It then places the object at the start position under the UI camera's parent. When
 * started with the world-camera flag, Update projects the stored world position into UI space
 * every frame and scales the finger by the camera's zoom. StopGesture disables the tween, hides
 * the finger, and clears the flag.
 */
using UnityEngine;

/// <summary>
/// One configurable animation per gesture type; duration is in seconds, and Loop is the default
/// style.
/// </summary>
[System.Serializable]
public class Gesture
{
	public EGestureType			type;
	public AnimationCurve 		curve;
	public UITweener.Style 		style = UITweener.Style.Loop;
	public float 				duration = 2.0f;
}

public class Finger : MonoBehaviourBase
{
	public UISprite 			spriteIcon;
	public TweenPosition 		tweenPosition;
	protected Vector3			fingerScale = Vector3.one;
	public Gesture[] 			gestures;

	protected Vector3           startPosition;
	protected bool              isWorldCameraPosition;
	
	private Camera 				uiCamera;
	private CameraController    camCtr;
	
	/// <summary>
	/// Both properties cache on first access and look the value up again while the cache is still
	/// null.
	/// </summary>
	private Camera GUICamera
	{
		get {
			if(null != uiCamera) {
				return uiCamera;
			} else {
				return uiCamera = UICamera.mainCamera;
			}
		}
	}
	
	private CameraController CamCtr
	{
		get {
			if(null != camCtr) {
				return camCtr;
			} else {
				return camCtr = GUIManager.Instance.GetCurrentCameraController();
			}
		}
	}

	void Awake()
	{
		if(tweenPosition != null) {
			tweenPosition.enabled = false;
		}
	}

	private void CheckParent()
	{
		if(transform.parent != UICamera.mainCamera.transform.parent) {
			transform.parent = UICamera.mainCamera.transform.parent;
			transform.localScale = Vector3.one;
		}
	}
	
	/// <summary>
	/// Returns the first entry with a matching type, or null when the array is null or has no
	/// match.
	/// </summary>
	private Gesture GetGesture(EGestureType inType)
	{
		Gesture RetGesture = null;
		for (int i = 0; gestures != null && i < gestures.Length; ++i)
		{
			if (gestures[i].type == inType)
				return gestures[i];
		}
		return RetGesture;
	}

	public void StartGesture(EGestureType inType, Vector3 inStartPosition, Vector3 inOffset, bool inIsWorldCameraPosition)
	{
		Gesture gesture = GetGesture(inType);
		
		// With no tween or no matching gesture, the finger is not shown and earlier state is kept.
		if (tweenPosition == null || gesture == null)
		{
			return;
		}
		startPosition = inStartPosition;
		isWorldCameraPosition = inIsWorldCameraPosition;
		
		tweenPosition.from = Vector3.zero;
		tweenPosition.to = inOffset;
		tweenPosition.animationCurve = gesture.curve;
		tweenPosition.duration = gesture.duration;
		tweenPosition.style = gesture.style;
		tweenPosition.ResetToBeginning();
		tweenPosition.Play(true);

		gameObject.SetActive(true);
		// The position is set before CheckParent; reparenting keeps world position, so the finger
		// stays at startPosition.
		cachedTransform.position = startPosition;

		CheckParent();
	}

	public void StopGesture()
	{
		if(tweenPosition != null) {
			tweenPosition.enabled = false;
		}
		
		gameObject.SetActive(false);
		isWorldCameraPosition = false;
	}

	/// <summary>
	/// Runs only for world-camera gestures; other gestures keep the position set in StartGesture.
	/// </summary>
	void Update()
	{
		if(!isWorldCameraPosition)
		{
			return;
		}
		Vector2 worldToScreen = (Vector2)Camera.main.WorldToScreenPoint(startPosition);
		float fov = 1.0f;
		if(null != CamCtr)
		{
			// Scale grows as the camera zooms in; for example, a default FOV of 60 and a current
			// FOV of 30 give a scale of 2.
			fov = CamCtr.camDefaultFOV / CamCtr.CurrentFov ;
			fingerScale.x = fov;
			fingerScale.y = fov;
		}
		if(null != GUICamera)
		{
			// Pixels are divided by the screen size to give viewport coordinates and clamped to
			// 0..1, so an off-screen target keeps the finger at the screen edge.
			worldToScreen.x = Mathf.Clamp01(worldToScreen.x / Screen.width);
			worldToScreen.y = Mathf.Clamp01(worldToScreen.y / Screen.height);
			cachedTransform.position = GUICamera.ViewportToWorldPoint(worldToScreen);
			
			worldToScreen = (Vector2)cachedTransform.localPosition;
			// The local position is rounded to whole units after projection.
			worldToScreen.x = Mathf.Round(worldToScreen.x);
			worldToScreen.y = Mathf.Round(worldToScreen.y);
			
			cachedTransform.localPosition = worldToScreen;
			cachedTransform.localScale = fingerScale;
		}
	}
}
