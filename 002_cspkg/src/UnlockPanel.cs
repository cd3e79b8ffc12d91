/*
 * Shown after a town hall upgrade. On Show it fetches the items unlocked at the current town hall
 * level and clones the grid's first child until there is one entry per item. It then fills and
 * centres those entries and sets the two tip labels. Clicking an entry shows that item's name and
 * description in a popup, located by finding which grid child was hit. Closing the window notifies
 * the tutorial manager about the upgrade and the PVP unlock, then hides the popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnlockPanel : GUIWindow
{
    public UILabel TownHallLevelTips;
    public UILabel UnlockTips;
    public UIGrid UnlockItemGrid;
    public UIButton ConfirmButton;

    private List<UnlockItemInfo> unlockItemList;

    protected override void RegisterDelegates()
    {
        base.RegisterDelegates();

        if (ConfirmButton != null)
        {
            // The confirm button closes the window through the base close handler.
            EventDelegate.Add(ConfirmButton.onClick, OnCloseButtonClick);
        }
    }

    protected override void UnRegisterDelegates()
    {
        if (ConfirmButton != null)
        {
            EventDelegate.Remove(ConfirmButton.onClick, OnCloseButtonClick);
        }

        base.UnRegisterDelegates();
    }

    public override void Show(
        GameObject target, EGUIWindowPriority priority = EGUIWindowPriority.Normal, EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive)
    {
        base.Show(target, priority, mode);

        // The value here is the number of unlocked items returned by ResetUnlockItemGrid, which is
        // 0 when nothing unlocks.
        int townHallLevel = ResetUnlockItemGrid();
        if (UnlockTips != null)
            UnlockTips.text = L10NUtil.GetTownHallLevelUpUnlockTips(townHallLevel);
        if (TownHallLevelTips != null)
            TownHallLevelTips.text = L10NUtil.GetTownHallLevelUpFinishTips(DataManager.Instance.GetTownHallLevel());
    }

    private int ResetUnlockItemGrid()
    {
        int THLevel = DataManager.Instance.GetTownHallLevel();
        unlockItemList = OperationUtil.GetUnlockItemInfoList(THLevel);
        if (unlockItemList != null && unlockItemList.Count > 0)
        {
            if (UnlockItemGrid != null)
            {
                // The first child serves as the template, so the grid needs at least one child
                // here. Extra entries remain across shows.
                while (UnlockItemGrid.transform.childCount < unlockItemList.Count)
                {
                    NGUITools.AddChild(UnlockItemGrid.gameObject, UnlockItemGrid.transform.GetChild(0).gameObject);
                }

                // Every child is hidden first, so entries beyond the current list stay hidden.
                NGUITools.SetActiveChildren(UnlockItemGrid.gameObject, false);
                for (int i = 0; i < unlockItemList.Count; i++)
                {
                    GameObject go = UnlockItemGrid.transform.GetChild(i).gameObject;
                    go.SetActive(true);
                    UnlockItem ui = go.GetComponent<UnlockItem>();
                    if (ui != null)
                    {
                        ui.SetUnlockItemInfo(unlockItemList[i]);
                    }
                    UIButton btn = go.GetComponentInChildren<UIButton>();
                    if (btn != null)
                    {
                        // One shared handler serves every entry; OnUnlockItemClicked works out
                        // which entry was hit.
                        EventDelegate.Add(btn.onClick, OnUnlockItemClicked);
                    }
                }

                UnlockItemGrid.Reposition();
                Vector3 pos = UnlockItemGrid.transform.localPosition;
                // Shifts the grid left by half its span so the row is centred. For example, 3
                // items with cellWidth 100 give x = -(3 - 1) * 100 / 2 = -100.
                pos.x = -(unlockItemList.Count - 1) * UnlockItemGrid.cellWidth / 2;
                UnlockItemGrid.transform.localPosition = pos;
            }

            return unlockItemList.Count;
        }
        return 0;
    }

    private void OnUnlockItemClicked()
    {
        // Uses the collider NGUI hit last, which is the clicked button.
        if (UICamera.lastHit.collider != null && UnlockItemGrid != null && unlockItemList != null)
        {
            Transform hit = UICamera.lastHit.collider.gameObject.transform;
            int index = -1;
            for (int i = 0; i < UnlockItemGrid.transform.childCount; i++)
            {
                // The hit collider can sit on a nested object, so ancestry is checked rather than
                // direct equality.
                if (hit.IsChildOf(UnlockItemGrid.transform.GetChild(i)))
                {
                    index = i;
                    break;
                }
            }

            if (index >= 0 && index < unlockItemList.Count)
            {
                Vector3 pos = UICamera.mainCamera.WorldToScreenPoint(hit.position);
                // The popup appears 10 screen pixels above the hit object's position.
                pos.y += 10;
                string tips = unlockItemList[index].ItemName + "\n" + unlockItemList[index].ItemDesc;
                GUIManager.Instance.GUICommonController.ShowPopupTextTooltip(tips, pos, UIWidget.Pivot.Center, 200);
            }
        }
    }

    protected override void OnWindowClosed(EWindowCloseType closeType)
    {
        base.OnWindowClosed(closeType);

        // The tutorial checks run after the base close handling.
        UnlockItemOnHQUpgradeFinished_CheckTutorial();
        CheckUnlockPVPEntry_CheckTutorial();

        GUIManager.Instance.GUICommonController.HidePopupTextTooltip(false);
    }

    private void CheckUnlockPVPEntry_CheckTutorial()
    {
        // The PVP unlock event fires on every close while PVP is unlocked, not only on the first
        // close.
        if (!TutorialManager.IsPVPLocked())
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.EventUnlockPVPEntry();
        }
    }

    private void UnlockItemOnHQUpgradeFinished_CheckTutorial()
    {
        int THLevel = DataManager.Instance.GetTownHallLevel();

        MonoBehaviourSingleton<TutorialManager>.Instance.EventHQUpgradeFinishToUnlockItem(THLevel);
    }
}
