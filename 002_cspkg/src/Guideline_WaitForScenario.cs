/*
 * Waits until the tutorial manager's current scenario equals the scenario named by targetName.
 * Execute parses the name into targetScenario and completes at once if parsing fails or that
 * scenario is already current. Otherwise each scenario-change event checks again.
 * NeedsToSwitchScenario returns true for this step.
 */
using UnityEngine;

public class Guideline_WaitForScenario : Guideline
{
    private EScenario targetScenario;

    public override void Execute(bool tutorialFailed = false)
    {
        base.Execute();

        // targetScenario is filled here and read later by the change event, so Execute must run
        // before events arrive.
        if (!LogicalTypes.TryParseToEnum<EScenario>(targetName, out targetScenario))
        {
            Accomplished();
            WICore.InternalWarning("[jdoe] Guideline_WaitForScenario unknown targetName: " + targetName);
        }
        else if (IsScenarioAlreadyMatch())
        {
            Accomplished();
        }
    }

    private bool IsScenarioAlreadyMatch()
    {
        return targetScenario == MonoBehaviourSingleton<TutorialManager>.Instance.CurrentScenario;
    }

    public override bool NeedsToSwitchScenario()
    {
        return true;
    }

    public override bool CheckPrerequisites()
    {
        return targetOp == ETutorialOp.WaitForScenario;
    }

    public override void EventScenarioChanged()
    {
        // A target of None completes on the first scenario change of any kind.
        if (targetScenario == EScenario.None || targetScenario == MonoBehaviourSingleton<TutorialManager>.Instance.CurrentScenario)
        {
            Accomplished();
        }
    }
}
