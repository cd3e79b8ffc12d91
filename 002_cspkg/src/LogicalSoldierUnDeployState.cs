/*
 * Undeploy action state that only reports its status and adds nothing of its own on entry or tick.
 */
using UnityEngine;

public class LogicalSoldierUnDeployState : LogicalSoldierActionState
{
    public LogicalSoldierUnDeployState(LogicalSoldier s)
        : base(s)
    {
    }

    public override ESoldierActionStatus Status
    {
        get
        {
            return ESoldierActionStatus.UnDeploy;
        }
    }

    public override void Tick()
    {

    }
}
