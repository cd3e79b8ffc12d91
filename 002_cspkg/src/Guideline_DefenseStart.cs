/*
 * Guides the player to start a defense match by pointing at the defense start button. The step
 * counts as done when the game is in defence mode and the match status is BeforeBattle or
 * InBattle, checked both in Execute and on each status change event. NeedsToSwitchScenario returns
 * true for this step.
 */
using UnityEngine;

public class Guideline_DefenseStart : Guideline
{
	public Guideline_DefenseStart()
	{
	}

	public override void Execute(bool tutorialFailed = false)
	{
		base.Execute(false);
		// If the match has already started when Execute runs, the step finishes without pointing.
		if (LogicalWorld.Instance.Game.CurrentGameType == EGameplayMode.Defence && (LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.BeforeBattle || LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.InBattle))
		{
			this.Accomplished(true);
		}
		else
		{
			Transform transformByOp = this.GetTargetTransform();
			if (transformByOp != null)
			{
				TutorialManager.Instance.IndicatorPointTo(transformByOp, Vector3.zero, L10NUtil.DefenceStartTip, false, true, 0f, 0f, 0f);
			}
		}
	}

	public override bool CheckPrerequisites()
	{
		return this.targetOp == ETutorialOp.Defense_Start;
	}

	public override Transform GetTargetTransform()
	{
		return TutorialUtil.GetDefenseStartButton();
	}

	public override bool NeedsToSwitchScenario()
	{
		return true;
	}

	public override void EventDefenseStatusChanged(EMatchStatus status)
	{
		// Uses the status carried by the event rather than reading MatchStatus again.
		if (LogicalWorld.Instance.Game.CurrentGameType == EGameplayMode.Defence && (status == EMatchStatus.BeforeBattle || status == EMatchStatus.InBattle))
		{
			this.Accomplished(true);
		}
	}
}
