/*
 * Completes as soon as it runs. For RecoveryHero it is eligible only while a dead hero exists;
 * every other op uses the base prerequisite check.
 */
using UnityEngine;

public class Guideline_Trigger : Guideline
{
    public override void Execute(bool tutorialFailed = false)
    {
        base.Execute();

        Accomplished();
    }

    public override bool CheckPrerequisites()
    {
        if (targetOp == ETutorialOp.RecoveryHero)
        {
            return TutorialUtil.HasDeadHero();
        }

        return base.CheckPrerequisites();
    }
}
