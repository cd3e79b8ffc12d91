/*
 * Rescales an object, and optionally moves it, in proportion to tan(fov/2) whenever the current
 * camera's field of view goes above MinFovForScale or below MaxFovForScale; between those two
 * values the original scale is kept. Start records the original transform and the reference
 * tangents, takes the camera controller from GUIManager and subscribes to the static
 * CameraController.OnCameraMove event; OnDestroy unsubscribes. recordedFov caches the last fov
 * handled, and every public entry point sets it to 0 to force a recompute.
 */
using UnityEngine;

public class AutoScaleBasedOnFov : MonoBehaviour 
{
	protected Vector3 originalScale = Vector3.one;
    protected Vector3 originalPosition = Vector3.zero;
	public float MinFovForScale = 6;
	public float MaxFovForScale = 4;
	
	protected float recordedFov = 0;
	protected CameraController camCon;
	
	protected float ScaleForMinFov;
	protected float ScaleForMaxFov;
    public bool ShouldAdjustPosition = false;

	[HideInInspector]
	public bool isEnabled = true;
	/// <summary>
	/// The setter clears recordedFov so that the new enabled state is evaluated at once, even if
	/// the fov has not changed.
	/// </summary>
	public bool IsEnabled
	{
		get
		{
			return isEnabled;
		}
		set
		{
			isEnabled = value;
			recordedFov = 0;
			OnCameraMove();
		}
	}

	void Start ()
	{
		originalScale = gameObject.transform.localScale;
        originalPosition = gameObject.transform.localPosition;
		// Reference tangents of half the threshold angles. With the defaults these are tan(3°) ≈
		// 0.0524 and tan(2°) ≈ 0.0349.
		ScaleForMinFov = Mathf.Tan( ( MinFovForScale * Mathf.Deg2Rad * 0.5f));
		ScaleForMaxFov = Mathf.Tan( ( MaxFovForScale * Mathf.Deg2Rad * 0.5f));
		
		camCon = GUIManager.Instance.GetCurrentCameraController();
		OnCameraMove();
		
		// The handler is static, so OnDestroy must remove it or the event keeps calling into a
		// destroyed object.
		CameraController.OnCameraMove += OnCameraMove;
	}
	
	void OnDestroy()
	{
		CameraController.OnCameraMove -= OnCameraMove;
	}
	
	
	private void OnCameraMove()
	{
		// With no camera controller nothing happens. An unchanged fov is skipped.
		if(camCon != null && recordedFov != camCon.CurrentFov)
		{
			if(IsEnabled)
			{
				if(camCon.CurrentFov > MinFovForScale)
				{
					// Example: fov 12 gives tan(6°)/tan(3°) ≈ 0.1051/0.0524 ≈ 2.0, so the scale
					// doubles. The position factor is (2.0 - 1) * 0.5 + 1 = 1.5.
					float currentScale = Mathf.Tan((camCon.CurrentFov * Mathf.Deg2Rad * 0.5f));
					gameObject.transform.localScale = originalScale * currentScale / ScaleForMinFov;
                    if (ShouldAdjustPosition)
                    {
                        this.gameObject.transform.localPosition = originalPosition * ((currentScale / ScaleForMinFov - 1) * 0.5f + 1);
                    }
				}
				else if(camCon.CurrentFov < MaxFovForScale)
				{
					float currentScale = Mathf.Tan((camCon.CurrentFov * Mathf.Deg2Rad * 0.5f));
					gameObject.transform.localScale = originalScale * currentScale / ScaleForMaxFov;
                    if (ShouldAdjustPosition)
                    {
                        this.gameObject.transform.localPosition = originalPosition * ((currentScale / ScaleForMaxFov - 1) * 0.5f + 1);
                    }
				}
				else 
				{
                    gameObject.transform.localScale = originalScale;
				}
			}
			// This is recorded even while disabled. That is why the IsEnabled setter resets it to
			// force re-evaluation.
			recordedFov = camCon.CurrentFov;
		}
	}

    /// <summary>
    /// Makes the current local position the new base for position scaling, then reapplies the fov
    /// rule. The original scale is left unchanged.
    /// </summary>
    public void ResetInitialTransformInfo()
    {
        this.originalPosition = gameObject.transform.localPosition;
        recordedFov = 0;
        this.OnCameraMove();
    }
    /// <summary>
    /// Replaces the base scale, for example after the object is resized elsewhere, and reapplies
    /// the fov rule straight away.
    /// </summary>
    public void SetOriginalScale(Vector3 scale)
    {
        this.originalScale = scale;
        recordedFov = 0;
        this.OnCameraMove();
    }
}
