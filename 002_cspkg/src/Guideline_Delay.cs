/*
 * Waits targetValue seconds through a coroutine on TutorialManager and then finishes; zero or less
 * finishes at once. A scenario change forces the step to finish early.
 */
using System.Collections;
using UnityEngine;

public class Guideline_Delay : Guideline
{
	public Guideline_Delay()
	{
	}

	public override void Execute(bool tutorialFailed = false)
	{
		base.Execute(false);
		if (this.targetValue > 0)
		{
			TutorialManager.Instance.StartCoroutine(this.WaitAndFinish((float)this.targetValue));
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

	public override bool CheckPrerequisites()
	{
		return this.targetOp == ETutorialOp.Delay;
	}

	public override void EventScenarioChanged()
	{
		this.ForceAccomplished(true);
	}

	public override void ForceAccomplished(bool success = true)
	{
		if (this.targetValue > 0)
		{
			// Stops all coroutines on TutorialManager, including timers other steps started there.
			TutorialManager.Instance.StopAllCoroutines();
		}
		base.ForceAccomplished(success);
	}
}
