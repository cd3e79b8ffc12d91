/*
 * Leads the player through constructing a building of type targetID. Start and Finish steps reveal
 * the add-building navigation button and point at it, while Instant steps point at an existing
 * building of that type that is still under construction. GetTargetTransform both finds the target
 * and fills the tip text that GetTip returns, so it must run before the tip is read. Building
 * events finish the step, and OnAccomplished hides the navigation button again for Start and
 * Finish.
 */
using UnityEngine;

public class Guideline_Build : Guideline
{
	/// <summary>
	/// Set only as a side effect of GetTargetTransform; stays null until that method finds a
	/// target.
	/// </summary>
	private string tip;

	public Guideline_Build()
	{
	}

	public override void Execute(bool tutorialFailed = false)
	{
		base.Execute(false);
		Transform transformByOp = this.GetTargetTransform();
		if (transformByOp != null)
		{
			if (this.targetOp == ETutorialOp.Build_Start || this.targetOp == ETutorialOp.Build_Finish)
			{
				TutorialUtil.SetNaviButtonVisible(ENavButtonType.AddBuilding, true);
			}
			// When the target carries a popup menu, the menu is shown through Show_CheckTutorial
			// instead of pointing the indicator at it.
			PopupMenu menu = transformByOp.GetComponentInChildren<PopupMenu>();
			if (menu != null)
			{
				menu.Show_CheckTutorial();
			}
			else
			{
				// GetTip is read after GetTargetTransform ran above, so tip holds the text chosen
				// for this target.
				TutorialManager.Instance.IndicatorPointTo(transformByOp, Vector3.zero, this.GetTip(), false, true, 0f, 0f, 0f);
			}
		}
	}

	public override bool CheckPrerequisites()
	{
		if (this.targetOp == ETutorialOp.Build_Start || this.targetOp == ETutorialOp.Build_Finish)
		{
			// The step is needed only while the player owns fewer than targetValue buildings of
			// this type; e.g. targetValue 2 with 2 already owned skips it.
			int count = OperationUtil.GetPlayerBuildingCount(this.targetID);
			return count < this.targetValue;
		}
		if (this.targetOp == ETutorialOp.Build_Instant)
		{
			return this.GetTargetTransform() != null;
		}
		// Any other op is not handled by this class.
		return false;
	}

	public override string GetTip()
	{
		return this.tip;
	}

	public override Transform GetTargetTransform()
	{
		if (this.targetOp == ETutorialOp.Build_Start || this.targetOp == ETutorialOp.Build_Finish)
		{
			Transform earliestAddBuildingButton = TutorialUtil.GetNaviButton(ENavButtonType.AddBuilding);
			if (earliestAddBuildingButton != null)
			{
				this.tip = L10NUtil.ClickBuildingButton;
				return earliestAddBuildingButton;
			}
		}
		else if (this.targetOp == ETutorialOp.Build_Instant)
		{
			Unit unit = UnitManager.GetBuilding(this.targetID);
			// Only a building still in its construction process qualifies for the Instant step.
			if (unit != null && unit.logicalUnit != null && unit.logicalUnit.InBuildingProcess())
			{
				this.tip = L10NUtil.GetSelectBuildingTip(L10NUtil.GetText(unit.logicalUnit.nameL10nKey));
				return unit.gameObject.transform;
			}
		}
		return null;
	}

	public override void EventBuildingCreateStarted(int unitTypeID)
	{
		// Needs both the matching type and the Start op; Finish and Instant steps wait for the
		// finished event below.
		if (unitTypeID == this.targetID && this.targetOp == ETutorialOp.Build_Start)
		{
			this.Accomplished(true);
		}
	}

	public override void EventBuildingCreateFinished(int unitTypeID)
	{
		if (unitTypeID == this.targetID)
		{
			// A finished building completes both Instant and Finish steps, but not a Start step.
			if (this.targetOp == ETutorialOp.Build_Instant || this.targetOp == ETutorialOp.Build_Finish)
			{
				this.Accomplished(true);
			}
		}
	}

	protected override void OnAccomplished(bool success)
	{
		base.OnAccomplished(success);
		if (this.targetOp == ETutorialOp.Build_Start || this.targetOp == ETutorialOp.Build_Finish)
		{
			TutorialUtil.SetNaviButtonVisible(ENavButtonType.AddBuilding, false);
		}
	}
}
