/*
 * Upgrade prompt for buildings. Show turns on the second value before the base window opens.
 * SetBasicInfo titles the prompt with the next level and fills the info label with the requirement
 * for reaching it.
 */
using UnityEngine;
using msg;

public class NormalBuildingUpgradePromptWindow : GUIWindow_Info
{
    protected const string UpgradeFullTips = "司令部已升级至当前开放的最高级!";

    public override void Show(GameObject target, EGUIWindowPriority priority = EGUIWindowPriority.Normal, EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive)
    {
        SetShowSecondValue(true);
        base.Show(target, priority, mode);
    }

    protected override void SetBasicInfo(LogicalUnit unit)
    {
        string unitName = L10NUtil.GetText(unit.nameL10nKey);
        // The title names level lvl + 1, while the subtitle shows the current lvl.
        labelTitle.text = L10NUtil.GetItemUpgradeTitle(unitName, unit.lvl + 1);
        if (labelSubtitle != null)
        {
            labelSubtitle.text = L10NUtil.GetLevelNum(unit.lvl);
        }
        // Units whose data is 1000000 are gated by player level, or show the full tip once the HQ
        // level has reached the currently open cap. Any other unit shows the HQ level needed for
        // its next level.
        if (unit.data == 1000000)
        {
            int needLevel = OperationUtil.GetPlayerLevelNeededToUpgradeHQ();
            if (OperationUtil.GetPlayerHQLevel() >= PlayerBaseGUIController.CurrentOpenHQLevel)
            {
                labelInfo.text = UpgradeFullTips;
            }
            else
            {
                labelInfo.text = L10NUtil.GetRequiredExpLevel(needLevel);
            }           
        }
        else
        {
            int lvl = OperationUtil.GetBuildingHQLevelRequirement(unit.data, unit.lvl + 1);
            labelInfo.text = L10NUtil.GetRequiredTownMallLevel(lvl);
        }
    }
}
