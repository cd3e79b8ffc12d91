/*
 * Pause after an attack. Entering stops the soldier, plays idle and draws a random frame countdown
 * between the soldier's minimum and maximum intervals. Each tick subtracts the frames elapsed
 * since the last tick. At zero it switches to the success status if one was given; otherwise it
 * continues the waypoint route or looks for a new target.
 */
using UnityEngine;



public class LogicalSoldierPostAttackState : LogicalSoldierActionState
{
    public LogicalSoldierPostAttackState(LogicalSoldier s)
        : base(s)
    {
    }

    public override ESoldierActionStatus Status
    {
        get
        {
            return ESoldierActionStatus.PostAttack;
        }
    }

    public override void Entering()
    {
        base.Entering();
        soldier.CurIntervalFrameCountAfterAttacking = 
		(int)LogicalWorld.LogicalRandomNumberGenerator.NextUInt32(
		(uint)soldier.IntervalMinFrameCountAfterAttacking, 
		(uint)soldier.IntervalMaxFrameCountAfterAttacking);
        soldier.StopMovement();
        soldier.OnPlayAnimation("idle", 0, string.Empty);
    }

    public override void Tick()
    {
        soldier.CurIntervalFrameCountAfterAttacking -= LogicalWorld.Instance.FrameCount-lastTickFrameCount;
        if (soldier.CurIntervalFrameCountAfterAttacking <=0)
        {
            if (successtoStatus != ESoldierActionStatus.None)
            {
                soldier.SwitchActionStatus(successtoStatus, ESoldierActionStatus.None,
                     ESoldierActionStatus.None);
            }
            else
            {
				if (!soldier.IsFollowWaypointMove || 
					!soldier.BeginNextWaypointMove())
				{
	                soldier.SwitchActionStatus(ESoldierActionStatus.LookingForTarget, ESoldierActionStatus.None,
	                     ESoldierActionStatus.None);
				}
            }
        }
        // Base Tick runs last so that the subtraction above used the previous tick's frame.
        base.Tick();
    }
}
