/*
 * Shows the league group for the reached rank and the one for the rank below it. The window opens
 * in exclusive mode. When it is enabled, a rank-dependent animation is spawned after 0.3 seconds.
 * OK closes the window when the change was an upgrade; otherwise it triggers the friends window's
 * back button if that window exists. Closing the window removes the spawned animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIWindow_LeagueGroupUpgraded : GUIWindow
{
    public LeagueGroupListItem GroupOld;

    public LeagueGroupListItem GroupNew;

    public UIButton ButtonOK;

    protected LogicalLeagueGroup currentLeagueGroup;

    protected LogicalLeagueGroup oldLeagueGroup;

    private Animator upgradeAnimation;

    protected override void RegisterDelegates()
    {
        base.RegisterDelegates();
        EventDelegate.Add(this.ButtonOK.onClick, new EventDelegate.Callback(this.OnButtonOKClick));
    }

    protected override void UnRegisterDelegates()
    {
        base.UnRegisterDelegates();
        EventDelegate.Remove(this.ButtonOK.onClick, new EventDelegate.Callback(this.OnButtonOKClick));
    }

    public void OnLeagueGroupUpgraded(int rank)
    {
        // Both groups are cleared first, so a rank with no database entry shows nothing instead of
        // the previous call's group.
        this.currentLeagueGroup = null;
        this.oldLeagueGroup = null;
        if (LogicalData.GlobalLeagueGroupDatabase.ContainsKey(rank))
        {
            this.currentLeagueGroup = LogicalData.GlobalLeagueGroupDatabase[rank];
        }
        int key = rank - 1;
        if (LogicalData.GlobalLeagueGroupDatabase.ContainsKey(key))
        {
            this.oldLeagueGroup = LogicalData.GlobalLeagueGroupDatabase[key];
        }
        this.UpdateView();
        this.DisplayUpgrade();
    }

    public void OnButtonOKClick()
    {
        if (this.IsUpgrade())
        {
            this.Hide(EWindowCloseType.Close);
        }
        else if (GUIManager.Instance.GUIModulesController.windowFriends != null)
        {
            GUIManager.Instance.GUIModulesController.windowFriends.OnBackButtonClick();
        }
    }

    private bool IsUpgrade()
    {
        // True only when both groups exist and the old rank is lower. A missing group on either
        // side counts as no upgrade.
        return this.oldLeagueGroup != null && this.currentLeagueGroup != null && this.oldLeagueGroup.Rank < this.currentLeagueGroup.Rank;
    }

    protected void UpdateView()
    {
        if (this.GroupNew != null)
        {
            if (this.currentLeagueGroup == null)
            {
                this.GroupNew.gameObject.SetActive(false);
            }
            else
            {
                this.GroupNew.gameObject.SetActive(true);
                // Passes whether this is an upgrade to the new group item, which decides whether
                // its group icon is hidden.
                this.GroupNew.SetIfHideGroupIcon(this.IsUpgrade());
                this.GroupNew.SetGroupInfo(this.currentLeagueGroup);
            }
        }
        if (this.GroupOld != null)
        {
            if (this.oldLeagueGroup == null)
            {
                this.GroupOld.gameObject.SetActive(false);
            }
            else
            {
                this.GroupOld.gameObject.SetActive(true);
                this.GroupOld.SetGroupInfo(this.oldLeagueGroup);
            }
        }
    }

    protected void DisplayUpgrade()
    {
        base.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Coroutines can only start on an active object, so the animation is skipped when the
        // window is enabled while a parent is inactive.
        if (base.gameObject.activeInHierarchy)
        {
            base.StartCoroutine(this.DisplayUpgradeAnimation(0.3f));
        }
    }

    public override void CloseWindow(EWindowCloseType closeType = EWindowCloseType.Close)
    {
        base.CloseWindow(closeType);
        if (this.upgradeAnimation != null)
        {
            this.upgradeAnimation.gameObject.SetActive(false);
            // The spawned object is deactivated and its Animator component is destroyed.
            UnityEngine.Object.Destroy(this.upgradeAnimation);
        }
    }

    private IEnumerator DisplayUpgradeAnimation(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameObject prefab = this.GetUpgradeAnimationPrefab();
        if (prefab != null)
        {
            GameObject go = NGUITools.AddChild(base.gameObject, prefab);
            if (go != null)
            {
                // Placed on the new group's icon, so GroupNew must be assigned when this runs.
                go.transform.position = this.GroupNew.GroupIconSprite.transform.position;
                this.upgradeAnimation = go.GetComponent<Animator>();
            }
        }
        // This is cleared after the delay even when no animation prefab was found.
        DataManager.Instance.IsLeagueGroupRemote = false;
        yield break;
    }

    protected GameObject GetUpgradeAnimationPrefab()
    {
        GameObject result = null;
        if (this.currentLeagueGroup != null)
        {
            int rank = this.currentLeagueGroup.Rank;
            // Groups ranks in threes: ranks 1-3 give tier 1, 4-6 give tier 2, and so on up to
            // 16-18 for tier 6. Any other tier leaves the ID as None.
            int num = (rank - 1) / 3 + 1;
            EAssetTypeID id = EAssetTypeID.None;
            if (num == 1)
            {
                id = EAssetTypeID.UICtlLeagueUpLv1;
            }
            else if (num == 2)
            {
                id = EAssetTypeID.UICtlLeagueUpLv2;
            }
            else if (num == 3)
            {
                id = EAssetTypeID.UICtlLeagueUpLv3;
            }
            else if (num == 4)
            {
                id = EAssetTypeID.UICtlLeagueUpLv4;
            }
            else if (num == 5)
            {
                id = EAssetTypeID.UICtlLeagueUpLv5;
            }
            else if (num == 6)
            {
                id = EAssetTypeID.UICtlLeagueUpLv6;
            }
            result = AssetStoreUtil.FindAsset(id);
        }
        return result;
    }
}
