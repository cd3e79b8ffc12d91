/*
 * Guides the player through four battle steps chosen by targetOp: picking a skill, firing it at a
 * defense unit, picking a troop, and deploying troops at a world position. Execute points the
 * tutorial indicator at the matching button, unit or position, and shows the hint text when
 * textTID is set. The event handlers finish the step when the game reports the expected action,
 * and OnAccomplished clears the hint again.
 */
using UnityEngine;

public class Guideline_Battle : Guideline
{
	public Guideline_Battle()
	{
	}

	public override void Execute(bool tutorialFailed = false)
	{
		base.Execute(false);
		if (this.targetOp == ETutorialOp.Battle_SkillSelect)
		{
			// Try the skill button looked up by id 3000000 first; if it is absent, fall back to
			// any battle button carrying a skill property.
			Transform skillButton = TutorialUtil.GetSkillButton(3000000);
			if (skillButton == null)
			{
				skillButton = TutorialUtil.GetBattleButtonByProperty(typeof(SelectButtonPropertySkill));
			}
			if (skillButton != null)
			{
				TutorialManager.Instance.IndicatorPointTo(skillButton, Vector3.zero, null, false, true, 0f, 0f, 0f);
			}
		}
		else if (this.targetOp == ETutorialOp.Battle_SkillFire)
		{
			Unit defenseUnit = UnitManager.GetDefenseUnitToAttack();
			if (defenseUnit != null)
			{
				TutorialManager.Instance.IndicatorPointTo(defenseUnit.transform, Vector3.zero, null, false, true, 0f, 0f, 0f);
			}
		}
		else if (this.targetOp == ETutorialOp.Battle_TroopSelect)
		{
			Transform soldierButton = TutorialUtil.GetSoldierButton(2000000);
			if (soldierButton == null)
			{
				soldierButton = TutorialUtil.GetBattleButtonByProperty(typeof(SelectButtonPropertySoldier));
			}
			if (soldierButton != null)
			{
				TutorialManager.Instance.IndicatorPointTo(soldierButton, Vector3.zero, null, false, true, 0f, 0f, 0f);
			}
		}
		else if (this.targetOp == ETutorialOp.Battle_TroopDeploy)
		{
			// No transform is given here, so the indicator is placed at the world position
			// targetPosition instead of on a button.
			TutorialManager.Instance.IndicatorPointTo(null, this.targetPosition, null, true, true, 0f, 0f, 0f);
		}
		if (!string.IsNullOrEmpty(this.textTID))
		{
			TutorialUtil.DisplayHint(L10NUtil.GetText(this.textTID));
		}
	}

	protected override void OnAccomplished(bool success)
	{
		base.OnAccomplished(success);
		if (!string.IsNullOrEmpty(this.textTID))
		{
			// The hint is cleared only when this step showed one in Execute, so a step without
			// text leaves any other hint untouched.
			TutorialUtil.DisplayHint(string.Empty);
		}
	}

	public override void EventBattleButtonSelected(SelectButtonProperty button)
	{
		// A select event counts only when the button's property type matches the step, so a
		// soldier button never finishes a skill-select step and vice versa.
		if ((this.targetOp == ETutorialOp.Battle_SkillSelect && button is SelectButtonPropertySkill) || (this.targetOp == ETutorialOp.Battle_TroopSelect && button is SelectButtonPropertySoldier))
		{
			this.Accomplished(true);
		}
	}

	public override void EventDeploySoldierCommand(int groupId)
	{
		// groupId is not checked: any deploy command finishes a deploy step.
		if (this.targetOp == ETutorialOp.Battle_TroopDeploy)
		{
			this.Accomplished(true);
		}
	}

	public override void EventSkillCommand(ESkillType skillTyp)
	{
		// Any skill type finishes a fire step.
		if (this.targetOp == ETutorialOp.Battle_SkillFire)
		{
			this.Accomplished(true);
		}
	}
}
