/*
 * Attack-while-moving state. While the soldier is moving, it runs the moving-attack test and
 * switches to stand attacking once the movement data is used up or a formation move has reached
 * its goal. Every tick it fires when ready, and it drops to post attack if the current target has
 * become invalid.
 */
using UnityEngine;

public class LogicalMoveAttackingState : LogicalSoldierActionState
{
    public LogicalMoveAttackingState(LogicalSoldier s)
        : base(s)
    {
    }

    public override ESoldierActionStatus Status
    {
        get
        {
            return ESoldierActionStatus.MoveAttacking;
        }
    }

    public override void Tick()
    {
        if (soldier.CurrentMovementStatus == ESoldierMovementStatus.Moving)
        {
			bool isReachedFormationGoalPos = soldier.IsInFormationMove() && soldier.IsReachedForamtionGoalPos();
			// 若为编队移动，且已经到达目的地: 则结束移动
			soldier.TestForTargetUnitMovingAttack(isReachedFormationGoalPos);

            // Both exits lead to the same stand-attacking switch, so a formation soldier stops at
            // its goal even if movement data remains.
            if ((soldier.CurrentMovementFrame == 0 &&
                soldier.PendingMovementTargetPositions.Count == 0 &&
                soldier.CurrentMovementStatus == ESoldierMovementStatus.Moving) ||
				isReachedFormationGoalPos)
            {
                soldier.SwitchActionStatus(ESoldierActionStatus.StandAttacking, 
                    ESoldierActionStatus.None,
                    ESoldierActionStatus.None);
            }
        }

        if (soldier.CanStartFire())
        {
            soldier.OnFire();
        }
        if (soldier.targetUnit != null && !soldier.targetUnit.IsValidTarget())
        {
            soldier.SetTargetUnit(null);
            soldier.SwitchActionStatus(ESoldierActionStatus.PostAttack,
                    ESoldierActionStatus.None,
                    ESoldierActionStatus.None);
        }

    }
}
