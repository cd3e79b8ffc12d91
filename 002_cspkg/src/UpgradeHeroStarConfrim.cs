/*
 * Confirmation panel for a hero star upgrade. ShowConfrimPanel records the owning window and shows
 * the panel. The confirm button hands off to the owner's success panel, and closing asks the owner
 * to hide its description panel before hiding this one.
 */
using UnityEngine;

public class UpgradeHeroStarConfrim : MonoBehaviour
{
    private GUIWindow_HeroInfoLvUp owner;
    public UIButton confrimBtn;
    public UIButton closeBtn;
    public UIGrid starGrid;

    private void Awake()
    {
        EventDelegate.Add(confrimBtn.onClick,owner.ShowUpgradeSuccessfulPanel);
        EventDelegate.Add(closeBtn.onClick, HideSelf);
    }

    private void Disable()
    {
        EventDelegate.Remove(confrimBtn.onClick, owner.ShowUpgradeSuccessfulPanel);
        EventDelegate.Remove(closeBtn.onClick, HideSelf);
    }

    public void ShowConfrimPanel(GUIWindow_HeroInfoLvUp _owner)
    {
        owner = _owner;

        gameObject.SetActive(true);
    }

    private void HideSelf()
    {
        owner.HideDescribePanel();
        gameObject.SetActive(false);
    }
}
