/*
 * Waypoint-following move state that reuses the move-to-position logic with the moving-attack test
 * turned off. When CanAttackUnitWithinRange has been set, each tick runs the base movement step
 * and then scans buildings. It switches the soldier to stand attacking on the first attackable
 * building that passes the range test. When a leg ends, it starts the next waypoint move or stops.
 */
using UnityEngine;

public class LogicalFollowWaypointsState : LogicalMoveToPositionState
{
	protected bool canAttackUnitWithinRange;

	public LogicalFollowWaypointsState(LogicalSoldier s)
	: base(s)
	{
		allowTestForTargetUnitMovingAttack = false;
	}

	public bool CanAttackUnitWithinRange 
	{
		set
		{
			canAttackUnitWithinRange = value;
		}
	}

	public override ESoldierActionStatus Status
	{
		get
		{
			return ESoldierActionStatus.FollowWaypoints;
		}
	}

	public override void Tick()
	{
		base.Tick();
		if (canAttackUnitWithinRange)
		{
			for (int i=0;i<LogicalWorld.Instance.Game.BuildingList.Count;i++)
			{
				var building = LogicalWorld.Instance.Game.BuildingList[i];
				if (!building.CanBeAttackedBy(soldier))
				{
					continue;
				}
				// Cheap squared-distance filter before the fuller range test; for example, an
				// attackRange of 300 skips buildings beyond a squared distance of 90000.
				int distSq = (building.Location-soldier.Location).Get2dLengthSquared();
				if (distSq > soldier.attackRange*soldier.attackRange)
				{
					continue;
				}
				var attackRangeTestResult = soldier.TestIfTheSoldierCanAttackBuilding(soldier.Location, building);
				if (attackRangeTestResult == LogicalCore.AttackRangeTestResult.WithinAttackRange)
				{
					soldier.StopMovement();
					soldier.SetTargetUnit(building);
					soldier.SwitchActionStatus(ESoldierActionStatus.StandAttacking,
						ESoldierActionStatus.None,
						ESoldierActionStatus.None);
					break;
				}
			}
		}
	}

	protected override void OnMovementFinished()
	{
		if (!soldier.IsFollowWaypointMove || 
			!soldier.BeginNextWaypointMove())
		{
			soldier.StopMovingToPosition();
		}
	}
}
