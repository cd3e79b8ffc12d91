/*
 * Wind-up before an attack. Entering copies the soldier's pre-attack frame interval into its
 * countdown and turns the soldier toward the target, which must already be set. Each tick
 * subtracts the elapsed frames, and at zero it switches to stand attacking with the stored fail
 * and success statuses.
 */
using UnityEngine;

public class LogicalSoldierPreAttackState : LogicalSoldierActionState
{
    public LogicalSoldierPreAttackState(LogicalSoldier s)
        : base(s)
    {
    }

    public override ESoldierActionStatus Status
    {
        get
        {
            return ESoldierActionStatus.PreAttack;
        }
    }

    public override void Entering()
    {
        base.Entering();

        soldier.CurIntervalFrameCountBeforeAttacking = soldier.IntervalFrameCountBeforeAttacking;
        soldier.UpdateSoldierDirection(soldier.Location, soldier.targetUnit.Location);
    }

    public override void Tick()
    {
        soldier.CurIntervalFrameCountBeforeAttacking -= LogicalWorld.Instance.FrameCount-lastTickFrameCount;
        if (soldier.CurIntervalFrameCountBeforeAttacking <=0)
        {
            soldier.SwitchActionStatus(
                ESoldierActionStatus.StandAttacking,
                failToStatus,
                successtoStatus);
        }

        // An invalid target sends the soldier to post attack regardless of the countdown.
        if (soldier.targetUnit != null && !soldier.targetUnit.IsValidTarget())
        {
            soldier.SetTargetUnit(null);
            soldier.SwitchActionStatus(ESoldierActionStatus.PostAttack,
                    ESoldierActionStatus.None,
                    ESoldierActionStatus.None);
        }

        base.Tick();
    }
}
