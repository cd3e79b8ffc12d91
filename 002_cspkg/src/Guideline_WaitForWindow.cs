/*
 * Waits for a window, identified by the asset type parsed from targetName, to open or close.
 * Execute parses the name. For WaitForWindowClose, it completes at once when no window is open at
 * all. Otherwise the open and close events complete the step when both the op and the asset type
 * match.
 */
using UnityEngine;

public class Guideline_WaitForWindow : Guideline
{
    private EAssetTypeID targetWndAssetTypeID;

    public override void Execute(bool tutorialFailed = false)
    {
        base.Execute();

        if (!LogicalTypes.TryParseToEnum<EAssetTypeID>(targetName, out targetWndAssetTypeID))
        {
            Accomplished();
            WICore.InternalWarning("[jdoe] Guideline_WaitForWindowClose unknown targetName: " + targetName);
        }

        // The close check looks at all windows, not just the target, so a screen with no window
        // open counts as done even if the target never opened.
        if (targetOp == ETutorialOp.WaitForWindowClose && !GUIManager.Instance.IsAnyWindowOpened())
        {
            Accomplished();
        }
    }

    public override void EventWindowOpened(EAssetTypeID wndAssetTypeID)
    {
        if (targetOp == ETutorialOp.WaitForWindowOpen && targetWndAssetTypeID == wndAssetTypeID)
        {
            Accomplished();
        }
    }

    public override void EventWindowClosed(EAssetTypeID wndAssetTypeID)
    {
        if (targetOp == ETutorialOp.WaitForWindowClose && targetWndAssetTypeID == wndAssetTypeID)
        {
            Accomplished();
        }
    }

    public override bool CheckPrerequisites()
    {
        return targetOp == ETutorialOp.WaitForWindowOpen || targetOp == ETutorialOp.WaitForWindowClose;
    }
}
