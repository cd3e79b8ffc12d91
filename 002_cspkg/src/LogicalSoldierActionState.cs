/*
 * Abstract base for soldier action states. It holds the owning soldier, the fail and success
 * follow-up statuses set by SetDefaultStatus, and the frame of the last tick.
 */
using UnityEngine;


public abstract class LogicalSoldierActionState
{
    public abstract ESoldierActionStatus Status {get;}

    public LogicalSoldierActionState(LogicalSoldier s)
    {
        soldier = s;
    }

    public virtual void Entering()
    {
        // Starting one frame back means a subclass ticking in the same frame as entry computes an
        // elapsed delta of 1 rather than 0.
        lastTickFrameCount = LogicalWorld.Instance.FrameCount-1;
    }

    public virtual void Leaving()
    {
    }

    public virtual void Tick()
    {
        lastTickFrameCount = LogicalWorld.Instance.FrameCount;
    }

    public void SetDefaultStatus(ESoldierActionStatus inFailToStatus, ESoldierActionStatus inSuccessToStatus)
    {
        failToStatus = inFailToStatus;
        successtoStatus = inSuccessToStatus;
    }

    protected ESoldierActionStatus failToStatus;
    protected ESoldierActionStatus successtoStatus;
    protected int lastTickFrameCount;

    protected LogicalSoldier soldier;
}
