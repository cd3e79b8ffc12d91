/*
 * Move-to-position state and base of the waypoint-following state. Each tick it flags the soldier
 * as needing the pre-attack state and may hand control to the moving-attack test. It also lets
 * team 0 soldiers heading for a building divert to a closer enemy soldier. It finishes the move
 * when movement data runs out or the formation goal is reached, and falls back to post attack on
 * an invalid target. OnMovementFinished is the hook that subclasses override.
 */
using UnityEngine;

public class LogicalMoveToPositionState : LogicalSoldierActionState
{
	/// <summary>
	/// Subclasses clear this to skip the moving-attack test in Tick.
	/// </summary>
	protected bool allowTestForTargetUnitMovingAttack = true;
	public LogicalMoveToPositionState(LogicalSoldier s)
	: base(s)
	{
	}

	public override ESoldierActionStatus Status
	{
		get
		{
			return ESoldierActionStatus.MoveToPosition;
		}
	}

	public override void Entering()
	{
		base.Entering();

		//This is to ensure that we do not get stuck in a move to position state without movement.
		if (soldier.CurrentMovementStatus != ESoldierMovementStatus.Moving ||
			(soldier.CurrentMovementFrame == 0 && soldier.PendingMovementTargetPositions.Count == 0))
		{
			WICore.InternalError(string.Format("Soldier [{0}] start move to position without movement data!", soldier.ActorId));
		}
	}

	public override void Tick()
	{
		soldier.IsNeedEnterPreAttackState = true;

		// 若为编队移动，且已经到达目的地: 则结束移动
		bool isReachedFormationGoalPos = soldier.IsInFormationMove() && soldier.IsReachedForamtionGoalPos();

		// A true result means the test has taken over the soldier, so nothing else in this tick
		// runs.
		if (allowTestForTargetUnitMovingAttack && soldier.TestForTargetUnitMovingAttack(isReachedFormationGoalPos))
			return;



		////////////////////////////////////////////////////////////////////////////////////
		// UI-004: 我方行军移动时, 若附近出现敌人, 则, 停下攻击, 尽快打掉敌人
		////////////////////////////////////////////////////////////////////////////////////		
		if (soldier.TargetUnit != null && soldier.TargetUnit.IsValidTarget() && soldier.TargetUnit is LogicalBuilding)
		{
			LogicalSoldier targetEnemySoldier = null;
			int minDist = int.MaxValue;
			// Squared distance to the building target; only enemy soldiers strictly nearer than
			// this are considered, and the nearest of them wins.
			int distToCurrentAttackingEnemySoldier = (soldier.Location - soldier.TargetUnit.Location).Get2dLengthSquared();
			for (int i =0; i <  LogicalWorld.Instance.Game.SoldierList.Count; ++i) 
			{
				LogicalSoldier enemySoldier =  LogicalWorld.Instance.Game.SoldierList[i];
				if (enemySoldier.GetTeamNum () == soldier.GetTeamNum ())
					continue;

				int dist = (enemySoldier.Location - soldier.Location).Get2dLengthSquared ();
				if (dist >= distToCurrentAttackingEnemySoldier) // not found enemy that is closer than the current building attacking target
					continue; 

				if (minDist > dist)
				{
					targetEnemySoldier = enemySoldier;
					minDist = dist;
				}
			}
			// The diversion happens only for team 0 and only when no flare-trigger target is set;
			// LookingForTarget is passed as the follow-up status.
			if (targetEnemySoldier != null && soldier.GetTeamNum() == 0 && soldier.TargetWhenFlareTrigger == null)
			{

				// found enemy
				soldier.StopMovement ();


				soldier.SetTargetUnit (targetEnemySoldier);
				soldier.SwitchActionStatus (
					ESoldierActionStatus.MoveToAttack,
					ESoldierActionStatus.None,
					ESoldierActionStatus.LookingForTarget);


				return;
			}
		}

		if ((soldier.CurrentMovementFrame == 0&& 
			soldier.PendingMovementTargetPositions.Count == 0 && 
			soldier.CurrentMovementStatus == ESoldierMovementStatus.Moving) ||
			isReachedFormationGoalPos)
		{
			OnMovementFinished();
		}
		if (soldier.targetUnit != null && !soldier.targetUnit.IsValidTarget())
		{
			soldier.SetTargetUnit(null);
			soldier.SwitchActionStatus(ESoldierActionStatus.PostAttack, 
				ESoldierActionStatus.None,
				ESoldierActionStatus.None);
		}
	}

	protected virtual void OnMovementFinished()
	{
		soldier.StopMovingToPosition();
	}
}
