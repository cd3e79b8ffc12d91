
/// <summary>
/// Waits for a hero upgrade. Execute only runs the base step. WaitForHeroUpgrade_Level completes on
/// a level-upgrade event and WaitForHeroUpgrade_Star on a star-upgrade event; each ignores the
/// other event.
/// </summary>
public class Guideline_WaitForHeroUpgrade : Guideline
{
    public override void Execute(bool tutorialFailed = false)
    {
        base.Execute();
    }

    public override bool CheckPrerequisites()
    {
        return targetOp == ETutorialOp.WaitForHeroUpgrade_Level || targetOp == ETutorialOp.WaitForHeroUpgrade_Star;
    }

    public override void EventHeroUpgradedLevel()
    {
        if (targetOp == ETutorialOp.WaitForHeroUpgrade_Level)
        {
            Accomplished();
        }
    }

    public override void EventHeroUpgradedStar()
    {
        if (targetOp == ETutorialOp.WaitForHeroUpgrade_Star)
        {
            Accomplished();
        }
    }
}
