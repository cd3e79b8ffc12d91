/*
 * Points at the slide menu's switch button while no recruited hero exists, finishing
 * unsuccessfully when the button cannot be found. GetTargetTransform activates the slide menu as a
 * side effect and OnAccomplished deactivates it. Clicking try-once clears the indicator, and
 * confirming the lottery result finishes the step.
 */
using UnityEngine;

public class Guideline_Lottery : Guideline
{
	public Guideline_Lottery()
	{
	}

	public override void Execute(bool tutorialFailed = false)
	{
		base.Execute(false);
		Transform transformByOp = this.GetTargetTransform();
		if (transformByOp != null)
		{
			TutorialManager.Instance.IndicatorPointTo(transformByOp, Vector3.zero, null, false, true, 0f, 0f, 0f);
		}
		else
		{
			this.Accomplished(false);
		}
	}

	public override bool CheckPrerequisites()
	{
		// Skipped once a recruited hero exists.
		return this.targetOp == ETutorialOp.Lottery && !OperationUtil.RecruitedHeroExists(false, true);
	}

	public override bool CheckScenario()
	{
		// The scenario is ready only after hero data is loaded.
		return TutorialUtil.IsHeroLoaded();
	}

	public override Transform GetTargetTransform()
	{
		Transform targetTransform = null;
		if (TutorialUtil.SlideMenu != null)
		{
			// The menu is activated before fetching its button, so the indicator points into a
			// visible menu.
			TutorialUtil.SlideMenu.gameObject.SetActive(true);
			targetTransform = TutorialUtil.SlideMenu.GetSwitchButton();
		}
		return targetTransform;
	}

	protected override void OnAccomplished(bool success)
	{
		base.OnAccomplished(success);
		if (TutorialUtil.SlideMenu != null)
		{
			TutorialUtil.SlideMenu.gameObject.SetActive(false);
		}
	}

	public override void EventLotteryTryOnceClicked()
	{
		TutorialManager.Instance.IndicatorPointTo(null, Vector3.zero, null, false, true, 0f, 0f, 0f);
	}

	public override void EventLotteryResultConfirmed()
	{
		this.Accomplished(true);
	}
}
