/*
 * Idle action state: entering it halts the soldier's movement, and ticking does nothing, so the
 * soldier stays put until it is switched elsewhere.
 */
using UnityEngine;

public class LogicalIdleState : LogicalSoldierActionState
{
    public LogicalIdleState(LogicalSoldier s)
        : base(s)
    {
    }

    public override ESoldierActionStatus Status
    {
        get
        {
            return ESoldierActionStatus.Idle;
        }
    }

    public override void Entering()
    {
        base.Entering();
        soldier.StopMovement();
    }

    public override void Tick()
    {
    }
}
