/*
 * Turns targetName into a navigation button type, makes that button visible and returns its
 * transform for the inherited SetTarget step. An empty name gives null. A name that fails to parse
 * gives null and a warning.
 */
using UnityEngine;

public class Guideline_SetNaviButton : Guideline_SetTarget
{
    public override Transform GetTargetTransform()
    {
        if (string.IsNullOrEmpty(targetName))
        {
            return null;
        }

        ENavButtonType naviBtnType = ENavButtonType.None;
        if (!LogicalTypes.TryParseToEnum<ENavButtonType>(targetName, out naviBtnType))
        {
            WICore.InternalWarning("[jdoe] Guideline_SetNaviButton unknown naviBtnType: " + targetName);
            return null;
        }

        TutorialUtil.SetNaviButtonVisible(naviBtnType, true);
        return TutorialUtil.GetNaviButton(naviBtnType);
    }
}
