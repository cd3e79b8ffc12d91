/*
 * Confirmation popup, used here for clearing obstacles, with three styles shown by toggling the
 * styleConfirm, styleMissingResource and stypeMissingDiamond groups. Show records the target's
 * LogicalUnit and the caller's handlers; for obstacles, ShowObstacleInfo fills the labels and
 * records any gold shortage. A confirm click in the normal style calls the confirm handler or, if
 * a shortage was recorded, switches to the missing-resource view. A click there calls the buy
 * handler or, when the player's diamonds fall short, opens the recharge panel. The shortage list
 * is cleared when the window closes.
 */
#region Namespace
using System;
using System.Collections.Generic;
using UnityEngine;
#endregion


public class GUIWindow_Confirm : GUIWindow {
    #region Delegate
    public delegate void Confirm(LogicalUnit confirmTarget);
    public delegate void ConfirmBuyMissingDiamond(LogicalUnit confirmTarget);
    public delegate void ConfirmBuyMissingResources(LogicalUnit confirmTarget);
    /// <summary>
    /// Each Show replaces the handlers rather than adding to them, so only the latest caller is
    /// notified.
    /// </summary>
    private event Confirm EventConfirm;
    private event ConfirmBuyMissingResources EventConfirmBuyMissingResources;
    private event ConfirmBuyMissingDiamond EventConfirmBuyMissingDiamond;
    #endregion


    #region Field - Editor Only
    public UIButton btnConfirm;
    public UISprite spriteConfirm;
    public UILabel labelConfirm;
    public UILabel labelButtonName;

    public UISprite spriteMissingResource;
    public UILabel labelMissingResource;
    public UILabel labelMissingDiamond;

    public UISprite spriteResItem;
    public UILabel labelResItem;

    public GameObject styleConfirm;
    public GameObject styleMissingResource;
    public GameObject stypeMissingDiamond;
    #endregion


    #region Fields
    private LogicalUnit confirmTarget = null;
    /// <summary>
    /// Diamonds needed for the shortage minus diamonds owned, set in ShowMissingResource; zero or
    /// negative means the player can pay.
    /// </summary>
    private int missingDiamond = 0;

    /// <summary>
    /// ShowObstacleInfo adds at most one gold entry per call and OnWindowClosed empties it;
    /// ShowMissingResource reads only the first entry.
    /// </summary>
    private List<ShortageOfResource> missingResource = new List<ShortageOfResource>();

    private enum EConfirmStyle {
        Confirm_Normal,
        Confirm_MissingResource,
        Confirm_MissingDiamond,
    }
    private EConfirmStyle confirmStyle = EConfirmStyle.Confirm_Normal;
    #endregion



    #region Window Operation
    protected override void RegisterDelegates() {
        base.RegisterDelegates();

        if (btnConfirm != null) {
            EventDelegate.Add(btnConfirm.onClick, OnConfirmClick);
        }
    }

    protected override void UnRegisterDelegates() {
        base.UnRegisterDelegates();

        if (btnConfirm != null) {
            EventDelegate.Remove(btnConfirm.onClick, OnConfirmClick);
        }
    }

    /// <summary>
    /// Clearing here keeps a shortage recorded for one showing from carrying into the next Show.
    /// </summary>
    protected override void OnWindowClosed(EWindowCloseType closeType) {
        base.OnWindowClosed(closeType);
        missingResource.Clear();
    }

    private void OnConfirmClick() {
        OperationUtil.PlayCommonButtonClickedSound();
        if (confirmStyle == EConfirmStyle.Confirm_Normal) {
            // Example: clearCost 500 with 300 gold owned records a 200 shortage, so the first
            // click switches to the missing-resource view instead of confirming.
            if (missingResource.Count > 0) {
                // Missing Resource Detected
                ShowMissingResource();
            }
            else {
                if (EventConfirm != null) {
                    EventConfirm(this.confirmTarget);
                }
                Hide();
            }
        }
        else if (confirmStyle == EConfirmStyle.Confirm_MissingResource) {
            // A positive value means the diamond price of the shortage exceeds the diamonds owned,
            // so the window closes and the recharge panel opens; the buy handler isn't called.
            if (missingDiamond > 0) {
                Hide();
                if (GUIManager.Instance.GUIPlayerBaseController != null) {
                    GUIManager.Instance.GUIPlayerBaseController.ShowRechargeConfirmPanel();
                }
                return;
            }

            if (EventConfirmBuyMissingResources != null) {
                EventConfirmBuyMissingResources(this.confirmTarget);
            }
            Hide();
        }
        else if (confirmStyle == EConfirmStyle.Confirm_MissingDiamond) {
            if (EventConfirmBuyMissingDiamond != null) {
                EventConfirmBuyMissingDiamond(this.confirmTarget);
            }
            Hide();
        }
    }

    /// <summary>
    /// base.Show runs first and may only queue the window; the fields below are set either way.
    /// target must carry a Unit component. When its logicalUnit is null, confirmTarget becomes null
    /// and the handlers aren't assigned.
    /// </summary>
    public void Show(
        GameObject target,
        Confirm confirmHandler,
        ConfirmBuyMissingResources buyMissingResource
        ) {
        base.Show(target);

        LogicalUnit confirmTarget = target.GetComponent<Unit>().logicalUnit;
        this.confirmTarget = confirmTarget;

        if (confirmTarget == null) {
            return;
        }
        
        EventConfirm = confirmHandler;
        EventConfirmBuyMissingResources = buyMissingResource;

        if (confirmTarget is LogicalObstacle) {
            ShowObstacleInfo(confirmTarget);
        }
    }

    public void ShowObstacleInfo(LogicalUnit unit) {
        string t_Name = L10NUtil.GetText(unit.nameL10nKey);
        
        // Each call resets to the normal style, with only the styleConfirm group visible.
        confirmStyle = EConfirmStyle.Confirm_Normal;

        if (styleConfirm != null) {
            styleConfirm.SetActive(true);
        }

        if (styleMissingResource != null) {
            styleMissingResource.SetActive(false);
        }

        if (stypeMissingDiamond != null) {
            stypeMissingDiamond.SetActive(false);
        }

        if (labelTitle != null) {
            labelTitle.text = L10NUtil.GetClearObstacleTitle(t_Name);
        }

        if (labelSubtitle != null) {
            labelSubtitle.text = L10NUtil.GetClearObstacleSubTitle(t_Name);
        }

        if (spriteResItem != null) {
            // The sprite's parent holds the loot display; it is made visible and shows the
            // obstacle's loot resource icon and loot count.
            spriteResItem.transform.parent.gameObject.SetActive(true);
            spriteResItem.spriteNameWidth = GUISpriteUtil.GetResourceIconByType(unit.lootResource);
        }

        if (labelResItem != null) {
            labelResItem.text = StringUtil.FormatNumber(unit.lootCount);
        }

        if (labelButtonName != null) {
            labelButtonName.text = L10NUtil.ButtonRemove;
            if (spriteConfirm != null) {
                spriteConfirm.spriteNameWidth = "icon_res_gold";
            }
            if (labelConfirm != null) {
                labelConfirm.text = StringUtil.FormatNumber(unit.clearCost);
                NGUIUtils.AutoAdjustSpritePositionToLabel(labelConfirm);
            }
        }

        // clearCost is text, parsed with 0 as the fallback. Example: cost 500 with 300 gold owned
        // gives gold_dif 200 and one ShortageOfResource(Gold, 500, 200); when gold covers the
        // cost, nothing is added and the next click confirms directly.
        int gold_c = StringUtil.ConvertStringToInt(unit.clearCost, 0);
        int gold_p = OperationUtil.GetPlayerResourceCount(EResourceType.Gold);
        int gold_dif = gold_c - gold_p;
        if (gold_dif > 0) {
            this.missingResource.Add(new ShortageOfResource(EResourceType.Gold, gold_c, gold_dif));
        }
    }
    
    /// <summary>
    /// Requires at least one entry in missingResource, which OnConfirmClick checks before calling;
    /// the first entry drives the icon and shortage count.
    /// </summary>
    private void ShowMissingResource() {
        confirmStyle = EConfirmStyle.Confirm_MissingResource;

        if (styleConfirm != null) {
            styleConfirm.SetActive(false);
        }

        if (styleMissingResource != null) {
            styleMissingResource.SetActive(true);
        }

        if (stypeMissingDiamond != null) {
            stypeMissingDiamond.SetActive(false);
        }

        if (labelTitle != null) {
            labelTitle.text = L10NUtil.BuyMissingResourcesHeader;
        }

        if (labelSubtitle != null) {
            labelSubtitle.text = L10NUtil.BuyMissingResourcesText;
        }

        if (spriteResItem != null) {
            spriteResItem.transform.parent.gameObject.SetActive(true);
            spriteResItem.spriteNameWidth = GUISpriteUtil.GetResourceIconByType(missingResource[0].ResourceType);
        }
        if (labelResItem != null) {
            labelResItem.text = StringUtil.FormatNumber(missingResource[0].ShortageCount);
        }

        if (spriteMissingResource != null) {
            spriteMissingResource.spriteNameWidth = "icon_res_diamond";
        }

        if (labelMissingResource != null) {
            // The diamond price for the whole shortage list comes from
            // GetDiamondNumForShortageOfResource; with 40 needed and 25 owned, missingDiamond
            // becomes 15 and the next confirm opens recharge.
            int er_Num = OperationUtil.GetDiamondNumForShortageOfResource(missingResource);
            labelMissingResource.text = StringUtil.FormatNumber(er_Num);
            NGUIUtils.AutoAdjustSpritePositionToLabel(labelMissingResource);

            int er_Xing_Num = OperationUtil.GetPlayerResourceCount(EResourceType.Diamond);
            this.missingDiamond = er_Num - er_Xing_Num;
        }
    }
    #endregion
}
