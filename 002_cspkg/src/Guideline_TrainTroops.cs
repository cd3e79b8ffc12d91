/*
 * Guides troop training through three ops. TrainTroops_Start points at an empty transporter of
 * targetID, TrainTroops_Instant at one already training, and TrainTroops_InstantAll at the global
 * instant-finish button. GetTargetTransform picks the target by op and also fills transporterName,
 * which GetTip uses for its select-building text. Execute opens the target's popup menu if it has
 * one and otherwise shows an arrow with the tip; with no target, the step completes at once. Each
 * op completes only on its own training event for targetID.
 */
using UnityEngine;

public class Guideline_TrainTroops : Guideline
{
    /// <summary>
    /// Filled through ref by the TutorialUtil lookups, so it holds the name from the latest lookup.
    /// GetTip reads it for the first two ops.
    /// </summary>
    private string transporterName;

    public override void Execute(bool tutorialFailed = false)
    {
        base.Execute();

        Transform target = GetTargetTransform();
        if (target != null)
        {
            PopupMenu popupMenu = target.GetComponentInChildren<PopupMenu>();
            if (popupMenu != null)
            {
                // When the target has a PopupMenu among its children, that menu's tutorial display
                // replaces the arrow.
                popupMenu.Show_CheckTutorial();
            }
            else
            {
                MonoBehaviourSingleton<TutorialManager>.Instance.IndicatorPointTo(target, Vector3.zero, GetTip(), true);
            }
        }
        else
        {
            // With no target the step completes at once instead of waiting for an event that
            // cannot come.
            Accomplished();
        }
    }

    public override bool CheckPrerequisites()
    {
        if (targetOp == ETutorialOp.TrainTroops_Start)
        {
            return GetTargetTransform() != null;
        }
        else if (targetOp == ETutorialOp.TrainTroops_Instant || targetOp == ETutorialOp.TrainTroops_InstantAll)
        {
            // Both instant ops require a training transporter here, even though InstantAll points
            // at the global button rather than a transporter.
            return TutorialUtil.GetTrainingTransporter(targetID, ref transporterName) != null;
        }

        return false;
    }

    public override Transform GetTargetTransform()
    {
        if (targetOp == ETutorialOp.TrainTroops_Start)
        {
            return TutorialUtil.GetEmptyTransporter(targetID, ref transporterName);
        }
        else if (targetOp == ETutorialOp.TrainTroops_Instant)
        {   // Single training transporter
            return TutorialUtil.GetTrainingTransporter(targetID, ref transporterName);
        }
        else if (targetOp == ETutorialOp.TrainTroops_InstantAll)
        {   // Global "instant finish" button
            return TutorialUtil.GetTroopTrainingInstantFinishButton();
        }

        return null;
    }

    public override string GetTip()
    {
        if (targetOp == ETutorialOp.TrainTroops_Start)
        {
            // Relies on transporterName from an earlier lookup. Execute calls GetTargetTransform
            // before GetTip, so the name is current there.
            return L10NUtil.GetSelectBuildingTip(transporterName);
        }
        else if (targetOp == ETutorialOp.TrainTroops_Instant)
        {
            // This lookup also refreshes transporterName. When the transporter has a popup menu,
            // the instant-finish tip is shown; otherwise the player is asked to select the
            // building.
            Transform target = GetTargetTransform();
            if (target != null && target.GetComponentInChildren<PopupMenu>() != null)
            {
                return L10NUtil.InstantFinishTip;
            }

            return L10NUtil.GetSelectBuildingTip(transporterName);
        }
        else if (targetOp == ETutorialOp.TrainTroops_InstantAll)
        {
            return L10NUtil.InstantFinishTip;
        }

        return null;
    }

    public override bool ShouldDisableSelection(LogicalUnit newUnit)
    {
        LogicalTransporter trainingTransporter = newUnit as LogicalTransporter;
        if (trainingTransporter != null)
        {
            // For example, with targetValue 2, transporters 0 and 1 cannot be selected and
            // transporter 2 can.
            return trainingTransporter.TransporterIndex != targetValue;
        }

        return base.ShouldDisableSelection(newUnit);
    }

    public override void EventTrainTroopsStarted(int unitTypeID, int transporterIndex)
    {
        // Both the unit type and the transporter index must match, so starting training at another
        // transporter does not count.
        if (unitTypeID == targetID && transporterIndex == targetValue
            && targetOp == ETutorialOp.TrainTroops_Start)
        {
            Accomplished();
        }
    }

    public override void EventTrainTroopsFinished(int unitTypeID, int transporterIndex)
    {
        if (unitTypeID == targetID && transporterIndex == targetValue
            && targetOp == ETutorialOp.TrainTroops_Instant)
        {
            Accomplished();
        }
    }

    public override void EventTrainTroopsFinishedAll(int unitTypeID)
    {
        // The all-finished event carries no transporter index, so only the unit type is checked.
        if (unitTypeID == targetID && targetOp == ETutorialOp.TrainTroops_InstantAll)
        {
            Accomplished();
        }
    }
}
