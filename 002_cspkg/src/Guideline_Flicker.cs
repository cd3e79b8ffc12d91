/*
 * Starts a looping scale pulse on the parent's target and finishes the step immediately, so later
 * steps proceed while the pulse continues. With a positive targetValue a coroutine later switches
 * the tween to play once, which ends the looping.
 */
using System.Collections;
using UnityEngine;

public class Guideline_Flicker : Guideline
{
	/// <summary>
	/// The tween being driven, kept so WaitAndFinish can change its style later.
	/// </summary>
	private TweenScale tweenScale;

	public Guideline_Flicker()
	{
	}

	public override void Execute(bool tutorialFailed = false)
	{
		base.Execute(false);
		Transform targetTransform = (this.parent == null) ? null : this.parent.GetTarget();
		if (targetTransform != null)
		{
			this.PlayFlickerEffect(targetTransform, 0.7f, 1.2f);
		}
		this.Accomplished(true);
	}

	public override bool CheckPrerequisites()
	{
		return this.targetOp == ETutorialOp.Flicker;
	}

	private void PlayFlickerEffect(Transform target, float duration = 0.7f, float scale = 1.2f)
	{
		if (target == null)
		{
			return;
		}
		this.tweenScale = target.gameObject.GetComponent<TweenScale>();
		// A tween that is already running is left alone, so an active pulse is not restarted.
		if (this.tweenScale != null && this.tweenScale.enabled)
		{
			return;
		}
		// Both keys sit at 0 with slopes of 2.5 and -2.5, so each cycle grows toward the enlarged
		// scale and returns to the start.
		AnimationCurve pulseCurve = new AnimationCurve(new Keyframe[]
		{
			new Keyframe(0f, 0f, 2.5f, 2.5f),
			new Keyframe(1f, 0f, -2.5f, -2.5f)
		});
		if (scale != 1f)
		{
			// A scale of exactly 1 would tween to the same size, so it is skipped.
			this.tweenScale = TweenScale.Begin(target.gameObject, duration, target.localScale * scale);
			this.tweenScale.animationCurve = pulseCurve;
			this.tweenScale.style = UITweener.Style.Loop;
			if (this.targetValue > 0)
			{
				// Waits one pulse less than targetValue; e.g. targetValue 3 with a 0.7 s duration
				// waits 1.4 s before switching to Once.
				TutorialManager.Instance.StartCoroutine(this.WaitAndFinish(duration * (float)(this.targetValue - 1)));
			}
		}
	}

	private IEnumerator WaitAndFinish(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// This only ends the loop; the step itself was already finished in Execute.
		if (this.tweenScale != null)
		{
			this.tweenScale.style = UITweener.Style.Once;
		}
		yield break;
	}
}
