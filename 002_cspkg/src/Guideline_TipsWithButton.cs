/*
 * Shows a localized tip with a button while troops are trained at one transporter. The step runs
 * only if a transporter of targetID exists, either empty or already training. Only the transporter
 * whose index is targetValue can be selected. The step completes when training of targetID
 * finishes at that index, or when the training help button is clicked; the tip is then hidden.
 */
using UnityEngine;

public class Guideline_TipsWithButton : Guideline
{
    public override void Execute(bool tutorialFailed = false)
    {
        base.Execute();

        string tipsContent = L10NUtil.GetText(textTID);
        MonoBehaviourSingleton<TutorialManager>.Instance.ShowTipsWithButton(tipsContent, 5);
    }

    public override bool CheckPrerequisites()
    {
        string tmp = null;
        // tmp receives a transporter name from the lookups but is thrown away; only whether a
        // transporter exists matters.
        return TutorialUtil.GetEmptyTransporter(targetID, ref tmp) != null || TutorialUtil.GetTrainingTransporter(targetID, ref tmp) != null;
    }

    public override bool ShouldDisableSelection(LogicalUnit newUnit)
    {
        LogicalTransporter trainingTransporter = newUnit as LogicalTransporter;
        if (trainingTransporter != null)
        {
            // Every transporter except index targetValue is blocked. Units that are not
            // transporters fall back to the base rule.
            return trainingTransporter.TransporterIndex != targetValue;
        }

        return base.ShouldDisableSelection(newUnit);
    }

    public override void EventTrainTroopsFinished(int unitTypeID, int transporterIndex)
    {
        if (unitTypeID == targetID && transporterIndex == targetValue
            && targetOp == ETutorialOp.TipsWithButton)
        {
            Accomplished();
        }
    }

    public override void EventTrainTroopsHelpButtonClicked()
    {
        // Completes whatever the op or unit type.
        Accomplished();
    }

    protected override void OnAccomplished(bool success)
    {
        base.OnAccomplished(success);

        MonoBehaviourSingleton<TutorialManager>.Instance.HideTipsWithButton();
    }
}
