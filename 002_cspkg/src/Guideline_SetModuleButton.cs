/*
 * Turns targetName into a module icon button, makes the button active and returns it. The
 * inherited SetTarget step then passes it to the parent guideline. An empty name, a name that
 * fails to parse or a button that isn't found gives null; only a parse failure logs a warning.
 */
using UnityEngine;

public class Guideline_SetModuleButton : Guideline_SetTarget
{
    public override Transform GetTargetTransform()
    {
        if (string.IsNullOrEmpty(targetName))
        {
            return null;
        }

        ModuleIconButton.ModuleType buttonType = ModuleIconButton.ModuleType.None;
        if (!LogicalTypes.TryParseToEnum<ModuleIconButton.ModuleType>(targetName, out buttonType))
        {
            WICore.InternalWarning("[jdoe] Guideline_SetModuleButton unknown targetName: " + targetName);
            return null;
        }

        Transform button = TutorialUtil.GetModuleButton(buttonType);
        if (button != null)
        {
            // The button is activated before it is returned, so a hidden button still becomes a
            // visible target.
            button.gameObject.SetActive(true);
            return button;
        }

        return null;
    }
}
