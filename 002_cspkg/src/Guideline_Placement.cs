/*
 * Guides the player through placing a new building. It finds the last building created with
 * targetID and points an arrow at it while it is unselected. Once the building is selected, it
 * switches to a drag gesture toward targetPosition. GetTargetTransform refreshes targetUnit on
 * every call, so Execute, GetTip and the selection handler all read the latest building. The step
 * completes only when a placement finishes for the same unit type.
 */
using UnityEngine;

public class Guideline_Placement : Guideline
{
    /// <summary>
    /// Rewritten by every GetTargetTransform call and cleared in OnAccomplished. GetTip reads it,
    /// so a lookup must run before a tip is built.
    /// </summary>
    private Unit targetUnit;

    public override void Execute(bool tutorialFailed = false)
    {
        base.Execute();

        Transform target = GetTargetTransform();
        if (target != null)
        {
            // If the building is already selected when the step starts, no selection event will
            // come, so the drag gesture is started here directly.
            if (targetUnit != null && targetUnit.logicalUnit != null && targetUnit.logicalUnit.selected)
            {
                MonoBehaviourSingleton<TutorialManager>.Instance.StartGesture(EGestureType.Drag, target.position, targetPosition, true);
            }
            else
            {
                MonoBehaviourSingleton<TutorialManager>.Instance.IndicatorPointTo(target, Vector3.zero, GetTip());
            }
        }

        if (!string.IsNullOrEmpty(textTID))
        {
            TutorialUtil.DisplayHint(L10NUtil.GetText(textTID));
        }
    }

    public override bool CheckPrerequisites()
    {
        if (targetOp != ETutorialOp.Placement)
            return false;

        return GetTargetTransform() != null;
    }

    public override Transform GetTargetTransform()
    {
        Unit newBuilding = UnitManager.GetLastCreatedBuilding(targetID);
        // The field follows the lookup and becomes null when no building of targetID exists.
        targetUnit = newBuilding;

        return newBuilding != null ? newBuilding.gameObject.transform : null;
    }

    public override string GetTip()
    {
        if (targetUnit != null && targetUnit.logicalUnit != null)
        {
            return L10NUtil.GetSelectBuildingTip(L10NUtil.GetText(targetUnit.logicalUnit.nameL10nKey));
        }

        return null;
    }

    protected override void OnAccomplished(bool success)
    {
        base.OnAccomplished(success);

        if (!string.IsNullOrEmpty(textTID))
        {
            TutorialUtil.DisplayHint(string.Empty);
        }

        targetUnit = null;
        // Stops any drag gesture left running by the selection handling, whether the step
        // succeeded or not.
        MonoBehaviourSingleton<TutorialManager>.Instance.StopGesture();
    }

    public override void EventSelectStateChanged(bool selected, Transform unit)
    {
        Transform target = GetTargetTransform();
        // The transform is looked up fresh, so only selection changes on the current target
        // building switch the guidance; other units are ignored.
        if (target == unit)
        {
            // When building is selected, activate gesture indicator (and deactivate arrow)
            if (selected)
            {
                MonoBehaviourSingleton<TutorialManager>.Instance.IndicatorPointTo(null, Vector3.zero, null);
                MonoBehaviourSingleton<TutorialManager>.Instance.StartGesture(EGestureType.Drag, target.position, targetPosition, true);
            }
            else
            {
                // Deselecting reverses the branch above: the arrow comes back with its tip and the
                // drag gesture stops.
                MonoBehaviourSingleton<TutorialManager>.Instance.IndicatorPointTo(target, Vector3.zero, GetTip());
                MonoBehaviourSingleton<TutorialManager>.Instance.StopGesture();
            }
        }
    }

    public override void EventFinishPlacement(int unitTypeID)
    {
        // Matches by unit type only, so placing any other type leaves the step running.
        if (unitTypeID == targetID)
        {
            Accomplished();
        }
    }
}
