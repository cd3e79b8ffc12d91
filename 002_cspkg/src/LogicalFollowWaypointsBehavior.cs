/*
 * Stores a waypoint queue and an attack flag. When battle begins, it activates an inactive soldier
 * owner and starts it moving along those waypoints, and it leaves non-soldier owners alone.
 */
using System.Collections;
using System.Collections.Generic;

public class LogicalFollowWaypointsBehavior : LogicalBehaviorModule
{
	protected bool							canAttackUnitWithinRange;	// the soldier to be created can attack the enemy that has been within attacking range

	protected Queue<HundredfoldIntPosition>		pendingWaypoints;

	public LogicalFollowWaypointsBehavior(LogicalActor inOwner) : base(inOwner)
	{
		
	}

	public bool CanAttackUnitWithinRange
	{
		set { canAttackUnitWithinRange = value; }
	}

	public void SetWaypoints(Queue<HundredfoldIntPosition> inWaypoints)
	{
		// Drains the caller's queue into a new one in the same order, so the passed queue is empty
		// afterwards.
		pendingWaypoints = new Queue<HundredfoldIntPosition>();
		while (inWaypoints.Count > 0)
		{
			HundredfoldIntPosition point = inWaypoints.Peek();
			pendingWaypoints.Enqueue(point);
			inWaypoints.Dequeue();
		}
	}

	public override void OnBeginBattle()
	{
		if (Owner as LogicalSoldier != null)
		{
			if (Owner.GetActorStatus() == EActorStatus.Inactive)
			{
				Owner.SetActorStatus(EActorStatus.Active);
			}

			LogicalSoldier soldier = Owner as LogicalSoldier;
			// pendingWaypoints is still null here unless SetWaypoints was called first.
			soldier.StartWaypointMove(pendingWaypoints, canAttackUnitWithinRange);
		}
	}
}
