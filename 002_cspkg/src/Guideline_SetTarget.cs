/*
 * Hands this step's target transform to the parent guideline and completes at once. Subclasses
 * change only GetTargetTransform to pick the target.
 */
using UnityEngine;

public class Guideline_SetTarget : Guideline
{
    public override void Execute(bool tutorialFailed = false)
    {
        base.Execute();

        if (parent != null)
        {
            parent.UpdateTarget(GetTargetTransform());
        }

        // Completes even when there is no parent, so a missing parent never stalls the tutorial.
        Accomplished();
    }

    public override bool CheckPrerequisites()
    {
        return targetOp == ETutorialOp.SetTarget;
    }
}
