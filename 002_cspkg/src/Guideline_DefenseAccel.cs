/*
 * Points at the defense accelerate button with a tip and exposes the pointed transform through
 * TargetTransform while the step is active. A positive targetValue is taken as seconds after which
 * a coroutine on TutorialManager finishes the step on its own; with zero or less it waits for an
 * outside finish. When the button is missing the step finishes immediately.
 */
using System.Collections;
using UnityEngine;

public class Guideline_DefenseAccel : Guideline
{
	private Transform targetTransform;

	public Guideline_DefenseAccel()
	{
	}

	public Transform TargetTransform
	{
		get
		{
			return this.targetTransform;
		}
	}

	public override void Execute(bool tutorialFailed = false)
	{
		base.Execute(false);
		Transform transformByOp = this.GetTargetTransform();
		if (transformByOp != null)
		{
			this.targetTransform = transformByOp;
			TutorialManager.Instance.IndicatorPointTo(transformByOp, Vector3.zero, L10NUtil.DefenceAccelTip, false, false, (float)this.targetValue, 0f, 0f);
			if (this.targetValue > 0)
			{
				TutorialManager.Instance.StartCoroutine(this.WaitAndFinish((float)this.targetValue));
			}
		}
		else
		{
			this.Accomplished(true);
		}
	}

	private IEnumerator WaitAndFinish(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		this.Accomplished(true);
		yield break;
	}

	public override void ForceAccomplished(bool success = true)
	{
		if (this.targetValue > 0)
		{
			// Stops every coroutine on the shared TutorialManager, not only this timer, so other
			// timed steps running there are cancelled as well.
			TutorialManager.Instance.StopAllCoroutines();
		}
		base.ForceAccomplished(success);
	}

	protected override void OnAccomplished(bool success)
	{
		base.OnAccomplished(success);
		// Cleared so TargetTransform reports null once the step is over.
		this.targetTransform = null;
	}

	public override bool CheckPrerequisites()
	{
		return this.targetOp == ETutorialOp.Defense_Accel;
	}

	public override Transform GetTargetTransform()
	{
		return TutorialUtil.GetDefenseAccelButton();
	}
}
