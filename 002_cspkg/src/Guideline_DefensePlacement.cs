/*
 * Walks the player through placing defense buildings: the indicator first points at the
 * defense-building button, then, once the button is selected, at a spot in the world. Button state
 * events switch between these two targets. A First step finishes on the first defense building
 * created; an All step keeps returning to the button until TutorialUtil reports all placements
 * done. PointToPlacementPosition moves the suggested spot to a neighbouring cell when
 * targetPosition is blocked.
 */
using UnityEngine;

public class Guideline_DefensePlacement : Guideline
{
	/// <summary>
	/// Distance in world units between targetPosition and each neighbouring candidate cell.
	/// </summary>
	private const int placementCellWidth = 4;

	/// <summary>
	/// Radius handed to HasBuildingInRadius when testing whether a spot is crowded.
	/// </summary>
	private const int placementTestRadius = 3;

	public Guideline_DefensePlacement()
	{
	}

	public override void Execute(bool tutorialFailed = false)
	{
		base.Execute(false);
		// An All step whose placements are already complete finishes at once without pointing
		// anywhere.
		if (this.targetOp == ETutorialOp.Defense_Placement_All && this.FinishedPlacementAll())
		{
			this.Accomplished(true);
		}
		else
		{
			this.PointToDefenceBuildingButton();
		}
	}

	public override bool CheckPrerequisites()
	{
		return (this.targetOp == ETutorialOp.Defense_Placement_First || this.targetOp == ETutorialOp.Defense_Placement_All) && TutorialUtil.PlayerHasDefenseBuilding();
	}

	public override Transform GetTargetTransform()
	{
		return TutorialUtil.GetDefensePlacementTarget();
	}

	private bool FinishedPlacementAll()
	{
		return TutorialUtil.DefenseFinishedPlacementAll();
	}

	protected override void OnAccomplished(bool success)
	{
		base.OnAccomplished(success);
		// Resets the indicator with no transform and a zero position.
		TutorialManager.Instance.IndicatorPointTo(null, Vector3.zero, null, false, true, 0f, 0f, 0f);
	}

	private void PointToDefenceBuildingButton()
	{
		Transform transformByOp = this.GetTargetTransform();
		if (transformByOp != null)
		{
			TutorialManager.Instance.IndicatorPointTo(transformByOp, Vector3.zero, L10NUtil.DefenceSelectBuildingTip, false, false, 0f, 0f, 0f);
		}
	}

	private void PointToPlacementPosition()
	{
		Vector3 targetPosition = this.targetPosition;
		int targetID = 0;
		// With a known building type the check uses placement rules and nearby buildings;
		// otherwise it only checks whether a unit stands at the spot.
		if (TutorialUtil.GetDefensePlacementTargetTypeID(ref targetID))
		{
			// Searches the eight neighbours around targetPosition; e.g. with (10,0,10) the first
			// candidate is (6,0,6). The break leaves only the inner loop, so each row keeps its
			// first free cell and the last row with a free cell decides; if none is free, the
			// blocked targetPosition is kept.
			if (!OperationUtil.CanCreateBuildingAt(targetID, targetPosition) || OperationUtil.HasBuildingInRadius(targetPosition, placementTestRadius))
			{
				for (int i = -1; i <= 1; i++)
				{
					for (int j = -1; j <= 1; j++)
					{
						if (i != 0 || j != 0)
						{
							Vector3 placementVector = this.targetPosition + new Vector3((float)(placementCellWidth * i), 0f, (float)(placementCellWidth * j));
							if (OperationUtil.CanCreateBuildingAt(targetID, placementVector) && !OperationUtil.HasBuildingInRadius(placementVector, placementTestRadius))
							{
								targetPosition = placementVector;
								break;
							}
						}
					}
				}
			}
		}
		else if (UnitManager.GetUnitAt(this.targetPosition) != null)
		{
			// Same neighbour search, here only testing that no unit occupies the cell.
			for (int k = -1; k <= 1; k++)
			{
				for (int i = -1; i <= 1; i++)
				{
					if (k != 0 || i != 0)
					{
						Vector3 placementVector2 = this.targetPosition + new Vector3((float)(placementCellWidth * k), 0f, (float)(placementCellWidth * i));
						if (UnitManager.GetUnitAt(placementVector2) == null)
						{
							targetPosition = placementVector2;
							break;
						}
					}
				}
			}
		}
		// If no neighbour was chosen, targetPosition is used unchanged.
		TutorialManager.Instance.IndicatorPointTo(null, targetPosition, L10NUtil.DefencePlacementTip, true, true, 0f, 0f, 0f);
	}

	public override void EventDefenceBuildingButtonStateChanged(bool selected)
	{
		if (selected)
		{
			// A selected button moves the indicator to the world spot; deselecting sends it back
			// to the button.
			this.PointToPlacementPosition();
		}
		else
		{
			this.PointToDefenceBuildingButton();
		}
	}

	public override void EventDefenceBuildingCreated()
	{
		if (this.targetOp == ETutorialOp.Defense_Placement_First)
		{
			this.Accomplished(true);
		}
		else if (this.targetOp == ETutorialOp.Defense_Placement_All)
		{
			// After each building, an All step either finishes or points back at the button for
			// the next one.
			if (this.FinishedPlacementAll())
			{
				this.Accomplished(true);
			}
			else
			{
				this.PointToDefenceBuildingButton();
			}
		}
	}
}
