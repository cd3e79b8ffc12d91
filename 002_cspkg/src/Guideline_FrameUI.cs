/*
 * Draws a frame around a UI element for targetValue seconds and then finishes. GetTargetTransform
 * picks the element from the op the parent also contains: a Scout step frames the reward item grid
 * and resizes targetSize to its rows, a PVI_Victory step frames the levels panel countdown, and a
 * Battle_SkillSelect step for 3000000 frames the skill point control. Without a target, a size or
 * a duration the step finishes at once; scenario changes force it to finish and OnAccomplished
 * hides the frame.
 */
using System.Collections;
using UnityEngine;

public class Guideline_FrameUI : Guideline
{
	public Guideline_FrameUI()
	{
	}

	public override void Execute(bool tutorialFailed = false)
	{
		base.Execute(false);
		Transform transformByOp = this.GetTargetTransform();
		if (transformByOp != null && this.targetSize != Vector3.zero && this.targetValue > 0)
		{
			TutorialManager.Instance.ShowFrameUI(transformByOp, this.targetSize, this.targetOffset, (float)this.targetValue);
			TutorialManager.Instance.StartCoroutine(this.WaitAndFinish((float)this.targetValue));
		}
		else
		{
			this.Accomplished(true);
		}
	}

	public override Transform GetTargetTransform()
	{
		if (this.parent != null)
		{
			if (this.parent.GuidelineExist(ETutorialOp.Scout, 0, 0))
			{
				UIGrid rewardItemGrid = (!(TutorialUtil.RewardCtrl != null)) ? null : TutorialUtil.RewardCtrl.RewardItemGrid;
				if (rewardItemGrid != null)
				{
					float cellHeight = rewardItemGrid.cellHeight;
					// One row more than the grid has children; e.g. cell height 80, 3 items and a
					// y offset of 10 give 80 * 4 + 10 = 330.
					int itemCount = rewardItemGrid.transform.childCount + 1;
					// Writes into targetSize, so the size check in Execute and the ShowFrameUI
					// call after it see the adjusted height.
					this.targetSize.y = cellHeight * (float)itemCount + this.targetOffset.y;
					return rewardItemGrid.transform;
				}
			}
			else if (this.parent.GuidelineExist(ETutorialOp.PVI_Victory, 0, 0))
			{
				if (TutorialUtil.GUIModulesCtrl.pviLevelsPanel != null)
				{
					return TutorialUtil.GUIModulesCtrl.pviLevelsPanel.RefreshCountDown;
				}
			}
			else if (this.parent.GuidelineExist(ETutorialOp.Battle_SkillSelect, 3000000, 0) && TutorialUtil.SkillPointCtrl != null)
			{
				return TutorialUtil.SkillPointCtrl.transform;
			}
		}
		return null;
	}

	private IEnumerator WaitAndFinish(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		this.Accomplished(true);
		yield break;
	}

	protected override void OnAccomplished(bool success)
	{
		base.OnAccomplished(success);
		TutorialManager.Instance.HideFrameUI();
	}

	public override bool CheckPrerequisites()
	{
		return this.targetOp == ETutorialOp.FrameUI;
	}

	public override void EventScenarioChanged()
	{
		this.ForceAccomplished(true);
	}

	public override void ForceAccomplished(bool success = true)
	{
		if (this.targetValue > 0)
		{
			// Stops all TutorialManager coroutines, this step's own timer and any others started
			// there.
			TutorialManager.Instance.StopAllCoroutines();
		}
		base.ForceAccomplished(success);
	}
}
