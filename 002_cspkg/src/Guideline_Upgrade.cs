/*
 * Guides an upgrade of the building of targetID. Upgrade_Start is eligible while the building is
 * below level targetValue and not upgrading, and completes when an upgrade starts. Upgrade_Instant
 * needs the building below that level and already upgrading, and completes when the upgrade
 * finishes. Execute opens the building's popup menu if it has one, and otherwise points an arrow
 * with a tip.
 */
using UnityEngine;

public class Guideline_Upgrade : Guideline
{
	public override void Execute(bool tutorialFailed = false)
	{
		base.Execute();

		Transform target = GetTargetTransform();
		if (target != null)
		{
            PopupMenu popupMenu = target.GetComponentInChildren<PopupMenu>();
            if (popupMenu != null)
            {
                popupMenu.Show_CheckTutorial();
            }
            else
            {
                MonoBehaviourSingleton<TutorialManager>.Instance.IndicatorPointTo(target, Vector3.zero, GetTip(), true);
            }
		}
	}

	public override bool CheckPrerequisites()
	{
		bool bInUpgrading = true;

		Unit building = UnitManager.GetBuilding(targetID);
		LogicalUnit lunit = building != null ? building.logicalUnit : null;

		if (targetOp == ETutorialOp.Upgrade_Start)
		{
			// For example, with targetValue 3, an idle building at level 2 passes. At level 3 it
			// fails, so the step is skipped once the level is reached.
			return lunit != null && lunit.lvl < targetValue && !lunit.InUpgradingProcess();
		}
		else if (targetOp == ETutorialOp.Upgrade_Instant)
		{
			// Same level check, but the building must already be in its upgrade process.
			return lunit != null && lunit.lvl < targetValue && lunit.InUpgradingProcess() == bInUpgrading;
		}
		else
		{
			return false;
		}
	}

	public override Transform GetTargetTransform()
    {
        Unit building = UnitManager.GetBuilding(targetID);
		return building != null ? building.gameObject.transform : null;
	}

    public override string GetTip()
    {
        Transform target = GetTargetTransform();
        // If the building shows a popup menu, the tip asks to start the upgrade. Otherwise the
        // select-building tip names the building by its localized name key.
        if (target != null && target.GetComponentInChildren<PopupMenu>() != null)
        {
            return L10NUtil.StartUpgradeTip;
        }

        Unit building = UnitManager.GetBuilding(targetID);
        if (building != null && building.logicalUnit != null)
        {
            return L10NUtil.GetSelectBuildingTip(L10NUtil.GetText(building.logicalUnit.nameL10nKey));
        }

        return null;
    }

	public override void EventBuildingUpgradeStarted(int unitTypeID)
	{
		// Each event completes only its own op, so an Upgrade_Instant step ignores upgrade starts.
		if (unitTypeID == targetID && targetOp == ETutorialOp.Upgrade_Start)
		{
			Accomplished();
		}
	}

	public override void EventBuildingUpgradeFinished(int unitTypeID)
	{
		if (unitTypeID == targetID && targetOp == ETutorialOp.Upgrade_Instant)
		{
			Accomplished();
		}
	}
}
