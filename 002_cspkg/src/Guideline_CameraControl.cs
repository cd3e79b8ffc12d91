/*
 * Moves or zooms the current camera as a one-shot tutorial step and finishes immediately, whether
 * or not the camera could act.
 */
using UnityEngine;

public class Guideline_CameraControl : Guideline
{
	/// <summary>
	/// Screen centre, computed once when the object is built; e.g. a 1920x1080 screen gives (960,
	/// 540).
	/// </summary>
	protected Vector3 focusScreenPos = new Vector3((float)Screen.width * 0.5f, (float)Screen.height * 0.5f);

	protected float focusTransitionTime = 0.5f;

	public Guideline_CameraControl()
	{
	}

	public override void Execute(bool tutorialFailed = false)
	{
		base.Execute(false);
		CameraController camCtrl = GUIManager.Instance.GetCurrentCameraController();
		if (camCtrl != null)
		{
			// A zero targetPosition counts as unset and skips the move.
			if (this.targetOp == ETutorialOp.CameraMove && this.targetPosition != Vector3.zero)
			{
				Vector3 targetScreenPos = Camera.main.WorldToScreenPoint(this.targetPosition);
				camCtrl.FocusOnScreenPosition(this.focusScreenPos, targetScreenPos, this.focusTransitionTime, null);
			}
			else if (this.targetOp == ETutorialOp.CameraZoom && this.targetValue >= camCtrl.camMinFOV && this.targetValue <= camCtrl.camMaxFOV)
			{
				// Reached only when targetValue lies within camMinFOV..camMaxFOV; values outside
				// that range skip the zoom.
				camCtrl.ZoomCamera(this.targetValue);
			}
		}
		// Finishes even without a camera controller, so the step does not wait for anything.
		this.Accomplished(true);
	}

	public override bool CheckPrerequisites()
	{
		return this.targetOp == ETutorialOp.CameraMove || this.targetOp == ETutorialOp.CameraZoom;
	}
}
