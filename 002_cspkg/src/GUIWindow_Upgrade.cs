/*
 * Upgrade window that adds nothing to the base window; showing it only forwards the target,
 * priority and mode.
 */
using UnityEngine;

public class GUIWindow_Upgrade : GUIWindow
{
    protected override void Awake()
    {
        base.Awake();
    }

    public override void Show(GameObject target, EGUIWindowPriority priority = EGUIWindowPriority.Normal, EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive)
    {
        base.Show(target, priority, mode);
    }
}
