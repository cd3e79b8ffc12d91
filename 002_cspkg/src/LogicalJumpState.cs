/*
 * Timed jump state measured in logic frames. Entering converts two millisecond durations into
 * absolute frame deadlines. Once the first deadline passes, the soldier is marked as hesitating;
 * once the second passes, it resumes retreating or moving to position, depending on IsRetreatMove.
 * Leaving always clears the hesitate flag.
 */
using UnityEngine;



public class LogicalJumpState : LogicalSoldierActionState
{
    public LogicalJumpState(LogicalSoldier s)
        : base(s)
    {
    }

    public override ESoldierActionStatus Status
    {
        get
        {
            return ESoldierActionStatus.Jump;
        }
    }

    protected int nFrameForJump;
    protected int nFrameWaitAfterJump;

	protected int nTimeForJump      = 800;
	protected int nWaitTimeAfterJump = 600;

    public override void Entering()
    {
        base.Entering();
        nFrameForJump = LogicalWorld.Instance.FrameCount + LogicalWorld.Instance.Game.TimeInMillisecondToFrameCount(nTimeForJump);
        // The second deadline covers the jump plus the wait, so with 800 and 600 the state ends
        // 1400 ms after entry, converted to frames.
        nFrameWaitAfterJump = LogicalWorld.Instance.FrameCount + LogicalWorld.Instance.Game.TimeInMillisecondToFrameCount(nTimeForJump+nWaitTimeAfterJump);
    }

    public override void Tick()
    {
        if(LogicalWorld.Instance.FrameCount>=nFrameWaitAfterJump)
        {
            if(soldier.IsRetreatMove)
            {   
                soldier.SwitchActionStatus(ESoldierActionStatus.Retreating,
                    ESoldierActionStatus.None,
                    ESoldierActionStatus.None);
            }
            else
            {
                soldier.SwitchActionStatus(ESoldierActionStatus.MoveToPosition,
                    ESoldierActionStatus.None,
                    ESoldierActionStatus.None);

            }
        }
        else if(LogicalWorld.Instance.FrameCount>=nFrameForJump)
        {
            if(!soldier.IsHesitateDuringMovement)
            {
                soldier.IsHesitateDuringMovement = true;
            }
        }
    }

    public override void Leaving()
    {
        // Cleared here so that the hesitate flag set during the jump does not carry into the state
        // that follows.
        soldier.IsHesitateDuringMovement = false;
    }
}
