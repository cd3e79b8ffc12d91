/*
 * Waits until the logical world's frame count reaches targetValue. Execute completes at once when
 * targetValue is zero or less or the count is already there. Otherwise FixedUpdate checks again on
 * each fixed step.
 */
using UnityEngine;

public class Guideline_WaitForFrame : Guideline
{
    public override void Execute(bool tutorialFailed = false)
    {
        base.Execute();

        if (targetValue > 0)
        {
            if (ReachedTargetFrameCount())
            {
                Accomplished();
            }
        }
        else
        {
            Accomplished();
        }
    }

    public override void FixedUpdate()
    {
        // Override base behavior. Don't call base.FixedUpdate().

        if (ReachedTargetFrameCount())
        {
            Accomplished();
        }
    }

    private bool ReachedTargetFrameCount()
    {
        return LogicalWorld.Instance.FrameCount >= targetValue;
    }

    public override bool CheckPrerequisites()
    {
        return targetOp == ETutorialOp.WaitForFrame;
    }
}
